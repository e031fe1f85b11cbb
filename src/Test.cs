using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
	[SerializeField]
	private GameObject pp;

	// Start is called before the first frame update
	void Start()
	{
		//----------------------ラムダ式----------------------------
		List<string> moji = new List<string>() { "a", "b", "c" };
		string[] mojitu = { "d", "e", "f" };

		//声明文
		List<int> se = new List<int>() { 0, 2, 11, 22, 2, 1, 2, 2 ,2 ,2 ,1};

		// This leaves {0,11,22,1,1}, so the IndexOf below returns -1.
		se.RemoveAll(num => num == 2);

		int aaa = se.IndexOf(2);

		//表示
		foreach (string name in moji)
		{
			Debug.Log(name);
		}
		foreach (int num in se)
		{
			Debug.Log(num);
		}

		// The TextText added at runtime has no Text given, so it shows its counter on pp's own Text.
		pp.AddComponent<UnityEngine.UI.Text>();
		pp.AddComponent<TextText>();
	}

	// Update is called once per frame
	void Update()
    {
		
	}

	[SerializeField]
	public class Player
	{
		

		[SerializeField]
		public int hp;
		public float atk;
		public string name;
		public List<string> items;

		/// <summary>
		/// Fills fixed sample values for the test.
		/// </summary>
		public Player()
		{
			items = new List<string>();

			items.Add("ポーション");
			items.Add("エーテル");
			items.Add("エリクサー");

			hp = 10;
			atk = 100;
			name = "クラウド";
		}
	}
}
