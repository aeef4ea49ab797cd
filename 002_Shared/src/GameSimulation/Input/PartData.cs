using System.Collections.Generic;

namespace Shared.GameSimulation.Input
{
    /// <summary>
    /// One part attached to the vehicle; its properties add up with those of the other parts.
    /// </summary>
    public class PartData
    {
        public string Id { get; set; }
        public Dictionary<string, double> Properties { get; set; } = new Dictionary<string, double>();
    }
}
