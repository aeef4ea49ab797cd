/*
 * Adds sensors.readSeismicImg, readSeismicDet, readThermometer and readWeight to the script API.
 * Readings are computed from the map around the vehicle's current tile and from summed part
 * properties of the attached equipment. The seismic and thermal readings throw a GameException
 * when a needed property sums to zero. No reading records a step or moves the vehicle.
 */
using System;
using System.Collections.Generic;
using NiL.JS.Core;
using Shared.GameSimulation.ApiElements.Models;
using Shared.GameSimulation.GameScene;

namespace Shared.GameSimulation.ApiElements
{
    internal class Sensors : ApiElement
    {
        public Sensors(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }

        protected override void Register(NiL.JS.Module module)
        {
            var apiGroupName = "sensors";
            module.Context.Eval(apiRootElement + "." + apiGroupName + " = {}");

            module.Context.GetVariable(apiRootElement).GetProperty(apiGroupName).DefineProperty("readSeismicImg").Assign(
                JSValue.Marshal(new Func<List<List<int>>>(GetSeismicImagingResult)));

            module.Context.GetVariable(apiRootElement).GetProperty(apiGroupName).DefineProperty("readSeismicDet").Assign(
                JSValue.Marshal(new Func<SeismicDetectorResult>(GetSeismicDetectorResult)));

            module.Context.GetVariable(apiRootElement).GetProperty(apiGroupName).DefineProperty("readThermometer").Assign(
                JSValue.Marshal(new Func<double>(GetThermometerResult)));

            module.Context.GetVariable(apiRootElement).GetProperty(apiGroupName).DefineProperty("readWeight").Assign(
                JSValue.Marshal(new Func<double>(GetWeight)));
        }

        private double GetWeight()
        {
            return this.package.Scene.Vehicle.Weight;
        }

        private double GetThermometerResult()
        {
            var noiseReduction = package.Scene.Vehicle.GetPartPropertySum("Thermal Noise");

            if (noiseReduction == 0)
            {
                throw new GameException("API call failed, because Thermometer is not attached to vehicle", Array.Empty<object>());
            }

            var tilePosition = this.package.Scene.Vehicle.CurrentTile;
            // Seeded with Seed plus X % 1000 plus Y % 1000, so repeated readings on the same tile
            // draw the same noise; e.g. Seed 7 at (1003, 20) gives 30.
            var random = new Random(this.package.Scene.Seed + tilePosition.X % 1000 + tilePosition.Y % 1000);

            double totalTemperature = 0;
            double totalEffect = 0;
            // Samples the 9×9 square within 4 tiles of the vehicle.
            var range = 4;
            var divisor = 3;
            double minEffectCancellation = 0.00000001;

            for (int y = tilePosition.Y - range; y <= tilePosition.Y + range; y++)
            {
                for (int x = tilePosition.X - range; x <= tilePosition.X + range; x++)
                {
                    Block target = this.package.Scene.Map.GetBlockAt(new Vector(x, y));

                    // Mineral temperature wins over base temperature; a block with neither counts
                    // as 25.
                    int temperature = target.Mineral?.Temperature ?? target.Base?.Temperature ?? 25;
                    int distancePow2 = (x - tilePosition.X) * (x - tilePosition.X) + (y - tilePosition.Y) * (y - tilePosition.Y);

                    // Weight falls with squared distance: the own tile is capped at 1, a neighbour
                    // gets 1/3 and a diagonal 1/6. The tiny constant keeps distance 0 from
                    // dividing by zero.
                    double effect = Math.Min(1d / (distancePow2 * divisor + minEffectCancellation), 1);

                    totalEffect += effect;
                    // Noise adds NextDouble() times the Thermal Noise sum, so between 0 and that
                    // sum.
                    double ourTotalTemperature = (temperature + random.NextDouble() * noiseReduction) * effect;
                    totalTemperature += ourTotalTemperature;
                }
            }

            // A weighted mean, so far tiles shift the reading little.
            return totalTemperature / totalEffect;
        }

