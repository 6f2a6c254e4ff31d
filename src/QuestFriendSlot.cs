/*
 * Wraps the helper's slot reel and tap card: two QuestAnimObject animators found by fixed scene
 * paths in Init, plus the textures they display. QuestFriend calls SetSpr to load card images,
 * SlotStart and SlotStop to run the reel, and UseSkill to reveal the tap card while the reel is
 * dimmed by its dark_mask child.
 */
using UnityEngine;

/**
 * @brief スロットとタップカードの管理者
*/
public class QuestFriendSlot{
    public QuestAnimObject slot;
    public QuestAnimObject tap;
    private UISprite tapSpr;
    
    private UITexture slotTexture;     // スロットに入る下
    private UITexture slotSubTexture;  // スロットに入る上  
    private UITexture tapTexture; 

    public QuestFriendSlot(){
    }

    public void Init(){
        slot = new QuestAnimObject();
        slot.Init( GameConst.OBJPATH.FRIENDSLOT_PARENT );
        tap = new QuestAnimObject();
        tap.Init( GameConst.OBJPATH.FRIENDSLOT_TAPCARD );
        // tapSpr and tapTexture are looked up on the same object; the tap card starts hidden.
        tapSpr = GameObject.Find( GameConst.OBJPATH.FRIENDSLOT_TAPCARD +"/helper_card_effect_root/helper_card_attack" ).GetComponent<UISprite>();
        
        slotTexture = GameObject.Find( GameConst.OBJPATH.FRIENDSLOT_PARENT +"/card/helper_card2" ).GetComponent<UITexture>();
        slotSubTexture = GameObject.Find( GameConst.OBJPATH.FRIENDSLOT_PARENT +"/card/helper_card1" ).GetComponent<UITexture>();
        tapTexture = GameObject.Find( GameConst.OBJPATH.FRIENDSLOT_TAPCARD +"/helper_card_effect_root/helper_card_attack" ).GetComponent<UITexture>();
        
        tap.GobjSetActive( false );
    }

    public void SlotSetActive( bool _bStatus )
    {
        slot.GobjSetActive( _bStatus );
    }

    public void TapSetActive( bool _bStatus )
    {
        tap.GobjSetActive( _bStatus );
    }

    public void SlotStart()
    {
        this.SlotSetActive( false );//スロットは常駐オブジェクトだから発動前に一度削除
        this.SlotSetActive( true );
        // A fresh spin starts undimmed; UseSkill turns the mask back on.
        slot.gObj.transform.Find("dark_mask" ).gameObject.SetActive ( false );
    }

    public void SlotStop()
    {
        slot.SetTrigger( "STOP" );
    }

    public void SetSpr(int _card_id , int _card_sub_id )
    {
        // The sub card texture is always set; only the main card has a placeholder for id 0.
        GameUtility.SetCardTextureM( _card_sub_id, slotSubTexture );

        if( _card_id == 0 ){
            // Card id 0 means no card, so the reel and the tap card both show sp_card1.
            slotTexture.mainTexture = Resources.Load("Images/Card/sp_card1") as Texture;
            tapTexture.mainTexture  = Resources.Load("Images/Card/sp_card1") as Texture;
        }
        else{
            GameUtility.SetCardTextureM( _card_id , slotTexture );
            GameUtility.SetCardTextureM( _card_id , tapTexture );
        }
    }

    public void UseSkill()
    {
        TapSetActive( true );
        tap.SetTrigger( "ATTACK" );
        slot.gObj.transform.Find("dark_mask" ).gameObject.SetActive ( true );
    }
}
