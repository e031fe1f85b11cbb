/*
 * Keeps one NPC's state from its "NpcCoreDate" row, matched by GameObject name: id, per-flag
 * names, colors, positions, lost flags and per-dimension appearance. Changing the flag moves,
 * renames or removes the NPC, and the dimension decides its sprite, color and visibility.
 * npcStatesReset must run before the other methods because it looks up every component they use.
 * Searched flags are kept per dimension and saved to PlayerPrefs as '/'-joined strings ending in
 * 0.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using NpcCore;
using System.Linq;
using System;
using System.Globalization;
using UnityEngine.PlayerLoop;

/// <summary>
/// Entries in dimensionDate are either single digits (the sentence set to use) or two digits (time
/// state, then sentence set), and -1 means absent.
/// </summary>
public class NpcStates : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;
	
	//3次元で見た目の違いを使うとき
	[SerializeField]
	private Sprite[] dimensionSprites = new Sprite[3];

	[SerializeField]
	private Sprite defaultSprite;
	private int myId;//システムにしたがい年指定

	//自身の出現ディメンション
	[SerializeField]
	private int[] dimensionDate;

	//現在のフラグをここで表示

	//フラグがそれに当てはまる場合、非表示
	[SerializeField]
	private int flg;
	private int[] lostFlgs;

	private int[] colorDates;

	private string[] speechBallData;

	private float[] posData_X;
	private float[] posData_Y;

	private string breakDates;

	private string npcName;

	private string[] names;

	public static List<string[]> npcCsv = new List<string[]>();

	private bool cameraTargetCheck;

	Collider2D npcCollider;

	private GameObject systemManager;
	
	private AroundNpcDetection aroundNpcDetection;
	private TimeManagement timeManagement;
	private ColorManagement colorManagement;
	private Animator animator;
	private TextViewManagement textViewManagement;

	//npcにある心情表現用のマスクを引っ張り出す
	//カメラのターゲットになった時スプライトと、したの色がになる
	//マスクは見た目と同じスプライトにする

	private GameObject maskObject;
	//点滅するスプライトとその色をぶら下げる

	private SpriteMask spriteMask;
	private GameObject maskColor;
	private SpriteRenderer maskColorRend;

	private List<int> serchedFlgs_Real = new List<int>();
	private List<int> serchedFlgs_Dream	= new List<int>();
	private List<int> serchedFlgs_Digital = new List<int>();

	[SerializeField]
	private Sprite[] directionSprites = new Sprite[3];
	

	private void Awake()
	{
		
	}

	// Start is called before the first frame update
	void Start()
    {
 		
	}

    // Update is called once per frame
    void Update()
    {
		// This keeps the mask outline on the sprite being shown, so facing changes also appear in
		// the highlight.
		spriteMask.sprite = spriteRenderer.sprite;

	}

	public int flgRef
	{
		get { return flg; }
		set 
		{ 
			// Name and position are updated before LostCheck, since LostCheck can deactivate the
			// object.
			flg = value; 
			NpcNameReload(); 
			PosChange();
			LostCheck(); 
		}
	}

	public int IdRef { get { return myId; } }

	public string BreakDateRef { get { return breakDates; } }

	public int DimensionDateRef(int nowDimension)
	{
		// "-1" also has length 2, so the > -1 test sends it to the plain return. An entry of 12
		// returns 2 and an entry of 1 returns 1.
		if (dimensionDate[nowDimension].ToString().Length == 2 
			&& dimensionDate[nowDimension] > -1)
		{
			return int.Parse(dimensionDate[nowDimension].ToString().Substring(1,1));
		}
		else { return dimensionDate[nowDimension]; }
	}

	public string NpcNameRef { get { return npcName; } }

	public string[] speechBallDataRef { get { return speechBallData; } }

	//状態保存用
	public void StatesLoad(int[] data)
	{
		//フラグ
		for (int i = 0; i < data.Length; i += 2)
		{
			// Data is id/flag pairs, and because the loop does not break, the last pair with this
			// id decides the flag.
			if(data[i] == myId)
			{
				flgRef = data[i + 1];
			}
		}

		// Searched flags load only when "saveCheck" is 1, otherwise the in-memory lists are kept.
		if(PlayerPrefs.GetInt("saveCheck") == 1)
		{
			//調べたフラグ
			serchedFlgs_Real
				= PlayerPrefs.GetString("serchSaveData_Real" + myId.ToString())
				.Split('/').Select(int.Parse).ToList();
			// Removing 0s strips the terminator that serchSave appends, so a saved "0" becomes an
			// empty list.
			serchedFlgs_Real.RemoveAll(value => value == 0);

			serchedFlgs_Dream
				= PlayerPrefs.GetString("serchSaveData_Dream" + myId.ToString())
				.Split('/').Select(int.Parse).ToList();
			serchedFlgs_Dream.RemoveAll(value => value == 0);

			serchedFlgs_Digital
				= PlayerPrefs.GetString("serchSaveData_Digital" + myId.ToString())
				.Split('/').Select(int.Parse).ToList();
			serchedFlgs_Digital.RemoveAll(value => value == 0);
		}
	}

	//初期化
	public void npcStatesReset()
	{
		// The flag is set directly rather than through flgRef, so no move or lost check runs here.
		flg = 1;
		//npcのスプライトとコライダー要素格納
		spriteRenderer = GetComponent<SpriteRenderer>();
		npcCollider = GetComponent<Collider2D>();
		systemManager = GameObject.Find("SystemManager");
		aroundNpcDetection = systemManager.GetComponent<AroundNpcDetection>();
		timeManagement = systemManager.GetComponent<TimeManagement>();
		colorManagement = systemManager.GetComponent<ColorManagement>();
		textViewManagement = systemManager.GetComponent<TextViewManagement>();

		animator = GetComponent<Animator>();

		//マスクのゲームオブジェクトとスプライト引っ張り出す
		maskObject = transform.Find("SpriteMask").gameObject;
		spriteMask = maskObject.GetComponent<SpriteMask>();
		// The mask stays hidden until CameraTargetAction or NavigationEffectOpen shows it.
		maskObject.SetActive(false);

		//色付きスプライトのゲームオブジェクトとスプライト引っ張り出し
		maskColor = transform.Find("MaskColor").gameObject;
		maskColorRend = maskColor.GetComponent<SpriteRenderer>();

		//csv表から読み込み
		string fileName = "NpcCoreDate";
		TextAsset csv = Resources.Load("csv/" + fileName) as TextAsset;
		StringReader reader = new StringReader(csv.text);
		while (reader.Peek() > -1)
		{
			string line = reader.ReadLine();
			string[] values = line.Split(',');
			// Rows are appended to a static list shared by every NpcStates.
			npcCsv.Add(values);
		}
		
		for (int i = 0; i < npcCsv.Count; i++)
		{
			// name is the GameObject's name, and columns 1 to 9 are id, lost flags, dimensions,
			// break data, names, colors, speech, X and Y.
			if(npcCsv[i][0] == name)
			{
				//idを足し算
				myId = int.Parse(npcCsv[i][1]);

				//ロストタイミングを足し算
				string[] lostText = npcCsv[i][2].Split('/');

				string[] dimensionText = npcCsv[i][3].Split('/');

				//存在消滅時間
				breakDates = npcCsv[i][4];

				//自身の存在が登場するディメンション
				dimensionDate = dimensionText.Select(int.Parse).ToArray();

				//ロストタイミングを足し算
				lostFlgs = lostText.Select(int.Parse).ToArray();

				//フラグ変動別の名前
				names = npcCsv[i][5].Split('/');

				//フラグ変動別の色
				string[] colorText = npcCsv[i][6].Split('/');
				colorDates = colorText.Select(int.Parse).ToArray();

				//スピーチ配列
				speechBallData = npcCsv[i][7].Split('/');

				//移動場所が９９９９であればその通りにしない

				string[] positions_X = npcCsv[i][8].Split('/');
				posData_X = Array.ConvertAll(positions_X, value =>
				{
					float result = 0;
					// An entry that does not parse becomes 9999, which PosChange treats as "do not
					// move".
					if (!float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result)) { result = 9999; }
					return result;
				});

				string[] positions_Y = npcCsv[i][9].Split('/');
				posData_Y = Array.ConvertAll(positions_Y, value =>
				{
					float result = 0;
					if (!float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result)) { result = 9999; }
					return result;
				});

				NpcNameReload();

				break;
			}
		}

	}

	public void LostCheck()
	{
		// The detection system is told about the NPC before it is deactivated.
		if(lostFlgs.Any(value => value == flg))
		{
			aroundNpcDetection.NpcReLoad(myId);
			gameObject.SetActive(false);
		}
	}

	public void SpriteChange(int dimensionNum)
	{
		// While this NPC is the current talk partner its appearance is left unchanged.
		if (textViewManagement.talkNpcIdRef != myId)
		{
			//その時の3次元モードに使うスプライト
			animator.SetInteger("DimensionState", dimensionNum);

			//指定ディメンションが-1、又は空白だったら消滅させる
			//何かしら指定があった場合、二桁表記のものはそれ以外で消滅させる
			//指定が合っていれば表記させる
			if (dimensionDate[dimensionNum] == -1 
				|| dimensionSprites[dimensionNum] == null)
			{
				// The NPC is hidden and untouchable when the dimension entry is -1 or there is no
				// sprite for that dimension.
				maskObject.SetActive(false);
				npcCollider.enabled = false;
				spriteRenderer.enabled = false;
			}
			else if(dimensionDate[dimensionNum].ToString().Length == 2
				&& timeManagement.TimeStatesRef != int.Parse(dimensionDate[dimensionNum].ToString().Substring(0, 1)))
			{
				// Two-digit entries show the NPC only when the first digit equals the time state,
				// so entry 21 hides it during time state 1.
				maskObject.SetActive(false);
				npcCollider.enabled = false;
				spriteRenderer.enabled = false;
			}
			else
			{
				spriteRenderer.sprite = dimensionSprites[dimensionNum];

				npcCollider.enabled = true;
				spriteRenderer.enabled = true;
				// The mask reappears only if the NPC is still a camera target.
				if (cameraTargetCheck) { maskObject.SetActive(true); }
			}
			
			
			// Color 0 means white, and the color is applied even when the NPC is hidden.
			if(colorDates[dimensionNum] == 0)
			{
				spriteRenderer.color = new Color(1f, 1f, 1f);
			}
			else 
			{
				spriteRenderer.color = colorManagement.ColorReturn(colorDates[dimensionNum]); 
			}
			// The dimension sprite becomes the sprite that npcSpriteReset returns to.
			defaultSprite = dimensionSprites[dimensionNum];
			spriteMask.sprite = defaultSprite;
		}
	}

	public void SpriteChange_Direction(float playerX, float playerY)
	{
		// With three direction sprites, a left-facing pose is made by turning 180 degrees on Y.
		// The other poses set the rotation back to none.
		if(playerX < transform.position.x)
		{
			// With three sprites, a left view is the side sprite turned 180 degrees; with more
			// sprites, index 2 is a separate left sprite.
			if(directionSprites.Length == 3)
			{
				transform.rotation = Quaternion.Euler(0,180f,0);
				spriteRenderer.sprite = directionSprites[1];
			}
			else
			{
				//回転リセット
				transform.rotation = Quaternion.identity;

				//スプライトを引っ張ってくる
				//左方向に当てるスプライト
				spriteRenderer.sprite = directionSprites[2];
			}
		}
		else
		{
			if (directionSprites.Length == 3)
			{
				//回転リセット
				transform.rotation = Quaternion.identity;

				//スプライトを引っ張ってくる
				spriteRenderer.sprite = directionSprites[1];
			}
			else
			{
				//回転リセット
				transform.rotation = Quaternion.identity;

				//スプライトを引っ張ってくる
				spriteRenderer.sprite = directionSprites[1];
			}
		}

		if(playerY < transform.position.y)
		{
			// Vertical facing wins only past a quarter of localScale.y, so with a scale of 4 the
			// player must be more than 1 unit below.
			if(playerY < transform.position.y - (transform.localScale.y / 4))
			{
				//回転リセット
				transform.rotation = Quaternion.identity;
				spriteRenderer.sprite = directionSprites[0];
			}
		}
		else if(playerY > transform.position.y)
		{
			if (playerY > transform.position.y + (transform.localScale.y / 4))
			{
				//回転リセット
				transform.rotation = Quaternion.identity;
				if(directionSprites.Length == 3)
				{
					spriteRenderer.sprite = directionSprites[2];
				}
				else
				{
					// With four sprites, index 3 is the view from above, and with three it is
					// index 2.
					spriteRenderer.sprite = directionSprites[3];
				}
			}
		}
	}
	
	public void npcSpriteReset()
	{
		spriteRenderer.sprite = defaultSprite;
		spriteMask.sprite = defaultSprite;
	}

	//npcが出現中かどうかのチェック
	public bool NpcKeepCheck()
	{
		// The collider is enabled only when SpriteChange showed the NPC, so this tells whether it
		// is present in the current dimension.
		return npcCollider.enabled;
	}

	public void PosChange()
	{
		//移動座標があって
		//　移動ステートフラグが１ではない、
		//　移動座標配列の大きさがフラグ－２より大きい
		//座標がちゃんと設定されている場所に移動

		if (posData_X[0] != 9999
			&& posData_X.Length > flg - 2 && flg != 1
			&& posData_X[flg - 2] != 9999)
		{
			// Flag 3 uses index 1, so positions start at flag 2, and flag 1 never moves the NPC.
			transform.position = new Vector2(posData_X[flg - 2], posData_Y[flg - 2]);
		}
	}

	//カメラターゲットになった時マスクを表示
	public void CameraTargetAction(Color colorData)
	{
		// The Icon layer goes on the NPC, the mask and the colored sprite together, so they render
		// as one highlighted group.
		maskColorRend.material.color = colorData;

		maskColor.layer = LayerMask.NameToLayer("Icon");
		gameObject.layer = LayerMask.NameToLayer("Icon");
		maskObject.layer = LayerMask.NameToLayer("Icon");
		maskObject.SetActive(true);

		cameraTargetCheck = true;
	}

	public void NavigationEffectOpen()
	{
		maskObject.SetActive(true);
	}

	public void NavigationEffectClose()
	{
		maskColor.layer = LayerMask.NameToLayer("Default");
		gameObject.layer = LayerMask.NameToLayer("Default");
		// The mask goes to "Fillter" rather than "Default", unlike the NPC and the colored sprite.
		maskObject.layer = LayerMask.NameToLayer("Fillter");
		maskObject.SetActive(false);

		cameraTargetCheck = false;
	}

	public void naviTargetAction()
	{
		// This sets the same layers as NavigationEffectClose, but it leaves the mask's visibility
		// and the target flag as they are.
		maskColor.layer = LayerMask.NameToLayer("Default");
		gameObject.layer = LayerMask.NameToLayer("Default");
		maskObject.layer = LayerMask.NameToLayer("Fillter");
	}

	//調べたフラグ
	public void FirstSerchCheck(int dimensionNum)
	{
		// A flag already searched in this dimension lets the text be skipped; otherwise it is
		// recorded. A dimension outside 0 to 2 does nothing.
		switch (dimensionNum)
		{
			case 0:
				if(serchedFlgs_Real.Any(value => value == flg))
				{
					textViewManagement.TextSkipEnable();
				}
				else { serchedFlgs_Real.Add(flg); }
				break;
			case 1:
				if (serchedFlgs_Dream.Any(value => value == flg))
				{
					textViewManagement.TextSkipEnable();
				}
				else { serchedFlgs_Dream.Add(flg); }
				break;
			case 2:
				if (serchedFlgs_Digital.Any(value => value == flg))
				{
					textViewManagement.TextSkipEnable();
				}
				else { serchedFlgs_Digital.Add(flg); }
				break;
		}

		
	}

	public void serchSave()
	{
		// Each list is written as numbers joined by '/' and ending in 0, so [3,5] is saved as
		// "3/5/0" and an empty list as "0".
		string str = string.Empty;

		//区切りと０を出力
		foreach (int num in serchedFlgs_Real)
		{
			str += (num.ToString() + "/");
		}
		str += "0";

		PlayerPrefs.SetString("serchSaveData_Real" + myId.ToString(), str);

		str = string.Empty;

		//区切りと０を出力
		foreach (int num in serchedFlgs_Dream)
		{
			str += (num.ToString() + "/");
		}
		str += "0";

		PlayerPrefs.SetString("serchSaveData_Dream" + myId.ToString(), str);

		str = string.Empty;

		//区切りと０を出力
		foreach (int num in serchedFlgs_Digital)
		{
			str += (num.ToString() + "/");
		}
		str += "0";

		PlayerPrefs.SetString("serchSaveData_Digital" + myId.ToString(), str);
	}

	public void NpcNameReload()
	{
		// With several names, flag 1 picks names[0]; with a single entry, npcName is left as it
		// was.
		if (names.Length != 1) { npcName = names[flg - 1]; }
	}
}
