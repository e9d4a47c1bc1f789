// Stand-in for Prime31's Google IAB plug-in (old global-namespace build): its calls and events; the billing service answering comes later.
#pragma warning disable 0067
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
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
	// Binds to the billing service; the service itself answers from queryInventory on.
	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
	}

	public static void queryInventory(string[] skus)
	{
		throw new NotImplementedException("GoogleIAB.queryInventory");
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		throw new NotImplementedException("GoogleIAB.purchaseProduct");
	}

	public static void consumeProduct(string sku)
	{
		throw new NotImplementedException("GoogleIAB.consumeProduct");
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
}
