/*
 * Serves the compilation method group of the bridge. Script text is evaluated through one
 * NilScriptRunner that is built with the logging callback and reused for every call on this
 * instance. The project's scripts are collected by a fresh ScriptPreparator on each call, and
 * simulations run through a new SimulationRunner on a thread-pool thread. HandleMethodCallRequest
 * answers only commands addressed to this class's name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Shared.Compilation;
using Shared.GameSimulation.Output;
using Shared.Services;

namespace Shared.Bridge.MethodGroups
{
    public class CompilationMethods : MethodGroup
    {
        /// <summary>
        /// Created once in the constructor and shared by RunScriptFile and RunAllScriptFiles.
        /// </summary>
        private NilScriptRunner scriptRunner;

        public CompilationMethods(NativeServices services, Action<string> LogBridgeCall)
            : base(services)
        {
            scriptRunner = new NilScriptRunner(LogBridgeCall);
        }
        
        public async Task<string> RunScriptFile(string script)
        {
            return this.scriptRunner.EvaluateScriptFile(script);
        }

        public async Task<string> RunAllScriptFiles()
        {
            ScriptPreparator scriptPreparator = new ScriptPreparator(nativeServices);
            List<string> scripts = scriptPreparator.GetAllScriptsOfProject();

            return scriptRunner.EvaluateMultipleScriptFiles(scripts);
        }

        public async Task<SimulationResultSlice> RunSimulation(string inputJson)
        {
            // Task.Run moves the simulation off the calling thread, and its result is awaited
            // before the caller responds.
            return await Task.Run(() => new SimulationRunner(nativeServices).GetResult(inputJson));
        }
        
        public override async Task HandleMethodCallRequest(CallCommand callCommand, Action<CallCommand, object> respondMethod)
        {
            // The group name is matched against the runtime class name, so renaming the class
            // changes the name callers must send; unmatched commands get no response.
            if (callCommand.MethodGroupName != GetType().Name)
                return;

            switch (callCommand.MethodName)
            {
                // Unknown method names fall through the switch, and respondMethod is not called
                // for them.
                case nameof(RunScriptFile):
                    respondMethod(callCommand, await this.RunScriptFile(callCommand.Parameters["script"]));
                    break;
                case nameof(RunAllScriptFiles):
                    respondMethod(callCommand, await this.RunAllScriptFiles());
                    break;
                case nameof(RunSimulation):
                    // The parameter key "simulationInputJson" differs from the C# parameter name,
                    // so callers must use this key.
                    respondMethod(callCommand, await RunSimulation(callCommand.Parameters["simulationInputJson"]));
                    break;
            }
        }
    }
}
