/*
 * Drives the in-game menu as a stack of windows chosen by menuMode (-1 closed, 0 main commands, 1
 * item list, 2 item actions, 3 NPC navigation list, 4 two-choice window, 5 history list), with
 * selectMode as the highlighted row in the current window. The public entry points
 * MenuCursorUp/Down, MenuChangeLeft/Right, MenuAction and MenuWindowClose change these two values
 * and then call Select. Select highlights the row, dims the other windows, and refreshes the
 * labels and the description box. Item and history lists are paged, at 5 items or 10 history
 * values per page, and cursorMoveRange holds each mode's row count so the cursor wraps within it.
 * Actions that produce text hand control to the text view by setting inputManager.systemStateRef
 * and calling ViewStartSetUp. windowSetup must run before Start and before any menu call, since it
 * fills the window lists and assigns references that only it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuWindowManager : MonoBehaviour
{
    /// <summary>
    /// Highlighted row in the window of the current menuMode, counted from 0 within the visible
    /// page; it indexes flashManager[menuMode] and is kept below cursorMoveRange[menuMode].
    /// </summary>
    [SerializeField] private int selectMode;

    /// <summary>
    /// Current menu window: -1 when closed, otherwise an index into menuWindows, flashManager,
    /// cursorMoveRange and the first part of windowImages.
    /// </summary>
    private int menuMode;
    /// <summary>
    /// Zero-based page of the item list; each page shows 5 items, so absolute item index = row +
    /// itemPageNum * 5.
    /// </summary>
    private int itemPageNum;
    /// <summary>
    /// Zero-based page of the history list; each page covers 10 values of historyItemDataRef, which
    /// make 5 rows.
    /// </summary>
    private int historyPageNum;
    /// <summary>
    /// Row to restore when returning to the main window. It is set by MenuAction for main-window
    /// choices only.
    /// </summary>
    private int menuCommandLog;
    /// <summary>
    /// Absolute index into itemStockRef of the item picked in the item list; modes 2 and 3 act on
    /// this item, and closing mode 2 turns it back into a row on the current page.
    /// </summary>
    private int itemLog;
    /// <summary>
    /// Row picked in the item action window when the navigation list opened, restored as the cursor
    /// when mode 3 closes.
    /// </summary>
    private int itemActionlog;
    private int historyLog;

    /// <summary>
    /// Row count per menuMode, used for cursor wrapping; entries 1, 3 and 5 are rewritten whenever
    /// the item, navigation or history list is rebuilt.
    /// </summary>
    [SerializeField] private int[] cursorMoveRange;
    [SerializeField] private Text[] commandTexts;
    [SerializeField] private Text[] itemNameText = new Text[5];
    [SerializeField] private Text[] historyNames;
    [SerializeField] private Text[] npcNameText = new Text[5];


    [SerializeField] GameObject[] menuWindows;
    [SerializeField] Text itemText;
    [SerializeField] Text itemPageWindow;
    [SerializeField] Text krackText;
    [SerializeField] Text breakText;
    [SerializeField] Text historyCommandText;
    [SerializeField] Text descriptionText;
    [SerializeField] Text historyDescription;
    [SerializeField] Text historyPageWindow;

    [SerializeField] GameObject descriptionWindow;
    [SerializeField] GameObject historyDesctriptionWindow;
    /// <summary>
    /// Window sprites indexed by DimensionManagement.nowDimensionRef.
    /// </summary>
    [SerializeField] Sprite[] uiTexture;

    /// <summary>
    /// Background images of each menu window in menuWindows order, followed by the item text, text,
    /// description and history description windows; Select indexes the first menuWindows.Length
    /// entries by window number, so that order must hold.
    /// </summary>
    List<UnityEngine.UI.Image> windowImages = new List<Image>();

    /// <summary>
    /// Indices into the picked item's ConnectNpcIdRef whose NPCs were absent while the navigation
    /// list was built; their count shifts later NPCs up to fill the gaps.
    /// </summary>
    List<int> naviBackNums = new List<int>();
    /// <summary>
    /// For each navigation row, the index into ConnectNpcIdRef of the NPC shown there; row r acts
    /// on ConnectNpcIdRef[existNaviObjNums[r]].
    /// </summary>
    List<int> existNaviObjNums = new List<int>();
    /// <summary>
    /// Meaning of the two-choice window in mode 4: 0 when opened from the main command list, 1 when
    /// opened by selectWindowOpen with answer texts.
    /// </summary>
    private int selectType = 0;

    /// <summary>
    /// Per menu window, the UiFlashing components under its first child in row order;
    /// flashingModeRef 1 marks the highlighted row, 0 the others, and 3 a row that was chosen.
    /// </summary>
    List<UiFlashing[]> flashManager = new List<UiFlashing[]>();
    /// <summary>
    /// True while a text set by descriptionIn or descriptionOveride is shown, so descriptionIn does
    /// not replace it.
    /// </summary>
    private bool descriptionExist = false;
    /// <summary>
    /// Sentence groups for the two answers of selectWindowOpen, each still joined with ':' until
    /// selectTrue or selectFalse splits it.
    /// </summary>
    private string trueTextData;
    private string falseTextData;
    [SerializeField] Text trueSelectText;
    [SerializeField] Text falseSelectText;
    [SerializeField] Image introduceImageWindow;
    [SerializeField] Sprite[] introdceImages;
    GameObject itemTextWindow;
    GameObject textWindow;

    GameObject mainCamera;

    ItemStocker itemStocker;
    AroundNpcDetection aroundNpcDetection;
    InputManager inputManager;
    ItemActionManager itemActionManager;
    TextViewManagement textViewManagement;
    EventActions eventActions;
    NpcSummaryStates npcSummaryStates;
    CameraMoveScript cameraMoveScript;
    NaviAssistManagement naviAssistManagement;
    RealizeManagement realizeManagement;
    ColorManagement colorManagement;
    DimensionManagement dimensionManagement;
    FlgManagement flgManagement;
    HistoryManagement historyManagement;
    ItemDateLoad itemDateLoad;
    FadeFilter fadeFilter;
    SoundEffectManagement soundEffectManagement;
    // Start is called before the first frame update
    void Start()
    {
        // Start with the menu closed; the public entry points check menuMode against -1.
        menuMode = -1;
        mainCamera = GameObject.Find("CinemaCamera");
        itemStocker = GetComponent<ItemStocker>();
        aroundNpcDetection = GetComponent<AroundNpcDetection>();
        inputManager = GetComponent<InputManager>();
        itemActionManager = GetComponent<ItemActionManager>();
        textViewManagement = GetComponent<TextViewManagement>();
        eventActions = GetComponent<EventActions>();
        npcSummaryStates = GetComponent<NpcSummaryStates>();
        cameraMoveScript = mainCamera.GetComponent<CameraMoveScript>();
        naviAssistManagement = GetComponent<NaviAssistManagement>();
        realizeManagement = GetComponent<RealizeManagement>();
        colorManagement = GetComponent<ColorManagement>();
        flgManagement = GetComponent<FlgManagement>();
        historyManagement = GetComponent<HistoryManagement>();
        itemDateLoad = GetComponent<ItemDateLoad>();
        fadeFilter = GetComponent<FadeFilter>();
        soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();


        // itemTextWindow is assigned only in windowSetup, so windowSetup must already have run
        // when Start reaches this line.
        itemTextWindow.SetActive(false);
        descriptionWindow.SetActive(false);
        historyDesctriptionWindow.SetActive(false);
    }

    /// <summary>
    /// Collects each menu window's row highlighters and background image, then hides the window.
    /// The four extra images are appended after the loop, so the first menuWindows.Length entries
    /// of windowImages line up with menuWindows indices. It also fetches dimensionManagement, which
    /// CommandNameReLoad and MenuTextureReLoad read. Each call appends to the lists again.
    /// </summary>
    public void windowSetup()
    {
        textWindow = GameObject.Find("TextWindow");
        itemTextWindow = GameObject.Find("ItemTextWindow");
        dimensionManagement = GetComponent<DimensionManagement>();
        for (int i = 0; i < menuWindows.Length; i++)
        {
            // Only descendants of the first child count as rows, so row j of a window is element j
            // of this array.
            flashManager.Add(menuWindows[i].transform.GetChild(0).GetComponentsInChildren<UiFlashing>());
            windowImages.Add(menuWindows[i].GetComponent<UnityEngine.UI.Image>());
            menuWindows[i].SetActive(false);
        }

        windowImages.Add(itemTextWindow.GetComponent<UnityEngine.UI.Image>());
        windowImages.Add(textWindow.GetComponent<UnityEngine.UI.Image>());
        windowImages.Add(descriptionWindow.GetComponent<UnityEngine.UI.Image>());
        windowImages.Add(historyDesctriptionWindow.GetComponent<UnityEngine.UI.Image>());


    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Opens the main command window at row 0, but only from the closed state; calls while any
    /// window is open do nothing.
    /// </summary>
    public void MenuWindowOpen()
    {
        if (menuMode == -1)
        {
            CommandNameReLoad();
            selectMode = 0;
            menuMode = 0;
            // Select runs with menuMode already 0, so it highlights row 0 of window 0 before that
            // window is shown.
            Select();
            menuWindows[0].SetActive(true);
        }
    }

    /// <summary>
    /// Steps back one level from the current mode and restores the cursor row saved when that level
    /// was entered. It returns 0 once the menu is fully closed and 2 while a window is still open.
    /// Modes 4 and 5 both go straight back to the main window at the saved command row. Called
    /// while closed, it only resets selectMode and returns 0.
    /// </summary>
    public int MenuWindowClose()
    {

        selectMode = 0;
        if (windowOpenCheck())
        {
            switch (menuMode)
            {
                // Leaving the main window closes the menu completely; descriptionExist is cleared
                // so a later descriptionIn is accepted.
                case 0:

                    descriptionWindow.SetActive(false);
                    menuWindows[menuMode].SetActive(false);
                    descriptionExist = false;
                    menuMode--;
                    break;
                case 1:
                    menuWindows[0].SetActive(true);
                    selectMode = menuCommandLog;
                    menuWindows[menuMode].SetActive(false);
                    itemTextWindow.SetActive(false);
                    menuMode--;
                    break;
                case 2:
                    // Turns the absolute item index back into a row on the current page; for
                    // example, itemLog 8 on page 1 gives row 3.
                    selectMode = itemLog - itemPageNum * 5;
                    menuWindows[menuMode].SetActive(false);

                    menuMode--;
                    break;
                case 3:

                    // Every menu window whose name is not in this list is shown again and the
                    // named ones are hidden; menuWindows[menuMode] is then hidden explicitly.
                    foreach (GameObject obj in menuWindows)
                    {

                        if (obj.name == "NavigationWindow" || obj.name == "MenuWindow" || obj.name == "SaveWindow" || obj.name == "SelectCheckWindow" || obj.name == "OtherWindow" || obj.name == "HistroryWindow")
                        {
                            obj.SetActive(false);
                        }
                        else
                        {
                            obj.SetActive(true);
                        }

                    }
                    // Stops the camera that CameraNpcMove was steering toward NPCs.
                    cameraMoveScript.CameraForceStop();
                    selectMode = itemActionlog;
                    itemTextWindow.SetActive(true);
                    menuWindows[menuMode].SetActive(false);
                    menuMode--;
                    break;
                case 4:
                    menuWindows[menuMode].SetActive(false);
                    selectMode = menuCommandLog;
                    menuMode = 0;
                    break;
                case 5:
                    menuWindows[5].SetActive(false);
                    menuWindows[0].SetActive(true);
                    historyDesctriptionWindow.SetActive(false);
                    descriptionWindow.SetActive(true);
                    selectMode = menuCommandLog;
                    menuMode = 0;
                    break;
            }
        }

        // Select is skipped once the menu is closed; otherwise it redraws the window that is now
        // current.
        if (menuMode == -1)
        {
            return 0;
        }
        else
        {
            Select();
            return 2;
        }
    }
    /// <summary>
    /// Carries out the highlighted row of the current mode. In the main window it opens a
    /// sub-window (items, history or the choice window), toggles navigation to NPC 1001, or closes
    /// the menu and starts the realize text. In the item windows it opens the action list, uses,
    /// breaks or kracks the item, or lists its connected NPCs. In modes 3 and 4 it toggles
    /// navigation or resolves the choice window. Actions that start text close every window, set
    /// systemStateRef to 1 and call ViewStartSetUp.
    /// </summary>
    public void MenuAction()
    {

        // The main row is saved before anything changes, so closing any sub-window can return to
        // it.
        if (menuMode == 0) { menuCommandLog = selectMode; }
        switch (menuMode)
        {
            case 0:
                switch (selectMode)
                {
                    case 0:
                        // Items open only when the tutorial flag is past 3 and at least one item
                        // is held.
                        if (flgManagement.FlgRef_Tutorial > 3)
                        {
                            if (itemStocker.itemHaveCheck())
                            {
                                soundEffectManagement.SoundEffectPlay(5);
                                menuWindows[0].SetActive(false);
                                menuMode = 1;
                                MenuItemReLoad();
                                menuWindows[1].SetActive(true);
                                itemTextWindow.SetActive(true);
                                SelectLog();
                                selectMode = 0;

                            }
                            else
                            {
                                soundEffectManagement.SoundEffectPlay(6);
                            }
                        }
                        else
                        {
                            soundEffectManagement.SoundEffectPlay(6);
                        }
                        break;
                    case 1:
                        if (flgManagement.FlgRef_Tutorial > 2)
                        {
                            soundEffectManagement.SoundEffectPlay(5);
                            realizeManagement.Realize();
                            // MenuWindowClose from mode 0 hides the main window and sets menuMode
                            // to -1 before the text view starts.
                            MenuWindowClose();
                            inputManager.systemStateRef = 1;
                            textViewManagement.ViewStartSetUp();
                        }
                        else
                        {
                            soundEffectManagement.SoundEffectPlay(6);
                        }
                        break;
                    case 2:
                        // History opens only when some history is recorded; it starts on page 0,
                        // and its list is built before the window is shown.
                        if (historyManagement.HistroryExistCheck())
                        {

                            // Runs while menuMode is still 0 and selectMode is 2, so the chosen
                            // main row is marked before both values change.
                            SelectLog();
                            selectMode = 0;
                            soundEffectManagement.SoundEffectPlay(5);
                            descriptionWindow.SetActive(false);
                            historyPageNum = 0;
                            menuMode = 5;
                            historyReLoad();
                            historyDesctriptionWindow.SetActive(true);
                            menuWindows[5].SetActive(true);
                        }
                        else
                        {
                            soundEffectManagement.SoundEffectPlay(6);
                        }
                        break;
                    case 3:
                        soundEffectManagement.SoundEffectPlay(5);
                        if (flgManagement.FlgRef_Tutorial > 3)
                        {
                            // A second choice while NPC 1001 is the navigation target stops
                            // navigation instead of starting it.
                            if (naviAssistManagement.NaviNpcIdRef == 1001)
                            {
                                naviAssistManagement.NavigationStop();
                            }
                            else
                            {
                                naviAssistManagement.NavigationStart(1001);
                            }
                        }
                        else
                        {
                            soundEffectManagement.SoundEffectPlay(6);
                        }
                        break;
                    case 4:
                        soundEffectManagement.SoundEffectPlay(5);
                        // With selectType 0, rows 0 and 1 of the choice window lead to the fade
                        // and to MenuWindowClose in case 4 below.
                        trueSelectText.text = "次元を閉じる。";
                        falseSelectText.text = "まだ物語を続ける。";
                        SelectLog();
                        menuMode = 4;
                        selectMode = 0;
                        selectType = 0;
                        menuWindows[4].SetActive(true);
                        break;
                }
                // The item and navigation labels depend on state changed above, so they are
                // rebuilt here.
                CommandNameReLoad();
                break;
            case 1:
                soundEffectManagement.SoundEffectPlay(5);
                // Absolute item index from the page row; for example, row 3 on page 1 gives 3 + 1
                // * 5 = 8.
                itemLog = selectMode + itemPageNum * 5;
                SelectLog();
                menuMode = 2;
                // The break and krack labels depend on a story flag and on the item id. Ids whose
                // decimal text is 4 characters long, such as 1234, can be neither broken nor
                // kracked, matching the checks in mode 2 below.
                if (flgManagement.FlgRef_Break == 1)
                {
                    if (itemStocker.itemStockRef[itemLog].ItemIdRef.ToString().Length == 4)
                    {
                        breakText.text = "不可";
                    }
                    else
                    {
                        breakText.text = "壊す";
                    }

                }
                else
                {
                    breakText.text = "???";
                }
                if (flgManagement.FlgRef_Krack == 1)
                {
                    if (itemStocker.itemStockRef[itemLog].ItemIdRef.ToString().Length == 4)
                    {
                        krackText.text = "不可";
                    }
                    else
                    {
                        // selectMode + itemPageNum * 5 is the same index as itemLog at this point.
                        if (itemStocker.itemStockRef[selectMode + itemPageNum * 5].KrackCheckRef)
                        {
                            krackText.fontSize = 10;
                            krackText.text = "<color=red>迢ゅ▲縺ｦ繧九が\n繧ｫ繧ｷ繧､縺ｪ繧薙〒縺√\nぃ縺ゅけ繝ｩ繝?け</color>";
                        }
                        else
                        {
                            krackText.fontSize = 25;
                            krackText.text = "狂わす";

                        }
                    }
                }
                else
                {
                    krackText.text = "???";
                }
                menuWindows[2].SetActive(true);
                // Mode 2 starts at row 0 before Select redraws it.
                selectMode = 0;
                Select();
                break;
            case 2:
                switch (selectMode)
                {
                    // Uses the item with the NPC that AroundNpcDisCheck leaves in talkNpcIdRef;
                    // the fourth argument is 0 when systemStateRef was already 1 and 1 otherwise.
                    case 0:
                        soundEffectManagement.SoundEffectPlay(5);
                        aroundNpcDetection.AroundNpcDisCheck();
                        if (inputManager.systemStateRef == 1)
                        {
                            itemActionManager.ItemAction(itemStocker.itemStockRef[itemLog].ItemIdRef, itemStocker.ItemNameRef(itemLog), aroundNpcDetection.talkNpcIdRef, 0, aroundNpcDetection.talkNpcFlgRef, itemStocker.itemStockRef[itemLog].KrackCheckRef);
                        }
                        else
                        {
                            itemActionManager.ItemAction(itemStocker.itemStockRef[itemLog].ItemIdRef, itemStocker.ItemNameRef(itemLog), aroundNpcDetection.talkNpcIdRef, 1, aroundNpcDetection.talkNpcFlgRef, itemStocker.itemStockRef[itemLog].KrackCheckRef);
                        }
                        // Every window is hidden and menuMode set to -1 before the text view
                        // starts, so the menu is closed while the result text runs.
                        foreach (GameObject g in menuWindows)
                        {
                            g.SetActive(false);
                        }
                        descriptionWindow.SetActive(false);
                        itemTextWindow.SetActive(false);
                        menuMode = -1;
                        inputManager.systemStateRef = 1;
                        textViewManagement.ViewStartSetUp();
                        break;
                    case 1:
                        if (flgManagement.FlgRef_Break == 1)
                        {
                            // Only items whose id is not 4 characters long can be broken. On
                            // success, the break leaves the switch, so the refusal sound below
                            // plays only when a check fails.
                            if (itemStocker.itemStockRef[itemLog].ItemIdRef.ToString().Length != 4)
                            {
                                textViewManagement.uniqueTextCheck = true;
                                soundEffectManagement.SoundEffectPlay(8);
                                string[] t = new string[] {
                                    itemStocker.ItemNameRef(itemLog) + "を壊した。",
                                    
                                };
                                // The flag change comes from the NPC state looked up by the item
                                // id, so it is read before the item is removed.
                                eventActions.OtherFlgChange(npcSummaryStates.NpcStatesPartRef(itemStocker.itemStockRef[itemLog].ItemIdRef).BreakDateRef);
                                naviAssistManagement.NavigationStop();
                                itemStocker.itemStockRef.RemoveAt(itemLog);
                                // Clamps the page to the last page that still has items. For
                                // example, with 6 items on page 1, removing the sixth leaves 5,
                                // and (5 - 1) / 5 = 0 moves back to page 0. With no items left, (0
                                // - 1) / 5 is 0 under integer division, so the page stays 0.
                                itemPageNum = Math.Min(itemPageNum, (itemStocker.itemStockRef.Count - 1) / 5);
                                textViewManagement.textStorageRef = t;
                                foreach (GameObject g in menuWindows)
                                {
                                    g.SetActive(false);
                                }
                                descriptionWindow.SetActive(false);
                                itemTextWindow.SetActive(false);
                                menuMode = -1;
                                inputManager.systemStateRef = 1;
                                textViewManagement.ViewStartSetUp();
                                break;
                            }

                        }
                        soundEffectManagement.SoundEffectPlay(6);
                        break;
                    case 2:
                        // Krack is refused for an item already kracked, before the krack flag is
                        // set, or for a 4-character id; an accepted krack stays set on the stock
                        // entry.
                        if (!itemStocker.itemStockRef[itemLog].KrackCheckRef)
                        {
                            if (flgManagement.FlgRef_Krack == 1)
                            {
                                if (itemStocker.itemStockRef[itemLog].ItemIdRef.ToString().Length != 4)
                                {
                                    textViewManagement.uniqueTextCheck = true;
                                    soundEffectManagement.SoundEffectPlay(9);
                                    List<string> t = new List<string>();
                                    t.Add(itemStocker.ItemNameRef(itemLog) + "を狂わせた。");
                                    itemStocker.itemStockRef[itemLog].KrackCheckRef = true;
                                    // The flag change applies only when the NPC that gave the item
                                    // is present; otherwise a second line is added to the text
                                    // instead.
                                    if (aroundNpcDetection.NpcExistCheck(itemStocker.itemStockRef[itemLog].GiveNpcIdRef))
                                    {
                                        eventActions.OtherFlgChange(itemStocker.itemStockRef[itemLog].KrackDateRef);
                                    }
                                    else
                                    {
                                        t.Add("しかし、なぜだか弱々しく感じた。");
                                    }
                                    textViewManagement.textStorageRef = t.ToArray();
                                    foreach (GameObject g in menuWindows)
                                    {
                                        g.SetActive(false);
                                    }
                                    descriptionWindow.SetActive(false);
                                    itemTextWindow.SetActive(false);
                                    menuMode = -1;
                                    inputManager.systemStateRef = 1;
                                    textViewManagement.ViewStartSetUp();
                                    break;
                                }
                            }
                        }
                        soundEffectManagement.SoundEffectPlay(6);
                        break;
                    case 3:

                        // A first connected id of 0 means the item has no related NPCs; related NPCs
                        // that are all absent list nothing either.
                        if(itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[0] != 0 && Array.Exists(itemStocker.itemStockRef[itemLog].ConnectNpcIdRef, aroundNpcDetection.NpcExistCheck))
                        {
                            // The list is built first because cursorMoveRange[3] and CameraNpcMove
                            // both read existNaviObjNums.
                            NaviNpcReLoad();
                            // Every menu window except the navigation window is hidden; closing
                            // mode 3 shows the others again.
                            foreach (GameObject g in menuWindows)
                            {
                                if (g.name != "NavigationWindow")
                                {
                                    g.SetActive(false);
                                }
                            }
                            // Rows equal the present NPCs that NaviNpcReLoad listed, at most 5. For
                            // example, 4 connected with 1 absent gives 3.
                            cursorMoveRange[3] = existNaviObjNums.Count;
                            itemTextWindow.SetActive(false);
                            menuWindows[3].SetActive(true);
                            // The action row is saved before selectMode resets, so MenuWindowClose
                            // can restore it.
                            itemActionlog = selectMode;
                            menuMode = 3;
                            selectMode = 0;
                            // The camera moves to the NPC on row 0, the first one listed.
                            CameraNpcMove();
                        }
                        else
                        {
                            soundEffectManagement.SoundEffectPlay(6);
                        }
                        break;
                }
                break;
            case 3:
                soundEffectManagement.SoundEffectPlay(5);
                // Row selectMode maps through existNaviObjNums to a connected NPC id. Choosing the
                // NPC already navigated to stops navigation, and any other NPC starts it; the list
                // is rebuilt either way so the green mark follows.
                if (naviAssistManagement.NaviNpcIdRef == itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[existNaviObjNums[selectMode]])
                {
                    naviAssistManagement.NavigationStop();
                    NaviNpcReLoad();
                }
                else
                {
                    naviAssistManagement.NavigationStart(itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[existNaviObjNums[selectMode]]);
                    NaviNpcReLoad();
                }
                break;
            case 4:
                soundEffectManagement.SoundEffectPlay(5);
                // With selectType 0, row 0 plays effect 11 and starts a fade, and row 1 closes
                // back to the main window; with selectType 1, the rows pick the true or false
                // answer text.
                switch (selectType)
                {
                    case 0:
                        switch (selectMode)
                        {
                            case 0:
                                soundEffectManagement.SoundEffectPlay(11);
                                fadeFilter.FadeSetUp(0,1,-1,0);
                                break;
                            case 1:
                                MenuWindowClose();
                                break;
                        }
                        break;
                    case 1:
                        switch (selectMode)
                        {
                            case 0:
                                selectTrue();
                                break;
                            case 1:
                                selectFalse();
                                break;
                        }
                        break;

                }
                break;
            case 5:
                break;
        }
        // Select is not rerun when the action ends in the main window or leaves the cursor on row
        // 3.
        if (menuMode != 0 && selectMode != 3)
        {
            Select();
        }
    }

    /// <summary>
    /// Moves the highlight up one row, wrapping from row 0 to the last row of the current mode; for
    /// example, with cursorMoveRange 5, up from row 0 gives row 4. In the navigation list the
    /// camera follows the new row. Select runs even while closed, where it does nothing.
    /// </summary>
    public void MenuCursorUp()
    {
        if (windowOpenCheck())
        {
            soundEffectManagement.SoundEffectPlay(4);
            if (selectMode == 0)
            {

                selectMode = cursorMoveRange[menuMode] - 1;
            }
            else
            {

                selectMode--;
            }
            if (menuMode == 3)
            {
                CameraNpcMove();
            }

        }

        Select();
    }

    /// <summary>
    /// Moves the highlight down one row, wrapping from the last row back to 0; for example, with 3
    /// rows, down from row 2 gives row 0.
    /// </summary>
    public void MenuCursorDown()
    {

        if (windowOpenCheck())
        {
            soundEffectManagement.SoundEffectPlay(4);
            if (selectMode == cursorMoveRange[menuMode] - 1)
            {
                selectMode = 0;
            }
            else
            {
                selectMode++;
            }

            if (menuMode == 3)
            {

                CameraNpcMove();
            }
        }

        Select();
    }

    /// <summary>
    /// Turns to the next page of the item list and of the history list, each only when more entries
    /// exist past its current page. For example, 12 items go from page 0 to 1 (12 &gt; 5) and from
    /// 1 to 2 (12 &gt; 10), but no further (12 &gt; 15 is false). History uses 10 values per page.
    /// Both lists are checked on every call, whatever the mode.
    /// </summary>
    public void MenuChangeRight()
    {

        if (itemStocker.itemStockRef.Count > 5 * (itemPageNum + 1))
        {
            soundEffectManagement.SoundEffectPlay(4);
            itemPageNum++;
            MenuItemReLoad();
        }
        if (historyManagement.historyItemDataRef.Count > (historyPageNum + 1) * 10)
        {
            soundEffectManagement.SoundEffectPlay(4);
            historyPageNum++;
            historyReLoad();
        }
        // A last page of history may have fewer rows than the row the cursor was on.
        selectMode = Math.Min(selectMode, cursorMoveRange[menuMode] - 1);
        Select();
    }

    /// <summary>
    /// Turns back one page on each list that is not already on page 0. The row is not clamped here,
    /// because any earlier page is full.
    /// </summary>
    public void MenuChangeLeft()
    {
        if (itemPageNum != 0)
        {
            soundEffectManagement.SoundEffectPlay(4);
            itemPageNum--;
            MenuItemReLoad();
        }
        if (historyPageNum != 0)
        {
            soundEffectManagement.SoundEffectPlay(4);
            historyPageNum--;
            historyReLoad();
        }

        Select();
    }

    /// <summary>
    /// True whenever menuMode is not -1, so any menu window counts as open.
    /// </summary>
    public bool windowOpenCheck()
    {
        return (!(menuMode == -1));
    }

    /// <summary>
    /// Gives every collected window image the sprite for the current dimension, so uiTexture needs
    /// an entry for each dimension index; it relies on windowSetup having filled windowImages and
    /// dimensionManagement.
    /// </summary>
    public void MenuTextureReLoad()
    {
        foreach (UnityEngine.UI.Image m in windowImages)
        {
            m.sprite = uiTexture[dimensionManagement.nowDimensionRef];
        }
    }
    /// <summary>
    /// Rebuilds the five item rows of the current page and the page counter. A row shows the name
    /// of item row + itemPageNum * 5, in red when HistoryManagement already records that item with
    /// its krack state, and is blank past the end of the list. cursorMoveRange[1] becomes the
    /// filled row count; for example, 12 items on page 2 give 12 - 10 = 2 rows and the label 3 / 3,
    /// from (12 - 1) / 5 + 1.
    /// </summary>
    public void MenuItemReLoad()
    {
        if (itemStocker.itemStockRef.Count - itemPageNum * 5 < 5)
        {
            cursorMoveRange[1] = itemStocker.itemStockRef.Count - itemPageNum * 5;
        }
        else
        {
            cursorMoveRange[1] = 5;
        }
        for (int i = 0; i < 5; i++)
        {
            if (i < itemStocker.itemStockRef.Count - itemPageNum * 5)
            {
                if (historyManagement.AlreadyHistory(itemStocker.itemStockRef[i + itemPageNum * 5].ItemIdRef,itemStocker.itemStockRef[i + itemPageNum * 5].KrackCheckRef))
                {
                    itemNameText[i].text = "<color=Red>" + itemStocker.ItemNameRef(i + itemPageNum * 5) + "</color>";
                }
                else
                {
                    itemNameText[i].text = itemStocker.ItemNameRef(i + itemPageNum * 5);
                }
            }
            else
            {
                itemNameText[i].text = string.Empty;
            }
        }

        // The item text follows the picked item in mode 2 and the highlighted row in mode 1.
        if (menuMode == 2)
        {
            itemText.text = itemStocker.ItemSentenceRef(itemLog);
        }
        else if (menuMode == 1)
        {
            // A last page may have fewer rows than the row the cursor was on.
            selectMode = Math.Min(selectMode, cursorMoveRange[1] - 1);
            itemText.text = itemStocker.ItemSentenceRef(selectMode + itemPageNum * 5);
        }
        // With no items the label reads 1 / 1, since (0 - 1) / 5 is 0 under integer division.
        itemPageWindow.text = (itemPageNum + 1).ToString() + " / " + (((itemStocker.itemStockRef.Count - 1) / 5) + 1).ToString();
    }

    /// <summary>
    /// History values come in pairs of answer id and krack flag, so a page of 10 values shows 5
    /// rows. For example, 7 values left on a page give 7 / 2 = 3 rows.
    /// </summary>
    public void historyReLoad()
    {
        // A page with 10 or more values left is full at 5 rows.
        if (historyManagement.historyItemDataRef.Count - historyPageNum * 10 < 10)
        {
            cursorMoveRange[5] = (historyManagement.historyItemDataRef.Count - historyPageNum * 10) / 2;
        }
        else
        {
            cursorMoveRange[5] = 5;
        }
        bool krack = false;
        // i walks the id positions 0, 2, 4, 6 and 8 of the page, and i - i / 2 turns them into
        // rows 0 to 4.
        for (int i = 0; i < 10; i += 2)
        {
            if (i < historyManagement.historyItemDataRef.Count - historyPageNum * 10)
            {
                // The value after each id is its flag. 1 selects the krack variant of the answer.
                if(historyManagement.historyItemDataRef[i + 1 + historyPageNum * 10] == 1)
                {
                    krack = true;
                }
                historyNames[i - i/2].text = itemDateLoad.AnswerNameRef(historyManagement.historyItemDataRef[i + historyPageNum * 10],krack);
                // The flag is reset so the next pair starts without the krack variant.
                krack = false;
            }
            else
            {
                historyNames[i - i / 2].text = string.Empty;
            }
        }

        // For example, 23 values give (23 - 1) / 10 + 1 = 3 pages.
        historyPageWindow.text = (historyPageNum + 1).ToString() + " / " + (((historyManagement.historyItemDataRef.Count - 1) / 10) + 1).ToString();
    }

    /// <summary>
    /// Points the camera at the connected NPC on the highlighted navigation row; existNaviObjNums
    /// must already hold that row, which NaviNpcReLoad ensures before mode 3 is entered.
    /// </summary>
    void CameraNpcMove()
    {
        cameraMoveScript.CameraForceMove(itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[existNaviObjNums[selectMode]], 1);
    }

    /// <summary>
    /// Fills the five NPC rows with the picked item's connected NPCs that are present, skipping
    /// absent ones, and blanks the rows after the list ends. n counts rows handled and m walks
    /// ConnectNpcIdRef; each absent id goes into naviBackNums, so m - naviBackNums.Count is the row
    /// for entry m. For example, ids [a, b, c] with b absent put a on row 0, c on row 1 (2 - 1) and
    /// blank rows 2 to 4, and existNaviObjNums ends as [0, 2].
    /// </summary>
    void NaviNpcReLoad()
    {
        naviBackNums.Clear();
        existNaviObjNums.Clear();
        int n = 0, m = 0;
        // The loop stops after five rows, so present NPCs past the fifth are not listed.
        while (n < 5)
        {
            if (m < itemStocker.itemStockRef[itemLog].ConnectNpcIdRef.Length)
            {
                if (aroundNpcDetection.NpcExistCheck(itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[m]))
                {
                    // The NPC currently being navigated to is shown in green.
                    if (naviAssistManagement.NaviNpcIdRef == itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[m])
                    {
                        // The name shows as ??? unless NpcKeepCheck is true for that NPC.
                        if (npcSummaryStates.NpcStatesPartRef(itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[m]).NpcKeepCheck())
                        {
                            npcNameText[m - naviBackNums.Count].text = "<color=green>"+ npcSummaryStates.NpcStatesPartRef(itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[m]).NpcNameRef + "</color>";
                        }
                        else
                        {
                            npcNameText[m - naviBackNums.Count].text = "<color=green>???</color>";
                        }
                    }
                    else
                    {
                        if (npcSummaryStates.NpcStatesPartRef(itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[m]).NpcKeepCheck())
                        {
                            npcNameText[m - naviBackNums.Count].text = npcSummaryStates.NpcStatesPartRef(itemStocker.itemStockRef[itemLog].ConnectNpcIdRef[m]).NpcNameRef;
                        }
                        else
                        {
                            npcNameText[m - naviBackNums.Count].text = "???";
                        }
                    }

                    existNaviObjNums.Add(m);
                    n++;
                }
                else
                {
                    naviBackNums.Add(m);
                }
            }
            else
            {
                npcNameText[m - naviBackNums.Count].text = string.Empty;
                n++;
            }
            m++;
        }
    }

    /// <summary>
    /// Sets the main command labels and colors from story flags. Rows 0 and 3 need the tutorial
    /// flag past 3, row 1 needs it past 2, and the history row needs recorded history; otherwise
    /// each shows ???. Row 0's label depends on the current dimension (0, 1 or 2) and its color on
    /// whether any item is held. Row 1's color follows secretRealizeCheck, and row 3's label
    /// follows whether NPC 1001 is the navigation target.
    /// </summary>
    public void CommandNameReLoad()
    {
        if (flgManagement.FlgRef_Tutorial > 3)
        {
            if (!itemStocker.itemHaveCheck())
            {
                commandTexts[0].color = colorManagement.ColorReturn(7);
            }
            else
            {
                commandTexts[0].color = colorManagement.ColorReturn(8);
            }
            switch (dimensionManagement.nowDimensionRef)
            {
                case 0:
                    commandTexts[0].text = "キオク";
                    break;
                case 1:
                    commandTexts[0].text = "ココロ";
                    break;
                case 2:
                    commandTexts[0].text = "データ";
                    break;
            }
        }
        else
        {
            commandTexts[0].text = "???";
        }


        if (flgManagement.FlgRef_Tutorial > 2)
        {
            if (realizeManagement.secretRealizeCheck())
            {
                commandTexts[1].color = colorManagement.ColorReturn(2);
            }
            else
            {
                commandTexts[1].color = colorManagement.ColorReturn(8);
            }
            commandTexts[1].text = "気づく";
        }
        else
        {
            commandTexts[1].text = "???";
        }

        if (flgManagement.FlgRef_Tutorial > 3)
        {
            if (naviAssistManagement.NaviNpcIdRef == 1001)
            {
                commandTexts[3].text = "行かない";
            }
            else
            {
                commandTexts[3].text = "ブレイの所へ";
            }
        }
        else
        {
            commandTexts[3].text = "???";
        }

        if(historyManagement.HistroryExistCheck())
        {
            historyCommandText.text = "応えのキロク?";
        }
        else
        {
            historyCommandText.text = "???";
        }
    }
    /// <summary>
    /// Returns the TextWindow object found in windowSetup; the field stays null until that call.
    /// </summary>
    public GameObject textWindowRef
    {
        get { return textWindow; }
    }

    /// <summary>
    /// Shows the description window with a hint for the current mode and row, using the same flag
    /// checks as the row actions in MenuAction. Mode 1 leaves the text unchanged, since Select sets
    /// the item note there. The answer choice (mode 4 with selectType 1) and the history list (mode
    /// 5) hide the window.
    /// </summary>
    public void descriptionReLoad()
    {
        descriptionWindow.SetActive(true);
        switch (menuMode)
        {
            case 0:
                switch (selectMode)
                {
                    case 0:
                        if (flgManagement.FlgRef_Tutorial > 3)
                        {
                            if (itemStocker.itemHaveCheck())
                            {
                                descriptionText.text = "あるものを確認してみましょう。";
                            }
                            else
                            {
                                descriptionText.text = "今は何も持っていないですね。";
                            }
                        }
                        else
                        {
                            descriptionText.text = "…。";
                        }
                        break;
                    case 1:
                        if (flgManagement.FlgRef_Tutorial > 2)
                        {
                            descriptionText.text = "気になることは、ないですか？";
                        }
                        else
                        {
                            descriptionText.text = "…。";
                        }
                        break;
                    case 2:
                        if (historyManagement.HistroryExistCheck())
                        {
                            descriptionText.text = "まぁ、気になったら開いてみてください。";
                        }
                        else
                        {
                            descriptionText.text = "…。";
                        }
                        break;
                    case 3:
                        if (flgManagement.FlgRef_Tutorial > 3)
                        {
                            if (naviAssistManagement.NaviNpcIdRef == 1001)
                            {
                                descriptionText.text = "行くのをやめるのも、また一手。";
                            }
                            else
                            {
                                descriptionText.text = "一度、ブレイのところに行きますか。";
                            }
                        }
                        else
                        {
                            descriptionText.text = "…。";
                        }
                        break;
                    case 4:
                        descriptionText.text = "たまには休もう。いや、楽しいならいいんです。";
                        break;
                }
                break;
            case 1:

                break;
            case 2:
                switch (selectMode)
                {
                    case 0:
                        descriptionText.text = "それを使って他のものに干渉できます。";
                        break;
                    case 1:
                        if (flgManagement.FlgRef_Break == 1)
                        {
                            descriptionText.text = "壊すのも良いけど慎重に、です。";
                        }
                        else
                        {
                            descriptionText.text = "何かがきっかけで変わるかもしれませんね。";
                        }
                        break;
                    case 2:
                        if (flgManagement.FlgRef_Krack == 1)
                        {
                            if (itemStocker.itemStockRef[itemLog].KrackCheckRef)
                            {
                                descriptionText.text = "もう、狂ってる。";
                            }
                            else
                            {
                                descriptionText.text = "狂わせると色々歪みます。気をつけて。";
                            }
                        }
                        else
                        {
                            descriptionText.text = "何かがきっかけで変わるかもしれませんね。";
                        }
                        break;
                    case 3:
                        descriptionText.text = "それと関係あるものが示されます。困ったら。";
                        break;
                }
                break;
            case 3:
                descriptionText.text = "どれか一つ、それまでは導いてくれます。";
                break;
            case 4:
                if (selectType == 0)
                {
                    descriptionText.text = "一度休憩ですか。<color=red>キロクはしましたか？</color>";
                }
                else
                {
                    descriptionWindow.SetActive(false);
                }
                break;
            case 5:
                descriptionWindow.SetActive(false);
                break;

        }
    }

    /// <summary>
    /// Timer target for descriptionIn and descriptionOveride. It hides the description only while
    /// the menu is closed, so a menu opened in the meantime keeps its description.
    /// </summary>
    public void DescriptionClose()
    {
        if(!windowOpenCheck())
        {
            descriptionWindow.SetActive(false);
            descriptionExist = false;
        }
            
    }

    /// <summary>
    /// Shows a text unless one from these methods is already shown. A time of 0 keeps it up with no
    /// timed close; otherwise DescriptionClose runs after that many seconds.
    /// </summary>
    public void descriptionIn(string text,float time)
    {
        if (!descriptionExist)
        {
            descriptionExist = true;
            descriptionText.text = text;
            descriptionWindow.SetActive(true);
            if(time != 0)
            {
                Invoke("DescriptionClose", time);
            }
        }
    }

    /// <summary>
    /// Like descriptionIn, but replaces any shown text and always schedules DescriptionClose;
    /// timers scheduled by earlier calls stay pending as well.
    /// </summary>
    public void descriptionOveride(string text, float time)
    {
        descriptionExist = true;
        descriptionText.text = text;
        descriptionWindow.SetActive(true);
        Invoke("DescriptionClose", time);
    }

    /// <summary>
    /// Redraws the open menu from menuMode and selectMode. The highlighted row's UiFlashing gets
    /// mode 1 and the rest 0, the current window's image turns white while other menu windows are
    /// tinted 0.7 grey, and the description and command labels are refreshed. In mode 1 it also
    /// shows the item text and, for an item already in history, a fixed note through descriptionIn.
    /// In mode 5 it shows the answer text of the highlighted history row. It does nothing while
    /// closed.
    /// </summary>
    public void Select()
    {
        if (windowOpenCheck())
        {
            foreach (GameObject window in menuWindows)
            {
                // Rows are counted from the first child's direct children, so each of them needs
                // one UiFlashing in the same order as flashManager.
                if (window == menuWindows[menuMode])
                {
                    for (int j = 0; j < window.transform.GetChild(0).childCount; j++)
                    {
                        if (j == selectMode)
                        {
                            flashManager[menuMode][j].flashingModeRef = 1;
                        }
                        else
                        {
                            flashManager[menuMode][j].flashingModeRef = 0;
                        }
                    }
                }
            }

            for (int i = 0; i < menuWindows.Length; i++)
            {
                if (i == menuMode)
                {
                    windowImages[i].color = new Color(1.0f, 1.0f, 1.0f);
                    for (int j = 0;j < flashManager[i].Length;j++)
                    {
                        if(j == selectMode)
                        {
                            flashManager[i][j].flashingModeRef = 1;
                        }
                        else
                        {
                            flashManager[i][j].flashingModeRef = 0;
                        }
                    }
                }
                else
                {
                    windowImages[i].color = new Color(0.7f, 0.7f, 0.7f);
                }
                

                
            }
            descriptionReLoad();
            CommandNameReLoad();
            if (menuMode == 1)
            {
                itemText.text = itemStocker.ItemSentenceRef(selectMode + (itemPageNum * 5));
                if (historyManagement.AlreadyHistory(itemStocker.itemStockRef[selectMode + (itemPageNum * 5)].ItemIdRef, itemStocker.itemStockRef[selectMode + (itemPageNum * 5)].KrackCheckRef))
                {
                    descriptionIn("すでに『答え』としています。", 0);
                }
                else
                {
                    // A row without the note clears descriptionExist, so descriptionIn accepts the
                    // next note.
                    descriptionExist = false;
                    descriptionWindow.SetActive(false);
                }
                
            }
            if(menuMode == 5)
            {
                bool krack = false;
                // Row r on page p reads its pair at r * 2 + p * 10; for example, row 2 on page 1
                // uses the id at 14 and the flag at 15.
                if (historyManagement.historyItemDataRef[selectMode*2 + 1 + historyPageNum * 10] == 1)
                {
                    krack = true;
                }
                historyDescription.text = itemDateLoad.AnswerTextRef(historyManagement.historyItemDataRef[selectMode*2 + historyPageNum * 10],krack);
            }
            
            
        }
    }

    /// <summary>
    /// Marks the highlighted row of the current window with flash mode 3. Callers use it before
    /// changing menuMode or selectMode; because Select only rewrites the current window, the mark
    /// remains while a deeper window is open.
    /// </summary>
    void SelectLog()
    {
        flashManager[menuMode][selectMode].flashingModeRef = 3;

    }

    /// <summary>
    /// Moves the cursor to the main command row saved by MenuAction, without redrawing.
    /// </summary>
    public void menuCommandLogLoad()
    {
        selectMode = menuCommandLog;
    }

    /// <summary>
    /// Opens the choice window for an answer. allText holds the true and false texts separated by
    /// '|', and each is later split by ':' into sentences; for example, 'A:B|C' gives [A, B] for
    /// row 0 and [C] for row 1. Input state 2 is set, and selectType 1 makes MenuAction send rows 0
    /// and 1 to selectTrue and selectFalse.
    /// </summary>
    public void selectWindowOpen(string allText)
    {
        inputManager.systemStateRef = 2;
        string[] sentenceData = allText.Split('|');
        trueTextData = sentenceData[0];
        falseTextData = sentenceData[1];
        menuMode = 4;
        selectType = 1;
        selectMode = 0;
        Select();
        trueSelectText.text = "これが答えだ。";
        falseSelectText.text = "違う。";
        menuWindows[4].SetActive(true);
    }

    /// <summary>
    /// Closes the choice window and restarts the text view at sentence 0 with the true texts;
    /// lastActionRef is set before SetNextSentence.
    /// </summary>
    void selectTrue()
    {
        selectReset();
        textViewManagement.currentSentenceNumRef = 0;
        textViewManagement.lastActionRef = true;
        textViewManagement.textStorageRef = trueTextData.Split(':');
        textViewManagement.SetNextSentence();
    }
    /// <summary>
    /// Same steps as selectTrue, using the false texts.
    /// </summary>
    void selectFalse()
    {
        selectReset();
        textViewManagement.currentSentenceNumRef = 0;
        textViewManagement.lastActionRef = true;
        textViewManagement.textStorageRef = falseTextData.Split(':');
        textViewManagement.SetNextSentence();
    }

    /// <summary>
    /// Hides the choice window and returns input to state 1; menuMode goes to -1 unless the talking
    /// NPC is 1001, in which case it stays at 4.
    /// </summary>
    void selectReset()
    {
        if (textViewManagement.talkNpcIdRef != 1001)
        {
            menuMode = -1;
        }
        menuWindows[4].SetActive(false);
        inputManager.systemStateRef = 1;
    }

    /// <summary>
    /// Shows the chosen image by making the window opaque; IntroduceWindowClose hides it again by
    /// setting alpha to 0, and the object stays active throughout.
    /// </summary>
    public void IntroduceWindowOpen(int imageNum)
    {
        introduceImageWindow.sprite = introdceImages[imageNum];
        introduceImageWindow.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }
    public void IntroduceWindowClose()
    {
        introduceImageWindow.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }
}
