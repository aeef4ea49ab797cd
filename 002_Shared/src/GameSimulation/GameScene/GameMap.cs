/*
 * Generates terrain chunk by chunk, each 16 by 16 tiles, from a seed and the mineral table, and
 * records dug holes in separate shaft grids. Every GetBlockAt call rebuilds the whole chunk that
 * contains the position. It builds an air map from the shaft grid plus the cave minerals, then a
 * base map and a mineral map, each drawn with Perlin noise and masked by the air map. Noise is
 * reseeded per mineral from seed plus mineral Id, so a chunk always regenerates the same way. The
 * shaft grids are therefore the only state that changes, and MakeHoleAt only has to mark a cell
 * there.
 */
using Shared.GameSimulation.Input;
using Shared.GameSimulation.Helpers;
using System.Collections.Generic;
using System;
using Shared.GameSimulation;
using System.Linq;

namespace Shared.GameSimulation.GameScene
{
    public class GameMap
    {
        private int seed;
        /// <summary>
        /// Replaced for every mineral drawn in AlterMap.
        /// </summary>
        private Perlin perlin;
        private readonly int tileSize = 1;
        public static readonly int chunkSize = 16;

        /// <summary>
        /// Shaft grids are indexed [chunk Y][chunk X], then [y][x] inside the chunk, and a cell of
        /// 1 is a dug hole. The positive grid holds chunk columns 0 and up; the negative grid holds
        /// column -1 at index 0, -2 at index 1, and so on.
        /// </summary>
        private List<List<List<List<int>>>> positiveXShaftChunks = new List<List<List<List<int>>>>();
        private List<List<List<List<int>>>> negativeXShaftChunks = new List<List<List<List<int>>>>();

        public GameMap(SimulationInput input)
        {
            seed = input.Seed;
            MineralRepository = new MineralRepository(input.Minerals);
        }

        public MineralRepository MineralRepository { get; set; }

        public Block GetBlockAt(Vector position)
        {
            var block = new Block(GetChunkOfPosition(position), position, MineralRepository);
            return block;
        }

        public void MakeHoleAt(Vector position)
        {
            // Positions with negative Y are never marked in the shaft grids.
            if (position.Y < 0)
                return;
            var chunkIndexes = Chunk.IndexesFromPosition(position);
            EnsureShaftChunksExist(chunkIndexes);

            var chunkMap = chunkIndexes.X < 0 ?
                    negativeXShaftChunks[chunkIndexes.Y][-chunkIndexes.X - 1] :
                    positiveXShaftChunks[chunkIndexes.Y][chunkIndexes.X];

            // If the indexes come back as (1, 2), position (20, 37) becomes (4, 5) inside that
            // chunk.
            var intraChunkPosition = position.Add(-chunkIndexes.X * chunkSize, -chunkIndexes.Y * chunkSize);

            // CreateAirMap clones this grid, so the marked cell reads as air from the next
            // GetBlockAt on.
            chunkMap[intraChunkPosition.Y][intraChunkPosition.X] = 1;
        }

        private Chunk GetChunkOfPosition(Vector position)
        {
            var chunkIndexes = Chunk.IndexesFromPosition(position);
            // For example, indexes (-1, 2) give a chunk start of (-16, 32).
            var chunkStart = chunkIndexes.Multiply(chunkSize);

            // Grows the shaft grids before CreateAirMap indexes them.
            EnsureShaftChunksExist(chunkIndexes);
            if (chunkIndexes.Y < 0)
                return new InvisibleChunk(chunkIndexes, chunkStart);

            // The air map is built first because both other layers are masked by it.
            var airMap = CreateAirMap(chunkStart, chunkIndexes);
            return new Chunk
            {
                Indexes = chunkIndexes,
                Position = chunkStart.Multiply(tileSize),
                BaseLayer = CreateBaseMap(chunkStart, airMap),
                MineralLayer = CreateMineralMap(chunkStart, airMap)
            };
        }

