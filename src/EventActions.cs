/*
 * Carries out the single event commands that EventSeparation decodes from NPC talk data,
 * forwarding each one to the player, camera, text, menu, NPC, flag, sound or saving component it
 * concerns. It also runs a forced-input mode. inputForceSet blocks normal input, Update waits for
 * the one key that pattern expects, and afterProcess restores input and advances the dialogue.
 * Speech balloons share state between open and close through targetPattern_Ball.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Globalization;


public class EventActions : MonoBehaviour
{
    private GameObject player;
    private GameObject cinemaCamera;


    ItemStocker itemStocker;
    PlayerMoveScript playerMoveScript;
    NpcSummaryStates npcSummaryStates;
    TextViewManagement textViewManagement;
    ItemDateLoad itemDateLoad;
    CameraMoveScript cameraMoveScript;

    RealizeManagement realizeManagement;

    AroundNpcDetection aroundNpcDetection;

    NaviAssistManagement naviAssistManagement;

    FlgManagement flgManagement;

    MenuWindowManager menuWindowManager;

    InputManager inputManager;

    DimensionManagement dimensionManagement;

    SavingSystem savingSystem;

    FadeFilter fadeFilter;

    SoundEffectManagement soundEffectManagement;

    // Use this for initialization
    private void Awake()
    {
        // Fetched in Awake, before any Start runs; every other reference is looked up in Start.
        itemDateLoad = GetComponent<ItemDateLoad>();
    }

    void Start()
    {
        player = GameObject.Find("Player");
        cinemaCamera = GameObject.Find("CinemaCamera");
        itemStocker = GetComponent<ItemStocker>();
        playerMoveScript = player.GetComponent<PlayerMoveScript>();
        textViewManagement = GetComponent<TextViewManagement>();
        npcSummaryStates = GetComponent<NpcSummaryStates>();
        cameraMoveScript = cinemaCamera.GetComponent<CameraMoveScript>();
        realizeManagement = GetComponent<RealizeManagement>();
        aroundNpcDetection = GetComponent<AroundNpcDetection>();
        naviAssistManagement = GetComponent<NaviAssistManagement>();
        flgManagement = GetComponent<FlgManagement>();
        menuWindowManager = GetComponent<MenuWindowManager>();
        inputManager = GetComponent<InputManager>();
        dimensionManagement = GetComponent<DimensionManagement>();
        savingSystem = GetComponent<SavingSystem>();
        fadeFilter = GetComponent<FadeFilter>();
        soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();
        InputForcePattern = 0;
    }
    void Update()
    {
         // Pattern 1 waits for X and toggles the menu window; pattern 2 waits for Space and
         // changes the dimension.
         switch (InputForcePattern)
         {
            case 1:
                if (Input.GetKeyDown(KeyCode.X))
                {
                    if (menuWindowManager.windowOpenCheck())
                    {
                        menuWindowManager.MenuWindowClose();
                    }
                    else
                    {
                        menuWindowManager.MenuWindowOpen();
                    }
                    afterProcess();
                }
                break;

            case 2:
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    dimensionManagement.DimensionChange();
                    afterProcess();
                }
                break;
         }        
    }

    /// <summary>
    /// Advancing the text and clearing the pattern ends the forced step; systemStateRef 1 restores
    /// the input state that inputForceSet set to -1.
    /// </summary>
    void afterProcess()
    {
        textViewManagement.SetNextSentence();
        inputManager.systemStateRef = 1;
        InputForcePattern = 0;
    }


    //npcのtalkに書いておく
    public void ItemGet_OnlyItem(int orgGetItemId, int npcId)
    {
        // When the item is already held and the current sentence is not the last, the item is
        // skipped and the following sentence is removed from the dialogue instead. If it is held
        // but the sentence is the last, the else branch still grants it.
        if (itemStocker.PartItemHaveCheck(orgGetItemId) && textViewManagement.textStorageRef.Length - 1 != textViewManagement.currentSentenceNumRef)
        {
            //そのアイテムを持っているならば、次のテキストを消す


            List<string> tempArr = new List<string>(textViewManagement.textStorageRef);

            // The stored texts are an array, so the list copy is needed to drop one entry and
            // write the shorter array back.
            tempArr.RemoveAt(textViewManagement.currentSentenceNumRef + 1);

            textViewManagement.textStorageRef = tempArr.ToArray();
        }
        else
        {
            // Flags the dialogue the same way SEPlay does before the pickup sound plays.
            textViewManagement.uniqueTextCheck = true;
            soundEffectManagement.SoundEffectPlay(12);

            string[] connectNpcTexts;
            int[] connectNpcIds;

            //itemClass
            itemClass.item getItem = new itemClass.item();

            //コピーのteam[(orgGetNum * 10) + 1]、使うパラメータはこの中にしか含まれていない
            string[] teamItemUseData = itemDateLoad.ItemDateRef(orgGetItemId);

            // Columns 1 to 12 hold three variants each of name, krack name, text and krack text.
            string[] itemNames = { teamItemUseData[1], teamItemUseData[2], teamItemUseData[3] };
            string[] krackNames = { teamItemUseData[4], teamItemUseData[5], teamItemUseData[6] };
            string[] itemSentences = { teamItemUseData[7], teamItemUseData[8], teamItemUseData[9] };
            string[] krackSentences = { teamItemUseData[10], teamItemUseData[11], teamItemUseData[12] };
            string krackEffectDate = teamItemUseData[13];
            // Column 14 lists connected NPC ids separated by '/', so "3/7" becomes {3, 7}; any
            // non-numeric entry, including an empty field, makes int.Parse throw.
            connectNpcTexts = teamItemUseData[14].Split('/');
            connectNpcIds = connectNpcTexts.Select(int.Parse).ToArray();

            getItem.ItemDateIn(orgGetItemId, npcId, itemNames, krackNames, itemSentences, krackSentences,0,
                krackEffectDate, connectNpcIds);

            itemStocker.ItemGet(getItem);

        }
    }

    //Playerの移動をストップ
    public void PlayerMoveStop()
    {
        playerMoveScript.StopCheckRef = true;
    }

    //Playerの移動を再開
    public void PlayerMoveContinue()
    {
        playerMoveScript.StopCheckRef = false;
    }

    /// <summary>
    /// Each case sets one animator axis only; the other axis keeps its previous value, and numbers
    /// outside 0 to 3 change nothing.
    /// </summary>
    public void PlayerAnimeChange(int changeNum)
    {
        switch (changeNum)
        {
            case 0://上向き
                playerMoveScript.animatorRef.SetFloat("vertical", 1);
                break;

            case 1://下向き
                playerMoveScript.animatorRef.SetFloat("vertical", -1);
                break;

            case 2://右向き(ゲーム的に、「向かって右」ではなく「向いている方向の右」になっていることに注意)
                playerMoveScript.animatorRef.SetFloat("horizontal", 1);
                break;

            case 3://左向き
                playerMoveScript.animatorRef.SetFloat("horizontal", -1);
                break;

        }

    }

    public void TextStop(float timeRange)
    {
        textViewManagement.delayTimeRef = timeRange;
    }

    public void TextSpeedChange(float speed)
    {
        textViewManagement.intervalForCharDisplayRef = speed;
    }

    public void SceneChange_Title_Reset()
    {
        //一度リセットした後タイトル画面に飛ばす。
        savingSystem.DataReStart();
        fadeFilter.FadeSetUp(0, 1, -1, 0);
    }

    public void SceneChange_End()
    {
        //Endシーンへ移行する
        fadeFilter.FadeSetUp(0, 7, -1, 0);
    }

    /// <summary>
    /// Takes '/'-separated pairs of npcId and flag: "4/2/9/1" sets NPC 4 to 2 and NPC 9 to 1. A
    /// leading "0" means no change, and NPCs that NpcExistCheck rejects are skipped. An odd count
    /// throws when its last id exists.
    /// </summary>
    public void OtherFlgChange(string changeParameter)
    {
        var parameters = changeParameter.Split('/');
        if (parameters[0] != "0")
        {
            for (int j = 0; j < parameters.Length; j += 2)
            {
                if (aroundNpcDetection.NpcExistCheck(int.Parse(parameters[j])))
                {
                    
                    // LostCheck runs after the flag is set, so it sees the new value.
                    npcSummaryStates.NpcStatesPartRef(int.Parse(parameters[j])).flgRef = int.Parse(parameters[j + 1]);
                    npcSummaryStates.NpcStatesPartRef(int.Parse(parameters[j])).LostCheck();
                }
            }
        }
    }

    /// <summary>
    /// checkData is one mode digit, a two-digit target id and an optional speed from index 3. For
    /// example, "1052.5" sets speed 2.5 and moves to target 5 in mode 1. Mode 3 ignores the id and
    /// passes target 0.
    /// </summary>
    public void targetMove(string checkData)
    {
        
        if (checkData.Length > 3)
        {
            // Parsed with the invariant culture, so a dot is always the decimal separator.
            cameraMoveScript.moveSpeedChange(float.Parse(checkData.Substring(3), CultureInfo.InvariantCulture));

        }

        if(int.Parse(checkData.Substring(0,1)) == 3)
        {
            cameraMoveScript.CameraForceMove(0, int.Parse(checkData.Substring(0, 1)));
        }
        else
        {
            cameraMoveScript.CameraForceMove(int.Parse(checkData.Substring(1, 2)), int.Parse(checkData.Substring(0, 1)));
        }
    }

    public void targetMoveStop()
    {
        cameraMoveScript.CameraForceStop();
    }

    public void ShakeCall(float time)
    {
        cameraMoveScript.ShakeStart(time);
    }
    public void ShakeBack(float time)
    {
        cameraMoveScript.ShakeStop(time);
    }

    public void FontSizeChangeEvent(int sizeparameter)
    {
        textViewManagement.FontSizeChange(sizeparameter);
    }

    public void EventSceneSetUp()
    {
        textViewManagement.eventSceneCheckRef = true;
        aroundNpcDetection.enable_BallChange();
    }

    public void NaviForce(int naviNpcId)
    {
        naviAssistManagement.NavigationStart(naviNpcId);
    }

    //吹き出しの追加
    //ただし、タイプによって処理が微妙に違うことに注意
    int targetPattern_Ball;

    /// <summary>
    /// Example "00512": target type 0 (NPC), type id 05, scale 12. Any nonzero type opens the
    /// player's balloon instead.
    /// </summary>
    public void SpeechBallOpen(string parameter, int npcId)
    {
        //parmaterは3つ連続で、前から順に「ターゲットの種類」「種類id」「拡大率」
        targetPattern_Ball = int.Parse(parameter.Substring(0, 1));
        if(targetPattern_Ball == 0)
        {
            //NPCの場合
            aroundNpcDetection.BallPartOpen(npcId,int.Parse(parameter.Substring(1, 2)), int.Parse(parameter.Substring(3, 2)));
        }
        else
        {
            //PLAYERの場合
            realizeManagement.ballOpen_Player(int.Parse(parameter.Substring(1, 2)), int.Parse(parameter.Substring(3, 2)));
        }

        

    }

    /// <summary>
    /// Relies on targetPattern_Ball from the last SpeechBallOpen; before any open it is 0, so the
    /// NPC balloon is the one closed.
    /// </summary>
    public void SpeechBallClose()
    {
        if(targetPattern_Ball == 0)
        {
            aroundNpcDetection.BallPartClose();
        }
        else
        {
            realizeManagement.ballClose_Player();
        }
        

    }

    public void FlgUp_Tutorial()
    {
        flgManagement.FlgRef_Tutorial++;
    }

    /// <summary>
    /// Setting systemStateRef to -1 holds normal input until Update sees the expected key; only
    /// patterns 1 and 2 have a key there, and other values leave input blocked.
    /// </summary>
    public void inputForceSet(int pattern)
    {        
        InputForcePattern = pattern;
        inputManager.systemStateRef = -1;
    }

    /// <summary>
    /// 0 means no forced input; afterProcess sets it back to 0.
    /// </summary>
    int InputForcePattern;

    public void fontSizeReset()
    {
        textViewManagement.FontSizeReset();
    }

    public void TextIntervalReset()
    {
        textViewManagement.TextIntervalReset();
    }

    public void AnswerSelect(string textData)
    {
        menuWindowManager.selectWindowOpen(textData);
    }

    /// <summary>
    /// The first call only sets the krack flag to 1. A later call while the flag is 1 moves the
    /// sentence index to the last stored sentence, then calls NextTextOrFinish from there.
    /// </summary>
    public void KrackEnable()
    {
        if(flgManagement.FlgRef_Krack == 1)
        {
            textViewManagement.currentSentenceNumRef = textViewManagement.textStorageRef.Length - 1;
            textViewManagement.NextTextOrFinish();
        }
        else
        {
            flgManagement.FlgRef_Krack = 1;
        }
    }

    /// <summary>
    /// Same two-step pattern as KrackEnable, using the break flag.
    /// </summary>
    public void BreakEnable()
    {
        if (flgManagement.FlgRef_Break == 1)
        {
            textViewManagement.currentSentenceNumRef = textViewManagement.textStorageRef.Length - 1;
            textViewManagement.NextTextOrFinish();
        }
        else
        {
            flgManagement.FlgRef_Break = 1;
        }
    }

    public void IntroduceImageOpen(int num)
    {
        menuWindowManager.IntroduceWindowOpen(num);
    }

    public void IntroduceImageClose()
    {
        menuWindowManager.IntroduceWindowClose();
    }

    public void SEPlay(int soundNum)
    {
        //SEは1つの実行が完了してから使いたいため、SEの時をそこに入れておく。
        //(一応会話ごとに終了する時に消えるように別途処理を作ってある)
        textViewManagement.uniqueTextCheck = true;
        soundEffectManagement.SoundEffectPlay(soundNum);
    }

    /// <summary>
    /// In the four Realize methods the first argument is 1 for Exist_ and 0 for Destroy_, and the
    /// second is 0 for the _ap pair and 1 for the _sc pair.
    /// </summary>
    public void Exist_Realize_ap(int id)
    {
        realizeManagement.RealizeExistChange(1,0, id);
    }
    public void Destroy_Realize_ap(int id)
    {
        realizeManagement.RealizeExistChange(0,0, id);

    }
    public void Exist_Realize_sc(int id)
    {
        realizeManagement.RealizeExistChange(1,1, id);
    }
    public void Destroy_Realize_sc(int id)
    {
        realizeManagement.RealizeExistChange(0,1, id);
    }
}
