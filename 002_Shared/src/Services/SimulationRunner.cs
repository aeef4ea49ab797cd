using Newtonsoft.Json;
using Shared.Bridge;
using Shared.GameSimulation;
using Shared.GameSimulation.Input;
using Shared.GameSimulation.Output;
using Shared.Services.Filesystem;

namespace Shared.Services {
    /// <summary>
    /// Runs a simulation over the current project's scripts and forwards each partial result to the
    /// host app.
    /// </summary>
    public class SimulationRunner : EntityPersister {

        public SimulationRunner(NativeServices nativeServices) : base(nativeServices) { }

        /// <summary>
        /// Caller is responsible for making sure this isn't called on the main thread as it will return 
        /// after the whole simulation is finished and all results ready.
        /// </summary>
        public SimulationResultSlice GetResult(string inputJson) {
            var input = PrepareInput(inputJson);
            var scriptRunner = new GameScriptRunner();
            // Each slice is pushed to the host as it arrives. Only the value returned by
            // RunSimulation goes back to the caller.
            scriptRunner.OnAvailableResult += ScriptRunner_OnAvailableResult;
            return scriptRunner.RunSimulation(input);
        }

        private void ScriptRunner_OnAvailableResult(SimulationResultSlice result) {
            var json = Bridge.Bridge.ToSecureJson(result);
            // The JSON is pasted straight into a function call, so it must be a valid JS
            // expression. nativeServices.Bridge must be set by this point.
            nativeServices.Bridge.CallCarrierAppFunction("onNextSimulationResultSlice(" + json + ")");
        }

        private SimulationInput PrepareInput(string inputJson) {
            var input = JsonConvert.DeserializeObject<SimulationInput>(inputJson);
            var preparator = new ScriptPreparator(nativeServices);
            var scripts = preparator.GetAllScriptsOfProject();
            // Any Scripts value in the incoming JSON is replaced by the scripts read from disk.
            input.Scripts = scripts;
            return input;
        }
    }
}
