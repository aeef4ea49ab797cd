/*
 * Bundles the seed, the generated map and the vehicle, all built from one SimulationInput. The
 * vehicle also keeps the package so it can record steps.
 */
using Shared.GameSimulation.Input;

namespace Shared.GameSimulation.GameScene
{
    public class Scene
    {
        public Scene(SimulationInput input, SimulationPackage package)
        {
            Seed = input.Seed;
            Map = new GameMap(input);
            Vehicle = new Vehicle(input, package);
        }

        public int Seed { get; set; }
        public GameMap Map { get; set; }
        public Vehicle Vehicle { get; set; }
    }
}
