using System;

namespace Shared.GameSimulation.GameScene
{    
    public class MineralData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }

        /// <summary>
        /// true = not drawn on map when generating
        /// </summary>
        public bool NotDrawn { get; set; }

        /// <summary>
        /// true = cannot be mined
        /// </summary>
        public bool NotMined { get; set; }

        /// <summary>
        /// true = not added to cargo when mined
        /// </summary>
        public bool NotStored { get; set; }

        /// <summary>
        /// 0 = yields itself when mined, otherwise the id of the mineral yielded
        /// </summary>
        public int YieldsWhenMined { get; set; }

        /// <summary>
        /// expertise gained when unloaded
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Drill part bit limitations
        /// </summary>
        public int Hardness { get; set; }

        /// <summary>
        /// Vehicle weight gain
        /// </summary>
        public int Weight { get; set; }

        /// <summary>
        /// Read from the TSV line but not used by the map or the dig code.
        /// </summary>
        public int Temperature { get; set; }

        public string Layer { get; set; } // "Base", "Minerals" or "Caves"

        /// <summary>
        /// The order that the perlin generating happens.
        /// </summary>
        public int DrawOrder { get; set; }

        /// <summary>
        /// The length of one vein zone vertically
        /// </summary>
        public int Scale { get; set; }

        /// <summary>
        /// From 256
        /// </summary>
        public int Treshold { get; set; }

        /// <summary>
        /// Where the mineral will start being drawn.
        /// </summary>
        public int MinDepth { get; set; }

        /// <summary>
        /// (Optional) where the mineral will stop being drawn.
        /// </summary>
        public int MaxDepth { get; set; }

        /// <summary>
        /// The length of the transition between full density and the flat [0-256]
        /// </summary>
        public int TransitionHeight { get; set; }

        public string Color { get; set; }

        public MineralData() { }
        /// <summary>
        /// Parses one tab-separated row with at least 19 columns in fixed order; flags count as
        /// true only for the value 1, and a malformed number throws.
        /// </summary>
        public MineralData(string tsvLine)
        {
            var items = tsvLine.Split('\t');            
            Name = items[0];
            Hardness = int.Parse(items[1]);
            Weight = int.Parse(items[2]);
            Value = int.Parse(items[3]);
            Temperature = int.Parse(items[4]);
            MinDepth = int.Parse(items[5]);
            Enabled = 1 == int.Parse(items[6]);
            NotDrawn = 1 == int.Parse(items[7]);
            NotMined = 1 == int.Parse(items[8]);
            NotStored = 1 == int.Parse(items[9]);
            YieldsWhenMined = int.Parse(items[10]);
            Id = int.Parse(items[11]);
            Layer = items[12];
            DrawOrder = int.Parse(items[13]);
            Scale = int.Parse(items[14]);
            Treshold = int.Parse(items[15]);
            // -1 means no lower limit.
            MaxDepth = int.Parse(items[16]);
            TransitionHeight = int.Parse(items[17]);
            Color = items[18];
        }
    }
}
