/*
 * Defines two enums, one for storage location and one for purchasable product kind, each with
 * explicitly numbered members.
 */
namespace Shared.Services.Models
{
    public enum StorageType
    {
        Internal = 0,
        External = 1,
    }

	public enum SharedProductType
	{
		InAppPurchase=0,
		Subscription =1,
	}
}
