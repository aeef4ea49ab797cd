/*
 * Adds vehicle.cargo, with unload, getCapacity and getUsedSpace, to the script API. Unloading
 * needs a running engine and always empties the cargo. Only at the start tile does it record the
 * mineral Ids, add their summed Value to the summary's expertise and list each mineral as an
 * expertise item; anywhere else the unloaded minerals are simply discarded.
 */
using NiL.JS;
using NiL.JS.Core;
using Shared.GameSimulation.GameScene;
using Shared.GameSimulation.Output;
using System;
using System.Linq;

namespace Shared.GameSimulation.ApiElements
{
    class Cargo : ApiElement
    {
        private readonly string apiGroupName = "cargo";
        public Cargo(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }
        protected override void Register(NiL.JS.Module module)
        {            
            // Creates the empty cargo object first, because the property definitions below read it
            // back through the global vehicle variable, which must already exist.
            module.Context.Eval(ApiElement.apiRootElement + "." + apiGroupName + " = {}");
            module.Context.GetVariable(ApiElement.apiRootElement).GetProperty(apiGroupName).DefineProperty("unload").Assign(JSValue.Marshal(new Action(Unload)));
            module.Context.GetVariable(ApiElement.apiRootElement).GetProperty(apiGroupName).DefineProperty("getCapacity").Assign(JSValue.Marshal(new Func<double>(GetCapacity)));
            module.Context.GetVariable(ApiElement.apiRootElement).GetProperty(apiGroupName).DefineProperty("getUsedSpace").Assign(JSValue.Marshal(new Func<double>(GetUsedSpace)));
        }

        private double GetUsedSpace()
        {
            // Counts the stored minerals, not their weight.
            return package.Scene.Vehicle.Cargo.Count;
        }

        private void Unload()
        {
            ThrowIfEngineFailure("unload");
            var unloaded = package.Scene.Vehicle.UnloadCargo();
            if (package.Scene.Vehicle.AtStartTile)
            {
                package.CurrentResult.AddStep("unload " + string.Join(" ", unloaded.Select(x => x.Id)));
                // For example, minerals worth 5 and 8 add 13 expertise.
                var expertise = unloaded.Sum(x => x.Value);
                package.CurrentResult.Summary.GatheredExpertise += expertise;
                package.CurrentResult.AddStep("addExpertise " + expertise);
                foreach (var minerals in unloaded)
                    package.CurrentResult.Summary.AddExperiseItem(Output.ExpertiseItem.FromMineral(minerals));
            }
            else
            {
                package.CurrentResult.AddStep("unload");
            }
        }

        private double GetCapacity()
        {
            return package.Scene.Vehicle.CargoCapacity;
        }
    }
}
