/*
 * Reads a whole packaged asset file as text, disposing the asset stream once it has been read to
 * the end.
 */
using Android.App;
using Shared.NativeInterfaces;
using System.IO;

namespace RalneRa.Services
{
    public class AssetReader : IAssetReader
    {
        public string ReadAssetFile(string relativePath)
        {
            using (StreamReader reader = new StreamReader(Application.Context.Assets.Open(relativePath)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
