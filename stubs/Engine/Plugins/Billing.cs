// Stand-in for the Google Play in-app billing plug-in (IStore_android, BaseIStore, GooglePurchase): lists prices, but no purchase is ever paid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A purchase the store holds. There are none unless a test asked for a bought result.</summary>
public class GooglePurchase
{
	public string productId;
	public string purchaseData = "";
	public string signature = "";
}

/// <summary>The store's shared state and its way of answering: set status, then SendMessage to the delegate object.</summary>
public class BaseIStore
{
	public class Item
	{
		public string product;
		public int price;
		public string name;
	}

	public class AndroidBuyData
	{
		public string purchaseData = "";
		public string signature = "";
	}

	public class BuyData
	{
		public AndroidBuyData android = new AndroidBuyData();
		public void Clear() { android.purchaseData = ""; android.signature = ""; }
	}

	public static GameObject delegateObj;
	public static string methodName = string.Empty;
	public static int status;
	public static ArrayList itemList = new ArrayList();
	public static ArrayList consumeList = new ArrayList();
	public static ArrayList nonconsumeList = new ArrayList();
	public static BuyData buyData = new BuyData();
	static bool debugPrint;

	/// <summary>Only the status goes back to none; the lists stay, since the shop reads them after later calls.</summary>
	public static void ParamReset() { status = 0; }

	public static void SetDebugPrint(bool flag) { debugPrint = flag; }

	/// <summary>Sets the status and tells the delegate object, as the plug-in's native side does.</summary>
	public static void CallBack(int result)
	{
		status = result;
		if (debugPrint) Debug.Log("IStore: status " + result);
		if (delegateObj != null && !string.IsNullOrEmpty(methodName))
			delegateObj.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>The Android side. Answers come one frame later. A purchase ends in the cancel status (100) unless a test sets testPurchaseResult.</summary>
public class IStore_android : MonoBehaviour
{
	// The status codes the game's DpStoreHelper and shop screens switch on.
	const int OK_INIT = 1, OK_PRICES = 2, OK_BUY = 3;
	const int NG_BUY = -3, CANCEL = 100, ERROR = 102;
	const int OK_CONSUME = 200, NG_CONSUME = -200, OK_NONCONSUMES = 201;

	/// <summary>TEST HOOK, for a test's own code only: how a purchase ends.
	/// "cancel" (the default) answers 100, "error" answers 102, "failed" answers -3,
	/// "bought" answers 3 with fake purchase data and holds the purchase until it is consumed.</summary>
	public static string testPurchaseResult = "cancel";

	/// <summary>Prices to report by product id: the store's catalogue of the game's gem packs (the server stand-in's
	/// SHOP table); a product not listed here is reported at 0.</summary>
	public static readonly Dictionary<string, int> knownPrices = new Dictionary<string, int>
	{
		{ "com.example.game.gem001", 120 },
		{ "com.example.game.gem006", 600 },
		{ "com.example.game.gem012", 1200 },
		{ "com.example.game.gem025", 2400 },
		{ "com.example.game.gem052", 4800 },
	};

	/// <summary>Every call made to the store, for tests to read, e.g. "Buy(id)"; each is logged too.</summary>
	public static readonly List<string> calls = new List<string>();

	/// <summary>Keeps a call in calls and logs it ("IStore: Buy(id)"), for a test that plays the program to read.</summary>
	static void Record(string call)
	{
		calls.Add(call);
		Debug.Log("IStore: " + call);
	}

	static bool connected;
	static string licenceKey = "";

	public static void Create(GameObject obj, string method, string key)
	{
		Record("Create(" + method + ")");
		BaseIStore.delegateObj = obj;
		BaseIStore.methodName = method;
		licenceKey = key;
		connected = true;
		Answer(OK_INIT);
	}

	public static void Release()
	{
		Record("Release()");
		connected = false;
	}

	public static bool IsSupportOK() { return connected; }

	/// <summary>Lists each product asked for, named by its id, at its known price.</summary>
	public static void Prices(string[] products)
	{
		Record("Prices(" + string.Join(",", products ?? new string[0]) + ")");
		var list = new ArrayList();
		if (products != null)
			foreach (string id in products)
			{
				int price;
				knownPrices.TryGetValue(id, out price);
				list.Add(new BaseIStore.Item { product = id, price = price, name = id });
			}
		BaseIStore.itemList = list;
		Answer(OK_PRICES);
	}

	public static void Buy(string product)
	{
		Record("Buy(" + product + ")");
		switch (testPurchaseResult)
		{
		case "bought":
			var p = new GooglePurchase
			{
				productId = product,
				purchaseData = "{\"productId\":\"" + product + "\",\"purchaseToken\":\"test-token\"}",
				signature = "test-signature"
			};
			BaseIStore.nonconsumeList.Add(p);
			Answer(OK_BUY, () => { BaseIStore.buyData.android.purchaseData = p.purchaseData; BaseIStore.buyData.android.signature = p.signature; });
			break;
		case "error": Answer(ERROR); break;
		case "failed": Answer(NG_BUY); break;
		default: Answer(CANCEL); break;
		}
	}

	/// <summary>Consumes a held purchase; with none held for the product it answers the consume failure.</summary>
	public static void Consume(string product)
	{
		Record("Consume(" + product + ")");
		foreach (GooglePurchase p in BaseIStore.nonconsumeList)
			if (p.productId == product)
			{
				BaseIStore.nonconsumeList.Remove(p);
				BaseIStore.consumeList = new ArrayList { p };
				Answer(OK_CONSUME);
				return;
			}
		BaseIStore.consumeList = new ArrayList();
		Answer(NG_CONSUME);
	}

	/// <summary>Reports the purchases still held: none, unless a test bought one.</summary>
	public static void Restore(string[] products)
	{
		Record("Restore(" + string.Join(",", products ?? new string[0]) + ")");
		Answer(OK_NONCONSUMES);
	}

	static void Answer(int result, Action before = null)
	{
		PluginCallbacks.Later(() =>
		{
			if (!connected) return;
			if (before != null) before();
			BaseIStore.CallBack(result);
		});
	}
}

/// <summary>Runs plug-in answers on a later frame, as native plug-ins answer from outside the calling frame.</summary>
internal sealed class PluginCallbacks : MonoBehaviour
{
	static PluginCallbacks runner;
	readonly List<Action> queue = new List<Action>();

	public static void Later(Action action)
	{
		if (runner == null)
		{
			var go = new GameObject("PluginCallbacks");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PluginCallbacks>();
		}
		runner.queue.Add(action);
	}

	void Update()
	{
		var now = queue.ToArray();
		queue.Clear();
		foreach (var a in now)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
