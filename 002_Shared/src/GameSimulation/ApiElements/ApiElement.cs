/*
 * Base class for the script API groups. Each subclass registers its JavaScript functions in
 * Register. The shared helpers check the engine and the weight, apply falling and log steps, all
 * against the package's scene and current result.
 */
using NiL.JS.Core;

namespace Shared.GameSimulation.ApiElements
{
    abstract class ApiElement
    {
        public static readonly string apiRootElement = "vehicle";

        protected readonly SimulationPackage package;

        public ApiElement(NiL.JS.Module module, SimulationPackage package)
        {
            this.package = package;
            // Register runs inside this constructor. Derived field initializers such as
            // apiGroupName are already set by then, because C# runs them before the base
            // constructor, but derived constructor bodies have not run yet.
            Register(module);
        }

        abstract protected void Register(NiL.JS.Module module);

        protected void ThrowIfEngineFailure(string actionName = "do this action")
        {
            if (!package.Scene.Vehicle.EngineRunning)
                throw new GameException("Unable to " + actionName + " without engine power");
        }

        protected void ThrowIfOverweight()
        {
            if (package.Scene.Vehicle.WeightRatio >= 1.0)
                throw new GameException("The vehicle is overweight and unable to move");
        }

        protected void FallIfNeeded()
        {
            if (package.Scene.Vehicle.FlightMode)
                return;

            int fallenBlocks = 0;
            while (package.Scene.Map.GetBlockAt(package.Scene.Vehicle.GetPositionBelow()).IsAir)
            {
                package.Scene.Vehicle.CurrentTile.Y++;
                package.CurrentResult.AddStep("fall");
                fallenBlocks++;
            }
            // Each tile fallen records a "fall" step, and a fall of more than one tile costs 20
            // damage per extra tile. For example, a 3-tile fall costs 40 and a 1-tile fall costs
            // nothing.
            if (fallenBlocks > 1)
                package.Scene.Vehicle.TakeDamage(20 * (fallenBlocks - 1));
        }

        protected void Log(string message)
        {
            package.CurrentResult.AddStep("log " + message);
        }

    }
}
