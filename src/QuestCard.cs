/*
 * Holds one card's stats as a one-element Data array that Init rebuilds. Data can copy another
 * Data, building a new skill list from each source skill, so the copy and the original do not
 * share a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestCard : MonoBehaviour
{
    [System.Serializable]
    public class Data
    {
        public int cardId;
        public int attribute;   //勝負術
        public int machine;     //からくり
        public int charactor;   //キャラクター
        public int category;
        public int hp;
        public int rare;    //レアリティ
        public string spr;
        public List<Param.Skill> skill;

        /// <summary>
        /// rare is not assigned here and keeps the int default of 0.
        /// </summary>
        public Data()
        {
            cardId = 0;
            attribute = 0;
            machine = 0;
            charactor = 0;
            category = 0;
            hp = 0;
            spr = string.Empty;

            skill = new List<Param.Skill>();
        }

        /// <summary>
        /// data and data.skill must be non-null. Each skill goes through Param.Skill's own
        /// constructor rather than being added as the same reference.
        /// </summary>
        public Data(QuestCard.Data data)
        {
            //スキルの中身はコピー
            cardId = data.cardId;
            attribute = data.attribute;
            machine = data.machine;
            charactor = data.charactor;
            category = data.category;
            hp = data.hp;
            rare = data.rare;
            spr = data.spr;
            skill = new List<Param.Skill>();
            for (int n = 0; n < data.skill.Count; n++)
            {
                skill.Add(new Param.Skill(data.skill[n]));
            }
        }
    }
    public Data[] data;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init( int _id , int _attribute , int _machine , int _charactor , int _category , int _hp , List<Param.Skill> _skill , string _spr , int _rare)
    {
        // Each call replaces data with a new one-element array, so the loop runs once and any
        // earlier entry is dropped.
        data = new Data[1];
        for(int i = 0 ; i < data.Length ; i++)
        {
            data[i] = new Data();
            data[i].cardId      = _id;
            data[i].attribute   = _attribute;
            data[i].category    = _category;
            data[i].machine     = _machine;
            data[i].charactor   = _charactor;
            data[i].hp          = _hp;
            data[i].rare        = _rare;
            data[i].spr         = _spr;
            // _skill must be non-null; an empty list leaves the card with no skills.
            for (int j = 0; j < _skill.Count; j++)
            {
                data[i].skill.Add( new Param.Skill(_skill[j]));
            }
        }
    }
}
