/*
 * Product categories: monthly, yearly and VIP.
 */
namespace Shared.Services.Models
{
    public enum ProductCategory {
        Monthly,
        Yearly,
        Vip
    }
}
