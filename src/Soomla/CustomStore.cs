namespace Soomla.Store.MyStore
{
	/// <summary>
	/// The store's assets: the Pro upgrade, a lifetime item bought on the market.
	/// </summary>
	public class CustomStore : IStoreAssets
	{
		public const string PRO_PRODUCT_ID = "pro_id";

		public static LifetimeVG PRO = new LifetimeVG("Pro", "Unlocks experience and removes ads", PRO_PRODUCT_ID, new PurchaseWithMarket(PRO_PRODUCT_ID, 1.99));

		public VirtualGood[] GetGoods()
		{
			return new VirtualGood[] { PRO };
		}
	}
}
