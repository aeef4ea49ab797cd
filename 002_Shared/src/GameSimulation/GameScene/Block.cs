namespace Shared.GameSimulation.GameScene
{
    /// <summary>
    /// One tile read from its chunk's layers as GameMap writes them: the base layer holds the base
    /// id + 3 on solid tiles and the bare base id on air tiles, the mineral layer the mineral id +
    /// 6. An invisible chunk is all air.
    /// </summary>
    public class Block
    {
        private static readonly int solidBaseShift = 3;
        private static readonly int mineralShift = 6;

        public Block(Chunk chunk, Vector position, MineralRepository repository)
        {
            IsAir = true;
            if (chunk.Invisible)
                return;

            var x = position.X - chunk.Position.X;
            var y = position.Y - chunk.Position.Y;
            var baseValue = chunk.BaseLayer[y][x];
            if (baseValue < solidBaseShift)
                return;

            IsAir = false;
            Base = repository.GetBaseById(baseValue - solidBaseShift);
            Mineral = repository.GetMineralById(chunk.MineralLayer[y][x] - mineralShift);
        }

        public bool IsAir { get; private set; }
        public bool IsSolid => !IsAir;
        public bool HasMineral => Mineral != null;
        public MineralData Mineral { get; private set; }
        public MineralData Base { get; private set; }
    }
}
