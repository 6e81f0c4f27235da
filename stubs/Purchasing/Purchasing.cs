// Stands in for Unity IAP (UnityEngine.Purchasing): product types, store names and the per-store product ids.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public class AppleAppStore { public const string Name = "AppleAppStore"; }

	public class GooglePlay { public const string Name = "GooglePlay"; }

	// A product's id in each store, keyed by store name.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) _ids[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _ids.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
