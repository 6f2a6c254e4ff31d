using UnityEngine;

/// <summary>
/// 画面キャプチャ用に共有オブジェクトへ付けるコンポーネント.
/// </summary>
public class DpCapture : MonoBehaviour
{
}
