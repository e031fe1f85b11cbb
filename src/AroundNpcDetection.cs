/*
 * Each frame, while balloons are enabled, picks at most one NPC and one save point near the
 * player, opening its speech balloon and closing the one left behind. The choice is kept in
 * talkNpcId, targetListNum, savePointNum and targetPattern, which AroundNpcDisCheck reads when the
 * player acts: for an NPC, player and NPC face each other; for a save point, the game saves or
 * shows a tutorial message. Start fills the lists that Update indexes, and NpcReLoad removes an
 * NPC from all of them together.
 */
using System.Collections.Generic;
using Cinemachine;
using System.Linq;
using UnityEngine;

public class AroundNpcDetection : MonoBehaviour
{
    /// <summary>
    /// npcs and these three lists are parallel: index i in each refers to the same NPC, so every
    /// removal must hit all four at one index.
    /// </summary>
    readonly List<NpcStates> npcStates = new List<NpcStates>();
    readonly List<Collider2D> npcColliders = new List<Collider2D>();
    readonly List<SpeechBalManagement> ballManagements_npc = new List<SpeechBalManagement>();
    readonly List<SpeechBalManagement> ballManagements_save = new List<SpeechBalManagement>();
    InputManager inputManager;
    /// <summary>
    /// Whatever is set here is replaced in Start by all objects tagged "Npc".
    /// </summary>
    [SerializeField]
    GameObject[] npcs;
    GameObject[] savePoints;
    GameObject player;
    Collider2D playerCollider;
    DimensionManagement dimensionManagement;
    PlayerMoveScript playerMoveScript;
    float dis;
    /// <summary>
    /// Id of the NPC whose balloon is open: 0 before any NPC has been chosen, -1 after its balloon
    /// closes.
    /// </summary>
    [SerializeField]
    int talkNpcId = 0;
    /// <summary>
    /// Index of the open save balloon, or -1 once it closes; because it starts at 0, save point 0
    /// counts as current at first.
    /// </summary>
    int savePointNum = 0;
    float playerX;
    float playerY;
    float npcX;
    float npcY;
    /// <summary>
    /// 0 for nothing in range, 1 for an NPC, 2 for a save point; selects the branch taken in
    /// AroundNpcDisCheck.
    /// </summary>
    int targetPattern;
    int targetListNum;
    int talkNpcFlg;
    SavingSystem savingSystem;
    MenuWindowManager menuWindowManager;
    FlgManagement flgManagement;
    SoundEffectManagement soundEffectManagement;
    bool enable_BallOpen;
    int ballTargetNpcNum;

