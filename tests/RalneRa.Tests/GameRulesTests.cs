/*
 * These tests exercise the game simulation directly in the test process. They check map chunks and
 * blocks, Perlin noise, the script time limit of ConfiguredNilModule, sensor values seen from a
 * script, and the error messages that end a run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json;
using NiL.JS.Core;
using Shared.Compilation;
using Shared.GameSimulation;
using Shared.GameSimulation.GameScene;
using Shared.GameSimulation.Helpers;
using Shared.GameSimulation.Input;
using Xunit;

public class GameRulesTests
{
    /// <summary>
    /// Each run starts from the shared SimulationTests.Input JSON, with its Scripts replaced by the
    /// given ones.
    /// </summary>
    static SimulationInput Input(params string[] scripts)
    {
        var input = JsonConvert.DeserializeObject<SimulationInput>(SimulationTests.Input);
        input.Scripts = scripts.ToList();
        return input;
    }

    [Fact]
    public void ChunksRoundDownAndBlocksReadTheLayersGameMapWrites()
    {
        var map = new GameMap(Input());

        map.MakeHoleAt(new Vector(-3, 20));

        // Both indexes round toward negative infinity. For example, x = -3 gives -1, not 0, and y
        // = -1 gives -1.
        Assert.Equal(new Vector(-1, 1), Chunk.IndexesFromPosition(new Vector(-3, 20)));
        Assert.Equal(new Vector(1, -1), Chunk.IndexesFromPosition(new Vector(16, -1)));
        Assert.True(map.GetBlockAt(new Vector(5, -1)).IsAir);
        // A fresh map is used here, so the hole made above cannot be what this check sees.
        Assert.True(new GameMap(Input()).GetBlockAt(new Vector(5, -40)).IsAir);
        var surface = map.GetBlockAt(new Vector(5, 0));
        Assert.Equal(new[] { "Dirt" }, new[] { surface.Base.Name });
        Assert.False(surface.HasMineral);
        // The block next to the hole keeps its gold, while the hole itself loses both base and
        // mineral.
        Assert.Equal("Gold", map.GetBlockAt(new Vector(-4, 20)).Mineral.Name);
        var hole = map.GetBlockAt(new Vector(-3, 20));
        Assert.True(hole.IsAir);
        Assert.Null(hole.Mineral);
        Assert.Null(hole.Base);
    }

    [Fact]
    public void PerlinNoiseIsTheSameForASeedAndStaysWithinOne()
    {
        // This is a 20 by 20 grid of points with x steps of 0.37 and y steps of 0.53.
        var points = Enumerable.Range(0, 400).Select(i => (x: i % 20 * 0.37, y: i / 20 * 0.53)).ToList();

        var first = points.Select(p => new Perlin(5).Perlin2(p.x, p.y)).ToList();

        Assert.Equal(first, points.Select(p => new Perlin(5).Perlin2(p.x, p.y)));
        Assert.NotEqual(first, points.Select(p => new Perlin(6).Perlin2(p.x, p.y)));
        Assert.All(first, value => Assert.InRange(value, -1.0, 1.0));
        // A spread above 0.5 shows the noise is not flat over the grid.
        Assert.True(first.Max() - first.Min() > 0.5);
    }

    [Fact]
    public void AScriptThatKeepsActingRunsOnWhileAnIdleLoopEndsOnTheTimeLimit()
    {
        // Eight act calls of 100 ms each take about 800 ms, well past the 300 ms limit. The script
        // only finishes because act restarts the timeout every time.
        var acting = new ConfiguredNilModule("for (var i = 0; i < 8; i++) act(); 'done'", TimeSpan.FromMilliseconds(300));
        // act must be defined before Run so that the script can call it.
        acting.Context.DefineVariable("act").Assign(JSValue.Marshal(new Action(() =>
        {
            System.Threading.Thread.Sleep(100);
            acting.RestartTimeout();
        })));
        var clock = Stopwatch.StartNew();

        Assert.Equal("done", acting.Run().Value);
        Assert.InRange(clock.ElapsedMilliseconds, 800, 3000);
        // An idle loop never restarts the timeout, so it is stopped once 300 ms have passed.
        Assert.Throws<TimeoutException>(() => new ConfiguredNilModule("while (true) {}", TimeSpan.FromMilliseconds(300)).Run());
    }

    [Fact]
    public void SensorResultsCanBeIndexedByTheScriptAndPrintAsJson()
    {
        // The script logs d.down[0] + d.down.length. With down = [1,2] that is 1 + 2 = 3, the
        // expected "log 3".
        var input = Input("vehicle.engine.on(); var d = vehicle.sensors.readSeismicDet(); log(d); log(d.down[0] + d.down.length);\n" +
            "var img = vehicle.sensors.readSeismicImg(); log(img.length + ':' + img[4].length); log(img[2][2]);");
        input.AttachedParts.Add(new PartData { Id = "sensors", Properties = new Dictionary<string, double>
        {
            ["S. Detector Strength"] = 2, ["Img Vibration Strength"] = 2, ["Img Noise Reduction"] = 100, ["Img Recognition"] = 10,
        } });

        var result = new GameScriptRunner().RunSimulation(input);

        Assert.Null(result.ErrorMessage);
        // Only log steps are compared, so engine and sensor steps do not affect the result.
        Assert.Equal(new[] { "log {\"forward\":[0,0],\"up\":[0,0],\"down\":[1,2],\"back\":[0,0]}", "log 3", "log 5:5", "log 0" },
            result.Steps.Where(s => s.StartsWith("log ")));
    }

    [Fact]
    public void ARunEndsOnGameRulesAndScriptErrorsWithTheirMessage()
    {
        var noCharge = new GameScriptRunner().RunSimulation(Input(
            "vehicle.engine.on(); vehicle.equipment.useSeismicCharge();"));
        var error = new GameScriptRunner().RunSimulation(Input("vehicle.engine.on(); foo + 1;"));
        var fuel = new GameScriptRunner().RunSimulation(Input(
            "vehicle.engine.on(); vehicle.flight.on(); while (true) { vehicle.turn(); }"));

        Assert.Equal("No remaining Seismic Charge to use", noCharge.ErrorMessage);
        // The failed charge adds no step of its own, so only startEngine is recorded.
        Assert.Equal(new[] { "startEngine" }, noCharge.Steps);
        // An undefined name gives a script error in "Name: message" form.
        Assert.Equal("ReferenceError: foo is not defined", error.ErrorMessage);
        Assert.Equal("Ran out of fuel during operation", fuel.ErrorMessage);
        // Turning forever with flight on must use up the fuel, and the run must end with these two
        // steps.
        Assert.Equal(new[] { "stopEngine", "fuelEmpty" }, fuel.Steps.Skip(fuel.Steps.Count - 2));
    }
}
