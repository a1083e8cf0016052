/*
 * Store that sells a product; fake is set apart at 99.
 */
namespace GeneratedCommon.CommonTypes.Purchase
{
	public enum StoreType
	{
		NotSpecified = 0,

		GooglePlay,

		AppleAppStore,

		fake = 99
	}
}
