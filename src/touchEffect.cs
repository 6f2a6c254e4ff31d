/*
 * Emits a touch particle under the pointer on every frame the primary button is held, as long as
 * effOn is set. The object survives scene loads, so the camera used for placement is chosen again
 * whenever it is missing or inactive.
 */
using UnityEngine;

public class touchEffect : MonoBehaviour
{
	[HideInInspector]public bool effOn = true;
	[HideInInspector]public bool useNGUI = true;
	
	/// <summary>
	/// Applied in Start to the particle material's render queue; 4000 is Unity's overlay queue,
	/// which draws after geometry and transparent objects.
	/// </summary>
	[HideInInspector][SerializeField] int rQueue = 4000;
	ParticleSystem eff;
	GameObject effObj;
	public Camera camera; // タッチxy座標をスクリーン座標に変換するカメラ
	
	void Start()
	{
		DontDestroyOnLoad(this);
		
		effObj = transform.Find("Particle System").gameObject;
		eff = effObj.GetComponent<ParticleSystem>();
		eff.Stop();
		effObj.renderer.material.renderQueue = rQueue;
	}
	
	
	void Update()
	{
		if(Input.GetMouseButton(0) && effOn)
		{
			Vector3 tpos = Input.mousePosition;
			// ScreenToWorldPoint takes z as the distance from the camera, so each particle appears
			// 5 units in front of it.
			tpos.z = 5; //カメラとの距離

			
			// アクティヴなカメラを再取得
			if(camera==null || !camera.gameObject.activeInHierarchy)
			{
				// Only active orthographic cameras count, and one with a greater depth replaces
				// the current choice.
				foreach(Camera tcam in FindObjectsOfType(typeof(Camera)))
				{
					if(tcam.gameObject.activeInHierarchy &&tcam.orthographic)
					{
						if(camera!=null)
						{
							if(camera.depth < tcam.depth)
								camera = tcam;
						}
						else
							camera = tcam;
					}
				}
			}
			
			if(camera!=null)
			{
				// スクリーン座標をワールド座標に変換
				Vector3 target = camera.ScreenToWorldPoint(tpos);								
				effObj.transform.position = target;
				
				// The particle object copies the scale of the camera's parent when the camera has
				// one.
				if(camera.gameObject.transform.parent!=null)
				effObj.transform.localScale = camera.gameObject.transform.parent.localScale;
				
				
				eff.Emit(1); // 1個粒を出現
			}
		}
	}
}
