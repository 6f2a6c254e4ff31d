/*
 * Builds the home screen when PageInit("top") is called. It fills a set of animated card objects
 * from the active deck, starts each card's animation at a different time, and schedules
 * HomeCardChenge to run every 0.4 seconds. HomeCardChenge uses each card's place in its looping
 * animation to update the tip and name labels and to restack the cards by depth. Term cancels that
 * repeating call and closes the web view that LoadHomeWebView opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
  概要

  ホーム画面のスクリプト、ホーム画面に対する処理を記述

*/

public class MenuHome : MonoBehaviour {
  string nextPageName;
  UITexture cardPic;
  Animation cardAnim;
  AnimationState cardAnimState;
  bool card = false;
  //最初に表示されるカードの番号
  int cardCnt = 0;

  GameObject[] homeCards;

  int nowDetail = -1;

  //ウェブビュー開いているか
  bool onWebView = false;

  void Awake(){
    Transform cardObj = GameObject.Find("MenuParent").transform.Find("home_top/card");
    
  }

	// Update is called once per frame
	void Update () {
	}

  //外部からこの関数を呼び出すとそのページに応じた初期化を行う
  public void PageInit( string pageName ) {
    // Only "top" runs any setup; any other page name does nothing.
    switch( pageName ) {
    case "top":
      HomeTopConnect();
      break;
    }
  }

  void HomeTopConnect(){
    HomeTopInit();
  }

  void HomeTopInit(){
    Transform topInfo = GameObject.Find("MenuParent").transform.Find("home_top").transform;

    //使用デッキの最初のカードを表示
    if( Share.get().param.userData.deckData[Share.get().save.useDeck].card[cardCnt]!=null ) {
      StartCoroutine( GetCardTexture(Share.get().param.userData.deckData[Share.get().save.useDeck].card[cardCnt].No) );
    }

    //ホーム画面のカードのアニメーション開始
    homeCards = new GameObject[ Share.get().param.userData.deckData[Share.get().save.useDeck].card.Length ];

    for( int i=0; i<Share.get().param.userData.deckData[Share.get().save.useDeck].card.Length; i++ ){
      // Deck index i maps to the object named card(i+1).
      GameObject obj = GameObject.Find("home_top/cardanm/card"+(i+1));
      UITexture pic = obj.GetComponent<UITexture>();
      if( Share.get().param.userData.deckData[Share.get().save.useDeck].card[i] != null ){
        GameUtility.SetCardTextureL( Share.get().param.userData.deckData[Share.get().save.useDeck].card[i].No,pic );
      } else {
        // An empty deck slot shows the card back texture instead.
        pic.mainTexture = (Texture)Resources.Load("Images/Card/card00000_ura");
      }
      // Each card starts 5 seconds later than the one before it, so card index 2 starts at 10
      // seconds.
      obj.animation["HomeCard"].time = i*5.0f;
      homeCards[i] = obj;
      InvokeRepeating("HomeCardChenge",0.0f,0.4f);
    }

    //ホーム画面のチュートリアルメニューへ飛ばす処理
    if( Share.get().save.tutorialFlag[4]==0
      || ( Share.get().save.tutorialFlag[4]==1 && Share.get().save.tutorialFlag[5]==0 ) ){
      // The tutorial branch runs when flag 4 is 0, or when flag 4 is 1 and flag 5 is 0.
      gameObject.GetComponent<TutorialMenu>().TutorialBranch();
    }

    Blind.StartFade(true,null,"",0.05f);

    //背景表示
    GameObject backImgObj = GameObject.Find("home_top/bg");
    // A map number of zero or less falls back to 1. The number is padded to two digits, so 3
    // becomes "map03_00".
    int mapNo = Share.get().param.userData.NowMap<=0? 1 : Share.get().param.userData.NowMap;
    GameUtility.SetMapTexture("map"+(string.Format("{0:D2}",mapNo))+"_00", backImgObj.GetComponent<UITexture>());
  }

  void HomeCardChenge() {
    // The SortedList sorts cards by elapsed time. Adding two cards with an equal key throws an
    // ArgumentException.
    SortedList cardZorder = new SortedList();
    for( int i=0; i<Share.get().param.userData.deckData[Share.get().save.useDeck].card.Length; i++ ){
      //animationがループしているか確認し,blenderで作成したアセット用に現在の経過秒のみ抽出
      int div = (int)(homeCards[i].animation["HomeCard"].time/homeCards[i].animation["HomeCard"].length);
      float nokori = homeCards[i].animation["HomeCard"].time-(homeCards[i].animation["HomeCard"].length*div);

      //amination_timeが5.0f未満の時のみ処理
      if(nokori < 5.0f){
        //アニメーションはループしている時,改変後の数値それ当て
        nokori = homeCards[i].animation["HomeCard"].length;

        //アニメーション中に載っているカードが変わった時のみ処理
        if(nowDetail != i){
          Param.CardData obj = Share.get().param.userData.deckData[Share.get().save.useDeck].card[i];
          if( obj!=null ) {
            GameObject.Find("tips/tips_text").GetComponent<UILabel>().text = Share.get().dataTableManager.GetCardData(obj.No).text;
            GameObject.Find("flag/card_name").GetComponent<UILabel>().text  = obj.Name;
          } else {
            GameObject.Find("tips/tips_text").GetComponent<UILabel>().text = "";
            GameObject.Find("flag/card_name").GetComponent<UILabel>().text  = "";
          }
        }
      }

      //カードの表示順
      cardZorder.Add(nokori,i);
    }
    // ホーム画面のリストやカードを別のカードの後ろに隠す処理
    for( int i=cardZorder.Count-1; i>=0; i-- ) {
      int cardInit = 9;
      // Depth is 9 plus the card's sorted position, so the card with the largest key draws on top.
      homeCards[(int)cardZorder.GetByIndex(i)].GetComponent<UITexture>().depth = cardInit+i;
    }
  }

  //対象カードのテクスチャを取得
  IEnumerator GetCardTexture(int id){
    yield return null;
  }

  /// <summary>
  /// Passes nextPageName to the MenuController on the same GameObject.
  /// </summary>
  void HomePageChange(){
    MenuController menuCnt = gameObject.GetComponent<MenuController>();
    menuCnt.PageChange(nextPageName);
  }

  public void Term(){
    // The string must match the method name given to InvokeRepeating, or the updates keep running.
    this.CancelInvoke("HomeCardChenge");
    gameObject.GetComponent<WebViewController>().CloseWebView();
  }

  //ウェブビューの使用テスト
  public void LoadHomeWebView(){
    Transform topInfo = GameObject.Find("MenuParent").transform.Find("home_top").transform;
    // The notice URL is the domain from GetDommein followed by "home/notice/home".
    gameObject.GetComponent<WebViewController>().OpenWebView(Share.get().save.GetDommein()+"home/notice/home");
    gameObject.GetComponent<WebViewController>().SetMargineObject(topInfo.Find("event_bg").gameObject);
    onWebView = true;
  }

}
