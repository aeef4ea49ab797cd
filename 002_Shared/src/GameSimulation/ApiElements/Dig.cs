/*
 * Adds vehicle.dig.forward and vehicle.dig.down to the script API, and both dig the adjacent tile
 * through DigPosition. A dig checks the engine, the drill and the hardness before it changes
 * anything. It then may damage the vehicle, stores the mined or yielded mineral, opens a hole in
 * the map, burns drill fuel and lets the vehicle fall.
 */
using NiL.JS;
using NiL.JS.Core;
using Shared.GameSimulation.GameScene;
using System;

namespace Shared.GameSimulation.ApiElements
{
    class Dig : EarthAlteringElement    
    {
        private readonly string apiGroupName = "dig";
        public Dig(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }
        protected override void Register(NiL.JS.Module module)
        {
            module.Context.Eval(ApiElement.apiRootElement + "." + apiGroupName + " = {}");
            module.Context.GetVariable(ApiElement.apiRootElement).GetProperty(apiGroupName).DefineProperty("forward").Assign(JSValue.Marshal(new Action(Forward)));
            module.Context.GetVariable(ApiElement.apiRootElement).GetProperty(apiGroupName).DefineProperty("down").Assign(JSValue.Marshal(new Action(Down)));
        }
        private void Forward()
        {
            DigPosition(package.Scene.Vehicle.GetPositionInFront(), "digForward");
        }
        private void Down()
        {
            DigPosition(package.Scene.Vehicle.GetPositionBelow(), "digDown");
        }

        /// <summary>
        /// Fuel is charged after the hole and the cargo are applied, so running out of fuel here
        /// leaves the block dug and the mineral stored.
        /// </summary>
        private void DigPosition(Vector position, string stepCodeword)
        {
            ThrowIfEngineFailure("dig");
            ThrowIfNoDrillAttached();
            var targetBlock = package.Scene.Map.GetBlockAt(position);

            ThrowIfCannotDig(targetBlock);

            if (targetBlock.HasMineral)
            {
                var targetMineral = targetBlock.Mineral;
                SufferDamageIfNeeded(targetMineral);
                // A nonzero YieldsWhenMined swaps in that mineral from the Minerals layer. An Id
                // with no match gives null, which AddCargoIfPossible ignores.
                if (targetMineral.YieldsWhenMined != 0)
                    targetMineral = package.Scene.Map.MineralRepository.GetMineralById(targetMineral.YieldsWhenMined);
                package.Scene.Vehicle.AddCargoIfPossible(targetMineral);
            }

            package.Scene.Map.MakeHoleAt(position);
            package.CurrentResult.AddStep(stepCodeword);
            package.Scene.Vehicle.ConsumeFuel(package.Scene.Vehicle.FuelPerDrill);
            FallIfNeeded();
        }

        private void ThrowIfNoDrillAttached()
        {
            // FuelPerDrill is 0 when no attached part supplies a "Fuel / Drill" value.
            if (package.Scene.Vehicle.FuelPerDrill == 0)
                throw new GameException("Unable to dig without a drill");
        }

        private void SufferDamageIfNeeded(MineralData targetMineral)
        {
            // A mineral with Id 12 costs a flat 90 durability, on top of any hardness damage, and
            // TakeDamage may end the dig here before any hole is made.
            if(targetMineral.Id == 12)
                package.Scene.Vehicle.TakeDamage(90);

            // Damage equals the excess hardness, so hardness 5 against a drill of 3 costs 2.
            // ThrowIfCannotDig has already rejected solid blocks with such a mineral, so this
            // applies only to non-solid blocks.
            if (targetMineral.Hardness > package.Scene.Vehicle.MaxDrillHardness)
            {
                var damageToDrill = targetMineral.Hardness - package.Scene.Vehicle.MaxDrillHardness;
                package.Scene.Vehicle.TakeDamage(damageToDrill);
            }
        }

        private void ThrowIfCannotDig(Block block)
        {
            if (!VehicleCanDigBlock(block))
                throw new GameException("The material was too hard to dig with attached parts.");
        }

        private bool VehicleCanDigBlock(Block targetBlock)
        {
            // A non-solid block can always be dug. A solid block needs both its base and its
            // mineral at or below MaxDrillHardness; for example, a drill of 3 with base 2 and
            // mineral 4 fails.
            if (!targetBlock.IsSolid)
                return true;
            if (targetBlock.Base.Hardness > package.Scene.Vehicle.MaxDrillHardness)
                return false;
            if (targetBlock.HasMineral && targetBlock.Mineral.Hardness > package.Scene.Vehicle.MaxDrillHardness)
                return false;
            return true;
        }
    }
}
