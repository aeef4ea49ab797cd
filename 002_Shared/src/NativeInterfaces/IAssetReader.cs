/*
 * Reads a bundled asset file as text from a relative path.
 */
namespace Shared.NativeInterfaces
{
    public interface IAssetReader
    {
        string ReadAssetFile(string relativePath);
    }
}
