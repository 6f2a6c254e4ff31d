/*
 * Spreads the instantiation of a batch of prefabs over several frames, one per frame, under a
 * parent kept inactive until every copy exists. Instance is set in Awake, so InstanceAsync needs
 * that Awake to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//非同期でオブジェクトをインスタンスさせるプログラム
public class InstantateAsyncManager : MonoBehaviour
{
	public static InstantateAsyncManager Instance;

	void Awake()
	{
		Instance = this;
	}
	
	// 非同期生成
	public static void InstanceAsync(GameObject[] objects, Transform self)
	{
		Instance.StartCoroutine(Instance.InstanceObjects(objects, self));
	}

	// 1フレームずつ生成する
	public IEnumerator InstanceObjects(GameObject[] objects, Transform self)
	{
		//一時的に生成したゲームオブジェクトを非アクティブに変更
		self.gameObject.SetActive(false);
		
		//生成するオブジェクト数分
		foreach (GameObject obj in objects)
		{
			//オブジェクトを生成
			GameObject item = (GameObject)Instantiate(obj);
			
			//生成したオブジェクトを、一時的なゲームオブジェクトの子に設定
			item.transform.parent = self;
			
			//フレームを待機して、処理を計算させる
			yield return null;
		}

		//非アクティブにしていたゲームオブジェクトをアクティブに変更
		self.gameObject.SetActive(true);
		
	}
}
