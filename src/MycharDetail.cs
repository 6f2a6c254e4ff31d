/*
 * Shows a detail page for one character record and hands control back to the page it was opened
 * from. OpenPage stores the record, the return page and an optional callback, hides the panel with
 * alpha 0, then gives Blind.StartFade the method name OpenPaged, which fills in the page.
 * OpenPaged fills in the texture, text, stats, up to three skill slots, affinity machine names and
 * passive rows, and keeps the cloned affinity and passive objects in two lists. A Close button
 * fades towards Closed, which destroys those clones, shows the return page and footer again, hides
 * this page and messages the callback, so OpenPage must run before either.
 */
using UnityEngine;
using System.Collections.Generic;

public class MycharDetail : MonoBehaviour
{
    /// <summary>
    /// Set from the name passed to OpenPage, hidden once the page is filled, and made active again
    /// in Closed.
    /// </summary>
    private Transform parentObj;
    private Param.Mycharctor mychar;
    /// <summary>
    /// Optional callback target; Closed calls methodName on it only when it is non-null and
    /// methodName is not empty, so leaving both at their defaults means no callback.
    /// </summary>
    private GameObject delegateObj;
    private string methodName;

    /// <summary>
    /// Clones made in OpenPaged are kept here so Closed can destroy them; without this, each reopen
    /// would stack new rows on top of the old ones.
    /// </summary>
    private List<GameObject> passivaObjList = new List<GameObject>();
    private List<GameObject> aisyoObjList = new List<GameObject>();

    public void OpenPage( string returnPage, Param.Mycharctor mycharData, GameObject deleObj = null, string method = "" )
    {
        mychar = mycharData;
        delegateObj = deleObj;
        methodName = method;

        // Alpha is set to 0 before activation, so the page stays invisible until OpenPaged has
        // filled it and sets alpha back to 1.
        transform.GetComponent<UIPanel>().alpha = 0;
        this.gameObject.SetActive( true );

        // GameObject.Find only finds active objects, so returnPage must name an active object;
        // otherwise Find returns null and reading .transform throws.
        parentObj = GameObject.Find( returnPage ).transform;
        Blind.StartFade( false, this.gameObject, "OpenPaged" );
    }

