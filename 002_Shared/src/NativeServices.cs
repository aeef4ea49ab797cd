/*
 * Holds the platform-specific service implementations behind shared interfaces, so shared code can
 * reach all of them through one object. The constructor takes every service except the bridge,
 * which is assigned later through its public setter and stays null until then. Main activity,
 * analytics, asset reader, copy-paste, login and logger are fixed after construction, while the
 * remaining services keep public setters and can be replaced at runtime.
 */
using Shared.Bridge;
using Shared.NativeInterfaces;

namespace Shared {
    public class NativeServices {

        public NativeServices(IActivity mainActivity, IAnalytics analytics, IAssetReader assetReader, ICopyPasteManager copyPasteManager, ILoginManager loginManager, IUpdater updater, IThreading threading, IStoreAdapter storeAdapter, IShareAdapter shareAdapter, IExternalBrowser externalBrowser, IFilesystem filesystem, ICompressor compressor, IHttpRequester httpRequester, ILogger log) {
            MainActivity = mainActivity;
            Analytics = analytics;
            AssetReader = assetReader;
            CopyPasteManager = copyPasteManager;
            LoginManager = loginManager;
            Updater = updater;
            Threading = threading;
            StoreAdapter = storeAdapter;
            ShareAdapter = shareAdapter;
            ExternalBrowser = externalBrowser;
            Filesystem = filesystem;
            Compressor = compressor;
            HttpRequester = httpRequester;
            Log = log;
        }

        /// <summary>
        /// Not set by the constructor; code that calls into the bridge, such as the simulation
        /// runner, needs it assigned first.
        /// </summary>
        public Bridge.Bridge Bridge { get; set; }
        public IActivity MainActivity { get; private set; }
        public IAnalytics Analytics { get; private set; }
        public IAssetReader AssetReader { get; private set; }
        public ICopyPasteManager CopyPasteManager { get; private set; }
        public ILoginManager LoginManager { get; private set; }
        public IUpdater Updater { get; set; }
        public IThreading Threading { get; set; }
        public IStoreAdapter StoreAdapter { get; set; }
        public IShareAdapter ShareAdapter { get; set; }
        public IExternalBrowser ExternalBrowser { get; set; }
        public IFilesystem Filesystem { get; set; }
        public ICompressor Compressor { get; set; }
        public IHttpRequester HttpRequester { get; set; }
        public ILogger Log { get; private set; }
    }
}
