/*
 * Loads the SentenceDates CSV into a shared static list of rows and picks one NPC's three dialogue
 * variants for a given flag column. The static sentenceLoadCheck makes the parsing happen once per
 * run, and every instance shares the list.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SentenceCalling
{
    public class SentenceCallClass
    {
        public static List<string[]> npcSentenceDates = new List<string[]>();
        private string[] useSentencesDate_Real;
        private string[] useSentencesDate_Dream;
        private string[] useSentencesDate_Digital;
        public static int sentenceLoadCheck;
        public SentenceCallClass(int npcId, int flgNum)
        {
            //会話リストテキストファイルの読み込み
            string sentenceDatesPath = "SentenceDates";
            TextAsset sentenceDates_temp = Resources.Load("csv/" + sentenceDatesPath) as TextAsset;
            StringReader sentenceDates_Sr = new StringReader(sentenceDates_temp.text);
            if (sentenceLoadCheck == 0)
            {
                while (sentenceDates_Sr.Peek() > -1)
                {
                    string line = sentenceDates_Sr.ReadLine();
                    string[] values = line.Split(',');
                    npcSentenceDates.Add(values);
                }
                sentenceLoadCheck = 1;
            }

            //会話リストの起動
            for (int i = 0; i < npcSentenceDates.Count; i++)
            {
                // The first row whose column 0 equals npcId starts a block of three rows, read as
                // real, dream and digital. flgNum selects the column, and its text splits on '/'
                // into lines. With no match, the three arrays stay null.
                if (npcSentenceDates[i][0] == npcId.ToString())
                {
                    useSentencesDate_Real = npcSentenceDates[i][flgNum].Split('/');
                    useSentencesDate_Dream = npcSentenceDates[i + 1][flgNum].Split('/');
                    useSentencesDate_Digital = npcSentenceDates[i + 2][flgNum].Split('/');
                    break;
                }
            }
        }
        public string[] UseSentences_RealRef { get { return useSentencesDate_Real; } }
        public string[] UseSentences_DreamRef { get { return useSentencesDate_Dream; } }
        public string[] UseSentences_DigitalRef { get { return useSentencesDate_Digital; } }
    }
}
