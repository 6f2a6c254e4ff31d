/*
 * Tweens this object's local position from pos1 to pos2 over 0.4 seconds along a curve. SetTarget
 * and SetEndDelegate set up the move. StartObject sets isStart, either at once or after a delay,
 * and Update polls that flag each frame.
 */
using System.Collections;
using UnityEngine;

public class LarpObject : MonoBehaviour
{
	public Vector3 pos1;
	public Vector3 pos2;
	public float timer;
	public GameObject delegateObj;
	public string delegateStr;
	
	[SerializeField]
	AnimationCurve curve;
	
	public bool isStart;
	
	float distanceTime = 0.4f;
	void Start()
	{
		
	}
	
	void Update()
	{
		if(isStart)
		{
			if(timer <= distanceTime)
			{
				timer += Time.deltaTime;
			}
			
			// Movement and the end message run only when neither endpoint is exactly Vector3.zero;
			// the timer still advances otherwise.
			if(pos1 != Vector3.zero && pos2 != Vector3.zero)
			{
				if(timer > distanceTime)
				{
					timer = distanceTime;
					isStart = false;
					if(delegateObj != null && delegateStr != string.Empty)
					{
						delegateObj.SendMessage(delegateStr, gameObject);
					}
				}

				// The curve value is divided by the time of the curve's last key, and timer stops
				// at 0.4.
				transform.localPosition = Vector3.Lerp(pos1, pos2, curve.Evaluate(timer) / curve.keys[curve.length - 1].time);
			}
		}
	}
	
	public void SetTarget(Vector3 start, Vector3 end)
	{
		pos1 = start;
		pos2 = end;
		timer = 0;
	}
	
	public void SetEndDelegate(GameObject obj, string str)
	{
		delegateObj = obj;
		delegateStr = str;
	}
	
	// 開始命令の受付
	public void StartObject(float wait = 0)
	{
		if(wait <= 0)
		{
			isStart = true;
		}
		else
		{
			StartCoroutine(StartOn(wait));
		}
	}
	
	IEnumerator StartOn(float startTimer)
	{
		yield return new WaitForSeconds(startTimer);
		isStart = true;
	}
}
