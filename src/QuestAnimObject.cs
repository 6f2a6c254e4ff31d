/*
 * Wraps a scene object found by hierarchy path, plus its Animator if it has one, so callers can
 * toggle its visibility and drive animator parameters. Init must run first, and the trigger and
 * bool methods need an Animator to have been found.
 */
using UnityEngine;

public class QuestAnimObject
{
    public GameObject gObj;
    private Animator animator;
    private AnimatorStateInfo animInfo;

    public QuestAnimObject()
    {
    }

    public void Init(string _path)
    {
        //object
        gObj = GameObject.Find(_path);
        // With no match, gObj stays null and no Animator is looked up, so later trigger calls have
        // no animator to use.
        if (gObj == null)
        {
            return;
        }

        //animator
        if (gObj.GetComponent<Animator>() != null)
        {
            animator = gObj.GetComponent<Animator>();
            animInfo = animator.GetCurrentAnimatorStateInfo(0);
        }
    }

    public void GobjSetActive(bool _bStatus)
    {
        if (gObj == null)
        {
            return;
        }

        // SetActive is called only when the requested state differs from activeInHierarchy.
        if ((_bStatus && GobjIsActive() == false) || (_bStatus == false && GobjIsActive()))
        {
            gObj.SetActive(_bStatus);
        }
    }

    public void SetTrigger(string _trigger)
    {
        animator.SetTrigger(_trigger);
    }

    public void ResetTrigger(string _trigger)
    {
        animator.ResetTrigger(_trigger);
    }

    /// <summary>
    /// This overload sets a bool parameter named _trigger rather than firing a trigger.
    /// </summary>
    public void SetTrigger(string _trigger , bool _value)
    {
        animator.SetBool(_trigger , _value);
    }
    public bool GobjIsActive()
    {
        return gObj.activeInHierarchy;
    }
}
