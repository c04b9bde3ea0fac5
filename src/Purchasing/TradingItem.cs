/*
 * Store item whose product ID equals its item ID. Its price and purchase state come from
 * UnityPluginsPurchase once the market is initialized, and otherwise from a local fallback price
 * and a PlayerPrefs flag.
 */
using UnityEngine.Purchasing;
using Utils;

namespace Purchasing
{
	public class TradingItem
	{
		private string itemId = string.Empty;
		private float cost;
		private ProductType purhaseType;
		private string productId = string.Empty;

		public TradingItem (string itemId, float cost, ProductType purhaseType)
		{
			this.itemId = itemId;
			this.cost = cost;
			this.purhaseType = purhaseType;
			this.productId = itemId;
		}

		public ProductType PurhaseType {
			get {
				return purhaseType;
			}
		}

		public string ItemdId {
			get {
				return itemId;
			}
		}

		public string ProductId {
			get {
				return productId;
			}
		}

		public string Cost {
			get {
				// Before the market is ready, this falls back to the constructor's float formatted
				// with ToString, such as "0.99".
				return UnityPluginsPurchase.MarketInit ? UnityPluginsPurchase.Instance.getCost (productId) : cost.ToString ();
			}
		}

		public bool Purchased {
			get {
				// The setter always writes only the local flag, so once the market is initialized
				// the getter may not reflect it.
				return UnityPluginsPurchase.MarketInit ? UnityPluginsPurchase.Instance.isPurchase (productId) : SharedPrefsManager.GetBool (productId);
			}
			set {
				SharedPrefsManager.SetBool (productId, value);
			}
		}
	}
}
