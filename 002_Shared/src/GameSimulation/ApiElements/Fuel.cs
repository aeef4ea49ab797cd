/*
 * Adds fuel.level() to the script API, returning the vehicle's current FuelLevel; unlike the
 * movement calls it runs no engine check and records no step.
 */
using NiL.JS.Core;

namespace Shared.GameSimulation.ApiElements
{
    internal class Fuel : ApiElement
    {
        public Fuel(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }

        protected override void Register(NiL.JS.Module module)
        {
            var apiGroupName = "fuel";
            module.Context.Eval(apiRootElement + "." + apiGroupName + " = {}");

            module.Context.GetVariable(apiRootElement).GetProperty(apiGroupName).DefineProperty("level").Assign(
                JSValue.Marshal(new System.Func<double>(Level)));
        }

        private double Level()
        {
            return package.Scene.Vehicle.FuelLevel;
        }
    }
}
