// Stand-in for the Google Play in-app billing plug-in (IStore_android, BaseIStore, GooglePurchase): lists prices, but no purchase is ever paid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A purchase the store holds. There are none: no purchase is ever paid.</summary>
public class GooglePurchase
{
	public string productId;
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

/// <summary>The Android side. Answers come one frame later. A purchase always ends in the cancel status (100).</summary>
public class IStore_android : MonoBehaviour
{
	// The status codes the game's DpStoreHelper and shop screens switch on.
	const int OK_INIT = 1, OK_PRICES = 2, CANCEL = 100;
	const int NG_CONSUME = -200, OK_NONCONSUMES = 201;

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

	/// <summary>Logs a call made to the store ("IStore: Buy(id)"), for a test that plays the program to read.</summary>
	static void Record(string call) { Debug.Log("IStore: " + call); }

	static bool connected;

	public static void Create(GameObject obj, string method, string key)
	{
		Record("Create(" + method + ")");
		BaseIStore.delegateObj = obj;
		BaseIStore.methodName = method;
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
		Answer(CANCEL);
	}

	/// <summary>Answers the consume failure: no purchase is held to consume.</summary>
	public static void Consume(string product)
	{
		Record("Consume(" + product + ")");
		BaseIStore.consumeList = new ArrayList();
		Answer(NG_CONSUME);
	}

	/// <summary>Reports the purchases still held: none.</summary>
	public static void Restore(string[] products)
	{
		Record("Restore(" + string.Join(",", products ?? new string[0]) + ")");
		Answer(OK_NONCONSUMES);
	}

	static void Answer(int result)
	{
		PluginCallbacks.Later(() =>
		{
			if (connected) BaseIStore.CallBack(result);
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
