/*
 * Runs a dialogue box that reveals text one character at a time: SetNextSentence loads entries of
 * textStorage from currentSentenceNum, and Update shows a growing prefix while ViewStartRef is
 * true. Entries starting with "!" go to EventSeparation instead of being shown, and the next entry
 * loads after delayTime. ViewStartSetUp starts at entry 0, NextTextOrFinish completes or advances
 * on input, and TextUpdateFinish restores camera, NPC, font, interval and input state.
 * TextViewInitialSet must run first, since the resets copy back the values it records.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextViewManagement : MonoBehaviour
{

    [Range(0.001f, 0.3f)] public float intervalForCharDisplay = 0.05f;

    [SerializeField] private string[] textStorage;

    // UI Text
    [SerializeField]
    private Text uiText;
    // 表示が完了してるかどうか
    private bool IsDisplayComplete()
    {
        // Uses the same start time and duration as Update, so it turns true once the reveal has
        // run its full length.
        return Time.time > timeBeganDisplay + timeUntilDisplay;
    }
    private int lastUpdateCharCount = -1;
    private string currentSentence = string.Empty;
    private float timeBeganDisplay = 1;
    private GameObject skipText;
    [SerializeField] private int currentSentenceNum; //台詞のどの時点か

    //動作部分
    private float timeUntilDisplay;
    private bool textViewStart;
    public bool uniqueTextCheck;
    [SerializeField] private int talkingNpcId;
    private float delayTime;
    private InputManager inputManager;
    private int textLoadCheck;
    private EventSeparation eventSeparation;
    private MenuWindowManager menuWindowManager;
    private AroundNpcDetection aroundNpcDetection;
    private NaviAssistManagement naviAssistManagement;
    private NpcSummaryStates npcSummaryStates;
    private CameraMoveScript cameraMoveScript;
    private bool eventSceneCheck;
    private int initialFontSize;
    private float initialTextInterval;
    private SoundEffectManagement soundEffectManagement;
    private bool lastAction;
    private bool skipEnable;
    public bool itemIndicate;
    private EventActions eventActions;
    public bool realizeCheck;



    
    // Start is called before the first frame update
    void Start()
    {
        eventSceneCheck = false;
        inputManager = GetComponent<InputManager>();
        eventSeparation = GetComponent<EventSeparation>();
        menuWindowManager = GetComponent<MenuWindowManager>();
        aroundNpcDetection = GetComponent<AroundNpcDetection>();
        naviAssistManagement = GetComponent<NaviAssistManagement>();
        npcSummaryStates = GetComponent<NpcSummaryStates>();
        cameraMoveScript = GameObject.Find("CinemaCamera").GetComponent<CameraMoveScript>();
        soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();
        eventActions = GetComponent<EventActions>();
        skipText = GameObject.Find("SkipText");
        skipText.SetActive(false);
        lastAction = false;

    }

    // Update is called once per frame
    void Update()
    {
        
        if (textViewStart)
        {
            menuWindowManager.textWindowRef.SetActive(true);
            // Elapsed time over total time, clamped to 0–1 and multiplied by the length, gives the
            // visible prefix. A 20-character sentence at 0.05 s per character takes 1.0 s, so 0.5
            // s in shows 10 characters. A duration of 0 makes the ratio infinite once any time has
            // passed, which clamps to 1 and shows the whole sentence.
            var displayCharCount = (int) (Mathf.Clamp01((Time.time - timeBeganDisplay) / timeUntilDisplay) * currentSentence.Length);
            if (displayCharCount != lastUpdateCharCount)
            {
                uiText.text = currentSentence.Substring(0, displayCharCount);
                lastUpdateCharCount = displayCharCount;
            }
        }else {

            menuWindowManager.textWindowRef.SetActive(false);
        }
    }

    public int talkNpcIdRef
    {
        get => talkingNpcId;
        set => talkingNpcId = value; 
    }
    public string[] textStorageRef{
        get => textStorage;
        set => textStorage = value;
    }
    public bool ViewStartRef{
        get => textViewStart;
        set => textViewStart = value;
    }
    public int currentSentenceNumRef{
        get => currentSentenceNum;
        set => currentSentenceNum = value;
    }
    public bool eventSceneCheckRef{
        set => eventSceneCheck = value;
    }
    public float delayTimeRef{
        set => delayTime = value;
    }
    
    public float intervalForCharDisplayRef{
        set => intervalForCharDisplay = value;
    }

    public void SetNextSentence(){
        // textLoadCheck stays 1 while an entry loads, including during the delay coroutine, so
        // calls arriving meanwhile are ignored; every branch sets it back to 0 when done.
        if(textLoadCheck == 0){
            textLoadCheck = 1;
            //文字が空でないかチェック
            if (textStorage[currentSentenceNum] == string.Empty){
                currentSentenceNum++;
                textLoadCheck = 0;
                // An empty last entry ends the conversation.
                if (currentSentenceNum < textStorage.Length) { SetNextSentence(); } else { TextUpdateFinish(); }
            }else if (textStorage[currentSentenceNum].Substring(0,1) == "!")
            {
                currentSentence = string.Empty;
                eventSeparation.EventSeparate(textStorage[currentSentenceNum], talkingNpcId);
                // An event on the last entry ends the conversation without waiting.
                if (currentSentenceNum == textStorage.Length-1)
                {
                    TextUpdateFinish();
                    textLoadCheck = 0;
                }else
                {
                    // The window is shown again and the following entry loads after delayTime
                    // seconds; delayTime is then cleared, so it applies to this one event only.
                    StartCoroutine(DelayMethod(delayTime, () =>
                    {
                        menuWindowManager.textWindowRef.SetActive(true);
                        delayTime = 0;
                        currentSentenceNum++;
                        textLoadCheck = 0;
                        SetNextSentence();
                    }));
                }

            }else{
                // uniqueTextCheck suppresses the per-sentence sound for a single sentence and then
                // clears itself.
                if (uniqueTextCheck)
                {
                    uniqueTextCheck = false;
                }else{
                    soundEffectManagement.SoundEffectPlay(5);
                }
                currentSentence = textStorage[currentSentenceNum];
                // Duration scales with length. After loading, currentSentenceNum already points
                // past this sentence, which NextTextOrFinish relies on when comparing it to the
                // array length.
                timeUntilDisplay = currentSentence.Length * intervalForCharDisplay;
                timeBeganDisplay = Time.time;
                currentSentenceNum++;
                lastUpdateCharCount = 0;
                textLoadCheck = 0;
            }
        }
    }

    public void ViewStartSetUp(){
        // A navigation running toward the NPC being talked to is stopped when the talk starts.
        if (naviAssistManagement.NaviNpcIdRef == talkingNpcId && naviAssistManagement.naviCheckRef)
        {
            naviAssistManagement.NavigationStop();
        }
        menuWindowManager.DescriptionClose();
        cameraMoveScript.DeadZoneSet_Talk();
        currentSentenceNum = 0;
        // SetNextSentence runs before textViewStart is set, so the first sentence's timing is in
        // place when Update starts revealing it.
        SetNextSentence();
        textViewStart = true;
    }
    

    //text終了時
    public void TextUpdateFinish(){
        soundEffectManagement.SoundEffectPlay(3);
        if (eventSceneCheck)
        {
            aroundNpcDetection.enable_BallChange();
            eventSceneCheck = false;
        }
        currentSentence = " ";
        uiText.text = currentSentence;
        // Only IDs whose decimal text is four characters long, such as 1234, get their NPC sprite
        // reset.
        if (talkingNpcId.ToString().Length == 4)
        {
            npcSummaryStates.NpcStatesPartRef(talkingNpcId).npcSpriteReset();
        }
        talkingNpcId = -1;
        aroundNpcDetection.talkNpcIdRef = -1;
        cameraMoveScript.DeadZoneSet_Normal();
        TextIntervalReset();
        FontSizeReset();
        eventActions.targetMoveStop();
        eventActions.ShakeBack(0);
        textViewStart = false;
        skipText.SetActive(false);
        skipEnable = false;
        itemIndicate = false;
        realizeCheck = false;
        // When lastActionRef was set to true, the input system state is left as it is rather than
        // returned to 0.
        if (!lastAction)
        {
            inputManager.systemStateRef = 0;
        }
    }
    public void NextTextOrFinish(){
        if (IsDisplayComplete())
        {
            if (currentSentenceNum < textStorage.Length)
            {
                SetNextSentence();
            }else{ 
                TextUpdateFinish();
            }
        }else{
            // Input during a reveal does not advance. Zeroing the duration makes the next Update
            // show the full sentence and makes IsDisplayComplete true, so the next press moves on.
            timeUntilDisplay = 0;
        }
    }
    //タイムスケールリセット
    public void TextIntervalReset(){
        intervalForCharDisplay = initialTextInterval;
    }
    //フォントサイズ変更
    public void FontSizeChange(int sizeParameter){
        uiText.fontSize = sizeParameter;
    }
    public void FontSizeReset(){
        uiText.fontSize = initialFontSize;
    }
    /// <summary>
    /// Waits waitTime seconds of scaled game time, then runs the callback once.
    /// </summary>
    private IEnumerator DelayMethod(float waitTime, System.Action action) {
        yield return new WaitForSeconds(waitTime);
        action();
    }
    //uiTextのキャラの大きさ,表示時間の初期値を記録
    public void TextViewInitialSet(){
        initialFontSize = uiText.fontSize;
        initialTextInterval = intervalForCharDisplay;
    }
    public bool lastActionRef{
        set => lastAction = value; 
    }
    public bool skipEnableRef{
        get => skipEnable;
    }
    public void TextSkipEnable(){
        skipEnable = true;
        skipText.SetActive(true);

    }
}
