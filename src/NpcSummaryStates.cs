using UnityEngine;

using System.Linq;
using System;

public class NpcSummaryStates : MonoBehaviour
{
	[SerializeField]
	private NpcStates[] allNpcStatesArray;
	private NpcStates NpcStatesPart;

	[SerializeField]
	private string[] orgdata;

    void Awake()
    {
		
	}

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	//ナビ機能用
	public NpcStates NpcStatesPartRef(int idNum)
	{
		// This is a linear search by id. With no match, it returns the NPC found by the previous
		// call, or null if there has been npcStates.
		for (int i = 0; i < allNpcStatesArray.Length; i++)
		{
			if (allNpcStatesArray[i].IdRef == idNum)
			{
				NpcStatesPart = allNpcStatesArray[i];
				break;
			}
		}
		return NpcStatesPart;
	}

	//フラグと年を配列に格納して保存
	public void NpcDateSaving()
	{
		// Each NPC's seen flags are saved first, then "id/flag/" pairs plus a trailing 0, for
		// example "1001/3/1002/1/0".
		string str = string.Empty;
		foreach (NpcStates npcStates in allNpcStatesArray)
		{
			npcStates.serchSave();
			str += (npcStates.IdRef.ToString() + "/" + npcStates.flgRef.ToString() + "/");
		}
		str += "0";
		PlayerPrefs.SetString("npcData",str);
	}

	//特殊エリアに行ったとき4桁のNPCのみ保存する
	public void NpcDateSaving_Irregular()
	{
		string str = string.Empty;
		foreach (NpcStates npcStates in allNpcStatesArray)
		{
			// Only four-digit ids are kept here, and id 1001 is always stored with flag 6.
			if(npcStates.IdRef.ToString().Length == 4)
			{
				npcStates.serchSave();
				str += npcStates.IdRef.ToString();
				if(npcStates.IdRef == 1001)
				{
					str += "/6/";
				}
				else
				{
					str += ("/" + npcStates.flgRef.ToString() + "/");
				}
					
			}
			
		}
		str += "0";
		PlayerPrefs.SetString("npcData", str);

	}

	//フラグと年を配列から読み込んで保存
	public void NpcDateLoad()
	{
		orgdata = PlayerPrefs.GetString("npcData").Split('/');
		// Every part must parse as an int, or this throws. A missing key gives an empty string,
		// which fails to parse.
		int[] npcData = orgdata.Select(int.Parse).ToArray();

		foreach(NpcStates npcStates in  allNpcStatesArray)
		{
			npcStates.StatesLoad(npcData);
		}
	}

	//シーン切り替え時にNpc情報をリセットする
	public void AllNpcReset()
	{
		// The array is rebuilt from the NpcStates found in the scene, so NPCs that are inactive at
		// this point are left out.
		allNpcStatesArray = FindObjectsOfType<NpcStates>();
		foreach (NpcStates npcStates in allNpcStatesArray)
		{
			npcStates.npcStatesReset();
		}
	}

	//ディメンションスプライト変更
	public void NpcSpriteChange_Dimension(int dimensionNum)
	{
		foreach (NpcStates npcStates in allNpcStatesArray)
		{
			npcStates.SpriteChange(dimensionNum);
		}
	}
}