        private void EnsureShaftChunksExist(Vector currentChunkIndexes)
        {
            // Keeps at least one spare row past the requested one, so the grid always holds Y + 2
            // rows, and at least two for rows above the surface.
            var missingYRows = Math.Max(currentChunkIndexes.Y, 0) + 1 - (positiveXShaftChunks.Count - 1);
            // On an empty map at chunk Y 0 this gives 0 + 1 - (-1) = 2 rows. At chunk Y 3 with 2
            // rows it adds 3, giving 5.
            ExpandY(missingYRows);

            // Reading row 0 relies on ExpandY having created at least one row. With one column and
            // chunk X 2, this adds 2 + 1 - 0 = 3, giving 4 columns.
            var missingPosXCols = currentChunkIndexes.X + 1 - (positiveXShaftChunks[0].Count - 1);
            ExpandX(positiveXShaftChunks, missingPosXCols);

            // Chunk X -1 needs index 0 in the negative grid, and with one column this adds 1. For
            // non-negative X the count is zero or less, so nothing is added.
            missingPosXCols = -currentChunkIndexes.X - (negativeXShaftChunks[0].Count - 1);
            ExpandX(negativeXShaftChunks, missingPosXCols);
        }

        private void ExpandX(List<List<List<List<int>>>> chunks, int count)
        {
            // Adds count maps to every existing row, so all rows keep the same width. A zero or
            // negative count adds nothing.
            for (int i = 0; i < count; i++)
                foreach (var topRow in chunks)
                    topRow.Add(CreateNewMap());
        }

        private void ExpandY(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // New rows copy the width of row 0, or start with one map when the grid is empty,
                // so ExpandX can always read row 0.
                var existingRowSize = positiveXShaftChunks.Count > 0 ? positiveXShaftChunks[0].Count : 1;
                var currentRow = new List<List<List<int>>>();
                for (int x = 0; x < existingRowSize; x++)
                    currentRow.Add(CreateNewMap());
                positiveXShaftChunks.Add(currentRow);

                existingRowSize = negativeXShaftChunks.Count > 0 ? negativeXShaftChunks[0].Count : 1;
                currentRow = new List<List<List<int>>>();
                for (int x = 0; x < existingRowSize; x++)
                    currentRow.Add(CreateNewMap());
                negativeXShaftChunks.Add(currentRow);
            }
        }
       
        private List<List<int>> CreateAirMap(Vector startCoord, Vector chunkIndexes)
        {
            var shaftChunk = chunkIndexes.X < 0 ?
                    negativeXShaftChunks[chunkIndexes.Y][-chunkIndexes.X - 1] :
                    positiveXShaftChunks[chunkIndexes.Y][chunkIndexes.X];

            // Works on a clone so the cave minerals drawn below never write into the persistent
            // shaft grid.
            var map = CloneMap(shaftChunk);

            // Cave minerals write their own Id into the clone, so a cell that is a hole or holds a
            // positive-Id cave reads above zero.
            foreach (var minerals in MineralRepository.GetMineralsOfLayer("Caves"))
                AlterMap(map, minerals, startCoord, CreateNewMap(), n => 0);

            return map;
        }

        private List<List<int>> CreateBaseMap(Vector startCoord, List<List<int>> airMap)
        {
            var map = CreateNewMap();
            foreach (var minerals in MineralRepository.GetMineralsOfLayer("Base"))
                AlterMap(map, minerals, startCoord, CreateNewMap(), n => 0);
            // Every cell is shifted by 3 and air cells are shifted back. So a base Id of 2 is
            // stored as 5 when solid and as 2 under air.
            AddToEveryBlockValue(map, 3);
            TransformByMap(map, airMap, id => id - 3);

            return map;
        }        
        private List<List<int>> CreateMineralMap(Vector startCoord, List<List<int>> airMap)
        {            
            var map = CreateNewMap();
            foreach (var minerals in MineralRepository.GetMineralsOfLayer("Minerals"))
                AlterMap(map, minerals, startCoord, airMap, n => 0);
            // After the shift, an air cell and a cell without a mineral both store 6, while a
            // mineral with Id 4 stores 10.
            AddToEveryBlockValue(map, 6);

            return map;
        }

