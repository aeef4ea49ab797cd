/*
 * Seismic detector reading: for each direction, the hardness of the blocks at distances 1, 2, … up
 * to the detector strength.
 */
using System.Collections.Generic;

namespace Shared.GameSimulation.ApiElements.Models
{
    public class SeismicDetectorResult : ISerializable
    {
        public List<int> forward { get; set; } = new List<int>();
        public List<int> up { get; set; } = new List<int>();
        public List<int> down { get; set; } = new List<int>();
        public List<int> back { get; set; } = new List<int>();
    }
}
