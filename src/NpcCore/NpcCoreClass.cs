/*
 * Reads the "csv/NpcCoreDate" table and takes one NPC's original id and its '/'-separated
 * lost-flag list from the first row whose first column equals the given name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NpcCore
{
	public class NpcCoreClass
	{
		//csvからデータを引き出し、デフォフラグねんをもとにデータを割り出す
		public NpcCoreClass(string npcName)
		{
			string fileName = "NpcCoreDate";
			TextAsset csv = Resources.Load("csv/" + fileName) as TextAsset;
			StringReader reader = new StringReader(csv.text);
			while (reader.Peek() > -1)
			{
				string line = reader.ReadLine();
				string[] values = line.Split(',');
				// Rows go into a static list shared by every instance rather than a per-instance
				// list.
				npcIdDatas.Add(values);
			}

			for (int i = 0; i < npcIdDatas.Count; i++)
			{
				npcDatesArray = npcIdDatas[i];
				if (npcDatesArray[0] == npcName)
				{
					orgId = int.Parse(npcDatesArray[1]);
					// For example, "3/5" gives ["3","5"]; the entries stay strings.
					lostFlgNum = npcDatesArray[2].Split('/');
					break;
				}
			}
		}

		public static List<string[]> npcIdDatas = new List<string[]>();

		private string[] npcDatesArray;
		private int orgId;
		private string[] lostFlgNum;

		public int orgIdRef { get { return orgId; } }

		public string[] lostFlgRef { get { return lostFlgNum; } }
	}
}
