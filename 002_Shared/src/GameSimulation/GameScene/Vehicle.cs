/*
 * Holds the vehicle's simulated state: position and facing, engine and flight flags, fuel,
 * durability, weight, cargo and the stats summed from attached parts. The constructor first
 * indexes every part property by name, then reads each stat as a sum over those lists, so a
 * missing property becomes 0. The API elements call its methods to move, damage, load and fuel the
 * vehicle. Each change records a step in package.CurrentResult, and TakeDamage and ConsumeFuel can
 * end an action by stopping the engine and throwing GameException.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.GameSimulation.Input;

namespace Shared.GameSimulation.GameScene
{
    public class Vehicle
    {
        private SimulationPackage package;

        public Dictionary<string, PartData> AttachedPartsById { get; set; } = new Dictionary<string, PartData>();
        /// <summary>
        /// Each property name maps to one value per attached part that has it, in the order the
        /// parts were loaded.
        /// </summary>
        public Dictionary<string, List<double>> AttachedPartProperties { get; set; } = new Dictionary<string, List<double>>();
        
        /// <summary>
        /// Defaults to 1; it is added to X for the tile in front and subtracted for the tile
        /// behind.
        /// </summary>
        public int FacingX { get; set; } = 1;

        public List<MineralData> Cargo { get; set; } = new List<MineralData>();

        public Vehicle(SimulationInput input, SimulationPackage package)
        {
            this.package = package;
            // Parts must be loaded before ReadAttachedPartProps, which reads only
            // AttachedPartProperties.
            LoadAttachedParts(input.AttachedParts);
            ReadAttachedPartProps();

            CurrentTile = new Vector(input.StartPosition);
            StartTile = new Vector(CurrentTile);
        }

        public Vector CurrentTile { get; set; }        
        public Vector StartTile { get; set; }

        public bool EngineRunning { get; private set; }

        public bool FlightMode { get; set; }

        public double FuelLevel { get; private set; }
        public double FuelPerDrill { get; set; }
        public double FuelPerMove { get; set; }
        public double FuelPerFly { get; set; }

        public double Durability { get; set; }
        public double Weight { get; set; }
        public double WeightLimit { get; set; }
        /// <summary>
        /// With no Weight Limit part this divides by 0, so any positive weight gives infinity and
        /// ThrowIfOverweight throws.
        /// </summary>
        public double WeightRatio => Weight / WeightLimit;

        public double CargoCapacity { get; set; }

        public double MaxDrillHardness { get; set; }

        public int SeismicChargesAvailable { get; set; }

        public bool AtStartTile => CurrentTile.Equals(StartTile);

        public double GetPartPropertySum(string propertyName, string multiplierName = null)
        {
            if (!AttachedPartProperties.ContainsKey(propertyName))
                return 0;
            var sum = AttachedPartProperties[propertyName].Sum();
            // For example, Fuel Storage values [50, 30] sum to 80. A multiplier list [2, 1] sums
            // to 3, giving 240.
            if (string.IsNullOrEmpty(multiplierName) || !AttachedPartProperties.ContainsKey(multiplierName))
                return sum;

            var multiplierSum = AttachedPartProperties[multiplierName].Sum();
            return sum * multiplierSum;
        }

        public Vector GetPositionInFront()
        {
            return new Vector(CurrentTile.X + FacingX, CurrentTile.Y);
        }
        public Vector GetPositionBehind()
        {
            return new Vector(CurrentTile.X - FacingX, CurrentTile.Y);
        }
        /// <summary>
        /// Y grows downward, so below is Y + 1 and above is Y - 1.
        /// </summary>
        public Vector GetPositionBelow()
        {
            return new Vector(CurrentTile.X, CurrentTile.Y + 1);
        }

        public Vector GetPositionAbove()
        {
            return new Vector(CurrentTile.X, CurrentTile.Y - 1);
        }

        public void TakeDamage(double damage)
        {
            // Damage is capped at the remaining durability, so durability never drops below 0. For
            // example, 30 damage at 20 durability logs 20 and leaves 0, which scraps the vehicle.
            damage = System.Math.Min(Durability, damage);
            Durability -= damage;
            package.CurrentResult.AddStep("log Vehicle Damage: " + damage);
            package.CurrentResult.AddStep("takeDamage " + damage);
            // Any durability under 0.1 counts as destroyed. The engine is stopped and the
            // exception ends the current action.
            if (Durability < 0.1)
            {
                package.CurrentResult.AddStep("scrapped");
                SetEngine(false);
                throw new GameException("The vehicle was destroyed while mining. Now it's fully repaired.");
            }
        }

        public bool AddCargoIfPossible(MineralData mineral)
        {
            // Null arrives when Dig looks up a yielded Id that has no Minerals-layer entry.
            if (mineral == null)
                return false;
            if (mineral.NotStored)
                return false;
            // Capacity counts minerals, not weight. With capacity 3, a fourth mineral is refused
            // without recording a step.
            if (Cargo.Count >= CargoCapacity)
                return false;

            Cargo.Add(mineral);
            Weight += mineral.Weight;
            package.CurrentResult.AddStep("log 1x " + mineral.Name + " added to cargo space");
            package.CurrentResult.AddStep("addCargo " + mineral.Id);
            return true;
        }

        public List<MineralData> UnloadCargo()
        {
            // Returns the former cargo in a new list and replaces Cargo with an empty one. Weight
            // drops by exactly what AddCargoIfPossible added for those minerals.
            var newList = new List<MineralData>(Cargo);
            Weight -= Cargo.Sum(x => x.Weight);
            Cargo = new List<MineralData>();
            return newList;
        }

        public void SetEngine(bool newState)
        {
            // Records a step on every call, even when the state does not change.
            if (newState)
            {
                EngineRunning = true;
                package.CurrentResult.AddStep("startEngine");
            }
            else
            {
                EngineRunning = false;
                package.CurrentResult.AddStep("stopEngine");
            }
        }
        public void ConsumeFuel(double amount)
        {
            // On a shortfall nothing is deducted, the engine stops and the action is aborted. An
            // exact amount succeeds and leaves 0 fuel.
            if (FuelLevel < amount)
            {
                SetEngine(false);
                package.CurrentResult.AddStep("fuelEmpty");
                throw new GameException("Ran out of fuel during operation");
            }
            FuelLevel -= amount;
            package.Module.RestartTimeout();
        }

        #region private methods
        private void LoadAttachedParts(List<PartData> attachedParts)
        {
            foreach (var attachedPart in attachedParts)
            {
                // Dictionary.Add throws when two parts share an Id.
                AttachedPartsById.Add(attachedPart.Id, attachedPart);
                foreach (var property in attachedPart.Properties)
                {
                    if (AttachedPartProperties.ContainsKey(property.Key))
                        AttachedPartProperties[property.Key].Add(property.Value);
                    else
                        AttachedPartProperties.Add(property.Key, new List<double> { property.Value });
                }
            }
        }

        private void ReadAttachedPartProps()
        {
            // Each stat is 0 when no part defines it. Dig treats FuelPerDrill 0 as no drill, and
            // Engine treats FuelPerFly below 0.0001 as no engine.
            CargoCapacity = GetPartPropertySum("Cargo Capacity");
            FuelLevel = GetPartPropertySum("Fuel Storage");
            Weight = GetPartPropertySum("Weight");
            WeightLimit = GetPartPropertySum("Weight Limit");
            FuelPerDrill = GetPartPropertySum("Fuel / Drill");
            FuelPerMove = GetPartPropertySum("Fuel / Move");
            FuelPerFly = GetPartPropertySum("Fuel / Fly");            
            Durability = GetPartPropertySum("Durability");
            MaxDrillHardness = GetPartPropertySum("Max. Hardness");
            // The int cast truncates toward zero.
            SeismicChargesAvailable = (int)GetPartPropertySum("Equipment Uses");
        }
        #endregion
    }
}
