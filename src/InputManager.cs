/*
 * Routes keyboard presses each frame to talk, text, menu and dimension actions according to
 * systemState: 0 free play, 1 text shown, 2 menu open. Every key action is skipped while
 * savingSystem.saveStayRef is nonzero. The same frame also decides whether the player may move.
 * Keys are checked in the order Z, X, arrows, Space, so a state change made by an earlier key is
 * seen by the later checks in that frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour
{
    /************************************
     * インプットスクリプト
     * 
     * systemState
     * 0 = ゲーム進行
     * 1 = イベント進行(テキスト表示中)
     * 2 = メニュー操作中
     * ************************************/

    private GameObject player;//プレイヤーの移動スクリプトを取得する用

    private DimensionManagement dimensionManagement;
    private TextViewManagement textViewManagement;
    private AroundNpcDetection aroundNpcDetection;
    private NpcTalkScript npcTalkScript;
    private PlayerMoveScript playerMoveScript;
    private MenuWindowManager menuWindowManager;
    private FlgManagement flgManagement;
    private SoundEffectManagement soundEffectManagement;
    private SavingSystem savingSystem;

    /// <summary>
    /// Other scripts can read and change it through systemStateRef.
    /// </summary>
    [SerializeField]
    private int systemState;
    [SerializeField]
    private int useItemNum;

    void Awake()
    {
        aroundNpcDetection = GetComponent<AroundNpcDetection>();
    }

    void Start()
    {
        // The object has to be named exactly "Player", or the GetComponent call after the lookup
        // fails.
        player = GameObject.Find("Player");
        dimensionManagement = GetComponent<DimensionManagement>();
        textViewManagement = GetComponent<TextViewManagement>();
        npcTalkScript = GetComponent<NpcTalkScript>();
        playerMoveScript = player.GetComponent<PlayerMoveScript>();
        menuWindowManager = GetComponent<MenuWindowManager>();
        flgManagement = GetComponent<FlgManagement>();
        savingSystem = GetComponent<SavingSystem>();

        soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();
    }

    void Update()
    {
        //Zキー
        if (Input.GetKeyDown(KeyCode.Z))
        {
            if(savingSystem.saveStayRef == 0)
            {
                switch (systemState)
                {
                    case 0://Zボタン:テキスト描写の開始
                        // systemState is read again after the NPC check, and the talk only starts
                        // if it is now 1.
                        aroundNpcDetection.AroundNpcDisCheck();

                        if (systemState == 1)//テキストを入手できる状況＆ストーリにて見れるテキストだった
                        {
                            npcTalkScript.UseSentenceSet(aroundNpcDetection.talkNpcIdRef, aroundNpcDetection.talkNpcFlgRef);
                            textViewManagement.ViewStartSetUp();
                        }//上記の２つの状況ではなかった
                        break;
                    case 1://Zボタン:文字表示中を次に進む
                        textViewManagement.NextTextOrFinish();
                        break;
                    case 2://Zボタン:メニュー画面中での決定
                        menuWindowManager.MenuAction();
                        break;
                }
            }
        }
        //Xキー
        if (Input.GetKeyDown(KeyCode.X))
        {
            if (savingSystem.saveStayRef == 0)
            {
                switch (systemState)
                {
                    case 0://Xボタン:メニュー開く
                        // The sound plays whether the menu opens or not.
                        soundEffectManagement.SoundEffectPlay(2);
                        // The menu opens only once FlgRef_Tutorial is above 1; otherwise
                        // descriptionIn shows a short message and the state stays 0.
                        if (flgManagement.FlgRef_Tutorial > 1)
                        {
                            menuWindowManager.MenuWindowOpen();
                            systemState = 2;
                        }
                        else
                        {
                            menuWindowManager.descriptionIn("あ、もう少ししたら開けるんで少々お待ちを…。", 1.5f);
                        }
                        break;
                    case 1://Xボタン:文字表示中を即時に表示
                        // When skipEnableRef is false, X does nothing while text is shown.
                        if (textViewManagement.skipEnableRef == true)//途中で入手できる説明を飛ばさないように条件をつける
                        {
                            textViewManagement.TextUpdateFinish();
                        }
                        break;
                    case 2://Xボタン:メニュー画面を閉じる
                        soundEffectManagement.SoundEffectPlay(3);
                        // The close call returns the state to use next, so the menu decides what
                        // follows it.
                        systemState = menuWindowManager.MenuWindowClose();
                        break;
                }
            }
        }

        //↑ボタン
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (savingSystem.saveStayRef == 0)
            {
                switch (systemState)
                {
                    case 2://上ボタン:メニュー画面中でのカーソル移動

                        menuWindowManager.MenuCursorUp();
                        break;
                }
            }
        }
        //↓ボタン
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (savingSystem.saveStayRef == 0)
            {
                switch (systemState)
                {
                    case 2://下ボタン:メニュー画面中でのカーソル移動
                        menuWindowManager.MenuCursorDown();
                        break;
                }
            }
        }
        //→ボタン
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (savingSystem.saveStayRef == 0)
            {
                switch (systemState)
                {
                    case 2://右ボタン:メニュー画面中での切り替え
                        menuWindowManager.MenuChangeRight();
                        break;
                }
            }
        }
        //←ボタン
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (savingSystem.saveStayRef == 0)
            {
                switch (systemState)
                {
                    case 2://左ボタン:メニュー画面中での切り替え
                        menuWindowManager.MenuChangeLeft();
                        break;
                }
            }
        }

        // Movement is recomputed every frame. It is allowed only in state 0 with no text view and
        // no save wait, and the player is stopped in every other case.
        if (systemState == 0 && textViewManagement.ViewStartRef == false && savingSystem.saveStayRef == 0)
        {
            playerMoveScript.StopCheckRef = false;//通常移動
        }
        else
        {
            playerMoveScript.StopCheckRef = true;//移動停止
        }

        //スペースキー
        if (Input.GetKeyDown(KeyCode.Space) && textViewManagement.ViewStartRef == false && flgManagement.FlgRef_Tutorial > 1 && savingSystem.saveStayRef == 0)
        {
            // Space works in any state, the open menu included, once FlgRef_Tutorial is above 1
            // and neither a text view nor a save wait is active. Command names are reloaded every
            // time, and menu items only while the menu is open.
            dimensionManagement.DimensionChange();
            menuWindowManager.CommandNameReLoad();//コマンドの再ロード

            switch (systemState)
            {
                case 2://メニュー画面中ならアイテムの再ロード
                    menuWindowManager.MenuItemReLoad();
                    break;
            }
        }
    }

    /// <summary>
    /// Same steps as Z in state 0, so other scripts can start a talk without a key press.
    /// </summary>
    public void talkProcess()
    {
        aroundNpcDetection.AroundNpcDisCheck();

        if (systemState == 1)//テキストを入手できる状況＆ストーリにて見れるテキストだった
        {
            npcTalkScript.UseSentenceSet(aroundNpcDetection.talkNpcIdRef, aroundNpcDetection.talkNpcFlgRef);
            textViewManagement.ViewStartSetUp();
        }//上記の２つの状況ではなかった
    }

    //参照getters/setters
    public int systemStateRef {
        get { return systemState; }
        set { systemState = value; }
    }
}
