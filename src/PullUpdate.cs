/*
 * Implements pull-to-refresh for a scroll view. Init hooks Pull onto the panel's clip movement;
 * Pull fades the spinner with drag distance and arms a refresh once the view moves more than
 * BOUNDARY below its start. On release, PullRelease starts loading: it shrinks the clip region and
 * sends methodName to the delegate. UpdateEnd restores the region and, after a short delay, Ended
 * stops the spinner. connectFlg and receiveFlg encode idle (false, true), armed (true, false) and
 * loading (true, true); Init must run before any other call.
 */
using UnityEngine;

public class PullUpdate : MonoBehaviour {
	private const float BOUNDARY = 150.0f;	// UIが更新状態になるスクロール量
	
	private Transform	guruguru	= null;		// 回転中のイメージ
	private UISprite	guruguruSprite = null;
	private Transform	scrollObj	= null;
	// スクロールビューの位置（inspectorで記入した値）
	private float		scrollObjCenter	= 0.0f;
	private bool		connectFlg = false;
	private bool		receiveFlg = false;
	// ロード位置
	private float		updatePos	= 0.0f;
	private GameObject	delegateObj	= null;
	private string		methodName	= null;
	// スクロールビュー
	private UIScrollView uiScrollView = null;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init (Transform scrollObject, GameObject delegateObject, string method) {
		// Only the first call caches the scroll view and hooks the event; later calls just
		// recentre the clip region.
		if (scrollObj == null) {
			scrollObj = scrollObject;
			updatePos = scrollObj.localPosition.y;
			// プル更新の監視対象となるイベント
			scrollObj.GetComponent<UIScrollView>().panel.onClipMove = new UIPanel.OnClippingMoved(Pull);
			guruguru = transform.Find("Guruguru");
			guruguruSprite = guruguru.GetComponent<UISprite>();
			uiScrollView = scrollObj.GetComponent<UIScrollView>();
			// スクロールビューの範囲
			scrollObjCenter = scrollObj.GetComponent<UIPanel>().baseClipRegion.y;
		} else {
			// スクロールビューの範囲
			Vector4 range = scrollObj.GetComponent<UIPanel>().baseClipRegion;
			scrollObj.GetComponent<UIPanel>().baseClipRegion = new Vector4(range.x, scrollObjCenter, range.z, range.w);
		}
		connectFlg = false;
		receiveFlg = true;
		delegateObj = delegateObject;
		methodName = method;
		guruguruSprite.alpha = 0.0f;
		guruguru.GetComponent<Animation>().Stop();
		guruguru.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// プル
	/// </summary>
	private void Pull (UIPanel panel) {
		// Example: 75 units below updatePos gives alpha 0.5, and 150 gives 1. The ratio is not
		// clamped here.
		guruguruSprite.alpha = (this.updatePos - scrollObj.localPosition.y) / PullUpdate.BOUNDARY;
		
		// While armed or loading, only the fade above is updated.
		if (connectFlg || receiveFlg == false) {
			return;
		}
		
		if (scrollObj.localPosition.y < updatePos - PullUpdate.BOUNDARY) {
			guruguru.animation.Play();
			connectFlg = true;
			receiveFlg = false;
		}
	}
	
	/// <summary>
	/// プルリリース
	/// </summary>
	public void PullRelease () {
		if (scrollObj.localPosition.y >= updatePos - PullUpdate.BOUNDARY) {
			// Released inside the boundary while loading: the clip stays recentred and its size is
			// unchanged. In any other state the refresh is cancelled back to idle.
			if (connectFlg && receiveFlg) {
				Vector4 range = scrollObj.GetComponent<UIPanel>().baseClipRegion;
				this.scrollObj.GetComponent<UIPanel>().baseClipRegion = new Vector4(range.x, scrollObjCenter, range.z, range.w);
			} else {
				guruguru.animation.Stop();
				guruguru.localRotation = Quaternion.Euler(0.0f, 0, 0.0f);
				connectFlg = false;
				receiveFlg = true;
			}
			return;
		}
		
		if (connectFlg && !receiveFlg) {
			receiveFlg = true;
			Vector4 range = scrollObj.GetComponent<UIPanel>().baseClipRegion;
			// Lowers the clip centre by 75 and cuts its height by BOUNDARY. UpdateEnd adds
			// BOUNDARY back, so each load needs exactly one UpdateEnd or the height drifts.
			this.scrollObj.GetComponent<UIPanel>().baseClipRegion = new Vector4(range.x, scrollObjCenter - 75, range.z, range.w - PullUpdate.BOUNDARY);
			delegateObj.SendMessage(methodName);
		}
	}
	
	/// <summary>
	/// 更新終了
	/// </summary>
	public void UpdateEnd() {

		Vector4 range = scrollObj.GetComponent<UIPanel>().baseClipRegion;
		scrollObj.GetComponent<UIPanel>().baseClipRegion = new Vector4(range.x, scrollObjCenter, range.z, range.w + PullUpdate.BOUNDARY);
		// A press followed, 0.05 s later in Ended, by a release lets the scroll view react to the
		// restored region as it does after a drag.
		uiScrollView.Press(true);
		Invoke("Ended", 0.05f);
	}

	/// <summary>
	/// Returns the state to idle so the next pull can arm again.
	/// </summary>
	void Ended () {
		uiScrollView.Press(false);
		guruguru.GetComponent<Animation>().Stop();
		guruguru.localRotation = Quaternion.Euler(0.0f, 0, 0.0f);
		receiveFlg = true;
		connectFlg = false;
	}
}
