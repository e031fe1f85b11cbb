/*
 * Prepares a conversation by building the NPC's sentences, marking the NPC as the talk partner and
 * recording the flag as searched. It then gives the text manager the sentence set named by the
 * NPC's entry for the current dimension.
 */
using UnityEngine;

public class NpcTalkScript : MonoBehaviour
{
	private GameObject systemManager;
	private TextViewManagement textViewManagement;
	private DimensionManagement dimensionManagement;
	private NpcSummaryStates npcSummaryStates;

	/// <summary>
	/// SystemManager is looked up in Awake so that the references exist before any Start calls
	/// UseSentenceSet.
	/// </summary>
	private void Awake()
	{
		systemManager = GameObject.Find("SystemManager");
		textViewManagement = systemManager.GetComponent<TextViewManagement>();
		dimensionManagement = systemManager.GetComponent<DimensionManagement>();
		npcSummaryStates = systemManager.GetComponent<NpcSummaryStates>();
	}

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


	/// <summary>
	/// talkNpcIdRef is set before the texts are chosen, which also makes SpriteChange skip this NPC
	/// while it is talking.
	/// </summary>
	public void UseSentenceSet(int npcId,int npcFlg)
	{
		//cs側csvから文字列入力したリストを取得
		SentenceCalling.SentenceCallClass sentenceCloud =
			new SentenceCalling.SentenceCallClass(npcId, npcFlg);

		//csvを利用して文字列の入ったリストを作成させ文字送りマネージャーに代入
		textViewManagement.talkNpcIdRef = npcId;

		//プレイヤーのいるディメンションによって変化
		npcSummaryStates.NpcStatesPartRef(npcId)
			.FirstSerchCheck(dimensionManagement.nowDimensionRef);

		// The entry's sentence digit picks the set, so an entry of 12 uses the digital sentences
		// in any dimension. A value of -1 or any other value leaves textStorageRef unchanged.
		switch(npcSummaryStates.NpcStatesPartRef(npcId).DimensionDateRef(dimensionManagement.nowDimensionRef))
		{
			case 0:
				textViewManagement.textStorageRef = sentenceCloud.UseSentences_RealRef;
				break;
			case 1:
				textViewManagement.textStorageRef = sentenceCloud.UseSentences_DreamRef;
				break;
			case 2:
				textViewManagement.textStorageRef = sentenceCloud.UseSentences_DigitalRef;
				break;
		}
	}
}
