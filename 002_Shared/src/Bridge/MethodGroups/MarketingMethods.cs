/*
 * Serves marketing bridge calls: opening links and the store, sharing text or the app, listing and
 * checking products, and purchasing. JSON parameters are deserialized with Newtonsoft.Json before
 * they reach the store adapter. A cancelled purchase notifies the page and then surfaces as a
 * HandledException. HandleMethodCallRequest responds only after the awaited work succeeds, so a
 * failure propagates to the caller without a response.
 */
using System;
using System.Threading.Tasks;
using Shared.Exceptions;
using Shared.NativeInterfaces;
using Shared.Services.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Shared.Bridge.MethodGroups
{
    public class MarketingMethods : MethodGroup
    {
        /// <summary>
        /// These adapters are captured from services in the constructor; OpenPlayStore and
        /// OpenInAppReview read StoreAdapter from nativeServices directly instead.
        /// </summary>
        private readonly IStoreAdapter storeAdapter;
        private readonly IShareAdapter shareAdapter;
        private readonly IExternalBrowser externalBrowser;

        public MarketingMethods(NativeServices services) : base(services)
        {
            this.storeAdapter = services.StoreAdapter;
            this.shareAdapter = services.ShareAdapter;
            this.externalBrowser = services.ExternalBrowser;
        }
        
        public void OpenWebsite(string url)
        {
            this.externalBrowser.OpenUrl(url);
        }
        
        public void OpenPlayStore()
        {
            nativeServices.StoreAdapter.OpenPlayStore();
        }

        public void OpenInAppReview()
        {
            nativeServices.StoreAdapter.OpenInAppReview();
        }

        public void ShareScript(string script)
        {
            this.shareAdapter.ShareText("Share script to...", script);
        }

        /// <summary>
        /// Sends fixed popup, title and message texts, plus an image path relative to the app's
        /// content.
        /// </summary>
        public void ShareApp()
        {
            this.shareAdapter.ShareApp(
                "Share app recommendation to...", 
                "An Android app for you",
                "Check out this great app!\n\nhttps://play.google.com/store/apps/details?id=com.example.app", 
                "content/images/logo_512x512.png");
        }
        
        public async Task<List<Product>> GetAvailableProducts()
        {
            return await storeAdapter.GetAvailableProductsAsync();
        }
        
        /// <summary>
        /// Expects a JSON array of product id strings, for example ["monthly","yearly"], which
        /// becomes a two-element list passed straight to the store adapter.
        /// </summary>
        public async Task<List<string>> WhichProductsArePurchased(string productIdsJson)
        {
            List<string> productIds = (List<string>)JsonConvert.DeserializeObject(productIdsJson, typeof(List<string>));
            return await storeAdapter.WhichProductsArePurchasedAsync(productIds);
        }
        
        /// <summary>
        /// Only UserCancelledException is handled here; any other failure from deserialization or
        /// the store propagates unchanged.
        /// </summary>
        public async Task Purchase(string productJson)
        {
            Product product = (Product)JsonConvert.DeserializeObject(productJson, typeof(Product));
            
            try
            {
                await storeAdapter.PurchaseAync(product);
            }
            catch (UserCancelledException ex)
            {
                // The page is told about the cancellation before the exception is rethrown, so it
                // learns of it even though the bridge call itself fails.
                nativeServices.Bridge.CallCarrierAppFunction("onNativeEvent('failedSub')");
                // The original exception is kept as the inner exception, and its message is
                // reused.
                throw new HandledException(ex.Message, ex);
            }
        }
        
        public override async Task HandleMethodCallRequest(CallCommand callCommand, Action<CallCommand, object> respondMethod)
        {
            if (callCommand.MethodGroupName != GetType().Name)
                return;

            switch (callCommand.MethodName)
            {
                case nameof(OpenWebsite):
                    OpenWebsite(callCommand.Parameters["url"]);
                    respondMethod(callCommand, null);
                    break;
                
                case nameof(OpenPlayStore):
                    OpenInAppReview();
                    respondMethod(callCommand, null);
                    break;
                
                case nameof(ShareScript):
                    ShareScript(callCommand.Parameters["script"]);
                    respondMethod(callCommand, null);
                    break;
                
                case nameof(ShareApp):
                    ShareApp();
                    respondMethod(callCommand, null);
                    break;
                
                case nameof(GetAvailableProducts):
                    respondMethod(callCommand, await GetAvailableProducts());
                    break;
                
                case nameof(WhichProductsArePurchased):
                    // The parameter key "productIds" carries the JSON text, not a ready list.
                    respondMethod(callCommand, await WhichProductsArePurchased(callCommand.Parameters["productIds"]));
                    break;
                
                case nameof(Purchase):
                    // If Purchase throws, this await rethrows and the respondMethod call below is
                    // skipped.
                    await Purchase(callCommand.Parameters["product"]);
                    respondMethod(callCommand, null);
                    break;
            }
        }
    }
}
