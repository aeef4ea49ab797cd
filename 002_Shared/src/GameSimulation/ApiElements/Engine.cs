/*
 * Adds vehicle.engine.on and vehicle.engine.off to the script API. These switch the vehicle's
 * engine and, when stopping, its flight mode.
 */
using NiL.JS;
using NiL.JS.Core;
using System;

namespace Shared.GameSimulation.ApiElements
{
    class Engine : ApiElement    
    {
        private readonly string apiGroupName = "engine";
        public Engine(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }
        protected override void Register(NiL.JS.Module module)
        {
            module.Context.Eval(ApiElement.apiRootElement + "." + apiGroupName + " = {}");
            module.Context.GetVariable(ApiElement.apiRootElement).GetProperty(apiGroupName).DefineProperty("on").Assign(JSValue.Marshal(new Action(Start)));
            module.Context.GetVariable(ApiElement.apiRootElement).GetProperty(apiGroupName).DefineProperty("off").Assign(JSValue.Marshal(new Action(Stop)));
        }

        private void Start()
        {
            // A FuelPerFly below 0.0001 means no engine part is attached. Starting charges one
            // move's worth of fuel, and if ConsumeFuel throws, the engine stays off.
            if(package.Scene.Vehicle.FuelPerFly < 0.0001)
                throw new GameException("The vehicle has no engine attached");
            package.Scene.Vehicle.ConsumeFuel(package.Scene.Vehicle.FuelPerMove);
            package.Scene.Vehicle.SetEngine(true);
        }

        private void Stop()
        {
            package.Scene.Vehicle.SetEngine(false);
            package.Scene.Vehicle.FlightMode = false;
            package.CurrentResult.AddStep("flightModeOff");
            // With flight mode cleared, the vehicle drops until the block below it is no longer
            // air.
            FallIfNeeded();
        }

    }
}
