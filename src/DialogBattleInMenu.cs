/*
 * Runs a popup whose PopUpBody and backGround children are shown by Open and animated with the
 * DialogOpen clip. Update polls the clip. When the clip stops while opening or closing, the stored
 * method is sent once to the stored target and the STETSU status moves on; after a close, the
 * whole object can then be destroyed. Handlers for the popup's buttons are added from outside
 * through SetButtonOnClick.
 */
using UnityEngine;

public class DialogBattleInMenu : MonoBehaviour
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
        if( status == STETSU._OPENING )
        {
            // Polling isPlaying each frame makes the callback fire on the first frame after the
            // clip ends, and the status change stops it from firing again.
            if( !body.animation.isPlaying )
            {
                if( function != string.Empty )
                {
                    delegateObj.SendMessage( function );
                }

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

                // With endDestroy false, the body and backGround stay active after the close and
                // only the status changes.
                if( closeDestry )
                {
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

    public void Close( MonoBehaviour obj, string func = "", bool endDestroy = true )
    {
        delegateObj = obj;
        function = func;

        // Close plays the same clip as Open, but with the flag set to true instead of false.
        DpUtility.AnimationPlay( body.animation, "DialogOpen", true );

        status = STETSU._CLOSING;

        closeDestry = endDestroy;
    }

    public void SetButtonOnClick( MonoBehaviour obj, string func = "", string btnName = "", GameObject param = null )
    {
        UIButton   button = body.transform.Find(btnName).GetComponent<UIButton>();
        EventDelegate eDelegate = new EventDelegate();

        eDelegate.target = obj;
        eDelegate.methodName = func;

        // param is attached only when the delegate reports a parameter list, and each call appends
        // another handler to the button's onClick.
        if( eDelegate.parameters != null )
        {
            eDelegate.parameters[0].obj = param;
        }

        button.onClick.Add(eDelegate);
    }
}
