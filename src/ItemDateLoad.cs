/*
 * Reads the ItemDates CSV into rows keyed by the item id in column 0 and serves them to item
 * loading, the answer lookups and save data. Item stock is stored in PlayerPrefs under "itemData"
 * as id/giver/crack triplets and rebuilt from the CSV rows on load. ItemDateSetUp and ItemCsvLoad
 * are not called from Start, so callers must run them before saving, loading or any lookup.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
public class ItemDateLoad : MonoBehaviour
{
    List<string[]> itemDates = new List<string[]>();
    public static int itemLoadCheck;
    [SerializeField]
    string[] useItemDates;
    string onlyItemName;
    string onlyItemText;
    ItemStocker itemStocker;
    private void Start()
    {
        
    }

    private void Update()
    {

    }
    /// <summary>
    /// Scans every row and keeps the last match; if no row matches, the array from the previous
    /// call is returned.
    /// </summary>
    public string[] ItemDateRef(int itemId)
    {
        for (int i = 0; i < itemDates.Count; i++)
        {
            if (itemDates[i][0] == itemId.ToString())
            {
                useItemDates = itemDates[i].ToArray();
            }
        }
        return useItemDates;
    }
    public void ItemDateSetUp()
    {
        itemStocker = GetComponent<ItemStocker>();
    }
    public void ItemCsvLoad()
    {
        // CSVファイルの読み込み(テキストデータ追加)
        string csvName = "ItemDates";

        TextAsset csv = Resources.Load("csv/" + csvName) as TextAsset;
        StringReader reader = new StringReader(csv.text);

        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            string[] values = line.Split(',');
            this.itemDates.Add(values);
        }
    }
    /// <summary>
    /// Example: a cracked item 12 given by NPC 1001 and an uncracked item 5 given by 0 are saved as
    /// "12/1001/1/5/0/0/".
    /// </summary>
    public void ItemDateAllSave()
    {
        string allItemDates = string.Empty;
        foreach (itemClass.item item in itemStocker.itemStockRef)
        {
            allItemDates += item.ItemIdRef.ToString() + "/" + item.GiveNpcIdRef.ToString() + "/";
            if (item.KrackCheckRef)
            {
                allItemDates += "1/";
            }
            else
            {
                allItemDates += "0/";
            }
        }
        PlayerPrefs.SetString("itemData", allItemDates);
    }
    public void ItemDateAllLoad()
    {
        // The trailing '/' leaves an empty last part, which fails TryParse, becomes -1 and is
        // filtered out.
        string[] loadedStrs = PlayerPrefs.GetString("itemData").Split('/');
        int[] loadedIntegers = Array.ConvertAll(loadedStrs, value => (int.TryParse(value, out int result) ? result : -1));
        var filterResults = loadedIntegers.Where(value => value != -1).ToArray();
        // Every three numbers form one item (id, giving NPC id, crack flag), and each item is
        // appended to the existing stock rather than replacing it.
        for (int i = 0; i < filterResults.Length; i += 3)
        {
            var itemDate = new itemClass.item();

            string[] dateArray = ItemDateRef(filterResults[i]);

            // Columns 1–3 and 4–6 hold the normal and cracked names, and 7–9 and 10–12 the
            // sentences, one per dimension index as ItemStocker reads them; column 13 is the crack
            // effect and column 14 a '/'-separated list of connected NPC ids.
            string[] item_names = new string[] { dateArray[1], dateArray[2], dateArray[3] };
            string[] item_kra_names = new string[] { dateArray[4], dateArray[5], dateArray[6] };
            string[] item_sentences = new string[] { dateArray[7], dateArray[8], dateArray[9] };
            string[] item_kra_sentences = new string[] { dateArray[10], dateArray[11], dateArray[12] };
            string orgDate = dateArray[13];
            var getConnect = dateArray[14].Split('/');
            int[] connectNpcId = getConnect.Select(int.Parse).ToArray();

            itemDate.ItemDateIn(filterResults[i], filterResults[i+1], item_names, item_kra_names, item_sentences, item_kra_sentences, filterResults[i+2], orgDate, connectNpcId);
            
            itemStocker.itemStockRef.Add(itemDate);
        }
    }
    public string AnswerNameRef(int itemId,bool krack)
    {
        string answerName = string.Empty;
        // Row 0 is skipped; columns 15 and 16 hold the normal and cracked answer names, and an
        // empty string is returned when no row matches.
        for(int i = 1; i < itemDates.Count; i++)
        {
            if(int.Parse(itemDates[i][0]) == itemId)
            {
                if (krack)
                {
                    answerName = itemDates[i][16];
                }
                else
                {
                    answerName = itemDates[i][15];
                }
                break;
            }
        }
        return answerName;
    }
    public string AnswerTextRef(int itemId, bool krack)
    {
        string answerText = string.Empty;
        // Same scan as AnswerNameRef, reading the answer texts from columns 17 and 18 instead.
        for (int i = 1; i < itemDates.Count; i++)
        {
            if (int.Parse(itemDates[i][0]) == itemId)
            {
                if (krack)
                {
                    answerText = itemDates[i][18];
                }
                else
                {
                    answerText = itemDates[i][17];
                }
                break;
            }
        }
        return answerText;
    }
}