        private SeismicDetectorResult GetSeismicDetectorResult()
        {
            double str = package.Scene.Vehicle.GetPartPropertySum("S. Detector Strength");

            if (str == 0)
            {
                throw new GameException("API call failed, because Seismic Detector is not attached to vehicle", Array.Empty<object>());
            }

            var result = new SeismicDetectorResult();
            var curPos = package.Scene.Vehicle.CurrentTile;
            var facingX = package.Scene.Vehicle.FacingX;

            // Loops while i <= str, e.g. strength 3 gives three values per list, nearest first;
            // forward and back follow FacingX, and up is Y - 1.
            for (int i = 1; i <= str; i++)
            {
                var block = package.Scene.Map.GetBlockAt(new Vector(curPos.X + facingX * i, curPos.Y));
                // Hardness comes from the mineral, then the base block, else 0.
                result.forward.Add(block.Mineral?.Hardness ?? block.Base?.Hardness ?? 0);
                block = package.Scene.Map.GetBlockAt(new Vector(curPos.X - facingX * i, curPos.Y));
                result.back.Add(block.Mineral?.Hardness ?? block.Base?.Hardness ?? 0);
                block = package.Scene.Map.GetBlockAt(new Vector(curPos.X, curPos.Y - i));
                result.up.Add(block.Mineral?.Hardness ?? block.Base?.Hardness ?? 0);
                block = package.Scene.Map.GetBlockAt(new Vector(curPos.X, curPos.Y + i));
                result.down.Add(block.Mineral?.Hardness ?? block.Base?.Hardness ?? 0);
            }

            return result;
        }

        private List<List<int>> GetSeismicImagingResult()
        {
            int str = (int)package.Scene.Vehicle.GetPartPropertySum("Img Vibration Strength");
            double noiseReduction = package.Scene.Vehicle.GetPartPropertySum("Img Noise Reduction");
            int recognition = (int)package.Scene.Vehicle.GetPartPropertySum("Img Recognition");

            Vector curPos = package.Scene.Vehicle.CurrentTile;
            // Seeded with Seed alone, so every call in a scene draws from the same sequence
            // regardless of position.
            Random accurateinessDistributor = new Random(package.Scene.Seed);
            List<List<int>> result = new List<List<int>>();

            if (str == 0 || noiseReduction == 0 || recognition == 0)
            {
                throw new GameException("API call failed, because Seismic Imaging equipment is not attached to vehicle", Array.Empty<object>());
            }

            // Rows run by y and columns by x; strength 2 gives a 5×5 grid centred on the vehicle.
            for (int y = curPos.Y - str; y <= curPos.Y + str; y++)
            {
                List<int> line = new List<int>();
                result.Add(line);
                for (int x = curPos.X - str; x <= curPos.X + str; x++)
                {
                    Block tile = package.Scene.Map.GetBlockAt(new Vector(x, y));
                    int tileHardness = tile.Mineral?.Hardness ?? tile.Base?.Hardness ?? 0;

                    // A mineral whose Id exceeds the summed recognition is reported as -1 and
                    // takes no random draw, which shifts the noise for the tiles after it.
                    if (recognition < (tile.Mineral?.Id ?? 0))
                    {
                        tileHardness = -1;
                    }
                    else
                    {
                        // Next(0, 200) gives 0–199, so halfRandom lies in -1.00 to 0.99.
                        double halfRandom = (double)(accurateinessDistributor.Next(0, 200) - 100) / 100;
                        double randomDeviation = halfRandom - halfRandom * ((double)noiseReduction / 100);
                        // Deviation shrinks by the noise reduction as a percentage: hardness 50,
                        // draw 150 (0.5) and reduction 40 give 0.5 - 0.2 = 0.3, so 50 + 15 = 65. A
                        // reduction of 100 gives exact values, and the cast truncates toward zero.
                        tileHardness += (int)(randomDeviation * tileHardness);
                    }

                    line.Add(tileHardness);
                }
            }

            return result;
        }
    }
}
