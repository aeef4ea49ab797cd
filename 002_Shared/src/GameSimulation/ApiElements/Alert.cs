/*
 * Exposes a global JavaScript alert function to the script module. Each call turns its argument
 * into a string through ScriptRunner.StringifyObject and records it as an "alert" step in the
 * package's current result.
 */
using NiL.JS;
using NiL.JS.Core;
using Shared.Compilation;
using System;

namespace Shared.GameSimulation.ApiElements
{
    class Alert : ApiElement
    {
        public Alert(
            NiL.JS.Module module,
            SimulationPackage package) : base(module, package)
        {
            
        }
        protected override void Register(NiL.JS.Module module)
        {
            Action<object> alert = (object obj) =>
                      Write(ScriptRunner.StringifyObject(obj));

            module.Context.DefineVariable("alert", false).Assign(JSValue.Marshal(alert));
        }
        private void Write(string message)
        {
            package.CurrentResult.AddStep("alert " + message);
        }
    }
}
