/*
 * Keeps a wall-clock frame delta that ignores time scale and carries over app pauses, and counts
 * frames per second.
 */
using UnityEngine;

public class DpTimer : MonoBehaviour
{
	public float deltaTime;

	private float _deltaTimeCopy;
	private float _realtime;

	void Awake ()
	{
	
	}

	void Start()
	{
		_fps.Clear();
	}

	void Update ()
	{
		int refreshRate=
			(Application.targetFrameRate!=-1) ? Application.targetFrameRate : 30;
		
		deltaTime=Time.realtimeSinceStartup-_realtime;
		// A negative gap becomes one frame at the target rate, 30 when unset, which gives 0.0333
		// s.
		deltaTime=(deltaTime<0) ? 1.0f/refreshRate : deltaTime;
		_realtime=Time.realtimeSinceStartup;
		
		// Scaled Time.deltaTime drives the count, so the FPS window follows timeScale.
		_fps.time+=Time.deltaTime;
		_fps.count++;
		
		if(_fps.time>=1.0f){
			_fps.fps=_fps.count;
			_fps.time=0;
			_fps.count=0;
		}
	}

	private void OnApplicationPause(bool b)
	{
		if(!b){
			if(_deltaTimeCopy!=0){
				// On resume, the next delta becomes the pre-pause delta plus the time since
				// resume, leaving the pause out.
				_realtime=Time.realtimeSinceStartup-_deltaTimeCopy;
				deltaTime=_deltaTimeCopy;
			}
		}else{
			_deltaTimeCopy=deltaTime;
		}
	}

	
	private class FPS
	{
		public int count;
		public int fps;
		public float time;
		
		public FPS(){}
		
		public void Clear()
		{
			count=0;
			fps=0;
			time=0;
		}			
	}
	
	private FPS _fps=new FPS();
	
	public void SetFrameRate(int fps)
	{
		Application.targetFrameRate=fps;
	}

	public int GetFPS()
	{
		return _fps.fps;
	}
}