    private void OpenPaged()
    {
        transform.GetComponent<UIPanel>().alpha = 1;
        parentObj.gameObject.SetActive( false );

        // Every child button is routed to OnButton, which tells buttons apart by their object
        // name.
        var uibtns = transform.GetComponentsInChildren<UIButton>();
        foreach ( var btn in uibtns )
        {
            EventDelegate.Add( btn.onClick, new EventDelegate.Callback( OnButton ) );
        }

        Transform detail = transform.Find( "detail" );
        detail.gameObject.SetActive( true );

        // キャラクター
        transform.Find( "mychara" ).GetComponent<UITexture>().mainTexture = null;
        GameUtility.SetMycharDetailTexture( mychar.id, transform.Find( "mychara" ).GetComponent<UITexture>() );

  
        transform.Find( "flavortext/flavortext_text" ).GetComponent<UILabel>().text = Share.get().dataTableManager.GetMychar( mychar.id ).text;

        // From here on, detail points at the inner item node in the scroll view, and every later
        // Find is relative to it.
        detail = detail.Find( "Scroll View/item/detail" );

        // The model name comes in two steps: the record's models value gives a machine group, and
        // that group's machine_id gives the machine row.
        int machineId = Share.get().dataTableManager.GetMachineGroup( mychar.models ).machine_id;
        // 機体名
        detail.Find( "model_name" ).GetComponent<UILabel>().text = Share.get().dataTableManager.GetMachine( machineId ).name;

        // キャラクター名
        detail.Find( "mychara_name" ).GetComponent<UILabel>().text = Share.get().dataTableManager.GetMychar( mychar.id ).name;

        // レベル
        detail.Find( "mycharalv/cardlv_num" ).GetComponent<UILabel>().text = mychar.level.ToString();

        // HP
        detail.Find( "mycharahp/cardlv_num" ).GetComponent<UILabel>().text = string.Format( "{0:N0}", mychar.hp );

        // 防御
        detail.Find( "mycharabougyo/cardlv_num" ).GetComponent<UILabel>().text = string.Format( "{0:N0}", mychar.def );

        // 攻撃
        detail.Find( "mycharakougeki/cardlv_num" ).GetComponent<UILabel>().text = string.Format( "{0:N0}", mychar.atk );

        // 回復
        detail.Find( "mycharakaihuku/cardlv_num" ).GetComponent<UILabel>().text = string.Format( "{0:N0}", mychar.recov );
        // Only the passive loop below uses this.
        SKILL sk;

        // 奥技
        for( int i = 0; i < 3; ++i )
        {
            // There are three fixed slots, named ougi1 to ougi3; slot i is filled when i <
            // skill.Count, and any skills beyond the third are not shown.
            Transform trans = detail.Find( "ougi" + (i + 1) );
            if( i < mychar.skill.Count )
            {
                // 奥技名
                trans.Find( "ougi_name" ).GetComponent<UILabel>().text = mychar.skill[i].name;
                trans.Find( "sp/sp_num" ).GetComponent<UILabel>().text = mychar.skill[i].sp.ToString();
                trans.Find( "Label" ).GetComponent<UILabel>().text = MycharSkillText( mychar.skill[i] );
                // The sprite name is the prefix plus property_id, e.g. property_id 3 gives
                // "icon32_element_03", while 12 would give "icon32_element_012".
                trans.Find( "sp" ).GetComponent<UISprite>().spriteName = "icon32_element_0" + ( mychar.skill[i].property_id );
                trans.Find( "ougi_name" ).gameObject.SetActive( true );
                trans.Find( "sp" ).gameObject.SetActive( true );
                trans.Find( "Label" ).gameObject.SetActive( true );
                trans.Find( "NoItem" ).gameObject.SetActive( false );
            }
            else
            {
                // A filled slot turns these parts back on, so a later open with more skills shows
                // them again.
                trans.Find( "ougi_name" ).gameObject.SetActive( false );
                trans.Find( "sp" ).gameObject.SetActive( false );
                trans.Find( "Label" ).gameObject.SetActive( false );
                trans.Find( "NoItem" ).gameObject.SetActive( true );
            }
        }

        // 相性
        int count = 0;
        // Clears every active label under aisyou except one whose object is itself named aisyou,
        // including the template that is cloned below.
        foreach ( UILabel label in detail.Find( "aisyou" ).GetComponentsInChildren<UILabel>() )
        {
            if ( label.gameObject.name != "aisyou" ) label.text = string.Empty;
        }
        GameObject baseObj = detail.Find( "aisyou/aisyouLabel" ).gameObject;

        // Walks the affinity table by 1-based id (i + 1); every row whose affinity_id matches the
        // character adds one label per machine in that row's machine group.
        for ( int i = 0; i < Share.get().dataTableManager.mycharAffinityTabl.Length; ++i )
        {
            if ( ( Share.get().dataTableManager.GetMycharAffinity( i + 1 ).affinity_id == mychar.affinity ) )
            {
                MACHINE_GROUP[] groups = Share.get().dataTableManager.GetMachineGroups( Share.get().dataTableManager.GetMycharAffinity( i + 1 ).machine_id );
                for ( int j = 0; j < groups.Length; ++j )
                {
                    string name = Share.get().dataTableManager.GetMachine( groups[j].machine_id ).name;
                    GameObject newObj = DpUtility.Clone( baseObj, baseObj.transform.parent, true );
                    // j starts again at 0 for each matching row, so clone names can repeat across
                    // rows; the vertical position uses count, which keeps running.
                    newObj.name += "_" + j;
                    newObj.GetComponent<UILabel>().text = name;
                    Vector3 vec = baseObj.transform.localPosition;
                    // Each clone sits 32 units below the one before, e.g. count 0 is at the
                    // template's y and count 2 is at y - 64.
                    newObj.transform.localPosition = new Vector3( vec.x, vec.y + ( count * -32 ), vec.z );
                    count++;
                    newObj.SetActive( true );
                    aisyoObjList.Add( newObj );
                }
            }
        }

        // The template is hidden after cloning so that only the clones show.
        baseObj.SetActive( false );

        Transform t = detail.Find( "passiveParent/passive" );
        t.gameObject.SetActive( false );

        // Holds passive totals indexed by property_id, so each property_id used must be in 0..6 or
        // the += throws IndexOutOfRangeException.
        int[] total = new int[7];
        
        // パッシブスキル
        if( mychar.passiveSkill.Count > 0 )
        {
            // The passive header shows only when there is at least one passive row.
            detail.Find( "passiveParent/Label" ).gameObject.SetActive( true );

            for( int i = 0; i < mychar.passiveSkill.Count; ++i )
            {
                GameObject obj = DpUtility.Clone( detail.Find( "passiveParent/passive" ).gameObject, detail );
                obj.SetActive( true );
                obj.name += i;;
                Vector3 vec = obj.transform.localPosition;
                // Row i is moved down by i times the sprite height, e.g. height 40 puts row 2 at y
                // - 80.
                obj.transform.localPosition = new Vector3( vec.x, vec.y - ( obj.GetComponent<UISprite>().height * i ), vec.z );

                MYCHAR_PASSIVE passiveData
                    = Share.get().dataTableManager.GetMycharPassive( mychar.passiveSkill[i].skill_id, mychar.passiveSkill[i].level );
                obj.transform.Find("Label").GetComponent<UILabel>().text
                    = passiveData.text;

                // Only skill_master and skill_abnormal_state_master rows add their base_value to
                // the total for their property; skill_etc_master rows and any other table name add
                // nothing.
                switch ( passiveData.table_name )
                {
                    case "skill_master":
                        sk = SkillUtility.GetSkill( passiveData.target_id, 0 );
                        total[sk.property_id] += sk.base_value;
                        break;
                    case "skill_abnormal_state_master":
                        SKILL_ABNORMAL ab = SkillUtility.GetSkillAbromal( passiveData.target_id, 0 );
                        total[ab.property_id] += ab.base_value;
                        break;
                    case "skill_etc_master":
                        break;
                }

                passivaObjList.Add( obj );
            }
        }
        else
        {
            detail.Find( "passiveParent/Label" ).gameObject.SetActive( false );
        }

        // 合算パッシブ
        detail.Find( "PassiveTotal/sin/sin_num" ).GetComponent<UILabel>().text = "+0%";
        detail.Find( "PassiveTotal/gi/gi_num" ).GetComponent<UILabel>().text = "+0%";
        detail.Find( "PassiveTotal/tai/tai_num" ).GetComponent<UILabel>().text = "+0%";
        detail.Find( "PassiveTotal/in/in_num" ).GetComponent<UILabel>().text = "+0%";
        detail.Find( "PassiveTotal/you/you_num" ).GetComponent<UILabel>().text = "+0%";
        // Each of the five listed properties replaces its "+0%" with its total, e.g. 5 under Sin
        // shows "+5%"; Ave and any other index leave their label unchanged.
        for ( int i = 0; i < total.Length; i++ )
        {
            switch( i )
            {
                case (int)SkillUtility.PROPERTY_ID.Sin :
                    detail.Find( "PassiveTotal/sin/sin_num" ).GetComponent<UILabel>().text = "+" + total[i] + "%";
                    break;
                case (int)SkillUtility.PROPERTY_ID.Giko:
                    detail.Find( "PassiveTotal/gi/gi_num" ).GetComponent<UILabel>().text = "+" + total[i] + "%";
                    break;
                case (int)SkillUtility.PROPERTY_ID.Taitai:
                    detail.Find( "PassiveTotal/tai/tai_num" ).GetComponent<UILabel>().text = "+" + total[i] + "%";
                    break;
                case (int)SkillUtility.PROPERTY_ID.Inyo:
                    detail.Find("PassiveTotal/in/in_num").GetComponent<UILabel>().text = "+" + total[i] + "%";
                    break;
                case (int)SkillUtility.PROPERTY_ID.Youki:
                    detail.Find("PassiveTotal/you/you_num").GetComponent<UILabel>().text = "+" + total[i] + "%";
                    break;
                case (int)SkillUtility.PROPERTY_ID.Ave:
                    break;
            }
        }

        // Scrolls back to the start, so a new character is not shown at the previous scroll
        // offset.
        transform.Find( "detail/Scroll View" ).GetComponent<UIScrollView>().SetDragAmount( 0, 0, false );

        // The footer is hidden while the page is open, and Closed shows it again.
        GameObject.Find( "Controller" ).GetComponent<MenuController>().FooterActive( false );

        Blind.StartFade();
    }

