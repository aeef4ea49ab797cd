/*
 * Adds forward, turn, down and up to the script API root object. Each first checks the engine and
 * the load, and down and up also require flight mode. A blocked move returns without fuel use or a
 * recorded step. Otherwise the vehicle's tile changes, fuel is charged and a step named after the
 * action is recorded.
 */
using System;
using NiL.JS.Core;

namespace Shared.GameSimulation.ApiElements
{
    internal class Move : ApiElement
    {
        public Move(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }

        protected override void Register(NiL.JS.Module module)
        {
            // No group object is created here; the functions sit on the root object itself.
            module.Context.GetVariable(apiRootElement).DefineProperty("forward").Assign(
                JSValue.Marshal(new Action(Forward)));

            module.Context.GetVariable(apiRootElement).DefineProperty("turn").Assign(
                JSValue.Marshal(new Action(Turn)));

            module.Context.GetVariable(apiRootElement).DefineProperty("down").Assign(
                JSValue.Marshal(new Action(Down)));

            module.Context.GetVariable(apiRootElement).DefineProperty("up").Assign(
                JSValue.Marshal(new Action(Up)));
        }

        private void Forward()
        {
            ThrowIfEngineFailure("move");
            ThrowIfOverweight();

            // A solid block ahead ends the call with no fuel, step or fall. Otherwise X gains
            // FacingX, e.g. FacingX -1 moves from x 5 to 4.
            if (package.Scene.Map.GetBlockAt(package.Scene.Vehicle.GetPositionInFront()).IsSolid)
            {
                return;
            }

            package.Scene.Vehicle.CurrentTile.X += package.Scene.Vehicle.FacingX;
            package.Scene.Vehicle.ConsumeFuel(package.Scene.Vehicle.FlightMode ? package.Scene.Vehicle.FuelPerFly : package.Scene.Vehicle.FuelPerMove);
            
            package.CurrentResult.AddStep("forward");

            FallIfNeeded();
        }

        /// <summary>
        /// Costs half the move or flight fuel, e.g. 2 becomes 1, and flips the sign of FacingX; it
        /// checks no blocks and never triggers a fall.
        /// </summary>
        private void Turn()
        {
            ThrowIfEngineFailure("move");
            ThrowIfOverweight();

            package.Scene.Vehicle.ConsumeFuel((package.Scene.Vehicle.FlightMode ? package.Scene.Vehicle.FuelPerFly : package.Scene.Vehicle.FuelPerMove) / 2d);
            package.Scene.Vehicle.FacingX *= -1;
            package.CurrentResult.AddStep("turn");
        }

        private void Down()
        {
            ThrowIfEngineFailure("move");
            // Flight mode is checked before weight, so without flight mode that error is the one
            // raised.
            ThrowIfFlightModeFailure();
            ThrowIfOverweight();
            
            // Vertical moves always cost FuelPerFly. Down adds 1 to Y and up subtracts 1, and
            // neither calls FallIfNeeded.
            if (package.Scene.Map.GetBlockAt(package.Scene.Vehicle.GetPositionBelow()).IsSolid)
            {
                return;
            }
            
            package.Scene.Vehicle.ConsumeFuel(package.Scene.Vehicle.FuelPerFly);
            package.Scene.Vehicle.CurrentTile.Y += 1;
            
            package.CurrentResult.AddStep("down");
        }

        private void Up()
        {
            ThrowIfEngineFailure("move");
            ThrowIfFlightModeFailure();
            ThrowIfOverweight();
            
            if (package.Scene.Map.GetBlockAt(package.Scene.Vehicle.GetPositionAbove()).IsSolid)
            {
                return;
            }
            
            package.Scene.Vehicle.ConsumeFuel(package.Scene.Vehicle.FuelPerFly);
            package.Scene.Vehicle.CurrentTile.Y -= 1;
            
            package.CurrentResult.AddStep("up");
        }

        private void ThrowIfFlightModeFailure()
        {
            if (!package.Scene.Vehicle.FlightMode)
            {
                throw new GameException("Unable to this action without flight mode", Array.Empty<object>());
            }
        }
    }
}
