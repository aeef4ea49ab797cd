/*
 * Adds flight.on and flight.off to the script API; each checks the engine, sets the vehicle's
 * FlightMode and records a flightModeOn or flightModeOff step.
 */
using NiL.JS.Core;

namespace Shared.GameSimulation.ApiElements
{
    internal class Flight : ApiElement
    {
        public Flight(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }

        protected override void Register(NiL.JS.Module module)
        {
            var apiGroupName = "flight";
            module.Context.Eval(apiRootElement + "." + apiGroupName + " = {}");

            module.Context.GetVariable(apiRootElement).GetProperty(apiGroupName).DefineProperty("on").Assign(
                JSValue.Marshal(new System.Action(Start)));

            module.Context.GetVariable(apiRootElement).GetProperty(apiGroupName).DefineProperty("off").Assign(
                JSValue.Marshal(new System.Action(Stop)));
        }

        private void Start()
        {
            ThrowIfEngineFailure("start flight mode");

            // Switching on when already on is allowed and still records a step.
            this.package.Scene.Vehicle.FlightMode = true;
            this.package.CurrentResult.AddStep("flightModeOn");
        }

        private void Stop()
        {
            ThrowIfEngineFailure("stop flight mode");
            
            this.package.Scene.Vehicle.FlightMode = false;
            this.package.CurrentResult.AddStep("flightModeOff");

            // Only switching flight off calls FallIfNeeded; switching it on never moves the
            // vehicle.
            FallIfNeeded();
        }
    }
}
