// Stand-in for the in-app billing plugin (Plugin.InAppBilling). It answers unpaid: nothing is
// purchased and every purchase is cancelled by the buyer. Only a test's own call to
// RecordPurchaseForTest gives it a purchase.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription,
    }

    public enum PurchaseState
    {
        Purchased,
    }

    public enum PurchaseError
    {
        UserCancelled,
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string LocalizedPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
        public PurchaseState State { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error) : base("Purchase failed: " + error)
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; private set; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync();
        Task DisconnectAsync();
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType);
    }

    public static class CrossInAppBilling
    {
        public static IInAppBilling Current { get; } = new InAppBillingImplementation();
    }

    public class InAppBillingImplementation : IInAppBilling
    {
        private static readonly List<Tuple<ItemType, InAppBillingPurchase>> purchases = new List<Tuple<ItemType, InAppBillingPurchase>>();

        /// <summary>
        /// For tests only: the store reports productId bought.
        /// </summary>
        public static void RecordPurchaseForTest(string productId, ItemType itemType)
        {
            purchases.Add(Tuple.Create(itemType, new InAppBillingPurchase { ProductId = productId, State = PurchaseState.Purchased }));
        }

        /// <summary>
        /// The plugin finishes a pending purchase here; the stand-in never leaves one pending.
        /// </summary>
        public static void HandleActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public Task<bool> ConnectAsync()
        {
            return Task.FromResult(true);
        }

        public Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Every product asked for is on sale: subscriptions at 1.99 a period, the rest at 4.99.
        /// </summary>
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            var price = itemType == ItemType.Subscription ? "$1.99" : "$4.99";
            return Task.FromResult(productIds.Select(id => new InAppBillingProduct { ProductId = id, LocalizedPrice = price }));
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            return Task.FromResult(purchases.Where(p => p.Item1 == itemType).Select(p => p.Item2).ToList().AsEnumerable());
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
        {
            Console.WriteLine("billing: purchase of " + productId + " cancelled");
            throw new InAppBillingPurchaseException(PurchaseError.UserCancelled);
        }
    }
}
