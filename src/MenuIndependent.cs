using UnityEngine;

/*
  概要
  チュートリアル終了時にシーケンシャルで開くページ

  独立ページのスクリプト、独立ページに対する処理を記述

*/

public class MenuIndependent : MonoBehaviour {

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }
}
