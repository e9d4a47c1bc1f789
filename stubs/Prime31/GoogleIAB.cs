// Stand-in for Prime31's Google IAB plug-in (old global-namespace build): Google Play billing answering as it does for
// a player who has not paid (a purchase fails, nothing is granted); only a test's own call sets s_Paid.
#pragma warning disable 0067
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId;
	}
}

public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string description;
	public string productId;
}

public static class GoogleIAB
{
	// The player pays for the purchases to come; set only by a test, cleared when billing binds again.
	internal static bool s_Paid;
	// Bought and not yet consumed, by product; the store keeps them across starts.
	static readonly Dictionary<string, GooglePurchase> s_Owned = new Dictionary<string, GooglePurchase>();

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
		s_Paid = false;
		GoogleIABManager.Answer(GoogleIABManager.billingSupported);
	}

	// Each product asked for is listed by the store under its own id (this store has no titles or prices of its own).
	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			GoogleSkuInfo info = new GoogleSkuInfo();
			info.productId = sku;
			info.title = sku + " (Google Play)";
			info.price = string.Empty;
			info.description = string.Empty;
			infos.Add(info);
			if (s_Owned.ContainsKey(sku))
			{
				purchases.Add(s_Owned[sku]);
			}
		}
		GoogleIABManager.Answer(() => GoogleIABManager.queryInventorySucceeded(purchases, infos));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (s_Owned.ContainsKey(sku))
		{
			GoogleIABManager.Answer(() => GoogleIABManager.purchaseFailed("Item already owned. (response: 7:Item Already Owned)"));
			return;
		}
		if (!s_Paid)
		{
			GoogleIABManager.Answer(() => GoogleIABManager.purchaseFailed("User canceled. (response: 1:User Canceled)"));
			return;
		}
		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = sku;
		s_Owned[sku] = purchase;
		Hashtable data = new Hashtable();
		data["packageName"] = string.Empty;
		data["productId"] = sku;
		data["orderId"] = Guid.NewGuid().ToString("N");
		data["purchaseToken"] = Guid.NewGuid().ToString("N");
		data["developerPayload"] = developerPayload;
		string json = MiniJSON.jsonEncode(data);
		GoogleIABManager.Answer(() =>
		{
			GoogleIABManager.purchaseCompleteAwaitingVerification(json, string.Empty);
			GoogleIABManager.purchaseSucceeded(purchase);
		});
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase;
		if (!s_Owned.TryGetValue(sku, out purchase))
		{
			GoogleIABManager.Answer(() => GoogleIABManager.consumePurchaseFailed("Item not owned. (response: 8:Item not owned)"));
			return;
		}
		s_Owned.Remove(sku);
		GoogleIABManager.Answer(() => GoogleIABManager.consumePurchaseSucceeded(purchase));
	}
}

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager s_Manager;

	// The service's answers arrive through this object on a later frame.
	internal static void Answer(Action answer)
	{
		if (s_Manager == null)
		{
			GameObject manager = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(manager);
			s_Manager = manager.AddComponent<GoogleIABManager>();
		}
		s_Manager.StartCoroutine(NextFrame(answer));
	}

	static IEnumerator NextFrame(Action answer)
	{
		yield return null;
		answer();
	}

	internal static void billingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void purchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
	}

	internal static void purchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void purchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void consumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void consumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}