    /// <summary>
    /// Starts from the skill's own text and passes it through Connect.ChangeSkillText once per row
    /// returned for this skill id and level, with the flag true only on the first row. If there are
    /// no rows, the text comes back unchanged.
    /// </summary>
    private string MycharSkillText( Param.MycharctorOugi mp )
    {
        string result = mp.text;

        MYCHAR_SKILL[] tbls
                = Share.get()
            .dataTableManager
            .GetMycharSkills
            (
                 mp.skill_id,mp.level
            );

        for ( int i = 0; i < tbls.Length; i++ )
        {
            Param.Skill sk = new Param.Skill();
            sk.id = mp.skill_id;
            // Stays 0 for skill_etc_master rows, and targetAttribute keeps its default there too,
            // since only value is set for that table.
            int p = 0;

            switch ( tbls[i].table_name )
            {
                case "skill_master":
                    sk.range_type = SkillUtility.GetSkill(tbls[i].target_id, 0).range_type;
                    sk.skill_type = SkillUtility.GetSkill(tbls[i].target_id, 0).skill_type;
                    sk.skill_subjectType = SkillUtility.GetSkill(tbls[i].target_id, 0).subject_type;
                    sk.value = SkillUtility.GetSkill(tbls[i].target_id, 0).max_value;
                    sk.influence_place = SkillUtility.GetSkill(tbls[i].target_id, 0).influence_place;
                    sk.targetAttribute = SkillUtility.GetSkill(tbls[i].target_id, 0).property_id;
                    p = SkillUtility.GetSkill(tbls[i].target_id, 0).persistency_from;
                    break;
                case "skill_abnormal_state_master":
                    sk.range_type = SkillUtility.GetSkillAbromal(tbls[i].target_id, 0).range_type;
                    sk.skill_type = SkillUtility.GetSkillAbromal( tbls[i].target_id, 0).skill_type;
                    sk.skill_subjectType = SkillUtility.GetSkillAbromal(tbls[i].target_id, 0).subject_type;
                    sk.rate = SkillUtility.GetSkillAbromal(tbls[i].target_id, 0).rate;
                    sk.value = SkillUtility.GetSkillAbromal(tbls[i].target_id, 0).max_value;
                    sk.influence_place = SkillUtility.GetSkillAbromal(tbls[i].target_id, 0).influence_place;
                    sk.targetAttribute = SkillUtility.GetSkillAbromal(tbls[i].target_id, 0).property_id;
                    p = SkillUtility.GetSkillAbromal(tbls[i].target_id, 0).persistency_from;
                    break;
                case "skill_etc_master":
                     sk.value = SkillUtility.GetSkillEtc(tbls[i].target_id, 0).value;
                    break;
            }

            result = Connect.ChangeSkillText( result, i == 0 ? true : false, sk.value, sk.targetAttribute, p );
        }

        return result;
    }

