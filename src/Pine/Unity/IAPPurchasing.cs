/*
 * Wraps Unity IAP. Products are added to the builder, InitializeProductPurchasing starts the
 * store, and once OnInitialized stores the controller, BuyProductID can start purchases. Each
 * purchase keeps its success and fail callbacks until the store reports back, so only one purchase
 * can be pending; a second call replaces the first one's callbacks.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

namespace Pine.Unity
{
	public class IAPPurchasing : MonoBehaviour, IStoreListener
	{
		public static IAPPurchasing _this = null;

		/// <summary>
		/// Products must be added before InitializeProductPurchasing runs.
		/// </summary>
		public ConfigurationBuilder _builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		public IStoreController _storeController;
		public bool _isInitialized;

		Action<string> _onSuccess;
		Action<string, string> _onFail;

		void Awake()
		{
			_this = this;
		}

		public void AddProduct(string productId, ProductType type, IDs ids)
		{
			_builder.AddProduct(productId, type, ids);
		}

		public void InitializeProductPurchasing()
		{
			UnityPurchasing.Initialize(this, _builder);
		}

		public void BuyProductID(string productId, Action<string> onSuccess, Action<string, string> onFail)
		{
			// Before initialization, or for an unknown id, fails at once with ProductUnavailable
			// without reaching the store.
			Product product = _isInitialized ? _storeController.products.WithID(productId) : null;
			if (product == null)
			{
				onFail(productId, PurchaseFailureReason.ProductUnavailable.ToString());
				return;
			}
			_onSuccess = onSuccess;
			_onFail = onFail;
			_storeController.InitiatePurchase(product);
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_storeController = controller;
			_isInitialized = true;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.Log("IAPPurchasing: initialize failed " + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			// Callbacks are cleared before being invoked, so a purchase started inside them keeps
			// its own.
			Action<string> onSuccess = _onSuccess;
			_onSuccess = null;
			_onFail = null;
			if (onSuccess != null)
				onSuccess(e.purchasedProduct.definition.id);
			// Complete tells the store the purchase is finished; when no purchase is pending,
			// nothing is called but the purchase is still completed.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			Action<string, string> onFail = _onFail;
			_onSuccess = null;
			_onFail = null;
			if (onFail != null)
				onFail(product.definition.id, reason.ToString());
		}
	}
}
