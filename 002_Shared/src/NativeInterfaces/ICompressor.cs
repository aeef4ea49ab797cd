/*
 * Compresses a byte array and returns the compressed bytes.
 */
namespace Shared.NativeInterfaces
{
    public interface ICompressor
    {
        byte[] Compress(byte[] content);
    }
}
