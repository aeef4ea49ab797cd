using System;
using System.Collections.Generic;

namespace Shared.GameSimulation.GameScene
{
    /// <summary>
    /// A square of GameMap.chunkSize tiles; its layers are indexed [y][x] from Position.
    /// </summary>
    public class Chunk
    {
        public Vector Indexes { get; set; }
        public Vector Position { get; set; }
        public List<List<int>> BaseLayer { get; set; }
        public List<List<int>> MineralLayer { get; set; }
        public bool Invisible { get; set; }

        /// <summary>
        /// Rounds down, so position (-3, 20) lies in chunk (-1, 1).
        /// </summary>
        public static Vector IndexesFromPosition(Vector position)
        {
            return new Vector(
                (int)Math.Floor(position.X / (double)GameMap.chunkSize),
                (int)Math.Floor(position.Y / (double)GameMap.chunkSize));
        }
    }
}
