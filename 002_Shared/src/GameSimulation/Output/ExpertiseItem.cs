using Shared.GameSimulation.GameScene;

namespace Shared.GameSimulation.Output
{
    /// <summary>
    /// One unloaded mineral and the expertise it gave.
    /// </summary>
    public class ExpertiseItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Value { get; set; }

        public static ExpertiseItem FromMineral(MineralData mineral)
        {
            return new ExpertiseItem { Id = mineral.Id, Name = mineral.Name, Value = mineral.Value };
        }
    }
}
