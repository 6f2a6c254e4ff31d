/*
 * Scales a dialog in and out with NGUI's TweenScale and can retarget every UIButtonMessage beneath
 * it. The close methods name Closed, Closed2 or Closed3 as the tween's finish callback. The last
 * two first store a target and a method, and their callbacks send that method to the stored
 * target.
 */
using UnityEngine;

public class DialogTween : MonoBehaviour
{
    private TweenScale tweenScale;

    public bool isDestroy;


    GameObject deleObj;
    string     methName;


	void Awake ()
    {
        tweenScale = DpUtility.AddComponentOnce<TweenScale>(gameObject);
	}

    public void SetMethod( GameObject obj, string methodName )
    {
        // GetComponentsInChildren includes this object and, by default, only active children, so
        // buttons under an inactive child keep their old target.
        UIButtonMessage[] uiMessages = transform.GetComponentsInChildren<UIButtonMessage>();

        for (int i = 0; i < uiMessages.Length; ++i)
        {
            uiMessages[i].target       = obj;
            uiMessages[i].functionName = methodName;
        }
    }

    public void DialogTweenOpen ()
    {
        gameObject.SetActive( true );

        StartScale(0.2f, new Vector3(0.001f, 0.001f, 0.001f), new Vector3(1f, 1f, 1f), UITweener.Method.EaseIn, null, string.Empty);
    }

    public void DialogTweenClose()
    {
        StartScale(0.3f, new Vector3(1f, 1f, 1f), new Vector3(0.001f, 0.001f, 0.001f), UITweener.Method.EaseInOut, this.gameObject, "Closed");
    }

    public void DialogTweenClose2(GameObject obj, string method)
    {
        deleObj = obj;
        methName = method;

        StartScale(0.3f, new Vector3(1f, 1f, 1f), new Vector3(0.001f, 0.001f, 0.001f), UITweener.Method.EaseInOut, this.gameObject, "Closed2");
    }
    public void DialogTweenClose3(GameObject obj, string method)
    {
        deleObj = obj;
        methName = method;

        StartScale(0.3f, new Vector3(1f, 1f, 1f), new Vector3(0.001f, 0.001f, 0.001f), UITweener.Method.EaseInOut, this.gameObject, "Closed3");
    }


    void Closed ()
    {
        if (isDestroy)Destroy(this.gameObject);
        else          DpUtility.SetActive(this.gameObject, false);

    }

    public void Closed2()
    {
        deleObj.SendMessage(methName);

        if (isDestroy) Destroy(this.gameObject);
        else           DpUtility.SetActive(this.gameObject, false);
    }

    public void Closed3()
    {
        // Closed3 only sends the message, so the dialog stays active at 0.001 scale.
        deleObj.SendMessage(methName);
    }


    void StartScale( float duration, Vector3 from, Vector3 to, UITweener.Method tween, GameObject delegateObj, string methodName )
    {
        // The scale is set first because TweenScale.Begin tweens from the current scale toward the
        // target scale.
        transform.localScale = from;

        TweenScale.Begin(this.gameObject, duration, to);

        tweenScale.method = tween;

        // When delegateObj is null, the receiver and callback already on the tween are left as
        // they were.
        if (delegateObj != null)
        {
            tweenScale.eventReceiver = delegateObj;
            tweenScale.callWhenFinished = methodName;
        }
    }
}
