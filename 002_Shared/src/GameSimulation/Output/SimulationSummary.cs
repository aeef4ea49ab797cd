using System.Collections.Generic;

namespace Shared.GameSimulation.Output
{
    /// <summary>
    /// What a whole run gathered: the expertise and the items unloaded at the start tile.
    /// </summary>
    public class SimulationSummary
    {
        public int GatheredExpertise { get; set; }

        public List<ExpertiseItem> ExpertiseItems { get; private set; } = new List<ExpertiseItem>();

        public void AddExperiseItem(ExpertiseItem item)
        {
            ExpertiseItems.Add(item);
        }
    }
}
