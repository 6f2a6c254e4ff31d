/*
 * Fills and draws a scrolling list of helper players, showing either the followed ones or the
 * others depending on isForrowView. ListDataUpdate copies the matching entries of the shared
 * HelperList into dataList, and SetObjData draws one row from dataList. Because dataList is a
 * filtered copy, its positions differ from the shared list. GetListNum maps a row back by helper
 * id, and EndCoolDown uses it to clear a cooldown in both lists.
 */
using UnityEngine;

public class HelperList : ListController
{
	/*********************************************************
	 * 全クラス共通部分
	 *********************************************************/

	public bool isForrowView;//true:フレンド　false:ヘルパー


	/*********************************************************
	 * 全クラス共通部分　ここまで
	 *********************************************************/


	public void EndCoolDown(int id)
	{
		// id is a row position in dataList; the changed entry is written back at the same index,
		// then the shared list entry is updated the same way.
		var data = (Param.HelperData)dataList[id];
		data.coolDown = string.Empty;
		dataList.RemoveAt(id);
		dataList.Insert(id,data);

		// Looks up the matching entry in the shared list by helper id, since the orders may differ.
		int listNum = GetListNum(id);
		// GetListNum returns -1 when no shared entry has this id.
		data = Share.Instance.param.HelperList[listNum];
		data.coolDown = string.Empty;
		Share.Instance.param.HelperList.RemoveAt(listNum);
		Share.Instance.param.HelperList.Insert(listNum,data);
		SortUpdate();
	}

	protected override void SetObjData(Transform obj,int dataNum)
	{
		var data = (Param.HelperData)dataList[dataNum];

		GameUtility.SetCardTextureIcon(data.cd.No, obj.Find("helper/Icon_card/card_icon").GetComponent<UITexture>());

		obj.Find("helper/Icon_card/tokko").gameObject.SetActive(data.cd.Special);

		obj.Find("helper/Icon_card/Label").GetComponent<UILabel>().text = GameUtility.GetLevelString(data.cd);

		//限界突破表示は出さない
		obj.Find("helper/Icon_card/genkai_num").gameObject.SetActive(false);
		obj.Find("helper/Icon_card/genkai").gameObject.SetActive(false);
		obj.Find("helper/Icon_card/okiniiri").gameObject.SetActive(false);

		obj.Find("helper/name").GetComponent<UILabel>().text = data.name;

		obj.Find("helper/rank").GetComponent<UILabel>().text = string.Format("ランク:{0}", data.rank);


		obj.Find("helper/Pt").gameObject.SetActive(data.follow);
		obj.Find("helper/Pattern_follow").gameObject.SetActive(data.follow);

		if(data.follow)
		{
			// Followed helpers show a fixed bonus of 10 points.
			obj.Find("helper/Pt").GetComponent<UILabel>().text = string.Format("AP +{0}P", 10);
		}

		if(data.point != 0)
		{
			// N0 adds the current culture's group separator, so 1234 shows as 1,234; a count of 0
			// shows a dash instead.
			obj.Find( "helper/comment2" ).GetComponent< UILabel >().text = string.Format( "最近のアシスト:{0:N0}回", data.point );
		}
		else
		{
			obj.Find( "helper/comment2" ).GetComponent< UILabel >().text = string.Format( "最近のアシスト:-回");
		}

		obj.Find("helper/comment").GetComponent<UILabel>().text = "最終プレイ:" + data.finalPlay;

		// The cooldown badge is hidden only when coolDown is null.
		obj.Find("helper/CoolDown").gameObject.SetActive(!(data.coolDown == null));

		obj.Find("helper/CoolDown/num").GetComponent<UILabel>().text = data.coolDown;

		//マイキャラレベル
		obj.Find("helper/Icon_mychara/mychara_icon/frontSprite").gameObject.SetActive(false);
		obj.Find("helper/Icon_mychara/mychara_icon/blind").gameObject.SetActive(false);
		obj.Find("helper/Icon_mychara/mychara_icon/Label").GetComponent<UILabel>().text = "Lv." + data.mychar.level;
		GameUtility.SetMycharIconTexture(data.mychar.id,obj.Find("helper/Icon_mychara/mychara_icon").GetComponent<UITexture>());

		//須の絵より下のアイコン
		obj.Find("helper/Icon_mychara/mychara_icon/Sprite").GetComponent<UISprite>().spriteName = "icon32_element_0" + data.ougiAtt.ToString();

		// Rows are named by objName plus their position, so row 3 is objName followed by 3.
		obj.name = objName + dataNum;
	}

	public bool IsFollows()
	{
		// Checks the whole shared list, whichever view this list shows.
		for(int i = 0;i < Share.Instance.param.HelperList.Count;i++)
		{
			if(Share.Instance.param.HelperList[i].follow)
			{
				return true;
			}
		}
		return false;
	}

	//渡された順番に絶対値を返す
	//dataList内での順番からHelperList内の順番を割り出す
	public int GetListNum(int pos)
	{
		var idata = (Param.HelperData)dataList[pos];
		for(int i = 0; i < Share.Instance.param.HelperList.Count; i++)
		{
			if(idata.id == Share.Instance.param.HelperList[i].id)
			{
				return i;
			}
		}
		return -1;
	}

	//渡された順番に絶対値を返す
	//dataList内での順番からHelperList内での順番を割り出す
	public int GetHelperId(int pos)
	{
		// Returns the shared-list index of the pos-th entry, from 0, whose follow flag matches
		// this view: with flags false, true, false, true and the followed view, pos 1 gives 3.
		// When there are fewer matches than pos plus one, it returns 0.
		int add = pos;

		for(int i = 0; i < Share.Instance.param.HelperList.Count; i++)
		{
			if(Share.Instance.param.HelperList[i].follow == isForrowView)
			{
				add--;
				if(add < 0)
				{
					return i;
				}
			}
		}

		return 0;//ここは絶対に通らない
	}

	protected override void ListDataUpdate()
	{
		// Each entry is copied with the HelperData constructor and kept only when its follow flag
		// equals isForrowView; this method only appends to dataList.
		for(int i = 0;i < Share.Instance.param.HelperList.Count;i++)
		{
			var data = new Param.HelperData(Share.Instance.param.HelperList[i]);
			if(isForrowView)
			{
				if(data.follow)
				{
					dataList.Add(data);
				}
			}
			else 
			{
				if(!data.follow)
				{
					dataList.Add(data);
				}
			}
		}
	}
}
