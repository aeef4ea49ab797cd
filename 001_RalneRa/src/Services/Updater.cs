/*
 * Downloads a ZIP web-app package over HTTP, unpacks it into a fresh "UpdatePackage" folder under
 * the app's external files directory, adds two web-native bridge scripts from the app's bundled
 * assets, then asks the main activity to reload its web view from that local update.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Shared.Exceptions;
using Shared.NativeInterfaces;
using IOPath = System.IO.Path;

namespace RalneRa.Services
{
    public class Updater : IUpdater
    {

        private readonly IAssetReader assetReader;

        public Updater(IAssetReader assetReader)
        {
            this.assetReader = assetReader;
        }

        public async Task UpdateWebAppFromLocalNetwork()
        {
            using var client = new HttpClient();
            // The RALNERA_UPDATE_URL environment variable wins when set; otherwise a fixed
            // local-network address is used.
            var uri = new Uri(System.Environment.GetEnvironmentVariable("RALNERA_UPDATE_URL") ?? "http://192.168.0.11/ralnera/dist/release-package.zip");
            using var response = await client.GetAsync(uri);
            if (!response.IsSuccessStatusCode)
            {
                // Thrown before anything on disk is touched, so a failed download leaves the
                // previously extracted package in place.
                throw new AppException($"Could not download the ZIP update package from local network (${uri})");
            }
            var targetDirPath = IOPath.Combine(Android.App.Application.Context.GetExternalFilesDir(null).AbsolutePath, "UpdatePackage");
            if (Directory.Exists(targetDirPath))
            {
                // Removing the old folder keeps files from an earlier package from lingering
                // beside the new ones.
                Directory.Delete(targetDirPath, true);
            }
            using (var stream = await response.Content.ReadAsStreamAsync())
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                if (!Directory.Exists(targetDirPath))
                {
                    Directory.CreateDirectory(targetDirPath);
                }

                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // Zero-length entries, which include directory entries, are skipped; folders
                    // are instead created on demand before each file is written.
                    if (entry.Length == 0)
                    {
                        continue;
                    }

                    string destinationPath = IOPath.GetFullPath(IOPath.Combine(targetDirPath, entry.FullName));

                    // Entries whose resolved full path does not begin with the target folder path,
                    // such as names climbing out with "..", are not extracted.
                    if (!destinationPath.StartsWith(targetDirPath, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    Directory.CreateDirectory(IOPath.GetDirectoryName(destinationPath));
                    using (Stream entryStream = entry.Open())
                    using (var fileStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write))
                    {
                        await entryStream.CopyToAsync(fileStream);
                    }
                }
            }

            var webAppUpdateSharedFilesTargetPath = IOPath.Combine(targetDirPath, "shared");
            Directory.CreateDirectory(webAppUpdateSharedFilesTargetPath);
            // Written after extraction, so these asset copies replace any same-named files the
            // package carried.
            File.WriteAllText(
                IOPath.Combine(webAppUpdateSharedFilesTargetPath, "webNativeBridge_PlatformSpecific.js"),
                assetReader.ReadAssetFile("shared/webNativeBridge_PlatformSpecific.js"));
            File.WriteAllText(
                IOPath.Combine(webAppUpdateSharedFilesTargetPath, "webNativeBridge_Shared.js"),
                assetReader.ReadAssetFile("shared/webNativeBridge_Shared.js"));
            // Runs only after every file is written, so the reload sees the complete package.
            ActivityHandler.MainActivity.ReloadWebview(fromLocalUpdate: true);
        }
    }
}
