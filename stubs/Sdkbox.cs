// Stand-in for the SDKBOX in-app billing plugin (Sdkbox.IAP); it takes no payment.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Sdkbox {
	public class Product {
		public string name, id, price;
	}

	public class IAP : MonoBehaviour {
		internal static bool Paid;

		public Action<bool> onInitialized;
		public Action<Product> onSuccess, onCanceled, onRestored;
		public Action<Product, string> onFailure;
		public Action<Product[]> onProductRequestSuccess;
		public Action<string> onProductRequestFailure, onRestoreComplete;

		private Product[] catalog;

		void Awake() {
			List<Product> list = new List<Product>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "sdkbox_catalog.txt"))) {
				string[] cells = line.Split(',');
				if (cells.Length == 3 && !line.StartsWith("#"))
					list.Add(new Product { id = cells[0], name = cells[1], price = cells[2] });
			}
			catalog = list.ToArray();
		}

		// The service answers once it has initialised.
		void Start() {
			if (onInitialized != null)
				onInitialized(true);
			getProducts();
		}

		public void getProducts() {
			if (onProductRequestSuccess != null)
				onProductRequestSuccess(catalog);
		}

		public void refresh() { getProducts(); }

		public void purchase(string sku) {
			Product product = Array.Find(catalog, p => p.id == sku);
			// Unlike the real store, no purchase dialog appears: success needs the internal Paid
			// flag, and otherwise onFailure fires, with a null product for an unknown sku.
			if (Paid && product != null) {
				if (onSuccess != null)
					onSuccess(product);
			} else if (onFailure != null) {
				onFailure(product, "unpaid: the store stand-in takes no payment");
			}
		}

		public void restore() {
			if (onRestoreComplete != null)
				onRestoreComplete("nothing to restore");
		}
	}
}
