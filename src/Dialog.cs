/*
 * Shows and hides a popup built on BaseDialog with a scale tween, and can dim the screen through a
 * BlackFade. Each DialogOpen overload registers its target with setOpen, grows the object from
 * 0.001 to full size over 0.2 seconds, then turns the fade on. Closing disables the child
 * colliders, shrinks the object over 0.3 seconds and passes this object and the name closed to
 * startScale; closed then hides or destroys the object and sends the stored close message.
 */
using UnityEngine;

public class Dialog : BaseDialog
{
    public bool isDestroy;
    public BlackFade fade;
    public bool isAwakeHide = true;

    void Awake()
    {
        AwakeBase( gameObject );

        if( isAwakeHide )
        {
            DpUtility.SetActive( gameObject, false );
        }
    }

    public void DialogOpen( GameObject delegateObj, string methodName, int labelCount, bool fadeUsed = true )
    {
        // A labelCount of 3 or more returns before anything is set up, so the dialog stays hidden
        // and the fade is untouched.
        if( labelCount >= 3 )
        {
            return;
        }

        setOpen( delegateObj, methodName, labelCount );

        startScale( 0.2f, new Vector3(0.001f, 0.001f, 1f), new Vector3(1f, 1f, 1f), UITweener.Method.EaseIn, null, string.Empty );

        if( fade != null )
        {
            if( fadeUsed )
            {
                fade.SetFade( true );
            }
        }
    }

    public void DialogOpen( string message, GameObject delegateObj, string methodName, int labelCount, bool fadeUsed = true )
    {
        if( labelCount >= 3 )
        {
            return;
        }

        setOpen( delegateObj, methodName, labelCount );

        if( message != null )
        {
            labText.text = message;
            DpUtility.SetActive( labText.gameObject, true );
        }

        startScale( 0.2f, new Vector3(0.001f, 0.001f, 1f), new Vector3(1f, 1f, 1f), UITweener.Method.EaseIn, null, string.Empty );

        if( fade != null )
        {
            if( fadeUsed )
            {
                fade.SetFade( true );
            }
        }
    }

    public void DialogOpen( string title, string message, GameObject delegateObj, string methodName, int labelCount, bool fadeUsed = true )
    {
        // The title argument is not used, so this call behaves exactly like the message overload.
        DialogOpen( message, delegateObj, methodName, labelCount, fadeUsed );
    }

    public void close( string methodName = "", GameObject delegateMethod = null )
    {
        // Closing an inactive object does nothing, so a repeated close cannot restart the shrink
        // or overwrite the stored close message.
        if( !gameObject.activeSelf )
        {
            return;
        }

        // Child colliders are turned off before the shrink so no button in the dialog can be
        // pressed while it closes.
        DpUtility.SetColliderInChildren( gameObject, false );

        startScale( 0.3f, new Vector3(1f, 1f, 1f), new Vector3(0.001f, 0.001f, 1f), UITweener.Method.EaseInOut, gameObject, "closed" );

        closeMethodName = methodName;

        // A null delegateMethod keeps the objDelegate already held, so only the method name
        // changes.
        if( delegateMethod != null )
        {
            objDelegate = delegateMethod;
        }
    }

    public void Close2()
    {
        Close( string.Empty, null );
    }

    public void Close( string methodName = "", GameObject delegateMethod = null )
    {
        // Close turns the fade off only when the fade's object is active; CloseLeave skips this
        // step and leaves the fade as it is.
        if( fade != null && fade.gameObject.activeSelf )
        {
            fade.SetFade( false );
        }

        close( methodName, delegateMethod );
    }

    public void CloseLeave( string methodName = "", GameObject delegateMethod = null )
    {
        close( methodName, delegateMethod );
    }

    void closed()
    {
        isOpen = false;

        if( isDestroy )
        {
            Destroy( gameObject );
        }
        else
        {
            DpUtility.SetActive( gameObject, false );
        }

        // The message is sent only when both a target and a non-empty name are held, and the
        // defaults of close give an empty name.
        if( objDelegate != null && closeMethodName.Length != 0 )
        {
            objDelegate.SendMessage( closeMethodName );
        }
    }
}
