/*
 * Updates the bundled web app from a source on the local network.
 */
using System.Threading.Tasks;

namespace Shared.NativeInterfaces
{
    public interface IUpdater
    {
        Task UpdateWebAppFromLocalNetwork();
    }
}
