/*
 * Binds the console object at Init, plays its DAMAGE trigger on damage, and hides it during fever
 * mode.
 */
using UnityEngine;

public class QuestConsole
{
    private QuestAnimObject objParent;

    public bool damage;

    public QuestConsole()
    {
    }

    public void Init()
    {
        objParent = new QuestAnimObject();
        objParent.Init(GameConst.OBJPATH.CONSOLE);

        damage = true;
    }

    public void Damage()
    {
        objParent.SetTrigger("DAMAGE");
    }

    public void FeverMode( bool _fever)
    {
        objParent.GobjSetActive(! _fever);
    }
}
