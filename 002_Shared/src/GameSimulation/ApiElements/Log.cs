/*
 * Defines a global log function for simulation scripts. The argument is turned into text by
 * ScriptRunner.StringifyObject, so a plain object becomes its JSON, and is then handed to the
 * inherited Log method.
 */
using System;
using Shared.Compilation;
using NiL.JS.Core;

namespace Shared.GameSimulation.ApiElements
{
    internal class Log : ApiElement
    {
        public Log(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }

        protected override void Register(NiL.JS.Module module)
        {
            Action<object> write = obj =>
            {
                Write(ScriptRunner.StringifyObject(obj));
            };
            module.Context.DefineVariable("log").Assign(JSValue.Marshal(write));
        }

        private void Write(string message)
        {
            this.Log(message);
        }
    }
}
