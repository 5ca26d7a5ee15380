// Stand-in for the Soomla Store billing plug-in: a local store that never charges unless a test sets it to pay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store {
	public static class StoreEvents {
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
	}

	// Purchases and restores answer at once, inside the call; the market refresh comes a frame after Initialize.
	public static class SoomlaStore {
		// Test switch: set only by a test's own call; then purchases and restores succeed.
		public static bool PaysForTests;

		internal static IStoreAssets assets;

		public static bool isInit() { return assets != null; }

		public static void Initialize(IStoreAssets storeAssets) {
			assets = storeAssets;
			new GameObject("SoomlaStore").AddComponent<MarketRefresh>().StartCoroutine("Refresh");
		}

		public static void RestoreTransactions() {
			StoreEvents.OnRestoreTransactionsFinished(PaysForTests);
		}

		// A fresh process's store for the next test: not initialised, not paying, no handlers.
		public static void ResetForTests() {
			assets = null;
			PaysForTests = false;
			StoreEvents.OnMarketPurchase = delegate { };
			StoreEvents.OnMarketPurchaseCancelled = delegate { };
			StoreEvents.OnMarketItemsRefreshFinished = delegate { };
			StoreEvents.OnUnexpectedErrorInStore = delegate { };
			StoreEvents.OnRestoreTransactionsFinished = delegate { };
		}
	}

	public static class StoreInventory {
		public static void BuyItem(string itemId) {
			PurchasableVirtualItem item = SoomlaStore.assets == null ? null : SoomlaStore.assets.GetGoods().FirstOrDefault(g => g.ItemId == itemId);
			if (item == null)
				StoreEvents.OnUnexpectedErrorInStore("unknown item " + itemId);
			else if (SoomlaStore.PaysForTests)
				StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
			else
				StoreEvents.OnMarketPurchaseCancelled(item);
		}
	}

	// The store's object for its first frame: raises the market refresh once, then goes away.
	class MarketRefresh : MonoBehaviour {
		IEnumerator Refresh() {
			yield return null;
			StoreEvents.OnMarketItemsRefreshFinished(SoomlaStore.assets.GetGoods()
				.Select(g => g.PurchaseType).OfType<PurchaseWithMarket>().Select(p => p.MarketItem).ToList());
			Destroy(gameObject);
		}
	}
}
