/*
 * Turns the public list of EventListData entries into rows of an event banner list. Each row shows
 * a banner texture and an end-of-event line, chosen from the event master data and the entry's
 * display_type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//============================================================================
//============================================================================
public class EventList : ListController
{
    /// <summary>
    /// Value entry for one listed event; the copy constructor copies all five fields into a new
    /// struct.
    /// </summary>
    public struct EventListData
    {
        public int information_id;
        public int event_id;			// イベントID
        public int display_type;		// 0:常時表示, 1:期間表示
        public int up_type;				// 0:通常, 1:UP
        public string end_time;
        public EventListData(EventListData data)
        {
            information_id = data.information_id;
            event_id = data.event_id;
            display_type = data.display_type;
            up_type = data.up_type;
            end_time = data.end_time;
        }
    }

    // リストデータ
    public List<EventListData> list = new List<EventListData>();

    //----------------------------------
    public void ChangeList(bool f)
    {
        SortUpdate();
    }
    //----------------------------------
    protected override void SetObjData( Transform obj , int dataNum )
    {
        EventListData data = (EventListData)dataList[dataNum];

        // D5 pads the event id to five digits, so event 42 loads "info_ev_00042_m".
        string tex = string.Format("info_ev_{0:D5}_m", data.event_id);
        GameUtility.SetCMTexture(tex, obj.Find("Banner").GetComponent<UITexture>());

        obj.Find("Label1").gameObject.SetActive(false);
        obj.Find("Label2").gameObject.SetActive(false);
        obj.Find("Label3").gameObject.SetActive(false);

        EVENT eventData = Share.Instance.dataTableManager.GetEventQuest(data.event_id);

        // A default_flag of 0 takes precedence over display_type and shows the shared day-limit
        // countdown.
        if (eventData.default_flag == 0)
        {
            obj.Find("Label4").GetComponent<UILabel> ().text = "イベント終了まであと " + GameUtility.GetDayLimitTime();
        }
        else if(data.display_type == 0)
        {
            // end_date must be text that DateTime.Parse can read; otherwise it throws a
            // FormatException.
            DateTime eventEnd = DateTime.Parse(eventData.end_date);
            DateTime nowDate = GameUtility.GetNowDateTime();
            // TimeSpan.ToString gives "d.hh:mm:ss" once a day or more is left; the remaining
            // days are taken from TotalDays, which is under 1 below one day.
            string eventDay = eventEnd.Subtract(nowDate).ToString();

            float day = (float)eventEnd.Subtract(nowDate).TotalDays;
            // Example: with 30 hours left, TotalDays is 1.25, so the end date is shown. With 5
            // hours left it is about 0.21, so the remaining time is shown. A past end date gives a
            // negative span, which also falls into this branch.
            if(day < 1)
            {
                obj.Find ("Label4").GetComponent<UILabel> ().text = "イベント終了まであと " + eventDay;
            }
            else
            {
                obj.Find("Label4").GetComponent<UILabel> ().text = eventData.end_date + "まで";
            }
        }
        else if(data.display_type == 1)
        {
            obj.Find ("Label4").GetComponent<UILabel> ().text = "公開期間 " + data.end_time + " まで";
        }
        
        // The end marker is shown for every display_type except 0.
        obj.Find("end").gameObject.SetActive(data.display_type != 0);
        
        obj.name = objName + data.event_id;
    }
    //----------------------------------
    protected override void ListDataUpdate()
    {
        // ListDataに一括変換
        for (int i = 0; i < list.Count; i++)
        {
            // Every entry of the public list is added in order, with no filtering.
            EventListData data = new EventListData(list[i]);
            dataList.Add(data);
        }
    }
}
