/*
 * Runs a four-phase day cycle for the main light. Each frame adds time to timeMoment, scaled by
 * overClockNum when overClockCheck is set, and moves timeStates 0→1→2→3→0 once a phase's limit
 * passes, resetting timeMoment and refreshing NPC sprites. Only dimension 0 follows the cycle;
 * other dimensions get fixed daylight. timeDataReset must run before Update, since it looks up the
 * light, components and "Daytime"-tagged sprites. WorldTimeSave and worldTimeLoad store and
 * restore the phase and time in PlayerPrefs.
 */
using UnityEngine;

public class TimeManagement : MonoBehaviour
{

    private float timeMoment;
    [SerializeField] private int overClockNum;
    private bool overClockCheck;
    [SerializeField] private int timeStates;
    private NpcSummaryStates npcSummaryStates;

    private DimensionManagement dimensionManagement;
    private Light mainLight;

    private float timeLog;
    
    //昼間のみの光源取得
    private GameObject[] daylightObjs;
    private SpriteRenderer[] daylightRend;
    private bool daytimeLightCheck;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Phases 1 and 2 last 60 units of timeMoment, while phases 0 and 3 last 120.
        if (timeMoment > 60){
            switch (timeStates){
                case 1:
                TimeStatesChange();
                break;
                case 2:
                TimeStatesChange();
                break;
            }   
        }
        if (timeMoment > 120){
            switch (timeStates){
                case 0:
                TimeStatesChange();
                break;
                case 3:
                TimeStatesChange();
                break;
            }   
        }
        if (overClockCheck){
            timeMoment += overClockNum * Time.deltaTime;
        }else{
            timeMoment += Time.deltaTime;
        }

        if (dimensionManagement.nowDimensionRef == 0){
            switch (timeStates){
                case 0:
                //昼
                if (daytimeLightCheck == false && timeMoment > 60){
                    foreach (var item in daylightRend){
                        item.enabled = true;
                    }
                    daytimeLightCheck = !daytimeLightCheck;
                }
                if (timeMoment < 90){
                    // Rises from 0.1 at the start of phase 0 to 0.7 at 90, then keeps the last
                    // value set.
                    mainLight.intensity = 0.1f + 0.006666667f*timeMoment;
                }
                break;
                case 1:
                //背景を変えない
                mainLight.intensity = 0.7f;
                break;
                case 2:
                //夕,30秒かけて
                if (timeMoment < 30){
                    mainLight.intensity = 0.7f - 0.006666667f*timeMoment;
                    mainLight.color = new Color(1.000f,1.000f-0.015333334f*timeMoment,1.000f-0.027f*timeMoment);
                    // timeLog keeps the last time under 30, so the second half measures from about
                    // 30. After 30 more units the intensity reaches 0.1 and the color returns to
                    // 1, 1, 1, matching phase 3.
                    timeLog = timeMoment;
                }else{ 
                    mainLight.intensity = 0.5f - 0.013333334f*(timeMoment-timeLog);
                    mainLight.color = new Color(1.000f,0.540f+0.015333334f*(timeMoment-timeLog),0.190f+0.027f*(timeMoment-timeLog));
                }
                break;
                case 3:
                //深夜
                if (daytimeLightCheck == true && timeMoment > 20){
                    foreach (var item in daylightRend){
                        item.enabled = false;
                    }
                    daytimeLightCheck = !daytimeLightCheck;
                }
                mainLight.intensity = 0.1f;
                mainLight.color = new Color(1.000f,1.000f,1.000f);
                break;
            }
        }else{
            //常に昼
            daytimeLightCheck = true;
            foreach (var item in daylightRend){
                item.enabled = true;
            }
            mainLight.intensity = 0.7f;
            mainLight.color = new Color(1.000f,1.000f,1.000f);
        }
    }
    public int TimeStatesRef{
        get => timeStates;
    }

    private void TimeStatesChange(){
        // Phase 3 wraps back to 0.
        if (timeStates == 3)
        {
            timeStates = 0;
        }else{
            timeStates += 1;
        }
        npcSummaryStates.NpcSpriteChange_Dimension(dimensionManagement.nowDimensionRef);
        timeMoment = 0;
    }

    public void timeDataReset(){
        timeMoment = 0;
        timeStates = 0;
        // Also looks up everything Update uses, and starts every daytime sprite hidden with the
        // flag set to match.
        npcSummaryStates = this.gameObject.GetComponent<NpcSummaryStates>();
        dimensionManagement = this.gameObject.GetComponent<DimensionManagement>();
        mainLight = GameObject.Find("MainLight").GetComponent<Light>();
        daylightObjs = GameObject.FindGameObjectsWithTag("Daytime");
        daylightRend = new SpriteRenderer[daylightObjs.Length];
        daytimeLightCheck = false;
        for (int i = 0 ; i < daylightRend.Length ; i++){
            daylightRend[i] = daylightObjs[i].GetComponent<SpriteRenderer>();
            daylightRend[i].enabled = false;
        }
        
    }

    public void WorldTimeSave(){
        PlayerPrefs.SetFloat("timeData", timeMoment);
        PlayerPrefs.SetInt("timeStateData", timeStates);
    }
    /// <summary>
    /// PlayerPrefs returns 0 for missing keys, so with no save this loads phase 0 at time 0. Sprite
    /// visibility is then set to what Update would have reached at that point in the phase, which
    /// needs daylightRend from timeDataReset.
    /// </summary>
    public void worldTimeLoad(){
        timeMoment = PlayerPrefs.GetFloat("timeData");
        timeStates = PlayerPrefs.GetInt("timeStateData");
        switch (timeStates){
            case 0:
                if (timeMoment > 60){
                    foreach (var item in daylightRend){
                        item.enabled = true;
                    }
                    daytimeLightCheck = true;
                }
                break;
            case 1:
                foreach (var item in daylightRend){
                    item.enabled = true;
                }
                daytimeLightCheck = true;
                break;
            case 2:
                foreach (var item in daylightRend){
                    item.enabled = true;
                }
                daytimeLightCheck = true;
                break;
            case 3:
                if (timeMoment > 20){
                    foreach (var item in daylightRend){
                        item.enabled = false;
                    }
                    daytimeLightCheck = false;
                }
                break;
        }
    }

}
