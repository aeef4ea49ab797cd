using System.Collections.Generic;
using Shared.GameSimulation.GameScene;

namespace Shared.GameSimulation.Input
{
    /// <summary>
    /// What the page sends for a run: the map's seed and minerals, the vehicle's parts and start.
    /// The scripts are filled in from the open project.
    /// </summary>
    public class SimulationInput
    {
        public int Seed { get; set; }
        public List<MineralData> Minerals { get; set; } = new List<MineralData>();
        public List<PartData> AttachedParts { get; set; } = new List<PartData>();
        public Vector StartPosition { get; set; }
        public List<string> Scripts { get; set; } = new List<string>();
    }
}
