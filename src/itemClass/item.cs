/*
 * Serializable record of one item: its id, the NPC that gave it, whether it is cracked, normal and
 * cracked name and sentence arrays, a crack effect string and connected NPC ids. ItemDateIn fills
 * every field at once. The name and sentence getters pick the cracked or normal array from the
 * current crack flag.
 */
using System;
using UnityEngine;
namespace itemClass
{
    [Serializable]
    public class item
    {
        private int itemId;
        private int giveNpcId;
        private bool KrackCheck;
        private string[] itemNames_Normal;
        private string[] itemNames_Krack;
        private string[] itemSentence_Normal;
        private string[] itemSentence_Krack;
        private string krackEffectDate;
        private int[] connectNpc;
        public void ItemDateIn(int id, int npcid, string[] names_nor, string[] names_kra, string[] sentence_nor, string[] sentence_kra, int krackNum, string orgKrackDate, int[] connectNpcId)
        {
            itemId = id;
            // Only 1 marks the item as cracked; any other value leaves it normal.
            if (krackNum == 1)
            {
                KrackCheck = true;
            }
            else
            {
                KrackCheck = false;
            }
            giveNpcId = npcid;
            // The arrays are stored as given, not copied, so later changes to the caller's arrays
            // show up here.
            itemNames_Normal = names_nor;
            itemNames_Krack = names_kra;
            itemSentence_Normal = sentence_nor;
            itemSentence_Krack = sentence_kra;
            krackEffectDate = orgKrackDate;
            connectNpc = connectNpcId;
        }
        public int ItemIdRef
        {
            get
            {
                return itemId;
            }
        }
        public int GiveNpcIdRef
        {
            get
            {
                return giveNpcId;
            }
        }
        public bool KrackCheckRef
        {
            get
            {
                return KrackCheck;
            }
            // Setting this switches which arrays ItemNamesRef and ItemSentencesRef return, and
            // what ItemDateAllSave writes as the third number.
            set
            {
                KrackCheck = value;
            }
        }
        public string KrackDateRef
        {
            get
            {
                return krackEffectDate;
            }
        }
        public string[] ItemNamesRef
        {
            get
            {
                if (KrackCheck)
                {
                    return itemNames_Krack;
                }
                else
                {
                    return itemNames_Normal;
                }
            }
        }
        public string[] ItemSentencesRef
        {
            get
            {
                if (KrackCheck)
                {
                    return itemSentence_Krack;
                }
                else
                {
                    return itemSentence_Normal;
                }
            }
        }
        public int[] ConnectNpcIdRef
        {
            get
            {
                return connectNpc;
            }
        }
    }

}
