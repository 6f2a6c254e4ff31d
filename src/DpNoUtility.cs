using UnityEngine;

/// <summary>
/// NGUI を使わない(OnGUI の)画面用の汎用関数.
/// </summary>
public static class DpNoUtility
{
	// OnGUI の部品はこの画面の高さを基準に作ってある
	private const float BASE_HEIGHT = 480f;

	/// <summary>
	/// OnGUI の拡大率.
	/// </summary>
	public static float guiScale()
	{
		return Screen.height / BASE_HEIGHT;
	}
}