    /// <summary>
    /// Close and Button_64_00 do the same thing, fading towards Closed with a click sound; any
    /// other button name is ignored.
    /// </summary>
    public void OnButton()
    {
        switch ( UIButton.current.name )
        {
            case "Close":
                Blind.StartFade( false, this.gameObject, "Closed" );
                Share.get().sound.PlaySound( (int)Sound.CRI_CUESHEET_0.BS, (int)Sound.CRI_CUESHEET_0.BS_0027_SE012_ON, 0 );
                break;
            case "Button_64_00":
                Blind.StartFade( false, this.gameObject, "Closed" );
                Share.get().sound.PlaySound( (int)Sound.CRI_CUESHEET_0.BS, (int)Sound.CRI_CUESHEET_0.BS_0027_SE012_ON, 0 );
                break;
        }

    }


    /// <summary>
    /// Tears down in a set order: destroy the clones and empty both lists, bring back the return
    /// page, hide this page and show the footer, and send the callback last, so the receiver runs
    /// with the return page already active.
    /// </summary>
    private void Closed()
    {
        for ( int i = 0; i < passivaObjList.Count; ++i)
        {
            // Unity's null check also catches objects that were already destroyed elsewhere.
            if ( passivaObjList[i] != null )
            {
                Destroy( passivaObjList[i] );
            }
        }
        passivaObjList.Clear();
        for ( int i = 0; i < aisyoObjList.Count; ++i )
        {
            if ( aisyoObjList[i] != null )
            {
                Destroy( aisyoObjList[i] );
            }
        }
        aisyoObjList.Clear();

        parentObj.gameObject.SetActive( true );

        Blind.StartFade();

        this.gameObject.SetActive( false );

        GameObject.Find( "Controller" ).GetComponent<MenuController>().FooterActive( true );

        if( delegateObj != null && methodName != string.Empty )
        {
            delegateObj.SendMessage( methodName );
        }
    }

}
