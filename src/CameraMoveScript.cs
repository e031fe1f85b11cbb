/*
 * Keeps a shared camera-target object on the player and eases the orthographic sizes of four
 * cameras toward a zoom value. CameraForceMove detaches the target from the player, moves it onto
 * an NPC, a realize object or the tutorial save point, and starts a zoom to zoomValueData.
 * CameraForceStop zooms back to 5 and re-attaches the target, using the targetId and targetType
 * remembered from the last move. The other methods swap damping and dead-zone presets on the main
 * camera's framing transposer and switch to the shake camera by priority.
 */
using Cinemachine;
using UnityEngine;

public class CameraMoveScript : MonoBehaviour
{
    GameObject cameraTarget;
    GameObject player;
    CinemachineVirtualCamera shakeCinemaCamera;
    CinemachineVirtualCamera mainCinemaCamera;
    Camera iconCamera;
    Camera bloomCamera;
    CinemachineFramingTransposer transposer;
    CinemachineBrain cinemachineBrain;
    NaviAssistManagement naviAssistManagement;
    NpcSummaryStates npcSummaryStates;
    GameObject systemManager;
    ColorManagement colorManagement;
    RealizeManagement realizeManagement;
    AroundNpcDetection aroundNpcDetection;
    float zoomValue;
    [SerializeField]
    float zoomValueData;
    [SerializeField]
    float interval;
    bool zoomEnable;
    /// <summary>
    /// While true, Update copies the player's position onto the camera target every frame.
    /// </summary>
    bool cameraFix = true;
    /// <summary>
    /// Remembered by CameraForceMove so that the next move or CameraForceStop can undo its effect
    /// on the previous NPC; 0 means no target.
    /// </summary>
    int targetId;
    int targetType;
    void Start()
    {
        zoomEnable = false;
        cameraTarget = GameObject.Find("CameraTarget");
        player = GameObject.Find("Player");
        systemManager = GameObject.Find("SystemManager");
        shakeCinemaCamera = GameObject.Find("ShakeCamera").GetComponent<CinemachineVirtualCamera>();
        mainCinemaCamera = GetComponent<CinemachineVirtualCamera>();
        iconCamera = GameObject.Find("IconCamera").GetComponent<Camera>();
        bloomCamera = GameObject.Find("BloomCamera").GetComponent<Camera>();
        transposer = GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>();
        cinemachineBrain = GameObject.Find("Camera").GetComponent<CinemachineBrain>();
        naviAssistManagement = systemManager.GetComponent<NaviAssistManagement>();
        npcSummaryStates = systemManager.GetComponent<NpcSummaryStates>();
        colorManagement = systemManager.GetComponent<ColorManagement>();
        realizeManagement = systemManager.GetComponent<RealizeManagement>();
        aroundNpcDetection = systemManager.GetComponent<AroundNpcDetection>();
    }

