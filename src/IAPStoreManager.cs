/*
 * Keeps the list of unlocked item ids, stored as a string array under ItemsPurchasedPrefs, and
 * connects it to the Prime31 Google Play billing plugin. Awake loads the list and adds default
 * items. Start subscribes to billing events and runs init and an inventory query until one query
 * succeeds in this process. Completed purchases and queried purchases both pass through
 * SaveUnlocked. CheckUnlocked answers ownership, with a bundle unlock id covering every name that
 * contains its prefix. The list is static, so all instances and static callers share it.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPStoreManager : MonoBehaviour {
	
	public delegate void PurchaseSuccessful();
	public event PurchaseSuccessful OnPurchaseSuccessful;
	
	public delegate void PurchaseFailed();
	public event PurchaseFailed OnPurchaseFailed;
	
	public static string PetsPurchasedPrefs = "PetsPurchasedPrefs";
	public static string ItemsPurchasedPrefs = "ItemsPurchasedPrefs";
	
	/// <summary>
	/// Bundle ids. Owning one makes CheckUnlocked true for every name containing the matching
	/// prefix, while CatsUnlockId has no prefix rule here.
	/// </summary>
	public static string PetsUnlockId = "petsim_pets_unlock_all";
	public static string PlacesUnlockId = "petsim_places_unlock_all";
	public static string AccUnlockId = "petsim_accs_unlock_all";
	public static string CatsUnlockId = "cats_unlock_all";
	
	public static string PetPrefix = "pet_";
	public static string PlacePrefix = "place_";
	public static string AccsPrefix = "accs_";
	
	/// <summary>
	/// Starts empty, so static checks made before any Awake see no items. Awake replaces it with
	/// the stored list.
	/// </summary>
	private static List<string> BoughtItems = new List<string>();
	 
	void Awake()
	{
		// Stored items are kept, and the five defaults are added only if absent, so they always
		// count as owned. The defaults are not written back here; they reach PlayerPrefs only on
		// the next SaveUnlocked.
		BoughtItems = new List<string>(PlayerPrefsX.GetStringArray(ItemsPurchasedPrefs));
		
		if(!BoughtItems.Contains("pet_shadow"))
			BoughtItems.Add("pet_shadow");
		
		if(!BoughtItems.Contains("pet_sammy"))
			BoughtItems.Add("pet_sammy");
		
		if(!BoughtItems.Contains("place_beach"))
			BoughtItems.Add("place_beach");
		
		if(!BoughtItems.Contains("place_house"))
			BoughtItems.Add("place_house");
		
		if(!BoughtItems.Contains("accs_none"))
			BoughtItems.Add("accs_none");
		
		DumpBoughtItems();
	}
	
	public static void DumpBoughtItems()
	{
		Debug.Log("-----DumpBoughtItems-----");
		
		foreach(string item in BoughtItems)
		{
			Debug.Log(item);
		}
		
		Debug.Log("-----DumpBoughtItems-----");
	}
		
	public static bool CheckUnlocked(string itemName)
	{
		Debug.Log("CheckUnlocked " + itemName);
		
		// Prefix matching is a substring test anywhere in the name. Example: with
		// petsim_pets_unlock_all owned, "pet_sammy" passes here. Unlike SaveUnlocked, the name is
		// not lower-cased, so only an exact-case entry matches.
		if(itemName.Contains(PetPrefix) && BoughtItems.Contains(PetsUnlockId))
			return true;
		
		if(itemName.Contains(PlacePrefix) && BoughtItems.Contains(PlacesUnlockId))
			return true;
		
		if(itemName.Contains(AccsPrefix) && BoughtItems.Contains(AccUnlockId))
			return true;
		
		if(BoughtItems.Contains(itemName))
			return true;
		
		return false;
	}
	
	public static void SaveUnlocked(string itemName, bool autoSave = true)
	{
		Debug.Log("SaveBought " + itemName);
		
		// Ids are stored lower-cased and only once, so repeated saves of the same id leave the
		// list unchanged.
		itemName = itemName.ToLower();
		
		if(!BoughtItems.Contains(itemName))	
			BoughtItems.Add(itemName);
		
		// The whole list is rewritten on every call. With autoSave false, it is not flushed until
		// a later PlayerPrefs.Save.
		PlayerPrefsX.SetStringArray(ItemsPurchasedPrefs, BoughtItems.ToArray());
		
		if(autoSave)
			PlayerPrefs.Save();
		
		DumpBoughtItems();
	}
	
	/// <summary>
	/// Only the three bundle unlocks and remove-ads count here; single items and CatsUnlockId do
	/// not.
	/// </summary>
	public static bool HasBoughtAnyItems()
	{
		if(BoughtItems.Contains(PetsUnlockId))
			return true;
		
		if(BoughtItems.Contains(PlacesUnlockId))
			return true;
		
		if(BoughtItems.Contains(AccUnlockId))
			return true;
		
		if(BoughtItems.Contains(RemoveAdsKey))
			return true;
		
		return false;
	}
 
	public static string RemoveAdsKey = "petsim_remove_ads";
	private string androidPublicKey;
	
	/// <summary>
	/// Static, so it survives scene reloads. It is set true only when an inventory query succeeds.
	/// </summary>
	static bool initiated = false;
	// Use this for initialization
	void Start () {
		androidPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
  
		// Listen to all impoortant purchase events
		Prime31.GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		// Handlers are added in Start and removed in OnDisable, so billing events reach this
		// instance only between those two points.
		Prime31.GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		 
		// A failed inventory query leaves initiated false, so the next Start calls init and
		// queryInventory again.
		if(!initiated)
		{
			// Enter the public key from the Google Play developer portal here.
			Prime31.GoogleIAB.init( androidPublicKey );
			Debug.Log("GoogleIAB.init");
		
			// Grab the inventory
			Prime31.GoogleIAB.queryInventory( new string[] { PetsUnlockId, PlacesUnlockId, AccUnlockId, CatsUnlockId, RemoveAdsKey } );
			Debug.Log("GoogleIAB.queryInventory");
		}
	}
	
	void OnDisable()
	{
		// Remove all event handlers
		Prime31.GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		Prime31.GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}
	
	/// <summary>
	/// Only starts the purchase. The result arrives later through purchaseSucceededEvent or
	/// purchaseFailedEvent.
	/// </summary>
	public static void HandlePurchase(string purchaseId)
	{
		Debug.Log(string.Format("buy {0}", purchaseId));
		
		Prime31.GoogleIAB.purchaseProduct (purchaseId);
	}
	
	/// <summary>
	/// Every successful purchase is consumed at once. Google Play does not list consumed products
	/// as owned, so from then on the unlock lives only in the saved list.
	/// </summary>
	void purchaseSucceededEvent(Prime31.GooglePurchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
		
		// We have to consume it so it can be purchased again later
		Prime31.GoogleIAB.consumeProduct( purchase.productId );
		
		// Remove-ads is saved and then the Loading scene is loaded. Neither StartUI nor the
		// success event is notified for it.
		if(purchase.productId == RemoveAdsKey)
		{
			SaveUnlocked(RemoveAdsKey);
			Application.LoadLevel("Loading");
		}
		else
		{
			// Any other product id is saved lower-cased, and then StartUI is told before
			// subscribers are notified.
			SaveUnlocked(purchase.productId);
			
			StartUI.Instance.HandlePurchaseComplete();
			
			if(OnPurchaseSuccessful != null)
				OnPurchaseSuccessful();
		}
		
	}
	
	/// <summary>
	/// Nothing is saved on failure. Subscribers are notified first, then StartUI.
	/// </summary>
	void purchaseFailedEvent( string error, int response )
	{
		Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
		
		if(OnPurchaseFailed != null)
			OnPurchaseFailed();
		
		StartUI.Instance.HandlePurchaseComplete();
	}
	
	void queryInventorySucceededEvent( List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus )
	{	
		// Each product the store reports as owned goes through SaveUnlocked, which flushes
		// PlayerPrefs once per product.
		foreach(Prime31.GooglePurchase purch in purchases)
		{
			Debug.Log("queryInventorySucceededEvent unlocked : " + purch.productId);
			SaveUnlocked(purch.productId);
		}
		
		initiated = true;
		
		Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		Prime31.Utils.logObject(purchases);
		Prime31.Utils.logObject(skus);
	}
	
	/// <summary>
	/// Only logs. Because initiated stays false, a later Start retries.
	/// </summary>
	void queryInventoryFailedEvent( string reason )
	{
		Debug.Log(string.Format("queryInventoryFailedEvent : {0}", reason));
	}
}
