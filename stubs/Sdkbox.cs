// Stand-in for the SDKBOX in-app purchase plug-in, a billing service that can't be had here: it answers every
// purchase unpaid. Only a test's own call sets pay; the start never does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sdkbox {
	public class Product {
		public string name, id;
	}

	public class IAP : MonoBehaviour {
		// The plug-in's callbacks, wired in the scene as the inspector does.
		public Action<bool> onInitialized;
		public Action<Product> onSuccess, onRestored;
		public Action<Product, string> onFailure;
		public Action<Product[]> onProductRequestSuccess;
		public Action<string> onProductRequestFailure, onRestoreComplete;
		// The product names the scene lists.
		public string[] products = {};
		public bool pay;
		static List<Product> kept = new List<Product>();

		void Start () {
			onInitialized(true);
		}
		public void purchase (string name) {
			var product = new Product { name = name, id = name };
			if (!pay) {
				onFailure(product, "unpaid");
				return;
			}
			kept.Add(product);
			onSuccess(product);
		}
		public void restore () {
			foreach (var product in kept) onRestored(product);
			onRestoreComplete(kept.Count + " restored");
		}
		public void getProducts () {
			refresh();
		}
		public void refresh () {
			if (products.Length == 0) {
				onProductRequestFailure("no products");
			} else {
				onProductRequestSuccess(Array.ConvertAll(products, name => new Product { name = name, id = name }));
			}
		}
	}
}
