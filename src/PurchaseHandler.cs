/*
 * Forwards store calls to the Sdkbox IAP component found in the scene and reacts to results passed
 * to its on methods, most of which log only when ActiveDebugLogs is set. A purchase or restore of
 * RemoveAdProductId stores remove_ads as 1 and hides the RemoveAdsButton objects. Any other
 * product goes to the static ItemPurchasedSuccessFully or ItemRestoredSuccessFully listeners, name
 * first and id second. Start hides the buttons again if remove_ads was stored earlier.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PurchaseHandler : MonoBehaviour
{
	private const int MAX_LOG_LINE = 5;

	public Text messageText;
	private Sdkbox.IAP _iap;
	private string mLogBuffer;

	public string RemoveAdProductId;
	public GameObject[] RemoveAdsButton;
	/// <summary>
	/// Static, so listeners are shared by every instance; both actions are null-checked before they
	/// are invoked.
	/// </summary>
	public static Action<string , string> ItemPurchasedSuccessFully;
	public static Action<string , string> ItemRestoredSuccessFully;

	//just to show IAP in debug mode
	[Header("******For IAP Logs******")]
	public bool ActiveDebugLogs;
	
	void Start() {
		// If no IAP object is found, _iap stays null and getProducts, Purchase, Refresh and
		// Restore do nothing.
		_iap = GameObject.FindObjectOfType<Sdkbox.IAP>();

		if (_iap == null) {
		}
		// remove_ads is kept in PlayerPrefs, so the buttons stay hidden in later sessions.
		if (PlayerPrefs.GetInt ("remove_ads") == 1) {
			RemoveAdBtn (false);
		}
	}

	public void getProducts()
	{
		if (_iap != null) {
			_iap.getProducts();
		}
	}

	public void Purchase(string item) {
		if (_iap != null) {
			_iap.purchase(item);
		}
	}

	public void Refresh()
	{
		if (_iap != null) {
			_iap.refresh();
		}
	}

	public void Restore()
	{
		if (_iap != null) {
			_iap.restore();
		}
	}
	
	
	public void onInitialized(bool status) {
		if (ActiveDebugLogs) {
			Debug.Log("IAP initialized status : " + status);
		}
	}
	
	public void onSuccess(Sdkbox.Product product) {
		if (ActiveDebugLogs) {
			Debug.Log("Item puchased successfully : " + product.id);
		}
		// Compares by exact ordinal string equality, so the product id must match
		// RemoveAdProductId character for character.
		if (product.id == RemoveAdProductId) {
			PlayerPrefs.SetInt ("remove_ads", 1);
			RemoveAdBtn (false);
		} else {
			if(ItemPurchasedSuccessFully!=null) {
				ItemPurchasedSuccessFully(product.name,product.id);
			}
		}
	}
	
	public void onFailure(Sdkbox.Product product, string message) {
		if (ActiveDebugLogs) {
			Debug.Log("Failed to purchase item : " + product.id);
		}
	}

	public void onCanceled(Sdkbox.Product product) {
		if (ActiveDebugLogs) {
			Debug.Log("Item Canceled : " + product.id);
		}
	}

	public void onRestored(Sdkbox.Product product) {
		if (ActiveDebugLogs) {
			Debug.Log("Item restored successfully : " + product.id);
		}
		
		// Restoring the ad-removal product has the same effect as buying it.
		if (product.id == RemoveAdProductId) {
			PlayerPrefs.SetInt ("remove_ads", 1);
			RemoveAdBtn (false);
		} else {
			if(ItemRestoredSuccessFully!=null) {
				ItemRestoredSuccessFully(product.name,product.id);
			}
		}
	}

	public void onProductRequestSuccess(Sdkbox.Product[] products)
	{
		for (int i = 0; i < products.Length; i++) {
		}
	}

	public void onProductRequestFailure(string message)
	{
		if (ActiveDebugLogs) {
			Debug.Log("Product request failed with message : " + message);
		}
	}

	public void onRestoreComplete(string message) {
		if (ActiveDebugLogs) {
			Debug.Log("Retore completed : "+message);
		}
	}
	/// <summary>
	/// Every RemoveAdsButton entry must be assigned, or SetActive throws on the null entry.
	/// </summary>
	void RemoveAdBtn (bool isActive) {
		Debug.Log ("Remove Ad button deactive");
		for (int i = 0; i < RemoveAdsButton.Length; i++) {
			RemoveAdsButton [i].SetActive (isActive); 
		}
	}
}
