/*
 * Shows one card in a popup. Open stores an optional callback target, starts loading the large
 * card image, shows the status panel and plays the open animation. Close plays that animation in
 * reverse, and when it ends Closed sends the callback message and destroys the popup. Tapping the
 * picture switches between a large image without status and a half-size view with status.
 */
using System.Collections;
using UnityEngine;

public class PopUpMonster : MonoBehaviour
{
	private GameObject delegateObj;

	private string methodName;

	private bool isCardTap;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnButton(GameObject obj)
	{
		switch (obj.name)
		{
		case "Close":
			Close();
			break;
		}
	}

	public void Open(int uniqueID, GameObject obj = null, string method = "")
	{
		delegateObj = obj;
		methodName = method;
		// uniqueID indexes the shared card list, and the card's No selects the image to load.
		Param.CardData cardData = Share.get().param.CardList[uniqueID];
		StartCoroutine(GetCardTexture(cardData.No));
		base.transform.Find("PopUpCard_/status").gameObject.SetActive(true);
		isCardTap = false;
		GetComponentInChildren<Animation>().Play();
	}

	/// <summary>
	/// Shows a loading image at half its pixel-perfect size, then polls GetCardTextureL once per
	/// frame and swaps the texture in when one is returned. The loop has no limit, so it keeps
	/// polling for as long as no texture arrives.
	/// </summary>
	private IEnumerator GetCardTexture(int id)
	{
		Texture tex = null;
		UITexture cardPic = base.transform.GetChild(0).Find("Pic").GetComponent<UITexture>();
		string fileName = "Images/CardL/card_loading";
		cardPic.mainTexture = (Resources.Load(fileName) as Texture);
		cardPic.MakePixelPerfect();
		cardPic.width /= 2;
		cardPic.height /= 2;
		while (true)
		{
			tex = GameUtility.GetCardTextureL(0, id, 0, 0);
			if (tex != null)
			{
				break;
			}
			yield return null;
		}
		cardPic.mainTexture = tex;
	}

	public void Close()
	{
		// Moving DialogOpen to its end and playing at speed -1 runs the open animation backwards.
		// Closed is scheduled after the same length, so the popup is destroyed only after the
		// animation finishes.
		AnimationState animationState = base.transform.GetComponentInChildren<Animation>()["DialogOpen"];
		animationState.time = animationState.length;
		animationState.speed = -1f;
		GetComponentInChildren<Animation>().Play();
		Invoke("Closed", animationState.length);
	}

	private void Closed()
	{
		// The callback runs only if Open was given a target object and method name.
		if (delegateObj != null && methodName != string.Empty)
		{
			delegateObj.SendMessage(methodName);
		}
		Object.Destroy(base.gameObject);
	}

	private void OnButtonCardPic()
	{
		isCardTap = !isCardTap;
		GameObject pic = base.transform.GetChild(0).Find("Pic").gameObject;
		// Tapped shows the picture at 640 by 800 and centred; untapped restores 320 by 400, raised
		// 197 units, with the status panel shown again.
		if (isCardTap)
		{
			pic.GetComponent<UITexture>().height = 800;
			pic.GetComponent<UITexture>().width = 640;
			base.transform.Find("PopUpCard_/status").gameObject.SetActive(false);
			pic.transform.localPosition = Vector3.zero;
		}
		else
		{
			pic.GetComponent<UITexture>().height = 400;
			pic.GetComponent<UITexture>().width = 320;
			base.transform.Find("PopUpCard_/status").gameObject.SetActive(true);
			pic.transform.localPosition = new Vector3(0f, 197f, 0f);
		}
	}
}
