/*
 * Wraps Google Play for the app's purchases, reviews and store link, around a fixed catalogue of
 * two subscriptions and one one-time purchase. Each billing method opens its own connection to the
 * billing client and closes it in a finally block, so calls don't share a connection and need no
 * set order. Product lookups go per store item type and come back as new Product objects with
 * Buyable set. Purchase checks match store purchases against the ids the caller passes in. A
 * cancelled purchase is turned into the shared UserCancelledException.
 */
using Android.Content;
using Plugin.InAppBilling;
using Shared.Exceptions;
using Shared.NativeInterfaces;
using Shared.Services.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Google.Android.Play.Core.Review;

namespace RalneRa.AndroidBilling
{
    /// <summary>
    /// The app's store catalogue, one product for each category, sold through Google Play billing.
    /// </summary>
    public class StoreAdapter : IStoreAdapter
    {
        /// <summary>
        /// Prefix of every catalogue product id and the id used in the Play Store link, so store
        /// product ids must start with it.
        /// </summary>
        const string packageName = "com.ralnera.mining";

        /// <summary>
        /// Template products without price or Buyable; GetAvailableProductsAsync never hands these
        /// instances out, only new copies of them.
        /// </summary>
        static readonly List<Product> catalogue = new List<Product>
        {
            new Product { Id = packageName + ".monthly", Type = SharedProductType.Subscription, Category = ProductCategory.Monthly },
            new Product { Id = packageName + ".yearly", Type = SharedProductType.Subscription, Category = ProductCategory.Yearly },
            new Product { Id = packageName + ".vip", Type = SharedProductType.InAppPurchase, Category = ProductCategory.Vip },
        };

        /// <summary>
        /// The catalogue's products that the store offers, with its price text.
        /// </summary>
        public async Task<List<Product>> GetAvailableProductsAsync()
        {
            var billing = CrossInAppBilling.Current;
            var products = new List<Product>();
            try
            {
                // If connecting throws, the finally block still calls DisconnectAsync and the
                // exception propagates to the caller.
                await billing.ConnectAsync();
                // The store is queried once per item type, because subscriptions and one-time
                // products are looked up separately; with this catalogue that makes two calls, one
                // with the monthly and yearly ids and one with the vip id.
                foreach (var type in catalogue.GroupBy(p => p.Type))
                {
                    var infos = await billing.GetProductInfoAsync(ToItemType(type.Key), type.Select(p => p.Id).ToArray());
                    foreach (var info in infos)
                    {
                        var product = type.First(p => p.Id == info.ProductId);
                        // Only products the store returned are added, so a product the store
                        // doesn't know is left out of the result rather than listed as not
                        // buyable.
                        products.Add(new Product { Id = product.Id, Type = product.Type, Category = product.Category, Buyable = true, LocalizedPrice = info.LocalizedPrice });
                    }
                }
            }
            finally
            {
                await billing.DisconnectAsync();
            }
            return products;
        }

        public async Task<List<string>> WhichProductsArePurchasedAsync(List<string> productIds)
        {
            var billing = CrossInAppBilling.Current;
            var purchased = new List<string>();
            try
            {
                await billing.ConnectAsync();
                // Both item types are checked, since the requested ids may mix subscriptions and
                // one-time products; only purchases in the Purchased state and named in productIds
                // count.
                foreach (var type in new[] { ItemType.Subscription, ItemType.InAppPurchase })
                {
                    var purchases = await billing.GetPurchasesAsync(type);
                    purchased.AddRange(purchases.Where(p => p.State == PurchaseState.Purchased && productIds.Contains(p.ProductId)).Select(p => p.ProductId));
                }
            }
            finally
            {
                await billing.DisconnectAsync();
            }
            return purchased;
        }

        public async Task PurchaseAync(Product product)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                await billing.ConnectAsync();
                await billing.PurchaseAsync(product.Id, ToItemType(product.Type));
            }
            catch (InAppBillingPurchaseException ex) when (ex.PurchaseError == PurchaseError.UserCancelled)
            {
                // Any other billing error propagates unchanged; the finally block disconnects in
                // both cases.
                throw new UserCancelledException("The purchase of " + product.Id + " was cancelled.");
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        public async void OpenInAppReview()
        {
            var reviewManager = ReviewManagerFactory.Create(ActivityHandler.MainActivity);
            // The review info from the request is needed to launch the flow, so the two calls must
            // run in this order on the main activity.
            var reviewInfo = await reviewManager.RequestReviewFlow();
            await reviewManager.LaunchReviewFlow(ActivityHandler.MainActivity, reviewInfo);
        }

        public void OpenPlayStore()
        {
            ActivityHandler.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + packageName)));
        }

        static ItemType ToItemType(SharedProductType type)
        {
            // Every type other than Subscription maps to a one-time in-app purchase.
            return type == SharedProductType.Subscription ? ItemType.Subscription : ItemType.InAppPurchase;
        }
    }
}
