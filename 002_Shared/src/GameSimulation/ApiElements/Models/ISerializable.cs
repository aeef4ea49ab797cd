namespace Shared.GameSimulation.ApiElements.Models
{
    /// <summary>
    /// Marks a .NET result that scripts print as its JSON serialization.
    /// </summary>
    public interface ISerializable
    {
    }
}
