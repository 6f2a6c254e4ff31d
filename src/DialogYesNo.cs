/*
 * Drives a two-button popup with a title. Open shows the PopUpBody and backGround children and
 * plays the DialogOpen clip, and Close plays the same clip with its flag set to true. Update waits
 * for each clip to stop, then sends the stored method and advances the STETSU status. The setters
 * write the Title, Body, YesButton/Text and NoButton/Text labels, and the two SetButtonOnClick
 * methods add handlers to YesButton and NoButton. body is found in Awake, so every other method
 * depends on Awake having run.
 */
using UnityEngine;

public class DialogYesNo : MonoBehaviour
{
    enum STETSU{
        _NONE,
        _OPENING,
        _OPEN,
        _CLOS,
        _CLOSING,
    }
    
    MonoBehaviour delegateObj = null;
    string        function;

    GameObject body;

    STETSU status;
    bool closeDestry;

    void Awake()
    {
        body = transform.Find("PopUpBody").gameObject;
        transform.Find("backGround").gameObject.SetActive( false );
        body.SetActive( false );

        status = STETSU._NONE;
        closeDestry = false;
    }

    void Start () 
    {
	
    }


    void Update () 
    {
        // Only _OPENING and _CLOSING are polled; _NONE, _OPEN and _CLOS do nothing each frame.
        if( status == STETSU._OPENING )
        {
            if( !body.animation.isPlaying )
            {
                if( function != string.Empty )
                {
                    delegateObj.SendMessage( function );
                }

                // Moving to _OPEN right after the send keeps the open callback from repeating on
                // later frames.
                status = STETSU._OPEN;
            }
        }
        else
        if( status == STETSU._CLOSING )
        {
            if( !body.animation.isPlaying)
            {
                if( function != string.Empty )
                {
                    delegateObj.SendMessage( function );
                }

                status = STETSU._CLOS;

                if( closeDestry )
                {
                    // Destroy removes the whole popup, including backGround; when closeDestry is
                    // false, both children remain active.
                    GameObject.Destroy(gameObject);
                }
            }
        }
    }

    public void Open( MonoBehaviour obj, string func = "" )
    {
        body.SetActive( true );

        transform.Find("backGround").gameObject.SetActive( true );
        delegateObj = obj;
        function = func;

        DpUtility.AnimationPlay( body.animation, "DialogOpen", false );

        status = STETSU._OPENING;
    }

    /// <summary>
    /// Close replaces the target and method given to Open, so only the close callback is sent when
    /// this clip ends.
    /// </summary>
    public void Close( MonoBehaviour obj, string func = "", bool endDestroy = true )
    {
        delegateObj = obj;
        function = func;

        DpUtility.AnimationPlay( body.animation, "DialogOpen", true );

        status = STETSU._CLOSING;

        closeDestry = endDestroy;
    }

    public void SetBodyStr( string str )
    {
        body.transform.Find("Body").GetComponent<UILabel>().text = str;
    }

    public void SetTitleStr(string str)
    {
        body.transform.Find("Title").GetComponent<UILabel>().text = str;
    }

    public void SetButtonStrOk( string str )
    {
        body.transform.Find("YesButton/Text").GetComponent<UILabel>().text = str;
    }

    public void SetButtonStrNo( string str )
    {
        body.transform.Find("NoButton/Text").GetComponent<UILabel>().text = str;
    }


    public void SetButtonOnClickOk( MonoBehaviour obj, string func = "", GameObject param = null )
    {
        UIButton   button = body.transform.Find("YesButton").GetComponent<UIButton>();
        EventDelegate eDelegate = new EventDelegate();

        eDelegate.target = obj;
        eDelegate.methodName = func;

        // param reaches the first parameter only when the delegate reports a parameter list, and
        // the No handler below does the same for NoButton.
        if( eDelegate.parameters != null )
        {
            eDelegate.parameters[0].obj = param;
        }

        button.onClick.Add(eDelegate);
    }

    public void SetButtonOnClickNo( MonoBehaviour obj, string func = "", GameObject param = null )
    {
        UIButton   button = body.transform.Find("NoButton").GetComponent<UIButton>();
        EventDelegate eDelegate = new EventDelegate();

        eDelegate.target = obj;
        eDelegate.methodName = func;

        if (eDelegate.parameters != null)
        {
            eDelegate.parameters[0].obj = param;
        }

        button.onClick.Add(eDelegate);
    }
}
