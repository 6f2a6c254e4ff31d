/*
 * Front end for the Android store component: each request resets BaseIStore's shared state, checks
 * store support, and then either forwards to IStore_android or schedules a delayed NG status.
 * Callers read results, lists and buy data back from BaseIStore's static fields once the callback
 * has run.
 */
using UnityEngine;

public class DpStoreHelper : MonoBehaviour
{
	/*--------------------------------------------------
		const
	--------------------------------------------------*/
	public const int NG_INIT		=-1;
	public const int NG_PRICES		=-2;
	public const int NG_BUY			=-3;

	public const int OK_INIT		= 1;
	public const int OK_PRICES		= 2;
	public const int OK_BUY			= 3;

	public const int NONE			= 0;
	public const int CANCEL			=100;
	public const int TIMEOUT		=101;
	public const int ERROR			=102;

	public const int NG_CONSUME		=-200;
	public const int NG_NONCONSUMES	=-201;

	public const int OK_CONSUME		=200;
	public const int OK_NONCONSUMES	=201;
	public const int OK_RESTORE		=300;

	private int _status;

	void Awake ()
	{
		DpUtility.AddComponentOnce<IStore_android>(this.gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnApplicationQuit()
	{
		Quit();
	}

	public void Init(GameObject delegateObj,string methodName,string key="")
	{
		BaseIStore.ParamReset();

		// The callback target and an optional key go to IStore_android; key defaults to an empty
		// string.
		IStore_android.Create(delegateObj,methodName,key);
	}

	public void Quit()
	{
		BaseIStore.delegateObj	=null;
		BaseIStore.methodName	=string.Empty;

		BaseIStore.ParamReset();

		IStore_android.Release();
	}

	const float Time_sec=0.5f;

	public void Prices(string[] products)
	{
		BaseIStore.ParamReset();

		if(!IStore_android.IsSupportOK()){
			Invoke(NG_PRICES);
			return;
		}

		IStore_android.Prices(products);
	}

	public void buy(string product)
	{
		BaseIStore.ParamReset();

		if(!IStore_android.IsSupportOK()){
			Invoke(NG_BUY);
			return;
		}

		BaseIStore.buyData.Clear();

		IStore_android.Buy(product);
	}

	public void Consume(string product)
	{
		BaseIStore.ParamReset();

		if(!IStore_android.IsSupportOK()){
			Invoke(NG_CONSUME);
			return;
		}

		IStore_android.Consume(product);
	}

	public void Nonconsumes(string[] products)
	{
		BaseIStore.ParamReset();

		if(!IStore_android.IsSupportOK()){
			Invoke(NG_NONCONSUMES);
			return;
		}

		IStore_android.Restore(products);
	}

	/*--------------------------------------------------
		ライブラリ間

Invokeは同一フレーム中に描いてしまうと
受け取ってないかのような挙動になるので対策
		

	--------------------------------------------------*/
	private void Invoke(int status)
	{		
		// Only one delayed status is held. A second failure before CallBack runs logs a warning
		// and replaces the first, so the first scheduled CallBack reports the newer status and the
		// second reports NONE.
		if(_status!=NONE){
			Debug.LogWarning("[WRN]invoke() status="+_status);
		}

		_status=status;
		// The status reaches BaseIStore only after Time_sec, 0.5 s, never in the frame of the
		// failed request.
		Invoke("CallBack",Time_sec);
	}

	private void CallBack()
	{
		BaseIStore.CallBack(_status);
		_status=NONE;
	}


	public GooglePurchase Nonconsume(int n)
	{
		if(BaseIStore.nonconsumeList.Count==0){
			return null;
		}

		// An empty list gives null, but a non-empty one is indexed directly, so n must be below
		// Count.
		return (GooglePurchase)BaseIStore.nonconsumeList[n];
	}

	public GooglePurchase Consume()
	{
		if(BaseIStore.consumeList.Count==0){
			return null;
		}

		return (GooglePurchase)BaseIStore.consumeList[0];
	}



	public int GetStatus()
	{
		return BaseIStore.status;
	}

	public int ItemCount()
	{
		return BaseIStore.itemList==null ? 0 : BaseIStore.itemList.Count;
	}

	public BaseIStore.Item GetItem(int n)
	{
		return (BaseIStore.Item)BaseIStore.itemList[n];
	}

	public BaseIStore.BuyData GetBuyData()
	{
		return BaseIStore.buyData;
	}

	private string _invoke_consumePID=string.Empty;

	public void InvokeConsume(string product,float sec=0.5f)
	{		
		_invoke_consumePID=product;
		// Only the latest product is kept: two calls before the first fires both consume the later
		// product.
		Invoke("_Consume",sec);
	}
	
	private string[] _invoke_products;
	
	public void InvokePrices(string[] products,float sec=0.5f)
	{		
		_invoke_products=products;
		Invoke("_Prices",sec);
	}

	private void _Consume()
	{
		Consume(_invoke_consumePID);
	}

	private void _Prices()
	{
		Prices(_invoke_products);
	}

	public string NonconsumeProductID(int n)
	{
		return ((GooglePurchase)BaseIStore.nonconsumeList[n]).productId;
	}

	public string ConsumeProductID()
	{
		int count=(BaseIStore.consumeList==null) ? 0 : BaseIStore.consumeList.Count;
		
		// The ID is returned only when there is exactly one consume entry; with none or several
		// the result is an empty string.
		if(count==1){
			return ((GooglePurchase)BaseIStore.consumeList[0]).productId;
		}

		return string.Empty;
	}

	public int NonconsumeCount()
	{
		return BaseIStore.nonconsumeList==null ? 0 : BaseIStore.nonconsumeList.Count;
	}

	private string ArrayToComma(string[] strs)
	{
		string str=string.Empty;
		
		for(int i=0;i<strs.Length;i++){
			str+=strs[i]+",";
		}

		// Trim removes commas at both ends, so {"a","b"} gives "a,b" and {"","b"} gives "b".
		return str.Trim(new char[]{','});
	}

	public void SetDebugPrint(bool flag)
	{
		BaseIStore.SetDebugPrint(flag);
	}
}