    private void Awake()
    {
        savingSystem = GetComponent<SavingSystem>();
        soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();
    }
    void Start()
    {
        enable_BallOpen = true;
        inputManager = GetComponent<InputManager>();
        dimensionManagement = GetComponent<DimensionManagement>();
        player = GameObject.Find("Player");
        playerMoveScript = player.GetComponent<PlayerMoveScript>();
        npcs = GameObject.FindGameObjectsWithTag("Npc");
        foreach (GameObject npc in npcs)
        {
            npcColliders.Add(npc.GetComponent<Collider2D>());
            npcStates.Add(npc.GetComponent<NpcStates>());
            ballManagements_npc.Add(npc.GetComponentInChildren<SpeechBalManagement>());
        }
        playerCollider = player.GetComponent<Collider2D>();
        savePoints = GameObject.FindGameObjectsWithTag("Save");
        foreach(GameObject save in savePoints)
        {
            ballManagements_save.Add(save.GetComponentInChildren<SpeechBalManagement>());
        }
        menuWindowManager = GetComponent<MenuWindowManager>();
        flgManagement = GetComponent<FlgManagement>();
    }
    void Update()
    {
        if (enable_BallOpen)
        {
            for (int i = 0; i < npcs.Length; i++)
            {
                if (npcStates[i].NpcKeepCheck())
                {
                    //プレイヤーの位置情報、NPCの位置情報をVector2型に変換
                    Vector2 npcPosition = npcs[i].transform.position;
                    Vector2 playerPosition = player.transform.position;
                    
                    //NPC、プレイヤーを座標の一点に変換する
                    //NPCとプレイヤーのy座標の比較
                    npcX = npcs[i].transform.position.x;
                    npcY = npcs[i].transform.position.y;
                    
                    // Each axis uses the facing edges of the two colliders. When the centres are
                    // closer than half the player's size, both points take the NPC's coordinate,
                    // so that axis adds no gap. Example: player at (0,0) sized 1x2 and NPC at
                    // (3,0) sized 1x1. The y offset of 0 is under 1, so both y values are 0. The x
                    // offset of 3 exceeds 0.5, so playerX is 0.5, npcX is 2.5 and dis is 2.0.
                    if (Mathf.Abs(npcs[i].transform.position.y - player.transform.position.y) < playerCollider.bounds.size.y / 2)
                    {
                        playerY = npcs[i].transform.position.y;
                    }
                    else if (player.transform.position.y < npcs[i].transform.position.y)
                    {
                        playerY = player.transform.position.y + playerCollider.bounds.size.y / 2;
                        npcY = npcs[i].transform.position.y - npcColliders[i].bounds.size.y / 2;
                    }
                    else
                    {
                        playerY = player.transform.position.y - playerCollider.bounds.size.y / 2;
                        npcY = npcs[i].transform.position.y + npcColliders[i].bounds.size.y / 2;
                    }

                    //NPCとプレイヤーのx座標の比較
                    if (Mathf.Abs(npcs[i].transform.position.x - player.transform.position.x) < playerCollider.bounds.size.x / 2)
                    {
                        playerX = npcs[i].transform.position.x;

                    }
                    else if (player.transform.position.x < npcs[i].transform.position.x)
                    {
                        playerX = player.transform.position.x + playerCollider.bounds.size.x / 2;
                        npcX = npcs[i].transform.position.x - npcColliders[i].bounds.size.x / 2;
                    }
                    else
                    {
                        playerX = player.transform.position.x - playerCollider.bounds.size.x / 2;
                        npcX = npcs[i].transform.position.x + npcColliders[i].bounds.size.x / 2;
                    }
                    playerPosition = new Vector2(playerX, playerY);
                    npcPosition = new Vector2(npcX, npcY);
                    dis = Vector2.Distance(npcPosition, playerPosition);
                    // Closes the current NPC's balloon at distance 1.5 or more, or at any distance
                    // when DimensionDateRef is -1 for the current dimension; && binds before ||,
                    // so both halves apply only to the current target.
                    if (dis >= 1.5f && npcStates[i].IdRef == talkNpcId ||(npcStates[i].IdRef == talkNpcId && npcStates[i].DimensionDateRef(dimensionManagement.nowDimensionRef) == -1))
                    {
                        ballManagements_npc[i].BalClose();
                        talkNpcId = -1;
                        targetPattern = 0;
                    }
                    if (dis <= 1.5f && npcStates[i].DimensionDateRef(dimensionManagement.nowDimensionRef) != -1)
                    {
                        if(talkNpcId != 0 && talkNpcId != npcStates[i].IdRef)
                        {
                            ballManagements_npc[targetListNum].BalClose();
                        }
                        // Reads the entry for the NPC's flag (flgRef is 1-based). Its first and
                        // second characters are parsed as digits and passed in the same order in
                        // which BallPartOpen passes colour, then pattern.
                        ballManagements_npc[i].BalOpen
                        (
                        int.Parse(npcStates[i].speechBallDataRef[npcStates[i].flgRef -1].Substring(0, 1)),
                        int.Parse(npcStates[i].speechBallDataRef[npcStates[i].flgRef -1].Substring(1, 1))
                        );
                        talkNpcId = npcStates[i].IdRef;
                        targetListNum = i;
                        targetPattern = 1;
                        // Stopping here lets the earliest in-range NPC in array order win, even if
                        // a later one is closer.
                        break;
                    }
                }
                else
                {
                    if (npcStates[i].IdRef == talkNpcId && npcStates[i].DimensionDateRef(dimensionManagement.nowDimensionRef) == -1)
                    {
                        ballManagements_npc[i].BalClose();
                        talkNpcId = -1;
                        targetPattern = 0;
                    }
                }
            }
            // Save points use centre-to-centre distance with a 2.0 radius and run after the NPCs,
            // so a save point in range overwrites targetPattern with 2 even if an NPC was just
            // chosen.
            for (int i = 0; i < savePoints.Length; i++)
            {
                dis = Vector2.Distance(player.transform.position, savePoints[i].transform.position);
                if (dis >= 2.0f && savePointNum == i)
                {
                    ballManagements_save[i].BalClose();
                    savePointNum = -1;
                    targetPattern = 0;
                }
                if (dis < 2.0f)
                {
                    ballManagements_save[i].BalOpen(0,0);
                    targetPattern = 2;
                    savePointNum = i;
                    break;
                }
            }
        }
    }
    public void AroundNpcDisCheck()
    {
        switch (targetPattern)
        {
            case 1:
                if (talkNpcId != -1)
                {
                    for (int i = 0; i < npcStates.Count; i++)
                    {
                        if (npcStates[i].IdRef == talkNpcId)
                        {
                            talkNpcFlg = npcStates[i].flgRef;
                            // Only four-digit ids (1000 to 9999) make the NPC turn toward the
                            // player; the player turns toward the NPC in every case.
                            if (talkNpcId.ToString().Length == 4)
                            {
                                npcStates[i].SpriteChange_Direction(player.transform.position.x, player.transform.position.y);
                            }
                            playerMoveScript.SpriteChange_Direction(npcStates[i].transform.position.x, npcStates[i].transform.position.y);
                            inputManager.systemStateRef = 1;
                            break;
                        }
                    }
                }
                break;
            case 2:
                if(savePointNum != -1)
                {
                    // Saving needs FlgRef_Tutorial above 1; before that, sound effect 5 and a
                    // fixed description message play instead.
                    if (flgManagement.FlgRef_Tutorial > 1)
                    {
                        savingSystem.DateSaving();
                    }
                    else
                    {
                        soundEffectManagement.SoundEffectPlay(5);
                        menuWindowManager.descriptionIn("これ大事なんで、覚えといてください。", 1.5f);
                    }
                }
                break;
        }
    }
    public int talkNpcIdRef
    {
        get
        {
            return talkNpcId;
        }
        set
        {
            talkNpcId = value;
        }
    }
    /// <summary>
    /// Holds the flag copied by the last pattern-1 AroundNpcDisCheck and stays unchanged until the
    /// next one.
    /// </summary>
    public int talkNpcFlgRef
    {
        get 
        { 
            return talkNpcFlg; 
        }
    }
    public int targetPatternRef
    {
        set
        {
            targetPattern = value;
        }
    }
    /// <summary>
    /// Opens the balloon of the first NPC whose id matches and remembers its index for
    /// BallPartClose; with no match nothing opens and the stored index is kept.
    /// </summary>
    public void BallPartOpen(int npcId,int ballPattern,int ballColor)
    {
        for (int i = 0; i < npcStates.Count; i++)
        {
            if (npcStates[i].IdRef == npcId)
            {
                ballTargetNpcNum = i;
               
                ballManagements_npc[i].BalOpen(ballColor, ballPattern);
                
                break;
            }
        }
    }
    public void BallPartClose()
    {
        ballManagements_npc[ballTargetNpcNum].BalClose();
        ballTargetNpcNum = 0;
    }
    /// <summary>
    /// When this turns balloons off, only an NPC balloon (pattern 1) is closed; a save balloon
    /// stays open.
    /// </summary>
    public void enable_BallChange()
    {
        enable_BallOpen = !enable_BallOpen;
        if (!enable_BallOpen)
        {
            switch (targetPattern)
            {
                case 1:
                    for (int i = 0; i < npcStates.Count; i++)
                    {
                        if (talkNpcId == npcStates[i].IdRef)
                        {
                            ballManagements_npc[i].BalClose();
                            break;
                        }
                    }
                    break;

            }
        }
    }
    /// <summary>
    /// Drops the NPC with this id from npcs and from each parallel list at the same index.
    /// </summary>
    public void NpcReLoad(int lostNpcId)
    {
        List<GameObject> remainingNpcs = new List<GameObject> (npcs);
        for(int i = 0; i < npcStates.Count; i++)
        {
            if(npcStates[i].IdRef == lostNpcId)
            {
                remainingNpcs.RemoveAt(i);
                npcStates.RemoveAt(i);
                npcColliders.RemoveAt(i);
                ballManagements_npc.RemoveAt(i);
                // Stored indexes at or after the removed npc move down with the lists, so they stay
                // inside them.
                if (targetListNum >= i && targetListNum > 0) { targetListNum--; }
                if (ballTargetNpcNum >= i && ballTargetNpcNum > 0) { ballTargetNpcNum--; }
            }
        }
        npcs = remainingNpcs.ToArray();
    }
    public bool NpcExistCheck(int id)
    {
        var idList = new List<int>();
        foreach (NpcStates npc in npcStates)
        {
            idList.Add(npc.IdRef);
        }
        return idList.Any(value => value == id);
    }
    /// <summary>
    /// Returns the point one unit below the save point named "Save1", or (0,0) if there is none;
    /// CameraMoveScript uses it as a camera target.
    /// </summary>
    public Vector2 savePosReturn_Tutorial()
    {
        Vector2 savePos = new Vector2(0, 0);
        foreach(GameObject save in savePoints)
        {
            if (save.name == "Save1")
            {
                savePos = new Vector2(save.transform.position.x, save.transform.position.y - 1);
                break;
            }
        }
        return savePos;
    }
}
