// Stand-in for Android Native's in-app billing (AndroidInAppPurchaseManager, AndroidInventory, BillingResult,
// GooglePurchaseTemplate, GoogleProductTemplate, CEvent). There is no store: its answers come on the next
// frame, as a store's dialog answers later. Setup and product details succeed with no purchases; a purchase
// answers unpaid (a failed result carrying the SKU) unless a test called PayNextPurchaseForTest, and then the
// purchase and its consume succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
	public readonly object data;
	internal CEvent(object data) { this.data = data; }
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class GoogleProductTemplate
{
	public string SKU;
}

public class BillingResult
{
	public int response { get; private set; }
	public string message { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }
	public bool isSuccess { get { return response == 0; } }

	internal BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}
}

public class AndroidInventory
{
	private readonly List<GoogleProductTemplate> productList = new List<GoogleProductTemplate>();
	internal readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public List<GoogleProductTemplate> products { get { return productList; } }

	public bool IsProductPurchased(string SKU) { return purchases.Exists(p => p.SKU == SKU); }
}

public class AndroidInAppPurchaseManager : MonoBehaviour
{
	// the listeners live as long as the app (the game registers them once, in static fields of its own)
	private static readonly Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();

	private class Pending { public string name; public BillingResult result; public float queuedAt; }

	private readonly List<Pending> pending = new List<Pending>();
	private readonly List<string> skus = new List<string>();
	private readonly AndroidInventory store = new AndroidInventory();
	private bool payNext;

	public AndroidInventory inventory { get { return store; } }

	public void addProduct(string SKU)
	{
		if (!skus.Contains(SKU)) skus.Add(SKU);
	}

	public void addEventListener(string eventName, Action<CEvent> listener)
	{
		if (!listeners.TryGetValue(eventName, out List<Action<CEvent>> list)) listeners[eventName] = list = new List<Action<CEvent>>();
		list.Add(listener);
	}

	public void removeEventListener(string eventName, Action<CEvent> listener)
	{
		if (listeners.TryGetValue(eventName, out List<Action<CEvent>> list)) list.Remove(listener);
	}

	public void loadStore(string base64EncodedPublicKey)
	{
		Answer("on_billing_setup_finished", new BillingResult(0, "Setup successful.", null));
	}

	public void retrieveProducDetails()
	{
		foreach (string sku in skus) {
			if (!store.products.Exists(p => p.SKU == sku)) store.products.Add(new GoogleProductTemplate { SKU = sku });
		}
		Answer("on_retrieve_produc_finished", new BillingResult(0, "Inventory refresh successful.", null));
	}

	public void purchase(string SKU)
	{
		GooglePurchaseTemplate bought = new GooglePurchaseTemplate { SKU = SKU };
		if (payNext) {
			payNext = false;
			store.purchases.Add(bought);
			Answer("on_product_purchased", new BillingResult(0, "Success", bought));
		}
		else {
			Answer("on_product_purchased", new BillingResult(1, "User canceled", bought));
		}
	}

	public void consume(string SKU)
	{
		GooglePurchaseTemplate owned = store.purchases.Find(p => p.SKU == SKU);
		if (owned != null) {
			store.purchases.Remove(owned);
			Answer("on_product_consumed", new BillingResult(0, "Successful consume of sku " + SKU, owned));
		}
		else {
			Answer("on_product_consumed", new BillingResult(8, "Item not owned", new GooglePurchaseTemplate { SKU = SKU }));
		}
	}

	// For tests only: the next purchase is paid (and its consume then succeeds).
	public void PayNextPurchaseForTest() { payNext = true; }

	private void Answer(string eventName, BillingResult result)
	{
		pending.Add(new Pending { name = eventName, result = result, queuedAt = Time.time });
	}

	private void Update()
	{
		if (pending.Count == 0) return;
		List<Pending> due = pending.FindAll(p => p.queuedAt < Time.time);
		pending.RemoveAll(due.Contains);
		foreach (Pending p in due) {
			if (!listeners.TryGetValue(p.name, out List<Action<CEvent>> list)) continue;
			CEvent e = new CEvent(p.result);
			foreach (Action<CEvent> listener in list.ToArray()) listener(e);
		}
	}
}
