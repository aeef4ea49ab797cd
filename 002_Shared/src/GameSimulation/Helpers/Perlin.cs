/*
 * Produces 2-D gradient noise from a seeded permutation table. The constructor shuffles 0 to 255
 * and stores the table twice over. Perlin2 hashes the four corners of the unit cell around a
 * point, takes a diagonal gradient at each, and blends them with a smoothed bilinear
 * interpolation.
 */
using System;

namespace Shared.GameSimulation.Helpers
{
    /// <summary>
    /// 2-D gradient noise in about [-1, 1]; the same seed gives the same field.
    /// </summary>
    public class Perlin
    {
        /// <summary>
        /// Holds the 256 values twice, so that a sum such as left + cellY + 1, at most 255 + 255 +
        /// 1 = 511, needs no wrap.
        /// </summary>
        private readonly int[] permutation = new int[512];

        public Perlin(int seed)
        {
            var random = new Random(seed);
            var shuffled = new int[256];
            for (int i = 0; i < 256; i++)
                shuffled[i] = i;
            // A Fisher–Yates shuffle driven by the seeded Random, which keeps the table the same
            // for the same seed.
            for (int i = 255; i > 0; i--)
            {
                int j = random.Next(i + 1);
                (shuffled[i], shuffled[j]) = (shuffled[j], shuffled[i]);
            }
            for (int i = 0; i < 512; i++)
                permutation[i] = shuffled[i & 255];
        }

        public double Perlin2(double x, double y)
        {
            // The & 255 wraps both negative and large cells, so Floor(-1) = -1 becomes 255 and the
            // field repeats every 256 units.
            var cellX = (int)Math.Floor(x) & 255;
            var cellY = (int)Math.Floor(y) & 255;
            x -= Math.Floor(x);
            y -= Math.Floor(y);
            // Fade(0.5) = 0.125 * (0.5 * (3 - 15) + 10) = 0.5, and Fade(0) = 0, Fade(1) = 1, with
            // a flat slope at both ends.
            var u = Fade(x);
            var v = Fade(y);

            var left = permutation[cellX];
            var right = permutation[cellX + 1];
            var top = Lerp(u, Gradient(permutation[left + cellY], x, y), Gradient(permutation[right + cellY], x - 1, y));
            var bottom = Lerp(u, Gradient(permutation[left + cellY + 1], x, y - 1), Gradient(permutation[right + cellY + 1], x - 1, y - 1));
            // At any integer point u = v = 0 and x = y = 0, so the result is the top-left gradient
            // dotted with (0, 0), which is always 0.
            return Lerp(v, top, bottom);
        }

        private static double Fade(double t)
        {
            return t * t * t * (t * (t * 6 - 15) + 10);
        }

        private static double Lerp(double t, double a, double b)
        {
            return a + t * (b - a);
        }

        /// <summary>
        /// One of the four diagonal gradients, picked by the hash, dotted with the offset.
        /// </summary>
        private static double Gradient(int hash, double x, double y)
        {
            switch (hash & 3)
            {
                case 0: return x + y;
                case 1: return -x + y;
                case 2: return x - y;
                default: return -x - y;
            }
        }
    }
}
