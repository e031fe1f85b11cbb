/*
 * Loads the ItemActions CSV and, when an item is used, builds the lines of text shown for it and
 * hands them to the text view. The first row lists item ids by column, and the other rows start
 * with an NPC id; the row right after an NPC's row holds the cracked ("krack") variant. A reaction
 * also records the answer in EndManager and, for NPC 1001, in the history.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using System.IO;

public class ItemActionManager : MonoBehaviour
{
    List<string[]> actionDates = new List<string[]>();
    private string[] useActionDate;
    private TextViewManagement textViewManagement;
    private HistoryManagement historyManagement;
    private List<string> protoActionDate = new List<string>();
    private void Start()
    {
        // CSVファイルの読み込み(テキストデータ追加)
        string csvName = "ItemActions";

        // Lines are split on commas without quote handling, so a cell can't contain a comma; '/'
        // separates the text lines within a cell.
        TextAsset csv = Resources.Load("csv/" + csvName) as TextAsset;
        StringReader reader = new StringReader(csv.text);

        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            string[] values = line.Split(',');
            this.actionDates.Add(values);
        }
        textViewManagement = GetComponent<TextViewManagement>();
        historyManagement = GetComponent<HistoryManagement>();
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void ItemAction(int itemId, string itemName, int npcId, int mode, int npcFlg, bool krack)
    {
        protoActionDate.Clear();
        protoActionDate.Add(itemName + "を使った");
        if (mode == 0)
        {
            int itemColumn = 0;
            // The header row is parsed cell by cell; if itemId is not found in it, itemColumn
            // stays 0.
            for (int k = 0; k < actionDates[0].Length; k++)
            {
                if (itemId == int.Parse(actionDates[0][k]))
                {
                    itemColumn = k;
                    break;
                }
            }
            for (int j = 0; j < actionDates.Count; j++)
            {
                if (actionDates[j][0] == npcId.ToString())
                {
                    if (krack)
                    {
                        useActionDate = actionDates[j + 1][itemColumn].Split('/');
                    }
                    else
                    {
                        useActionDate = actionDates[j][itemColumn].Split('/');
                    }
                    // An empty first part means the NPC has no reaction to the item. Any other
                    // cell adds its parts as lines, then the marker line "!2912", then a closing
                    // message.
                    if (useActionDate[0] == string.Empty)
                    {
                        protoActionDate.Add("特に意味はないようだ。");
                    }
                    else
                    {
                        foreach (string date in useActionDate)
                        {
                            protoActionDate.Add(date);
                        }
                        EndManager.answerId = itemId;
                        EndManager.answerKrackCheck = krack;
                        protoActionDate.Add("!2912");
                        protoActionDate.Add("対象に何か変化が起きた。");
                    }
                    break;
                }
            }
        }
        else
        {
            // Any mode other than 0 shows only a no-target message after the first line.
            protoActionDate.Add("干渉できる相手が近くにいない。");
        }
        textViewManagement.itemIndicate = true;
        textViewManagement.textStorageRef = protoActionDate.ToArray();
        textViewManagement.talkNpcIdRef = npcId;
        // History is added only for NPC 1001, and only once per item id and crack state.
        if(npcId == 1001 && !historyManagement.AlreadyHistory(itemId, krack))
        {
            historyManagement.HistoryItemDateIn(itemId, krack);
        }

    }
}
