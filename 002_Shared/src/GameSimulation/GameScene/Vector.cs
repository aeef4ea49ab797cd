using Newtonsoft.Json;

namespace Shared.GameSimulation.GameScene
{
    /// <summary>
    /// A tile position or a chunk's indexes; Y grows downwards, so negative Y is above the surface.
    /// Equal when both coordinates are.
    /// </summary>
    public class Vector
    {
        [JsonConstructor]
        public Vector(int x, int y)
        {
            X = x;
            Y = y;
        }

        public Vector(Vector other) : this(other.X, other.Y)
        {
        }

        public int X { get; set; }
        public int Y { get; set; }

        public Vector Add(int x, int y)
        {
            return new Vector(X + x, Y + y);
        }

        public Vector Multiply(int multiplier)
        {
            return new Vector(X * multiplier, Y * multiplier);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector other && other.X == X && other.Y == Y;
        }

        public override int GetHashCode()
        {
            return X * 397 ^ Y;
        }
    }
}
