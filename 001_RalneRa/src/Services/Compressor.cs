/*
 * Gzip-compresses a byte array entirely in memory and returns the compressed bytes.
 */
using Shared.NativeInterfaces;
using System.IO;
using System.IO.Compression;

namespace RalneRa.Services
{
    public class Compressor : ICompressor
    {
        public byte[] Compress(byte[] content)
        {
            using (MemoryStream input = new MemoryStream(content))
            {
                using (MemoryStream output = new MemoryStream())
                {
                    using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
                    {
                        input.CopyTo(gzip);
                        // Closing the gzip stream writes its final block and footer into output
                        // before ToArray; without it the returned bytes would be cut short.
                        gzip.Close();
                        return output.ToArray();
                    }
                }
            }
        }
    }
}