    void Update()
    {
        if (cameraFix)
        {
            cameraTarget.transform.position = player.transform.position;
        }
        cameraTarget.transform.localScale = new Vector3(1, 1, 1);
        if (zoomEnable)
        {
            // The zoom direction is judged from the shake camera alone. Each camera then moves by
            // deltaTime / interval of its own remaining gap. Example: size 5, zoomValue 3,
            // interval 1 and deltaTime 0.02 give a step of 0.04, to 4.96.
            if (shakeCinemaCamera.m_Lens.OrthographicSize > zoomValue)
            {
                shakeCinemaCamera.m_Lens.OrthographicSize -= (shakeCinemaCamera.m_Lens.OrthographicSize - zoomValue) / interval * Time.deltaTime;
                mainCinemaCamera.m_Lens.OrthographicSize -= (mainCinemaCamera.m_Lens.OrthographicSize - zoomValue) / interval * Time.deltaTime;
                iconCamera.orthographicSize -= (iconCamera.orthographicSize - zoomValue) / interval * Time.deltaTime;
                bloomCamera.orthographicSize -= (bloomCamera.orthographicSize - zoomValue) / interval * Time.deltaTime;


                // Only the shake camera's size decides when zooming stops; the other three follow
                // the same formula.
                if (shakeCinemaCamera.m_Lens.OrthographicSize <= zoomValue)
                {
                    zoomEnable = false;
                }
            }
            else
            {
                shakeCinemaCamera.m_Lens.OrthographicSize += (zoomValue - shakeCinemaCamera.m_Lens.OrthographicSize) / interval * Time.deltaTime;
                mainCinemaCamera.m_Lens.OrthographicSize += (zoomValue - mainCinemaCamera.m_Lens.OrthographicSize) / interval * Time.deltaTime;
                iconCamera.orthographicSize += (zoomValue - iconCamera.orthographicSize) / interval * Time.deltaTime;
                bloomCamera.orthographicSize += (zoomValue - bloomCamera.orthographicSize) / interval * Time.deltaTime;

                if (shakeCinemaCamera.m_Lens.OrthographicSize >= zoomValue)
                {
                    zoomEnable = false;
                }
            }
        }
    }
    public void CameraForceMove(int Id, int type)
    {
        // Zooming starts and following stops for every type, so an unknown type still zooms and
        // leaves the target where it was.
        zoomValue = zoomValueData;
        zoomEnable = true;
        cameraFix = false;
        switch (type)
        {
            case 1:
                npcSummaryStates.NpcStatesPartRef(Id).CameraTargetAction(colorManagement.ColorReturn(4));
                // When the camera moves from one NPC to a different one, the old NPC's navigation
                // effect is closed.
                if (targetId != 0 && targetType == 1 && targetId != Id)
                {
                    npcSummaryStates.NpcStatesPartRef(targetId).NavigationEffectClose();
                }
                cameraTarget.transform.position = npcSummaryStates.NpcStatesPartRef(Id).transform.position;
                break;
            case 2:
                cameraTarget.transform.position = realizeManagement.realizeObjPartRef_ap(Id).transform.position;
                break;
            case 3:
                cameraTarget.transform.position = aroundNpcDetection.savePosReturn_Tutorial();
                break;
        }
        targetId = Id;
        targetType = type;
    }
    public void CameraForceStop()
    {
        zoomValue = 5.0f;
        zoomEnable = true;
        // For an NPC target, the effect is closed if navigation is off; if navigation is on, the
        // effect of the navigation NPC is restored instead, and that may be a different NPC.
        if (!naviAssistManagement.naviCheckRef && targetType == 1)
        {
            npcSummaryStates.NpcStatesPartRef(targetId).NavigationEffectClose();
        }
        else if (naviAssistManagement.naviCheckRef && targetType == 1)
        {
            npcSummaryStates.NpcStatesPartRef(naviAssistManagement.NaviNpcIdRef).naviTargetAction();
        }
        targetId = 0;
        targetType = 0;
        cameraFix = true;
    }
    public void cameraFixRef()
    {
        cameraFix = !cameraFix;
    }
    public void moveSpeedChange(float speed)
    {
        transposer.m_XDamping = speed;
        transposer.m_YDamping = speed;
        transposer.m_ZDamping = speed;

    }
    /// <summary>
    /// Restores damping to 1 on all three axes after moveSpeedChange.
    /// </summary>
    public void moveSpeedReset()
    {
        transposer.m_XDamping = 1;
        transposer.m_YDamping = 1;
        transposer.m_ZDamping = 1;
    }
    /// <summary>
    /// A smaller dead zone than DeadZoneSet_Normal, so the framing transposer re-centres on smaller
    /// target movements.
    /// </summary>
    public void DeadZoneSet_Talk()
    {
        transposer.m_DeadZoneWidth = 0.03f;
        transposer.m_DeadZoneHeight = 0.05f;
    }
    public void DeadZoneSet_Normal()
    {
        transposer.m_DeadZoneWidth = 0.1f;
        transposer.m_DeadZoneHeight = 0.1f;
    }
    /// <summary>
    /// The blend time is set before the priority changes, so the brain's default blend uses it.
    /// Priority 11 makes the shake camera live over virtual cameras of lower priority; ShakeStop
    /// drops it to 9.
    /// </summary>
    public void ShakeStart(float time)
    {
        cinemachineBrain.m_DefaultBlend.m_Time = time;
        shakeCinemaCamera.Priority = 11;
    }
    public void ShakeStop(float time)
    {
        cinemachineBrain.m_DefaultBlend.m_Time = time;
        shakeCinemaCamera.Priority = 9;
    }
}
