/*
 * Loads a text resource, cuts it into message pages at <END> tokens and hands the pages out one at
 * a time. SetTextAsset must run first, because the other methods read the page array it builds.
 * GetTextAutoInc moves a cursor that GetFinish and GetTextLast share. It also records the name
 * from each page's <CHARCTOR=...> tag for GetCharctorId.
 */
using UnityEngine;

public class talkManager : MonoBehaviour {

    //改行していることを意味するタグ、エディタでやると見えないと思うので
    private const string TAG_END = "<END>";
    private const string TAG_CHAR_HEAD = "<CHARCTOR=";
    private const string TAG_BG = "<BG=";

    //キャラの画像ファイル名
    private string charSpriteName = string.Empty;
    private string bgName = string.Empty;

    //現在表示してるテキスト
    private string nowText;

    //全て
    private string allText;

    //分割するメッセージで使う配列
    private string[] allTextArray;

    //今見てる配列の番号
    private int nowPos = 0;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Split() with no separator breaks on all whitespace, so each word becomes its own line: "Hi
    /// there &lt;END&gt; Bye &lt;END&gt;" gives the pages "Hi\nthere\n" and "Bye\n". Words after
    /// the last &lt;END&gt; are dropped.
    /// </summary>
    public void SetTextAsset(string pash)
    {

        TextAsset file = Resources.Load(pash) as TextAsset;
        allText = file.text;
        nowPos = 0;
        //allTextを<END>で分割
        string[] array = allText.Split();

        string[] allTmpArray = new string[array.Length];

        int iM = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == string.Empty)
            {
                continue;
            }
            else if (array[i] != TAG_END)
            {
                // Appending to a slot that is still null starts the page cleanly, because null
                // plus a string is that string.
                allTmpArray[iM] = allTmpArray[iM] + array[i] + "\n";
            }
            else
            {
                iM++;
            }
        }

        //入っているデータ数で配列を生成
        allTextArray = new string[iM];

        for (int i = 0; i < iM; i++)
        {
            allTextArray[i] = allTmpArray[i];
        }

    }

    //頭からテキストを取得して、postionを進める
    public string GetTextAutoInc()
    {
        //最後まで見たときは表示しない
        if (nowPos == allTextArray.Length)
        {
            return string.Empty;
        }

        nowText = allTextArray[nowPos];

        //リソース名をタグから取得
        int CharNameNo = nowText.LastIndexOf(TAG_CHAR_HEAD);
        // The last <CHARCTOR=...> in the page is used, and the name runs to the next '>'. Since
        // every word ends in "\n", the tag and its newline are removed: "<CHARCTOR=a01>\nHello\n"
        // leaves "Hello\n" and sets the name to "a01". A page without the tag keeps the previous
        // name.
        if (CharNameNo >= 0)
        {
            int EndNo = nowText.IndexOf('>', CharNameNo);
            string CharName = nowText.Substring(CharNameNo + TAG_CHAR_HEAD.Length, (EndNo - CharNameNo - TAG_CHAR_HEAD.Length));
            charSpriteName = CharName;

            //タグ<CHARCTOR=xxxx>を名前で空文字に置き換える
            nowText = nowText.Replace(TAG_CHAR_HEAD + CharName + ">\n", string.Empty);
        }

        //bg名をタグから取得
        CharNameNo = nowText.LastIndexOf(TAG_BG);
        if (CharNameNo >= 0)
        {
            int EndNo = nowText.LastIndexOf('>');
            string CharName = nowText.Substring(TAG_BG.Length, (EndNo - TAG_BG.Length));
            Debug.Log("<color=red>"+ CharName +"</color>");

            //タグ<BG=xxxx>を名前で空文字に置き換える
            nowText = nowText.Replace(TAG_BG + CharName + ">\n", string.Empty);
        }

        //次見るテキストのために１進める
        nowPos++;

        return nowText;
    }

    //お話を終えたかどうか
    public bool GetFinish()
    {
        // True once every page has been handed out, and also straight after loading a text that
        // has no <END>.
        return (nowPos == allTextArray.Length);
    }

    //今のキャラの名前の字取得
    public string GetCharctorId()
    {
        return charSpriteName;
    }

    //最後の一行を返す
    public string GetTextLast()
    {
        if (nowPos == allTextArray.Length)
        {
            return string.Empty;
        }

        // Jumps to the final page and returns it through GetTextAutoInc, which leaves the cursor
        // at the end, so GetFinish then returns true.
        nowPos = allTextArray.Length - 1;

        return GetTextAutoInc();
    }


}
