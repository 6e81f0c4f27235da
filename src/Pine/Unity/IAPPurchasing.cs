using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;

namespace Pine.Unity
{
	public class IAPPurchasing : MonoBehaviour
	{
		public static IAPPurchasing _this = null;

		public Dictionary<string, ProductType> _listProduct = new Dictionary<string, ProductType>();
		public bool _isInitialized;

		void Awake()
		{
			_this = this;
		}

		public void AddProduct(string productId, ProductType type, IDs ids)
		{
			_listProduct[productId] = type;
		}

		public void InitializeProductPurchasing()
		{
			_isInitialized = true;
		}

		public void BuyProductID(string productId, Action<string> onSuccess, Action<string, string> onFail)
		{
			onFail(productId, "PurchasingUnavailable");
		}
	}
}
