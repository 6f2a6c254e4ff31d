/*
 * Shows a single-button popup. Open activates the PopUpBody and backGround children and plays the
 * DialogOpen clip, Close plays the same clip with its flag set to true, and Update sends the
 * stored callback once each clip finishes. SetBodyStr and SetButtonStr fill the Body label and the
 * OkButton/Text label, and SetButtonOnClick attaches a handler to OkButton. Every lookup goes
 * through body, so Awake must run before any other call.
 */
using UnityEngine;

public class DialogYes : MonoBehaviour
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
        // Awake hides both children, so the popup stays invisible until Open, even if the prefab
        // has those children active.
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
            if( !body.animation.isPlaying )
            {
                // An empty func means no callback, and empty is the default for both Open and
                // Close.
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

                // closeDestry comes from Close and defaults to true, so a plain Close removes the
                // popup when the clip ends.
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

        DpUtility.AnimationPlay( body.animation, "DialogOpen", true );

        status = STETSU._CLOSING;

        closeDestry = endDestroy;
    }

    public void SetBodyStr( string str )
    {
        body.transform.Find("Body").GetComponent<UILabel>().text = str;
    }

    public void SetButtonStr( string str )
    {
        body.transform.Find("OkButton/Text").GetComponent<UILabel>().text = str;
    }

    public void SetButtonOnClick( MonoBehaviour obj, string func = "", GameObject param = null )
    {
        UIButton   button = body.transform.Find("OkButton").GetComponent<UIButton>();
        EventDelegate eDelegate = new EventDelegate();

        eDelegate.target = obj;
        eDelegate.methodName = func;

        if( eDelegate.parameters != null )
        {
            eDelegate.parameters[0].obj = param;
        }

        // Handlers are appended, so calling this twice makes one click run both.
        button.onClick.Add(eDelegate);
    }
}
