/*
 * Kinds of product; Consumable is 0 and therefore the default.
 */
namespace GeneratedCommon.CommonTypes.Purchase
{
	public enum ProductType
	{
		Consumable,

		NonConsumable,

		Subscription,
	}
}