        private List<List<int>> TransformByMap(List<List<int>> subjectMap, List<List<int>> selectionMap, Func<int, int> transformation)
        {
            // Transforms only the cells where selectionMap is above zero, and both maps must have
            // the same dimensions.
            for (int y = 0; y < subjectMap.Count; y++)
                for (int x = 0; x < subjectMap[y].Count; x++)
                    if (selectionMap[y][x] > 0)
                        subjectMap[y][x] = transformation(subjectMap[y][x]);
            return subjectMap;
        }

        private void AddToEveryBlockValue(List<List<int>> map, int add)
        {
            for (int y = 0; y < map.Count; y++)
                for (int x = 0; x < map[y].Count; x++)
                    map[y][x] += add;
        }

        /// <summary>
        /// Draws one mineral over the chunk that starts at startCoord. A cell whose scaled noise
        /// exceeds Treshold gets the mineral Id, or the exclusion function's value where
        /// exclusionMap is set. Cells outside the depth range keep noise 0, so they are drawn only
        /// when Treshold is negative. Minerals drawn later overwrite earlier ones.
        /// </summary>
        private void AlterMap(List<List<int>> map, MineralData mineral, Vector startCoord, List<List<int>> exclusionMap, Func<int, int> exclusionFunction)
        {
            if (mineral.NotDrawn)
                return;

            // Seeding with seed plus Id gives each mineral its own pattern, the same in every
            // chunk and on every call.
            perlin = new Perlin(seed + mineral.Id);
            for (int x = 0; x < chunkSize; x++)
            {
                for (int y = 0; y < chunkSize; y++)
                {
                    var coordinateX = x + startCoord.X;
                    var coordinateY = y + startCoord.Y;
                    var perlinValue = 0.0;
                    // Both depth bounds are exclusive, and a MaxDepth of -1 means there is no
                    // lower limit.
                    if (coordinateY > mineral.MinDepth)
                    {
                        if (mineral.MaxDepth == -1 || coordinateY < mineral.MaxDepth)
                        {
                            perlinValue = perlin.Perlin2(coordinateX / (double)mineral.Scale, coordinateY / (double)mineral.Scale) * 0.5 + 0.5;

                            // With MinDepth 10 and TransitionHeight 5, a cell at y 12 loses (15 -
                            // 12) / 5 = 0.6.
                            if (coordinateY < mineral.MinDepth + mineral.TransitionHeight)
                                perlinValue -= ((double)mineral.MinDepth + mineral.TransitionHeight - coordinateY) / mineral.TransitionHeight;
                            // With MaxDepth 100 and TransitionHeight 5, a cell at y 97 loses 1 +
                            // (97 - 100) / 5 = 0.4, and one at y 99 loses 0.8.
                            if (mineral.MaxDepth != -1)
                                if (coordinateY > mineral.MaxDepth - mineral.TransitionHeight)
                                    perlinValue -= 1.0 + ((double)coordinateY - mineral.MaxDepth) / mineral.TransitionHeight;
                        }
                    }

                    perlinValue *= 256.0;
                    if (perlinValue > mineral.Treshold)
                        if (exclusionMap.Count > 0 && exclusionMap[y][x] > 0)
                            map[y][x] = exclusionFunction(mineral.Id);
                        else
                            map[y][x] = mineral.Id;
                }
            }
        }

        /// <summary>
        /// Copies cell by cell into a new map. The inner loop is bounded by the row count, which
        /// works because every map is square.
        /// </summary>
        private List<List<int>> CloneMap(List<List<int>> map)
        {
            var clone = CreateNewMap();
            for (int y = 0; y < map.Count; y++)
                for (int x = 0; x < map.Count; x++)
                    clone[y][x] = map[y][x];
            return clone;
        }

        private List<List<int>> CreateNewMap()
        {
            // Every map is chunkSize rows of chunkSize zeros, indexed [y][x].
            var singleLayerMap = new List<List<int>>(chunkSize);
            for (int i = 0; i < chunkSize; i++)
                singleLayerMap.Add(Enumerable.Repeat(0, chunkSize).ToList());
            return singleLayerMap;
        }
    }
}
