/*
 * Data holder for a store product: id, type, category, whether buyable, and a price string.
 */
namespace Shared.Services.Models {

    public class Product {
        public string Id { get; set; }
        public SharedProductType Type { get; set; }
        public ProductCategory Category { get; set; }
        public bool Buyable { get; set; }
        public string LocalizedPrice { get; set; }
    }
}
