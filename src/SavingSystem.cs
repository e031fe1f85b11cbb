/*
 * Runs the game-wide save, load and reset by calling each subsystem's save, load or reset routine
 * in turn. Awake collects the components and runs DateReset, so every subsystem is set up before
 * Start decides what to load. The PlayerPrefs value "saveCheck" selects the path: 1 loads
 * everything, and 2 reloads only NPC, history and flag data and then starts a conversation. A
 * missing key starts the first conversation of a fresh game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SavingSystem : MonoBehaviour
{
    private GameObject player;
    private PlayerMoveScript playerMoveScript;
    private NpcSummaryStates npcSummaryStates;
    private ItemStocker itemStocker;
    private DimensionManagement dimensionManagement;
    private InputManager inputManager;
    private ItemDateLoad itemDateLoad;
    private TimeManagement timeManagement;
    private MenuWindowManager menuWindowManager;
    private FlgManagement flgManagement;
    private NaviAssistManagement naviAssistManagement;
    private TextViewManagement textViewManagement;
    private HistoryManagement historyManagement;
    private FadeFilter fadeFilter;
    /// <summary>
    /// Set to 1 for the span of DateSaving. Because saving runs synchronously, only code called
    /// from inside the save routines can read 1 through saveStayRef.
    /// </summary>
    private int saveStay;
    private AroundNpcDetection aroundNpcDetection;
    private SoundEffectManagement soundEffectManagement;
    private RealizeManagement realizeManagement;
    private DescriptSummary descriptSummary;

    /// <summary>
    /// Mirrors the PlayerPrefs value "saveCheck": 1 after a full save and 2 after DataReStart.
    /// SaveCheck and RestartCheck read this field, not PlayerPrefs.
    /// </summary>
    private int saveCheck;
    void Awake()
    {
        player = GameObject.Find("Player");
        playerMoveScript = player.GetComponent<PlayerMoveScript>();
        npcSummaryStates = GetComponent<NpcSummaryStates>();
        dimensionManagement = GetComponent<DimensionManagement>();
        inputManager = GetComponent<InputManager>();
        itemDateLoad = GetComponent<ItemDateLoad>();
        timeManagement = GetComponent<TimeManagement>();
        menuWindowManager = GetComponent<MenuWindowManager>();
        flgManagement = GetComponent<FlgManagement>();
        naviAssistManagement = GetComponent<NaviAssistManagement>();
        textViewManagement = GetComponent<TextViewManagement>();
        historyManagement = GetComponent<HistoryManagement>();
        fadeFilter = GetComponent<FadeFilter>();
        aroundNpcDetection = GetComponent<AroundNpcDetection>();
        soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();
        realizeManagement = GetComponent<RealizeManagement>();
        descriptSummary = GetComponent<DescriptSummary>();
        saveStay = 0;
        // Runs in Awake, so the reset state is in place before Start loads any saved data over it.
        DateReset();
    }
    // Start is called before the first frame update
    void Start()
    {
        fadeFilter.FadeSetUp(1, -1, 0, 1);
        if (PlayerPrefs.HasKey("saveCheck"))
        {
            saveCheck = PlayerPrefs.GetInt("saveCheck");
            if (SaveCheck())
            {
                DateLoading();
            }
            else if(RestartCheck())
            {
                DataLoading_Re();
                inputManager.talkProcess();
            }
        }
        else 
        {
            // With no save record at all, the talk target and pattern are set directly before the
            // conversation starts.
            aroundNpcDetection.talkNpcIdRef = 1001;
            aroundNpcDetection.targetPatternRef = 1;
            inputManager.talkProcess();
        }
        if (SaveCheck())
        {
            Debug.Log("セーブされてるよん。");
        }
        else
        {
            Debug.Log("お気の毒ですが冒険の書は消えてしまいました。");
        }
        if(RestartCheck())
        {
            Debug.Log("もう一回");
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void DateSaving()
    {
        saveStay = 1;
        soundEffectManagement.SoundEffectPlay(5);
        menuWindowManager.descriptionIn("キロクをためています…", 0f);
        // The flag is written before the subsystem saves, and the PlayerPrefs.Save call below
        // flushes all written keys together.
        PlayerPrefs.SetInt("saveCheck",1);
        saveCheck = 1;
        playerMoveScript.PositionSave();
        npcSummaryStates.NpcDateSaving();
        dimensionManagement.DimensionSave();
        itemDateLoad.ItemDateAllSave();
        timeManagement.WorldTimeSave();
        flgManagement.FlgSave();
        naviAssistManagement.NaviSave();
        historyManagement.HistorySave();
        realizeManagement.RealizeSave();
        descriptSummary.descriptDateSave();
        PlayerPrefs.Save();
        saveStay = 0;
        soundEffectManagement.SoundEffectPlay(10);
        menuWindowManager.descriptionOveride("キロクしました。", 1.5f);
    }
    /// <summary>
    /// Loads the same subsystems that DateSaving saves, and also reloads the menu textures after
    /// the item and dimension data.
    /// </summary>
    public void DateLoading()
    {
        playerMoveScript.PositionLoad();
        npcSummaryStates.NpcDateLoad();
        itemDateLoad.ItemDateAllLoad();
        dimensionManagement.DimensionLoad();
        timeManagement.worldTimeLoad();
        menuWindowManager.MenuTextureReLoad();
        flgManagement.FlgLoad();
        naviAssistManagement.NaviLoad();
        historyManagement.HistoryLoad();
        realizeManagement.RealizeLoad();
        descriptSummary.descriptDateLoad();
    }
    /// <summary>
    /// Restores only the data that DataReStart keeps, so position, items, dimension and time stay
    /// at their reset values.
    /// </summary>
    public void DataLoading_Re()
    {
        npcSummaryStates.NpcDateLoad();
        historyManagement.HistoryLoad();
        flgManagement.FlgLoad();
    }
    public void DateReset()
    {
        npcSummaryStates.AllNpcReset();
        dimensionManagement.nowDimensionRef = 0;
        menuWindowManager.windowSetup();
        timeManagement.timeDataReset();
        naviAssistManagement.NaviSetUp();
        textViewManagement.TextViewInitialSet();
        flgManagement.flgReset();
        itemDateLoad.ItemCsvLoad();
        itemDateLoad.ItemDateSetUp();
        fadeFilter.FadeFirstSetup();
        realizeManagement.RealizeReset();
        descriptSummary.summaryReset();
    }
    public void DataReStart()
    {
        // DeleteAll wipes every key, including the other subsystems' saves. Only the history, NPC
        // data and flags written afterwards survive a restart, and saveCheck 2 sends the next
        // Start to DataLoading_Re.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("saveCheck", 2);
        saveCheck = 2;
        historyManagement.HistorySave();
        npcSummaryStates.NpcDateSaving_Irregular();
        flgManagement.FlgSave();
        PlayerPrefs.Save();
    }
    public bool RestartCheck()
    {
        return saveCheck == 2;
    }
    public bool SaveCheck()
    {
        return saveCheck == 1;
    }
    public int saveStayRef { get { return saveStay; } }
}
