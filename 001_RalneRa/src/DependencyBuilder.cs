/*
 * Builds the Autofac container that MainActivity creates in OnCreate. It registers the platform
 * services behind their shared interfaces, then the concrete persisters, tracker and bridge, and
 * finally the calling activity itself. A fresh container is built on each activity creation, so
 * each SingleInstance registration is shared only within that activity's container, not across
 * recreated activities.
 */
using Android.Content;
using Android.Content.PM;
using Android.Gms.Auth.Api;
using Autofac;
using RalneRa.AndroidBilling;
using RalneRa.Services;
using RalneRa.Services.AnalyticServices;
using RalneRa.WebNativeBridge;
using Newtonsoft.Json;
using Shared;
using Shared.Bridge;
using Shared.NativeInterfaces;
using Shared.Services;
using Shared.Services.Filesystem;

namespace RalneRa
{
    static class DependencyBuilder
    {
        public static IContainer BuildContainer(IActivity activity)
        {
            var builder = new ContainerBuilder();
            RegisterNativeServices(builder);

            // ExternallyOwned stops Autofac from disposing the activity when the container is
            // disposed; Android's lifecycle owns it.
            builder.RegisterInstance(activity).As<IActivity>().ExternallyOwned();
            return builder.Build();
        }

        static void RegisterNativeServices(ContainerBuilder builder)
        {
            builder.RegisterType<AppAnalytics>().SingleInstance().As<IAnalytics>();
            builder.RegisterType<AssetReader>().SingleInstance().As<IAssetReader>();
            builder.RegisterType<CopyPasteManager>().SingleInstance().As<ICopyPasteManager>();
            builder.RegisterType<Filesystem>().SingleInstance().As<IFilesystem>();
            builder.RegisterType<HttpRequester>().SingleInstance().As<IHttpRequester>();
            builder.RegisterType<Log>().SingleInstance().As<ILogger>();
            builder.RegisterType<LoginManager>().SingleInstance().As<ILoginManager>();
            builder.RegisterType<StoreAdapter>().SingleInstance().As<IStoreAdapter>();
            builder.RegisterType<ShareAdapter>().SingleInstance().As<IShareAdapter>();
            builder.RegisterType<ExternalBrowser>().SingleInstance().As<IExternalBrowser>();
            builder.RegisterType<Updater>().SingleInstance().As<IUpdater>();
            builder.RegisterType<Compressor>().SingleInstance().As<ICompressor>();

            // These are registered without As, so they are resolved by their concrete type, as
            // MainActivity does with UsageTracker and Bridge.
            builder.RegisterType<FirebaseAnalyticsService>().SingleInstance();
            builder.RegisterType<UsageTracker>().SingleInstance();
            builder.RegisterType<EntityPersister>().SingleInstance();
            builder.RegisterType<FilePersister>().SingleInstance();
            builder.RegisterType<FolderPersister>().SingleInstance();
            builder.RegisterType<ProjectPersister>().SingleInstance();
            builder.RegisterType<ProjectLoader>().SingleInstance();

            builder.RegisterType<Shared.Bridge.Bridge>().SingleInstance();
            // There is no SingleInstance here, so Autofac builds a new NativeServices for each
            // resolve; the same holds for Threading below.
            builder.RegisterType<NativeServices>();

            builder.RegisterType<Threading>().As<IThreading>();
        }
    }
}
