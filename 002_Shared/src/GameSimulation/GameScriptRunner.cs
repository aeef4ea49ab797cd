/*
 * Runs one simulation. It wires a SimulationPackage to the scene, to a script module holding all
 * of the player's scripts joined together, and to the vehicle API elements. Then it executes the
 * scripts under a five-second limit. Full slices of steps are raised through OnAvailableResult
 * while the scripts run. A game rule, a script error or the timeout ends the run with an
 * ErrorMessage on the last slice, while other exceptions propagate.
 */
using System;
using NiL.JS.Core;
using Shared.Compilation;
using Shared.GameSimulation.ApiElements;
using Shared.GameSimulation.GameScene;
using Shared.GameSimulation.Input;
using Shared.GameSimulation.Output;

namespace Shared.GameSimulation
{
    /// <summary>
    /// Runs the player's scripts against the vehicle API over a scene built from the input.
    /// </summary>
    public class GameScriptRunner
    {
        /// <summary>
        /// Passed to the module, whose run ends in a TimeoutException that is turned into
        /// ScriptRunner.TimeoutMessage below.
        /// </summary>
        private readonly TimeSpan timeout = TimeSpan.FromMilliseconds(5000);

        /// <summary>
        /// Raised with each full slice while the run goes on; the last slice is returned instead.
        /// </summary>
        public event Action<SimulationResultSlice> OnAvailableResult;

        public SimulationResultSlice RunSimulation(SimulationInput input)
        {
            // A new package per run, so steps and summary from earlier runs never mix in.
            var package = new SimulationPackage();
            package.OnFullSlice += slice => OnAvailableResult?.Invoke(slice);
            package.Scene = new Scene(input, package);
            package.Module = new ConfiguredNilModule(ScriptRunner.ConcatScripts(input.Scripts), timeout);
            package.Module.Context.Eval(ApiElement.apiRootElement + " = {}");

            // The API root object was evaluated above, before these elements are constructed with
            // the same module and package.
            new Engine(package.Module, package);
            new Move(package.Module, package);
            new Dig(package.Module, package);
            new Cargo(package.Module, package);
            new Flight(package.Module, package);
            new Fuel(package.Module, package);
            new Equipment(package.Module, package);
            new Sensors(package.Module, package);
            new Log(package.Module, package);
            new Alert(package.Module, package);

            // Reading CurrentResult hands on a full slice first. After exactly 100 steps the error
            // goes onto a fresh, empty slice that shares the summary.
            try
            {
                package.Module.Run();
            }
            catch (GameException ex)
            {
                package.CurrentResult.ErrorMessage = ex.Message;
            }
            catch (JSException ex)
            {
                package.CurrentResult.ErrorMessage = ex.Message;
            }
            catch (TimeoutException)
            {
                package.CurrentResult.ErrorMessage = ScriptRunner.TimeoutMessage;
            }

            // This also goes through the CurrentResult getter. If the last slice holds 100 steps,
            // it is raised as an event and an empty slice is returned.
            return package.CurrentResult;
        }
    }
}
