/*
 * Wraps the Sdkbox IAP component found in the scene: the request methods forward to it, and the
 * on-prefixed methods receive its results. Successful or restored purchases are confirmed to
 * GameManager by product id after 0.3 seconds. A received product list is stored, and its prices
 * are passed to ShopManager one second later.
 */
using UnityEngine;
using System.Collections;

public class InappManager : MonoBehaviour {

	private static InappManager instance;
	public static InappManager Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		instance = this;
	}

	private static Sdkbox.IAP _iap;
	Sdkbox.Product[] tempProduct;

	// Use this for initialization
	void Start () {
		_iap = GameObject.FindObjectOfType<Sdkbox.IAP>();
		// When no IAP component is found, _iap stays null and every request method below does
		// nothing.
		if(_iap == null)
		{
			Debug.Log("Failed to find IAP instance");
		}
	}

	public void getProducts()
	{
		if(_iap != null)
		{
			Debug.Log("About to getProducts, will trigger onProductRequestSuccess event");
			_iap.getProducts();
		}
	}
	
	public void Purchase(string item) 
	{
		if(_iap != null)
		{
			Debug.Log("About to purchase " + item);
			_iap.purchase(item);
		}
	}
	
	public void Refresh() 
	{
		if(_iap != null)
		{
			Debug.Log("About to refresh");
			_iap.refresh();
		}
	}
	
	public void Restore() 
	{
		if(_iap != null)
		{
			Debug.Log("About to restore");
			_iap.restore();
		}
	}
	
	public void onInitialized(bool status)
	{
		Debug.Log("PurchaseHandler.onInitialized " + status);
	}
	
	public void onSuccess(Sdkbox.Product product)
	{
		Debug.Log("PurchaseHandler.onSuccess: " + product.name);

		// Confirmation is delayed by 0.3 seconds through the coroutine. onRestored uses the same
		// path, so a restored product is credited the same way as a new purchase.
		StartCoroutine(InappConfirm(product, 0.3f));
	}

	public IEnumerator InappConfirm(Sdkbox.Product product, float waitSecond)
	{
		yield return new WaitForSeconds (waitSecond);
		GameManager.Instance.InappConfirm (product.id);
	}
	
	public void onFailure(Sdkbox.Product product, string message)
	{
		Debug.Log("PurchaseHandler.onFailure " + message);
	}
	
	public void onCanceled(Sdkbox.Product product)
	{
		Debug.Log("PurchaseHandler.onCanceled product: " + product.name);
		
	}
	
	public void onRestored(Sdkbox.Product product)
	{
		Debug.Log("PurchaseHandler.onRestored: " + product.name);

		StartCoroutine(InappConfirm(product, 0.3f));
	}
	
	public void onProductRequestSuccess(Sdkbox.Product[] products) 
	{
		tempProduct = products;

		// The array is kept in tempProduct because Invoke cannot pass arguments, and UpdatePrice
		// reads it one second later.
		Invoke ("UpdatePrice", 1f);
	}

	private void UpdatePrice()
	{
		// Each product's price is passed to ShopManager keyed by its id.
		foreach (Sdkbox.Product product in tempProduct)
		{
			Debug.Log("Product: " + product.name + " price: " + product.price);
			ShopManager.Instance.UpdateLocalPrice(product.id, product.price);
		}
	}
	
	public void onProductRequestFailure(string message) 
	{
		Debug.Log("PurchaseHandler.onProductRequestFailure: "+ message);
	}
	
	public void onRestoreComplete(string message) 
	{
		Debug.Log("PurchaseHandler.onRestoreComplete: " + message);
	}

	public void BuyInapp(int key)
	{
		// Maps a shop slot from 1 to 5 to a product id; any other key purchases nothing.
		switch(key)
		{
		case 1:
			Purchase("sku_bka_inapp1");
			break;
		case 2:
			Purchase("sku_bkafree_inapp2");
			break;
		case 3:
			Purchase("sku_bka_inapp3");
			break;
		case 4:
			Purchase("sku_bkafree_inapp4");
			break;
		case 5:
			Purchase("sku_bka_inapp5");
			break;
		}
	}

}
