/*
 * Looks up rows of the loaded mineral table by layer or by Id.
 */
using System.Collections.Generic;
using System.Linq;

namespace Shared.GameSimulation.GameScene
{
    public class MineralRepository
    {
        private List<MineralData> minerals;

        public MineralRepository(List<MineralData> minerals)
        {
            this.minerals = minerals;
        }

        public List<MineralData> GetMineralsOfLayer(string layerName)
        {
            // Returns only enabled minerals, ordered by DrawOrder so that GameMap draws later ones
            // over earlier ones. OrderBy keeps the list order for ties.
            return minerals
                .Where(x => x.Enabled)
                .Where(x => x.Layer == layerName)
                .OrderBy(x => x.DrawOrder)
                .ToList();
        }
        public MineralData GetMineralById(int id)
        {
            // Ignores Enabled and searches only the Minerals layer, returning null when nothing
            // matches.
            return minerals.Where(x => x.Layer == "Minerals").FirstOrDefault(x => x.Id == id);
        }
        public MineralData GetBaseById(int id)
        {
            return minerals.Where(x => x.Layer == "Base").FirstOrDefault(x => x.Id == id);
        }
    }
}
