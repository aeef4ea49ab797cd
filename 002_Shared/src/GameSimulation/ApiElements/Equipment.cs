/*
 * Adds equipment.useSeismicCharge to the script API. One call spends a charge and records a
 * seismicCharge step. It then clears the 3×3 square of blocks centred on the vehicle's tile,
 * offering their minerals as cargo, and finally lets the vehicle fall if needed.
 */
using System;
using NiL.JS.Core;
using Shared.GameSimulation.GameScene;

namespace Shared.GameSimulation.ApiElements
{
    internal class Equipment : EarthAlteringElement
    {
        public Equipment(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }

        protected override void Register(NiL.JS.Module module)
        {
            var apiGroupName = "equipment";
            module.Context.Eval(apiRootElement + "." + apiGroupName + " = {}");

            module.Context.GetVariable(apiRootElement).GetProperty(apiGroupName).DefineProperty("useSeismicCharge").Assign(
                JSValue.Marshal(new Action(UseSeismicCharge)));
        }

        private void UseSeismicCharge()
        {
            ThrowIfEngineFailure("use equipment");

            // Only a count of exactly zero stops the call; the engine check runs first, so its
            // error takes precedence.
            if (package.Scene.Vehicle.SeismicChargesAvailable == 0)
            {
                throw new GameException("No remaining Seismic Charge to use", Array.Empty<object>());
            }

            package.Scene.Vehicle.SeismicChargesAvailable--;
            package.CurrentResult.AddStep("seismicCharge");

            ExplodeFromPosition(package.Scene.Vehicle.CurrentTile);

            FallIfNeeded();
        }

        private void ExplodeFromPosition(Vector position)
        {
            // E.g. a vehicle at (5, 10) hits x 4–6 and y 9–11: nine blocks, including its own
            // tile.
            for (int x = position.X - 1; x <= position.X + 1; x++)
            {
                for (int y = position.Y - 1; y <= position.Y + 1; y++)
                {
                    ExplodeBlockAt(new Vector(x, y));
                }
            }
        }

        private void ExplodeBlockAt(Vector position)
        {
            var target = package.Scene.Map.GetBlockAt(position);
            if (target.IsAir)
            {
                return;
            }

            // Cargo is attempted before the hole is made, and every non-air block ends as a hole,
            // whether or not it held a mineral.
            if (target.HasMineral)
            {
                var tileOutput = target.Mineral;
                // A nonzero YieldsWhenMined is the id of the mineral that goes to cargo instead of
                // the mined one.
                if (tileOutput.YieldsWhenMined != 0)
                {
                    tileOutput = package.Scene.Map.MineralRepository.GetMineralById(tileOutput.YieldsWhenMined);
                }
                package.Scene.Vehicle.AddCargoIfPossible(tileOutput);
            }
            
            package.Scene.Map.MakeHoleAt(position);
        }
    }
}
