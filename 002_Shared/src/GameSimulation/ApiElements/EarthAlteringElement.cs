/*
 * Adds nothing to ApiElement; Dig derives from it and passes its constructor arguments straight
 * through.
 */
namespace Shared.GameSimulation.ApiElements
{
    abstract class EarthAlteringElement : ApiElement
    {
        public EarthAlteringElement(NiL.JS.Module module, SimulationPackage package) : base(module, package)
        {
        }
    }
}
