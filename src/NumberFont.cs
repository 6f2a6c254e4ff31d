using UnityEngine;

/// <summary>
/// 数字を画像の文字で出す. 子の UISprite を 1 文字ずつ右詰めで使い、
/// スプライト名は spriteName + 文字(例 "num_" + "7"). 余った子は隠す.
/// </summary>
public class NumberFont : MonoBehaviour
{
	/// <summary>
	/// 時間の出し方.
	/// </summary>
	public enum TIME
	{
		MS,		// 分:秒
	}

	public string spriteName = string.Empty;

	private string text = string.Empty;

	public void SetValue(int value)
	{
		SetText(value.ToString());
	}

	/// <summary>
	/// 秒 sec を時間で出す.
	/// </summary>
	public void SetTimeValue(float sec, TIME type)
	{
		int total = Mathf.Max(0, (int)sec);
		SetText(string.Format("{0}:{1:D2}", total / 60, total % 60));
	}

	/// <summary>
	/// 小数第 1 位まで出す.
	/// </summary>
	public void SetDecimalValue(float value)
	{
		SetText(value.ToString("0.0"));
	}

	/// <summary>
	/// 文字の画像を name で始まるスプライトに変える.
	/// </summary>
	public void SetNumberSpriteChange(string name)
	{
		spriteName = name;
		SetText(text);
	}

	private void SetText(string str)
	{
		text = str;
		UISprite[] digits = GetComponentsInChildren<UISprite>(true);
		int offset = digits.Length - text.Length;
		for (int i = 0; i < digits.Length; i++)
		{
			if (i < offset)
			{
				digits[i].gameObject.SetActive(false);
			}
			else
			{
				digits[i].gameObject.SetActive(true);
				digits[i].spriteName = spriteName + text[i - offset];
			}
		}
	}
}
