/*
 * Runs the vehicle simulation on the last persisted project with one fixed input of map, minerals
 * and attached parts, and checks the recorded steps, the summary and the error message. A short
 * script digs gold and unloads it, and a long loop checks that steps go to the page in slices
 * before the final answer.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static HostRun;
using static ProjectJson;

public class SimulationTests
{
    /// <summary>
    /// A vehicle with fuel, engine, drill, cargo and flight at (0, -1), above a map of dirt from
    /// the surface row down, with gold everywhere below it.
    /// </summary>
    public static readonly string Input = new JObject
    {
        ["seed"] = 7,
        ["startPosition"] = new JObject { ["x"] = 0, ["y"] = -1 },
        ["minerals"] = new JArray(
            new JObject { ["id"] = 1, ["name"] = "Dirt", ["enabled"] = true, ["layer"] = "Base", ["hardness"] = 1, ["scale"] = 8, ["treshold"] = 0, ["minDepth"] = -1, ["maxDepth"] = -1 },
            new JObject { ["id"] = 7, ["name"] = "Gold", ["enabled"] = true, ["layer"] = "Minerals", ["hardness"] = 2, ["value"] = 5, ["weight"] = 1, ["scale"] = 8, ["treshold"] = 0, ["minDepth"] = 0, ["maxDepth"] = -1, ["transitionHeight"] = 1 }),
        ["attachedParts"] = new JArray(
            Part("tank", "Fuel Storage", 100),
            Part("engine", "Fuel / Move", 1, "Fuel / Fly", 1, "Durability", 100, "Weight", 10, "Weight Limit", 100),
            Part("drill", "Fuel / Drill", 1, "Max. Hardness", 5),
            Part("cargo", "Cargo Capacity", 10)),
    }.ToString();

    /// <summary>
    /// Turns alternating names and values into a properties object, so callers pass pairs; for
    /// example, drill, Fuel / Drill, 1, Max. Hardness, 5 gives {"Fuel / Drill": 1, "Max. Hardness":
    /// 5}.
    /// </summary>
    static JObject Part(string id, params object[] namesAndValues)
    {
        var properties = new JObject();
        for (int i = 0; i < namesAndValues.Length; i += 2)
            properties[(string)namesAndValues[i]] = JToken.FromObject(namesAndValues[i + 1]);
        return new JObject { ["id"] = id, ["properties"] = properties };
    }

    static string Simulate()
    {
        // The input is always the same; which script runs depends on what was persisted before
        // this call in the run.
        return Call("CompilationMethods.RunSimulation", "simulationInputJson", Input);
    }

    [Fact]
    public void TheVehicleDigsDownFliesBackAndUnloadsForExpertise()
    {
        var script = "vehicle.engine.on(); vehicle.dig.down(); vehicle.dig.down();\n" +
            "vehicle.flight.on(); vehicle.up(); vehicle.up(); vehicle.cargo.unload();";
        // Both calls come from the same input; the second runs after main is replaced by
        // vehicle.forward() alone, which never starts the engine.
        var mining = Simulate();
        var withoutEngine = Simulate();

        var run = Run(
            Persist("project", Project("Mine", File("(Project)", "main", script))), mining,
            Persist("file", File("(Project)", "main", "vehicle.forward();")), withoutEngine);

        var result = run.Payload(mining);
        // Log steps are dropped so only vehicle actions are compared; each digDown into gold is
        // followed by fall and addCargo 7 (gold's id), and the unload yields expertise 5 (gold's
        // value).
        var steps = result["steps"].Select(s => (string)s).Where(s => !s.StartsWith("log ")).ToList();
        Assert.Equal(new[] { "startEngine", "digDown", "fall", "addCargo 7", "digDown", "fall",
            "flightModeOn", "up", "up", "unload 7", "addExpertise 5" }, steps);
        Assert.Equal(5, (int)result["summary"]["gatheredExpertise"]);
        Assert.Equal("Gold", (string)result["summary"]["expertiseItems"].Single()["name"]);
        Assert.Null((string)result["errorMessage"]);
        Assert.Equal("Unable to move without engine power", (string)run.Payload(withoutEngine)["errorMessage"]);
    }

    [Fact]
    public void ALongRunIsHandedToThePageInSlicesAndAnswersTheLast()
    {
        var simulation = Simulate();

        var run = Run(
            Persist("project", Project("Loop", File("(Project)", "main", "for (var i = 0; i < 40; i++) { vehicle.engine.on(); vehicle.engine.off(); }"))),
            simulation);

        var prefix = "js: window.carrierApp.onNextSimulationResultSlice(";
        var slice = run.Output.Single(l => l.StartsWith(prefix));
        // The text between the prefix and the closing parenthesis is parsed as the slice; the test
        // expects one slice of 100 steps and an answer with the remaining 20.
        Assert.Equal(100, JObject.Parse(slice.Substring(prefix.Length, slice.Length - prefix.Length - 1))["steps"].Count());
        Assert.Equal(20, run.Payload(simulation)["steps"].Count());
    }
}
