/*
 * Stands for a chunk with a negative Y index, carrying only its indexes and start position and no
 * layers.
 */
namespace Shared.GameSimulation.GameScene
{
    class InvisibleChunk : Chunk
    {
        public InvisibleChunk(Vector indexes, Vector position)
        {
            this.Invisible = true;
            this.Indexes = indexes;
            this.Position = position;
        }
    }
}
