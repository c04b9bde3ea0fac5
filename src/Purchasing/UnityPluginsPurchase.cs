/*
 * Connects the game to Unity IAP through one lazily made instance: InitializePurchasing registers
 * every trading item with a configuration builder and gives itself to UnityPurchasing as the
 * listener. When the store calls OnInitialized, its controller and extensions are kept in static
 * fields and MarketInit turns true; price, receipt, buy and restore calls go through them after
 * that. Results come back through ProcessPurchase or OnPurchaseFailed, and both raise
 * OnProcessPurchase with the product id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Purchasing
{
	/// <summary>
	/// The game's side of the store. It registers the trading items with Unity IAP and raises
	/// OnProcessPurchase with true when a purchase is delivered and false when it fails.
	/// </summary>
	public class UnityPluginsPurchase : IStoreListener
	{
		private static UnityPluginsPurchase instance = null;
		/// <summary>
		/// This is null until OnInitialized, and getCost, isPurchase and BuyProductID dereference
		/// it unchecked, so callers need MarketInit to be true first.
		/// </summary>
		private static IStoreController storeController;
		private static IExtensionProvider storeExtensionProvider;

		public static event Action<string, bool> OnProcessPurchase;

		private List<TradingItem> tradingItems = new List<TradingItem> {
			new TradingItem (Constants.NO_ADS_TRADING_ITEM_ID, Constants.NO_ADS_COST, ProductType.NonConsumable)
		};

		public static UnityPluginsPurchase Instance {
			get {
				if (instance == null) {
					instance = new UnityPluginsPurchase ();
				}
				return instance;
			}
		}

		/// <summary>
		/// True once the store has initialized.
		/// </summary>
		public static bool MarketInit { get; private set; }

		public void InitializePurchasing ()
		{
			MarketInit = false;
			var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
			foreach (TradingItem item in tradingItems) {
				builder.AddProduct (item.ProductId, item.PurhaseType);
			}
			UnityPurchasing.Initialize (this, builder);
		}

		public TradingItem GetTradingItem (string id)
		{
			// Find gives null for an unknown id.
			return tradingItems.Find (item => item.ItemdId == id);
		}

		public string getCost (string productId)
		{
			return storeController.products.WithID (productId).metadata.localizedPriceString;
		}

		public bool isPurchase (string productId)
		{
			return storeController.products.WithID (productId).hasReceipt;
		}

		public void BuyProductID (string productId)
		{
			storeController.InitiatePurchase (productId);
		}

		public void RestorePurchases ()
		{
			// Only the result flag is logged; any restored product comes back through
			// ProcessPurchase.
			storeExtensionProvider.GetExtension<IAppleExtensions> ().RestoreTransactions (result => Debug.Log ("RestorePurchases result: " + result));
		}

		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			storeController = controller;
			storeExtensionProvider = extensions;
			MarketInit = true;
		}

		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
		{
			string productId = e.purchasedProduct.definition.id;
			TradingItem item = GetTradingItem (productId);
			// Only a known item is marked purchased, but the event fires with true for any
			// product. Complete tells the store that the purchase is finished.
			if (item != null) {
				item.Purchased = true;
			}
			if (OnProcessPurchase != null) {
				OnProcessPurchase (productId, true);
			}
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed (Product product, PurchaseFailureReason reason)
		{
			Debug.Log ("Purchase of " + product.definition.id + " failed: " + reason);
			if (OnProcessPurchase != null) {
				OnProcessPurchase (product.definition.id, false);
			}
		}
	}
}
