/*
 * Serves a zipped web app from a local HTTP listener and has the host update from it twice, each
 * time in a fresh data folder: once with the setting naming the package and once naming a missing
 * file. The update should unpack under external/UpdatePackage, add the shared bridge scripts and
 * load the new page; the failed download answers an error, and only one page load is shown.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using static HostRun;

public class UpdateTests
{
    [Fact]
    public void TheWebAppIsUpdatedFromThePackageTheSettingNamesAndAMissingOneLeavesThePage()
    {
        var port = FreePort();
        var package = new MemoryStream();
        // The true argument leaves package open after the zip is disposed, so its bytes can still
        // be served.
        using (var zip = new ZipArchive(package, ZipArchiveMode.Create, true))
        {
            foreach (var name in new[] { "content/index.html", "content/app.js" })
                using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                    writer.Write("<!-- " + name + " -->");
        }
        using (var server = new HttpListener())
        {
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            _ = Task.Run(() =>
            {
                while (server.IsListening)
                {
                    var context = server.GetContext();
                    // Only the package path answers 200 with the zip bytes; any other path,
                    // including the one the missing run asks for, gets 404.
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/release-package.zip" ? 200 : 404;
                    if (context.Response.StatusCode == 200)
                        context.Response.OutputStream.Write(package.ToArray());
                    context.Response.Close();
                }
            });
            var update = Call("EnvironmentMethods.UpdateWebAppFromLocalNetwork");
            var missing = Call("EnvironmentMethods.UpdateWebAppFromLocalNetwork");
            var data = NewDataPath();

            var updated = RunIn(data, new Dictionary<string, string> { ["RALNERA_UPDATE_URL"] = "http://127.0.0.1:" + port + "/release-package.zip" }, update);
            var notFound = RunIn(NewDataPath(), new Dictionary<string, string> { ["RALNERA_UPDATE_URL"] = "http://127.0.0.1:" + port + "/missing.zip" }, missing);

            updated.Payload(update);
            var folder = Path.Combine(data, "external", "UpdatePackage");
            Assert.Equal("<!-- content/app.js -->", File.ReadAllText(Path.Combine(folder, "content", "app.js")));
            Assert.True(File.Exists(Path.Combine(folder, "shared", "webNativeBridge_Shared.js")));
            Assert.True(File.Exists(Path.Combine(folder, "shared", "webNativeBridge_PlatformSpecific.js")));
            // 27 characters is the length of the marker written for content/index.html, "<!--
            // content/index.html -->".
            Assert.Contains("page: file:///" + Path.Combine(folder, "content") + "/ (27 characters of text/html)", updated.Output);
            Assert.StartsWith("Could not download the ZIP update package", notFound.Error(missing));
            Assert.Single(notFound.Output, l => l.StartsWith("page: "));
        }
    }

    static int FreePort()
    {
        // Port 0 lets the system pick a free loopback port, which is read and then released for
        // the HTTP listener to take.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
