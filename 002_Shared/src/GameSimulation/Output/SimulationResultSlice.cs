using System.Collections.Generic;

namespace Shared.GameSimulation.Output
{
    /// <summary>
    /// A part of a run's steps, each a codeword with its arguments, e.g. "addCargo 7". All slices
    /// of a run share its summary.
    /// </summary>
    public class SimulationResultSlice
    {
        public SimulationResultSlice(SimulationSummary summary)
        {
            Summary = summary;
        }

        public List<string> Steps { get; private set; } = new List<string>();

        public SimulationSummary Summary { get; private set; }

        /// <summary>
        /// Set when the run ended on a game rule or a script error.
        /// </summary>
        public string ErrorMessage { get; set; }

        public void AddStep(string step)
        {
            Steps.Add(step);
        }
    }
}
