/*
 * Holds the current dimension (0, 1 or 2) and pushes each change out to NPC sprites, camera
 * effects, background music and the menu. Other components read it through nowDimensionRef, and
 * DimensionSave and DimensionLoad persist it in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DimensionManagement : MonoBehaviour
{
    NpcSummaryStates npcSummaryStates;

    [SerializeField]
    Text dimensionText;

    CameraTexture cameraTexture;

    BgmManagement bgmManagement;

    SoundEffectManagement soundEffectManagement;

    MenuWindowManager menuWindowManager;

    [SerializeField]
    int nowDimensionNum = 1;

    // Use this for initialization
    void Start()
    {
        bgmManagement = GameObject.Find("BgmSpeaker").GetComponent<BgmManagement>();
        npcSummaryStates = GetComponent<NpcSummaryStates>();
        npcSummaryStates.NpcSpriteChange_Dimension(nowDimensionNum);
        cameraTexture = GameObject.Find("Camera").GetComponent<CameraTexture>();
        soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();
        menuWindowManager = GetComponent<MenuWindowManager>();
        // The music track is the dimension plus one, so the starting dimension 1 plays track 2.
        bgmManagement.bgmStart(nowDimensionNum + 1);
    }

    // Update is called once per frame
    void Update()
    {
        //吹き出しの判定などでやっているので、自らでは行わない
    }

    //次元を変更するための処理群
    public void DimensionChange()
    {
        soundEffectManagement.SoundEffectPlay(1);
        // Cycles 0, 1, 2, then back to 0; CameraTexture.colorChange reads the new value through
        // nowDimensionRef, so the increment must come before it.
        if (nowDimensionNum == 2)
        {
            nowDimensionNum = 0;
        }
        else
        {
            nowDimensionNum++;
        }
        menuWindowManager.MenuTextureReLoad();
        npcSummaryStates.NpcSpriteChange_Dimension(nowDimensionNum);
        cameraTexture.colorChange();
        bgmManagement.bgmStart(nowDimensionNum + 1);
    }

    //次元参照用プロパティ
    public int nowDimensionRef
    {
        get
        {
            return nowDimensionNum;
        }

        set
        {
            // Only stores the value; nothing is refreshed, so a caller must trigger the sprite,
            // camera and music updates itself.
            nowDimensionNum = value;
        }
    }

    public void DimensionSave()
    {
        PlayerPrefs.SetInt("saveDimension", nowDimensionNum);
    }

    public void DimensionLoad()
    {
        // With no saved key PlayerPrefs returns 0, so a load without a prior save lands in
        // dimension 0. Unlike DimensionChange, it plays no sound and does not reload the menu
        // texture.
        nowDimensionNum = PlayerPrefs.GetInt("saveDimension");
        npcSummaryStates.NpcSpriteChange_Dimension(nowDimensionNum);
        cameraTexture.colorChange();
        bgmManagement.bgmStart(nowDimensionNum + 1);
    }

}
