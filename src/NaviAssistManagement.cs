/*
 * Points a cursor from the player toward a chosen NPC and hides it when the player is close to
 * that NPC. NaviSetUp must run before Update, because Update uses the cursor, the player and the
 * NPC lookup that NaviSetUp fills. NavigationStart and NavigationStop switch the target. NaviSave
 * and NaviLoad carry the target id through PlayerPrefs.
 */
using UnityEngine;

public class NaviAssistManagement : MonoBehaviour
{
    private GameObject naviCursor;
    private GameObject player;
    /// <summary>
    /// The value 0 means no navigation target, and Update, NaviSave and NaviLoad all read it that
    /// way.
    /// </summary>
    private int naviNpcId;
    [SerializeField] private bool naviCheck;
    [SerializeField] private Vector3 naviNpcPos;
    private NpcSummaryStates npcSummaryStates;

    private float dis;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        naviCursor.transform.position = player.transform.position;
        if (naviCheck)
        {
            // Assigning the result to a Vector2 drops z, so the rotation below turns the cursor's
            // up axis toward the target only in the XY plane.
            Vector2 diff = naviNpcPos - naviCursor.transform.position;
            naviCursor.transform.rotation = Quaternion.FromToRotation(Vector3.up, diff);
        }
        if(naviNpcId != 0)
        {
            // The distance uses the NPC's current position, while the arrow aims at the position
            // captured in NavigationStart. Under 4 units the cursor hides, and otherwise it shows.
            dis = Vector2.Distance(player.transform.position, npcSummaryStates.NpcStatesPartRef(naviNpcId).transform.position);
            if (dis < 4f)
            {
                naviCursor.SetActive(false);
            }
            else
            {
                naviCursor.SetActive(true);
            }
        }
    }
    public void NavigationStart(int naviTergetId)
    {
        naviNpcId = naviTergetId;
        naviNpcPos = npcSummaryStates.NpcStatesPartRef(naviTergetId).transform.position;
        npcSummaryStates.NpcStatesPartRef(naviTergetId).NavigationEffectOpen();
        naviCheck = true;
    }
    public void NavigationStop()
    {
        naviCursor.SetActive(false);
        npcSummaryStates.NpcStatesPartRef(naviNpcId).NavigationEffectClose();
        naviNpcId = 0;
        naviCheck = false;
    }
    public int NaviNpcIdRef { get { return naviNpcId; } }
    public void NaviSetUp()
    {
        naviCursor = GameObject.Find("NaviCursor");
        player = GameObject.Find("Player");
        npcSummaryStates = GetComponent<NpcSummaryStates>();
        naviCursor.SetActive(false);
    }
    public void NaviSave()
    {
        PlayerPrefs.SetInt("naviData", naviNpcId);
    }
    public void NaviLoad()
    {
        // GetInt returns 0 when the key was never written, so navigation does not restart.
        int naviSaveCheck = PlayerPrefs.GetInt("naviData");
        if (naviSaveCheck != 0)
        {
            NavigationStart(naviSaveCheck);
        }
    }
    public bool naviCheckRef { get { return naviCheck; } }
}
