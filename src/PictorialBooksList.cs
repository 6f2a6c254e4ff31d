/*
 * Fills a paged list with picture-book entries. ListDataUpdate copies each PictorialBooks value
 * from list into the base class's dataList, and SetObjData draws one row from that data, showing
 * the card icon only for opened entries. The page getters read the base class's paging state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PictorialBooksList : ListController
{
	public enum SORT
	{
		GET,
		LV,
		FAVORITE,
		MODELS,
		ATTRIBUTE,
		ATK,
		HP,
		REA,
		SP
	}

	public struct PictorialBooks
	{
		public bool isOpen;

		public bool isNew;
	}

	private GameObject delegateObj;

	private string methodName;

	public List<PictorialBooks> list = new List<PictorialBooks>();

	public void Open(GameObject obj = null, string method = "")
	{
	}

	public void Close()
	{
	}

	private void Closed()
	{
	}

	public void UpdateListData(int i, Param.CardData cd)
	{
		dataList[i] = cd;
	}

	public int GetNowPage()
	{
		return page;
	}

	public int GetMaxPage()
	{
		// Integer division drops a partial last page: for example, 25 entries with ITEM_MAX 10
		// gives 2.
		return dataList.Count / ITEM_MAX;
	}

	public object GetList(int i)
	{
		return dataList[i];
	}

	protected override void SetObjData(Transform obj, int dataNum)
	{
		PictorialBooks pictorialBooks = (PictorialBooks)dataList[dataNum];
		// Entry index dataNum maps to card number dataNum + 1, so index 0 shows card 1.
		if (pictorialBooks.isOpen)
		{
			GameUtility.SetCardTextureIcon(dataNum + 1, obj.transform.Find("Sprite").GetComponent<UITexture>());
		}
		else
		{
			string fileName = "Images/CardIcon/" + string.Format("icon104_null03");
			obj.transform.Find("Sprite").GetComponent<UITexture>().mainTexture = (Resources.Load(fileName) as Texture);
		}
		obj.name = objName + dataNum;
		// An existing LongPress component is reused so that redrawing the same row object does not
		// add another one. Its press-end callback points at SetCardDetailPic on this list's
		// object.
		LongPress longPress = obj.gameObject.GetComponent<LongPress>();
		if (longPress == null)
		{
			longPress = obj.gameObject.AddComponent<LongPress>();
		}
		longPress.SetPressEndFunc(base.gameObject, "SetCardDetailPic");
	}

	protected override void ListDataUpdate()
	{
		// Appends, so any entries already in dataList stay ahead of these.
		for (int i = 0; i < list.Count; i++)
		{
			dataList.Add(list[i]);
		}
	}

	protected override bool WorkDataDelete(object data, int id)
	{
		return true;
	}

	protected override void GlobalDataDelete(int id)
	{
	}

	protected override void InitEnd()
	{
	}
}
