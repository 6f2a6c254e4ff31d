/*
 * Keeps the list of store product ids and reacts to purchase status changes reported by the store
 * helper. InitPahase rebuilds the list from the shop table, keeping only active Android rows, and
 * then calls the Init hook. callback_ShopConnect reads the current store status and either starts
 * the next store request or calls one of the empty virtual hooks that subclasses override.
 * InitPahase should run first, so that the price and non-consumable requests use the table's ids.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ショップ基底
/// 各プラットフォームからデータを取得する場合はこのクラスを継承して使用
/// </summary>
public class Shop: MonoBehaviour
{
    // アプリストアマスターに設定しているPlatformIDと
    // タプザスが使用している値があわないため
    // 移譲で変更。
    private const int IOS_TYPE = 1;     // ios の時の値
    /// <summary>
    /// InitPahase matches only this value, so rows with platform_id IOS_TYPE are never added.
    /// </summary>
    private const int ANDROID_TYPE = 2; // Android の時の値
    /// <summary>
    /// Default entries that InitPahase fully replaces, both in length and in content.
    /// </summary>
    protected string[] product_store_id = new string[] {
                "com.obdador.game2.dalrolix.tpz.tz8cspmp",
                "com.obdador.game2.dalrolix.tpz.tzfrdm58",
                "com.obdador.game2.dalrolix.tpz.tzwxda5i",
                "com.obdador.game2.dalrolix.tpz.tz73j8g2",
                "com.obdador.game2.dalrolix.tpz.tzs8m9hb",
                "com.obdador.game2.dalrolix.tpz.tznn8d6z",
                "com.obdador.game2.dalrolix.tpz.tzdtdnbh"
    };

    /// <summary>アプリストアからのデータ取得に使用するキー(Android)<summary>
    protected string androidKey = "YOUR_ANDROID_LICENSE_KEY";

    /// <summary>
    /// Hooks that subclasses override; each base version does nothing.
    /// </summary>
    protected virtual void Init() { }
    protected virtual void PriceOk() { }
    protected virtual void BuyOk() { }
    protected virtual void ShopNg() { }
    protected virtual void ShopInitNg() { }
    protected virtual void ShopCansel() { }

    /// <summary>
    /// DBから取得する値で初期化する
    /// </summary>
    public void InitPahase()
    {
        List<string> tmpString = new List<string>();
        for (int i = 0; i < Share.get().dataTableManager.shopTable.Length; i++)
        {
            var tmp = Share.get().dataTableManager.shopTable[i];
            if (tmp.platform_id == ANDROID_TYPE && tmp.active_flag == 1)
            {
                tmpString.Add(tmp.product_id);
            }
        }
        // The array is resized to the number of matches, for example 3 active Android rows give
        // length 3. With no match it becomes empty.
        Array.Resize(ref product_store_id, tmpString.Count);
        for (int i = 0; i < tmpString.Count; i++)
        {
            product_store_id[i] = tmpString[i];
        }

        // Init is called only after product_store_id holds the filtered ids.
        Init();
    }

    /// <summary>
    /// 通常時のデータ取得処理
    /// ここで課金に必要な情報が取得中、取得後でどのような状況化によるか
    /// の判別をしている
    /// </summary>
    private void callback_ShopConnect()
    {
        //課金関連ステータスのアップデート
        int status = Share.get().store.GetStatus();
        
        // Statuses 1 and 2 form a sequence: 1 requests prices, and 2 reports prices and then
        // requests non-consumables.
        switch (status)
        {
            case 1:
                // プライス取得後
                Share.get().store.Prices(product_store_id);
                break;
            case 2:
                // 非課金情報取得後
                PriceOk();
                Share.get().store.Nonconsumes(product_store_id);
                break;
            case 3:
                //購入後
                BuyOk();
                break;
            case 100:
                // キャンセル
                ShopCansel();
                break;
            // -1 and -2 count as initialisation failures; the other listed error codes call
            // ShopNg.
            case -1:
            case -2:
                ShopInitNg();
                break;
            case -3:
            case -200:
            case 101:
            case 102:
                ShopNg();
                break;
            case 201:
                //購入に失敗した場合、非課金アイテムの残りがすでに要所一部に届いていた場合は処分する
                if(BaseIStore.nonconsumeList.Count >0)
                {
                    // Only the first pending non-consumable is consumed in each callback.
                    Share.get().store.InvokeConsume(Share.get().store.NonconsumeProductID(0), 0.5f);
                }
                break;
            case 200:
                //一回課金処理が行われた場合、非課金アイテムの残りがすでに要所一部に届いていた場合は処分する
                if(BaseIStore.nonconsumeList.Count >0)
                {
                    Share.get().store.InvokeConsume(Share.get().store.NonconsumeProductID(0), 0.5f);
                }
                break;
            // Any other status is ignored.
            default:
                break;
        }
    }
}
