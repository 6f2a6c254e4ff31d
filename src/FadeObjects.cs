/*
 * Fades registered sprites and labels in and out one at a time, in registration order, looping
 * through the list.
 */
using UnityEngine;
using System;
using System.Collections;

public class FadeObjects : MonoBehaviour {

	ArrayList list = new ArrayList();

	int nowFadePosition;
	float nowFadeValue;

	float updateTime = 0.025f;
	float time;
	float fadeTime = 1f;

	void Start () {
	}

	void Update () {
		if (list.Count > 0) {
			time += Time.deltaTime;
			if (time > updateTime) {
				time = 0f;
				// With 60 fps and fadeTime 1, each tick adds 1/30, so the value runs from 0 to 2
				// over 60 ticks.
				nowFadeValue += (1f / Application.targetFrameRate) / (fadeTime / 2f);
				SetFade((UnityEngine.Object)list[nowFadePosition], nowFadeValue);
				if (nowFadeValue > 2f) {
					SetFade((UnityEngine.Object)list[nowFadePosition], 0f);
					nowFadeValue = 0f;
					nowFadePosition++;
					nowFadePosition %= list.Count;
				}
			}
		}
	}

	public void SetFadeObject(UnityEngine.Object obj)
	{
		SetFade(obj, 0f);
		list.Add(obj);
	}

	void SetFade(UnityEngine.Object obj, float val)
	{
		string typeName = NGUITools.GetTypeName (obj);
		if (val > 1f) {
			// Mirrors values above 1, so 1.5 becomes 0.5 and the alpha goes 0 to 1 to 0.
			val = Mathf.Abs(2f - val);
		}
		switch (typeName) {
		case "Sprite":
			(obj as UISprite).alpha = val;
			break;
		case "Label":
			(obj as UILabel).alpha = val;
			break;
		}
	}
}
