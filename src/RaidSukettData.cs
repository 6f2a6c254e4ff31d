using UnityEngine;

/// <summary>
/// Raid情報
/// </summary>
[System.Serializable]
public class RaidSukettData
{
  /// <summary>
  /// ダメージ
  /// </summary>
  public int damage = 0;
  /// <summary>
  /// ヘルパー
  /// </summary>
  public Param.HelperData helper = new Param.HelperData();
  /// <summary>
  /// MVP
  /// </summary>
  public bool mvp = false;
  /// <summary>
  /// 発見
  /// </summary>
  public bool discovery = false;
  /// <summary>
  /// 最後
  /// </summary>
  public bool finish = false;

  /// <summary>
  /// Defaults give zero damage, no flags set and a fresh helper.
  /// </summary>
  public RaidSukettData() { }
  /// <summary>
  /// Copies each field; helper is reference-assigned, so both results share one Param.HelperData
  /// unless it is a struct, and edits through either show in the other.
  /// </summary>
  public RaidSukettData( RaidSukettData data )
  {
    this.damage = data.damage;
    this.helper = data.helper;
    this.mvp = data.mvp;
    this.discovery = data.discovery;
    this.finish = data.finish;
  }
};
