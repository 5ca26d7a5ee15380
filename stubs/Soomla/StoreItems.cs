// Stand-in for the Soomla Store billing plug-in: the store assets and the items they hold.
namespace Soomla.Store {
	public interface IStoreAssets {
		VirtualGood[] GetGoods();
	}

	public abstract class PurchaseType {
	}

	public class PurchaseWithMarket : PurchaseType {
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
	}

	public class MarketItem {
		public string ProductId;
		public string MarketPriceAndCurrency;

		public MarketItem(string productId, double price) {
			ProductId = productId;
			MarketPriceAndCurrency = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public abstract class PurchasableVirtualItem {
		public string Name;
		public string ItemId;
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string itemId, PurchaseType purchaseType) {
			Name = name;
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem {
		protected VirtualGood(string name, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType) { }
	}

	// Bought once, kept for ever.
	public class LifetimeVG : VirtualGood {
		/// <summary>
		/// The description is dropped here, unlike Soomla's LifetimeVG, which keeps it.
		/// </summary>
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType) { }
	}
}
