using System;
using Shared.Compilation;
using Shared.GameSimulation.GameScene;
using Shared.GameSimulation.Output;

namespace Shared.GameSimulation
{
    /// <summary>
    /// What one simulation run shares: the scene, the script's module and the slice that steps go
    /// to. A full slice is handed on and a new one, with the same summary, takes its place.
    /// </summary>
    public class SimulationPackage
    {
        public static readonly int stepsPerSlice = 100;

        private SimulationResultSlice currentResult = new SimulationResultSlice(new SimulationSummary());

        public event Action<SimulationResultSlice> OnFullSlice;

        public Scene Scene { get; set; }

        public ConfiguredNilModule Module { get; set; }

        public SimulationResultSlice CurrentResult
        {
            get
            {
                if (currentResult.Steps.Count >= stepsPerSlice)
                {
                    OnFullSlice?.Invoke(currentResult);
                    currentResult = new SimulationResultSlice(currentResult.Summary);
                }
                return currentResult;
            }
        }
    }
}
