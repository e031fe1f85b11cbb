/*
 * Reads the description table from the "csv/Descriptions" resource, links each object tagged
 * "descript" to its row by object name, and initializes its DescriptionManagement. summaryReset
 * must run first, because descriptDateSave, descriptDateLoad and existReload all work on the list
 * it fills. Save and load store the shown state as id/flag pairs in SaveData, and existReload
 * switches visibility from a two-digit pattern code.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DescriptSummary : MonoBehaviour
{
	[SerializeField]
	private GameObject[] descriptObjs;

	private List<DescriptionManagement> descriptionManagements = new List<DescriptionManagement>();

	private List<string[]> csvDate = new List<string[]>();

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public void summaryReset()
	{
		// Tagged objects are collected again on each call, so descriptions added to the scene
		// since the last reset are included.
		descriptObjs = GameObject.FindGameObjectsWithTag("descript");
		//csv表から読み込む
		string fileName = "Descriptions";
		TextAsset csv = Resources.Load("csv/" + fileName) as TextAsset;
		StringReader reader = new StringReader(csv.text);
		while(reader.Peek() > -1)
		{
			string line = reader.ReadLine();
			// Columns are used as: 0 object name, 1 id, 2 lost flag, 3 text, 4 two-character
			// existence pattern.
			string[] values = line.Split(',');
			csvDate.Add(values);
		}

		//リストにcsv
		//それぞれの要素を取ってしてリストに代入
		foreach (GameObject desObj in descriptObjs)
		{
			// Each object starts hidden, and initialDateIn shows it again when its lost flag is
			// nonzero.
			desObj.SetActive(false);
			DescriptionManagement desMana = desObj.GetComponent<DescriptionManagement>();
			for (int i = 0; i < csvDate.Count; ++i)
			{
				if(csvDate[i][0] == desObj.name) 
				{
					desMana.initialDateIn(int.Parse(csvDate[i][1]),int.Parse(csvDate[i][2]),csvDate[i][3], csvDate[i][4]);
					break;
				}
			}
			// An object with no matching row is still added and set up, and it keeps its default
			// id and state.
			descriptionManagements.Add(desMana);
			desMana.DescriptionPartSetUp();
		}
	}

	public void descriptDateSave()
	{
		// The list holds two ints per description, id then flag, with 0 for shown and 1 for
		// hidden, so ids 5 (shown) and 7 (hidden) give [5,0,7,1].
		List<int> descriptDate = new List<int>();
		foreach(DescriptionManagement DesMana in descriptionManagements)
		{
			descriptDate.Add(DesMana.idRef);
			if(DesMana.existRef) { descriptDate.Add(0); }
			else { descriptDate.Add(1); }
		}
		SaveData.SetList("descriptDate", descriptDate);
	}

	public void descriptDateLoad()
	{
		List<int> descriptDate = SaveData.GetList("descriptDate", new List<int>());
		foreach (DescriptionManagement DesMana in descriptionManagements)
		{
			// The loop steps by two over the id/flag pairs, and the first pair whose id matches
			// decides the state.
			for(int i = 0; i < descriptDate.Count; i += 2)
			{
				if(descriptDate[i] == DesMana.idRef)
				{
					if(descriptDate[i + 1] == 1) { DesMana.existRef= false; }
					else { DesMana.existRef = true; }
					break;
				}
			}
		}
	}

	public void existReload(int flgPattern, int flgNum)
	{
		foreach (DescriptionManagement DesMana in descriptionManagements)
		{
			// The first character is the pattern and the second is the number, so "34" reads as
			// pattern 3, number 4. A matching pattern with number 4 shows the description, any
			// other number hides it, and other patterns are left as they are.
			if(flgPattern == int.Parse(DesMana.existFlgPatternRef.Substring(0,1)))
			{
				if(flgNum == int.Parse(DesMana.existFlgPatternRef.Substring(1,1))) { DesMana.existRef = true; }
				else { DesMana.existRef = false; }
			}
		}
	}
}
