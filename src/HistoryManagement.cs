/*
 * Records item IDs paired with a 0/1 flag in one flat list, with the ID at an even index and its
 * flag right after it. The list is stored in PlayerPrefs as slash-separated text and read back
 * from it. AlreadyHistory scans the pairs, and historyItemDataRef hands out the list itself, so
 * callers see and can change the live data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HistoryManagement : MonoBehaviour
{
    /**********************************
    //履歴セーブ・ロード用スクリプト
     * *******************************/

    //履歴のデータを保持しておく
    //該当するuniqElevelid, 進行度合いListを作る
    [SerializeField]
    private List<int> historyItemData = new List<int>();

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    //データ履歴
    public void HistoryItemDateIn(int itemId, bool krack)
    {
        // Always adds exactly two entries, which keeps the pair layout that AlreadyHistory relies
        // on.
        historyItemData.Add(itemId);
        //クラックしたかどうか
        if (krack == true)
        {
            historyItemData.Add(1);
        }
        else
        {
            historyItemData.Add(0);
        }
    }

    //セーブ
    public void HistorySave()
    {
        string historyString = string.Empty;
        foreach (int i in historyItemData)
        {
            // Each number gets a trailing slash: pairs (5, true) and (7, false) become "5/1/7/0/".
            historyString += i.ToString() + "/";
        }

        PlayerPrefs.SetString("historyData", historyString);
    }

    //ロード
    public void HistoryLoad()
    {
        // セーブしたstring を分割する
        string[] data = PlayerPrefs.GetString("historyData").Split('/');

        // value が nullまたは数字でない場合は引数を -1　になるようにする
        int[] intIDArray = System.Array.ConvertAll(data, (value) =>
        {
            // The trailing slash leaves an empty last piece after Split; it fails TryParse,
            // becomes -1 and is dropped below. A missing key gives an empty string, and so an
            // empty list.
            int num = 0;
            if (!int.TryParse(value, out num))
            {
                num = -1;
            }
            return num;
        });

        // -1 を除外し List化する
        historyItemData = intIDArray.Where(value => value != -1).ToList();
    }

    public bool HistroryExistCheck()
    {
        return (historyItemData.Count == 0 ? false : true);
    }

    public bool AlreadyHistory(int itemId, bool krack)
    {
        bool already = false;//true..あったよ, false..なかったよ
        int krackNum = 0;
        if (krack == true)
        {
            krackNum = 1;
        }

        // Steps by two and reads i + 1, which relies on the list holding whole pairs.
        for (int i = 0; i < historyItemData.Count; i = i + 2)
        {
            if (historyItemData[i] == itemId && historyItemData[i + 1] == krackNum)
            {
                already = true;
                break;
            }
        }

        return already;
    }

    public List<int> historyItemDataRef
    {
        get { return historyItemData; }
    }
}
