/*
 * Store contract: list products, check which ids are owned, purchase a product, and open the store
 * page or the in-app review.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Shared.Services.Models;

namespace Shared.NativeInterfaces
{
    public interface IStoreAdapter
    {
        Task<List<string>> WhichProductsArePurchasedAsync(List<string> productIds);
        Task<List<Product>> GetAvailableProductsAsync();
        Task PurchaseAync(Product product);
        void OpenInAppReview();
        void OpenPlayStore();
    }
}
