// Stand-in for the Ultimate Mobile plugin (singletons, events, ads, billing) and its iOS billing manager: no store, no ads network.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region Singletons and events

public class CEvent
{
	public readonly string name;
	public readonly object data;
	public readonly EventDispatcher dispatcher;
	public CEvent(string name, object data, EventDispatcher dispatcher) { this.name = name; this.data = data; this.dispatcher = dispatcher; }
}

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

public class EventDispatcher : MonoBehaviour
{
	readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public void addEventListener(string eventName, EventHandlerFunction handler) { Listen(eventName, handler); }
	public void addEventListener(string eventName, DataEventHandlerFunction handler) { Listen(eventName, handler); }
	public void removeEventListener(string eventName, EventHandlerFunction handler) { Unlisten(eventName, handler); }
	public void removeEventListener(string eventName, DataEventHandlerFunction handler) { Unlisten(eventName, handler); }

	void Listen(string eventName, Delegate handler)
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(eventName, out list)) listeners[eventName] = list = new List<Delegate>();
		list.Add(handler);
	}

	void Unlisten(string eventName, Delegate handler)
	{
		List<Delegate> list;
		if (listeners.TryGetValue(eventName, out list)) list.Remove(handler);
	}

	public void dispatch(string eventName, object data = null)
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(eventName, out list)) return;
		var e = new CEvent(eventName, data, this);
		foreach (Delegate d in list.ToArray()) {
			if (d is EventHandlerFunction) ((EventHandlerFunction)d)();
			else ((DataEventHandlerFunction)d)(e);
		}
	}

	/// <summary>Dispatches on the next frame (as a store or network answers), on this object's coroutine.</summary>
	protected void DispatchNextFrame(string eventName, object data) { StartCoroutine(Later(eventName, data)); }

	IEnumerator Later(string eventName, object data)
	{
		yield return null;
		dispatch(eventName, data);
	}
}

/// <summary>The single T: found in the scene, or made on a new GameObject that survives level loads.</summary>
public class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	static T _instance;

	public static T instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) {
					GameObject go = new GameObject(typeof(T).Name);
					_instance = go.AddComponent<T>();
				}
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
}

#endregion

#region Ads

public enum GADBannerSize { BANNER }

public class UM_Banner
{
	public int id;
	public TextAnchor anchor;
	public GADBannerSize size;
	public bool IsOnScreen;
}

public class UM_AdManager : SA_Singleton<UM_AdManager>
{
	public bool IsInited;
	/// <summary>Banners by id (from 1), with their shown/hidden state.</summary>
	public readonly Dictionary<int, UM_Banner> Banners = new Dictionary<int, UM_Banner>();
	public int InterstitialsShown;

	public void Init() { IsInited = true; }

	public int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		var b = new UM_Banner { id = Banners.Count + 1, anchor = anchor, size = size, IsOnScreen = true };
		Banners[b.id] = b;
		return b.id;
	}

	public void ShowBanner(int id) { Banners[id].IsOnScreen = true; }
	public void HideBanner(int id) { Banners[id].IsOnScreen = false; }
	public void StartInterstitialAd() { InterstitialsShown++; }
}

#endregion

#region Billing

public class GoogleProductTemplate
{
	public string title = "";
	public string description = "";
	public string price = "";
}

public class UM_InAppProduct
{
	public string id = "";
	public bool IsConsumable;
	public GoogleProductTemplate AndroidTemplate = new GoogleProductTemplate();
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
	public string message;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

/// <summary>The products the store sells (Unity kept them in an asset; the host fills the list).</summary>
public class UltimateMobileSettings
{
	static UltimateMobileSettings _instance;
	public static UltimateMobileSettings Instance { get { return _instance ?? (_instance = new UltimateMobileSettings()); } }
	public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	/// <summary>Only a test sets this: purchases of known products then answer paid. Nothing in the game sets it.</summary>
	public static bool TestAnswersPaid;

	public bool IsConnected;

	/// <summary>Answers on_billing_connect_finished (connected) a frame later.</summary>
	public void Init()
	{
		IsConnected = true;
		DispatchNextFrame("on_billing_connect_finished", new UM_BillingConnectionResult { isSuccess = true, message = "connected" });
	}

	/// <summary>Answers on_purchase_flow_finished a frame later: unpaid, unless a test set TestAnswersPaid.</summary>
	public void Purchase(string productId)
	{
		UM_InAppProduct p = UltimateMobileSettings.Instance.InAppProducts.Find(x => x.id == productId);
		bool paid = TestAnswersPaid && IsConnected && p != null;
		DispatchNextFrame("on_purchase_flow_finished", new UM_PurchaseResult { isSuccess = paid, product = p ?? new UM_InAppProduct { id = productId } });
	}
}

public class BaseIOSFeaturePreview : MonoBehaviour { }

public class IOSInAppPurchaseManager : SA_Singleton<IOSInAppPurchaseManager>
{
	/// <summary>Nothing to restore: answers restore_transaction_complete unpaid.</summary>
	public void restorePurchases() { dispatch("restore_transaction_complete", new UM_PurchaseResult { isSuccess = false }); }
}

#endregion
