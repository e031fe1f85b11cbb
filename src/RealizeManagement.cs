/*
 * Lets the player inspect nearby scene objects and passes their text to the text view.
 * RealizeReset must run first. It finds the objects tagged "appear" and "secret", reads the
 * NoticeDates CSV, and fills parallel lists of id, per-dimension visibility, text lines and
 * existence flag. Update opens a player speech balloon for an eligible "appear" object, and
 * Realize or secretRealizeCheck hands over the chosen text. Existence flags are saved, loaded and
 * changed through PlayerPrefs, and every change ends in RealizeExistReLoad to set the active state
 * of the GameObjects.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using System.Collections.Generic;

public class RealizeManagement : MonoBehaviour
{
    private GameObject player;
    [SerializeField] private GameObject targetRealize;
    private SpeechBalManagement speechBalManagement_Player;
    [SerializeField] private GameObject[] realizes_Appaer;
    [SerializeField] private GameObject[] realizes_Secret;
    [SerializeField] private float checkDistance;
    private DimensionManagement dimensionManagement;
    private TextViewManagement textViewManagement;
    /// <summary>
    /// Index into the secret lists, chosen by secretRealizeCheck. The value -1 means no secret is
    /// in range.
    /// </summary>
    private int existSecretNum;
    /// <summary>
    /// Index of targetRealize in the appear lists. Update reads it to recheck that object's
    /// dimension flag.
    /// </summary>
    [SerializeField] private int targetNum;

    /// <summary>
    /// Raw CSV rows split on commas. The columns are object name, id, '/'-separated dimension
    /// flags, '/'-separated text lines and the existence flag.
    /// </summary>
    private List<string[]> orgRealizeDates = new List<string[]>();

    //各オブジェクト名：realizeId,dimension,realData,exist
    private List<int> realizeId_ap = new List<int>();
    /// <summary>
    /// These lists stay indexed in step with realizes_Appaer, and the _sc lists with
    /// realizes_Secret, only when each tagged object's name matches exactly one CSV row.
    /// </summary>
    private List<string[]> dimension_ap = new List<string[]>();
    private List<string[]> realizeData_ap = new List<string[]>();
    private List<int> exist_ap = new List<int>();
    /// <summary>
    /// Ids that have already been read once. A second read of the same id enables text skipping in
    /// Realize.
    /// </summary>
    private List<int> serched_ap = new List<int>();
    [SerializeField] private List<int> realizeId_sc = new List<int>();
    private List<string[]> dimension_sc = new List<string[]>();
    [SerializeField] private List<string[]> realizeData_sc = new List<string[]>();
    [SerializeField] private List<int> exist_sc = new List<int>();
    private List<int> serched_sc = new List<int>();
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Scanning pauses while text is shown or a realize is running, so the balloon and the
        // target stay fixed during reading.
        if (!textViewManagement.ViewStartRef && !textViewManagement.realizeCheck)
        {
            if(targetRealize != null)
            {
                float distance = Vector2.Distance(player.transform.position, targetRealize.transform.position);
                // The target is dropped once the player leaves checkDistance or the current
                // dimension's flag for it is not 1. For example, flags "1/0" with nowDimensionRef
                // 1 read "0", and the target is dropped.
                if(distance > checkDistance || int.Parse(dimension_ap[targetNum][dimensionManagement.nowDimensionRef]) != 1)
                {
                    speechBalManagement_Player.BalClose();
                    targetRealize = null;
                }
            }
            else
            {
                // Takes the first object in array order that is visible in this dimension, within
                // range and flagged as existing. This is not necessarily the nearest object.
                for (int i = 0; i < realizes_Appaer.Length; i++)
                {
                    GameObject realizeObj = realizes_Appaer[i];
                    if (int.Parse(dimension_ap[i][dimensionManagement.nowDimensionRef]) == 1)
                    {
                        float distance = Vector2.Distance(player.transform.position, realizeObj.transform.position);
                        if (distance < checkDistance && exist_ap[i] == 1)
                        {
                            speechBalManagement_Player.BalOpen(4, 1);
                            targetRealize = realizeObj;
                            targetNum = i;
                            break;
                        }
                    }
                }
            }
        }
    }
    public void Realize()
    {
        // Setting realizeCheck makes Update skip its scan for as long as the flag stays true.
        textViewManagement.realizeCheck = true;
        speechBalManagement_Player.BalClose();
        int i = 0;
        foreach (GameObject realizeObj in realizes_Appaer)
        {
            if (realizeObj == targetRealize)
            {
                // An id already in serched_ap means this text was read before, so skipping is
                // enabled. Otherwise the id is recorded so that RealizeSave can store it.
                if (serched_ap.Any(value => value == realizeId_ap[i])) 
                {
                    textViewManagement.TextSkipEnable();
                }
                else
                {
                    serched_ap.Add(realizeId_ap[i]);
                }
                textViewManagement.textStorageRef = realizeData_ap[i];
                targetRealize = null;
                return;
            }
            i++;
        }
        // Reached only when targetRealize matched no appear object, for example when it is null.
        // existSecretNum then picks the secret text, and resetting it to -1 makes the next call
        // fall through to the default line.
        if (existSecretNum != -1)
        {
            if (serched_sc.Any(value => value == realizeId_sc[existSecretNum]))
            {
                textViewManagement.TextSkipEnable();
            }
            else
            {
                serched_sc.Add(realizeId_sc[existSecretNum]);
            }
            textViewManagement.textStorageRef = realizeData_sc[existSecretNum];
            existSecretNum = -1;
            return;
        }
        // Fallback text of a single line, used when neither an appear target nor a secret applies.
        string[] normal = new string[]{"特に気になるものはない。"};
        textViewManagement.textStorageRef = normal;
    }
    public bool secretRealizeCheck()
    {
        bool secRealResult = false;
        // Secrets ignore the dimension and existence flags and are considered only while no appear
        // target is held. The first secret within checkDistance wins.
        for (int i = 0; i < realizes_Secret.Length; i++)
        {
            float distance = Vector2.Distance(player.transform.position, realizes_Secret[i].transform.position);
            if (distance < checkDistance && targetRealize == null)
            {
                textViewManagement.textStorageRef = realizeData_sc[i];
                secRealResult = true;
                existSecretNum = i;
                break;
            }
            // Each miss resets existSecretNum to -1, so a loop that ends without a hit leaves it
            // at -1.
            existSecretNum = -1;
        }
        return secRealResult;
    }
    public GameObject realizeObjPartRef_ap(int id)
    {
        GameObject realizeObj = null;
        // The scan keeps going after a hit, so a duplicated id returns its last object. The result
        // is null when the id is absent.
        for (int i = 0; i < realizeId_ap.Count; i++)
        {
            if (realizeId_ap[i] == id)
            {
                realizeObj = realizes_Appaer[i];
            }
        }
        return realizeObj;
    }
    public void ballOpen_Player(int color, int sprite)
    {
        speechBalManagement_Player.BalOpen(color, sprite);
    }
    public void ballClose_Player()
    {
        speechBalManagement_Player.BalClose();
    }
    public void RealizeReset()
    {
        player = GameObject.Find("Player");
        speechBalManagement_Player = player.GetComponentInChildren<SpeechBalManagement>();
        realizes_Appaer = GameObject.FindGameObjectsWithTag("appear");
        realizes_Secret = GameObject.FindGameObjectsWithTag("secret");
        dimensionManagement = GetComponent<DimensionManagement>();
        textViewManagement = GetComponent<TextViewManagement>();

        string noticeDatesPath = "NoticeDates";
        // The asset is read from the Resources path csv/NoticeDates.
        TextAsset noticeDates_temp = Resources.Load("csv/" + noticeDatesPath) as TextAsset;
        StringReader noticeDates_Sr = new StringReader(noticeDates_temp.text);
        // Peek returns -1 at the end of the text, which ends the line loop.
        while (noticeDates_Sr.Peek() > -1)
        {
            string line = noticeDates_Sr.ReadLine();
            string[] values = line.Split(',');
            orgRealizeDates.Add(values);
        }

        // Rows are matched by exact object name, so each object appends one entry for each row
        // that matches it.
        for (int i = 0; i < realizes_Appaer.Length; i++)
        {
            foreach (string[] allDates in orgRealizeDates)
            {
                if (allDates[0] == realizes_Appaer[i].name)
                {
                    realizeId_ap.Add(int.Parse(allDates[1]));
                    dimension_ap.Add(allDates[2].Split('/').ToArray());
                    realizeData_ap.Add(allDates[3].Split('/').ToArray());
                    exist_ap.Add(int.Parse(allDates[4]));
                }
            }
        }
        for (int i = 0; i < realizes_Secret.Length; i++)
        {
            foreach (string[] allDates in orgRealizeDates)
            {
                if (allDates[0] == realizes_Secret[i].name)
                {
                    realizeId_sc.Add(int.Parse(allDates[1]));
                    dimension_sc.Add(allDates[2].Split('/').ToArray());
                    realizeData_sc.Add(allDates[3].Split('/').ToArray());
                    exist_sc.Add(int.Parse(allDates[4]));
                }
            }
        }
        // Applies the CSV existence flags to the objects' active states at once.
        RealizeExistReLoad();
    }
    public void RealizeSave()
    {
        string realizeIds_ap = string.Empty;
        for (int i = 0; i < realizeId_ap.Count; i++)
        {
            // The format is id/exist pairs ended by -1. For example, ids 3 and 5 with flags 1 and
            // 0 give "3/1/5/0/-1".
            realizeIds_ap += realizeId_ap[i].ToString() + "/" + exist_ap[i].ToString() + "/";
        }
        realizeIds_ap += "-1";
        PlayerPrefs.SetString("saveData_ap", realizeIds_ap);
        string realizeIds_sc = string.Empty;
        for (int i = 0; i < realizeId_sc.Count; i++)
        {
            realizeIds_sc += realizeId_sc[i].ToString() + "/" + exist_sc[i].ToString() + "/";
        }
        realizeIds_sc += "-1";
        PlayerPrefs.SetString("saveData_sc", realizeIds_sc);
        string serchedIds_ap = string.Empty;
        foreach (int serchedId in serched_ap)
        {
            serchedIds_ap = serchedIds_ap + serchedId.ToString() + "/";
        }
        // A 0 closes the searched-id list, so an empty list saves as "0". RealizeLoad strips the
        // zeros back out.
        serchedIds_ap += "0";
        PlayerPrefs.SetString("serchSaveData_ap", serchedIds_ap);
        string serchedIds_sc = string.Empty;
        foreach (int serchedId in serched_sc)
        {
            serchedIds_sc = serchedIds_sc + serchedId.ToString() + "/";
        }
        serchedIds_sc += "0";
        PlayerPrefs.SetString("serchSaveData_sc", serchedIds_sc);
    }
    public void RealizeLoad()
    {
        // Every piece goes through int.Parse, so this must follow a RealizeSave that wrote these
        // keys.
        string[] realIds_ap = PlayerPrefs.GetString("saveData_ap").Split('/');
        List<int> changeData_ap = realIds_ap.Select(int.Parse).ToList();
        exist_ap.Clear();
        foreach(int loadIds_ap in realizeId_ap)
        {
            // Steps by 2 over the id/flag pairs and rebuilds exist_ap in realizeId_ap order. The
            // list stays aligned only when the saved string holds every id.
            for (int i = 0; i < changeData_ap.Count; i += 2)
            {
                if(changeData_ap[i] == loadIds_ap)
                {
                    exist_ap.Add(changeData_ap[i + 1]);
                    break;
                }
            }
        }

        string[] realIds_sc = PlayerPrefs.GetString("saveData_sc").Split('/');
        List<int> changeData_sc = realIds_sc.Select(int.Parse).ToList();
        exist_sc.Clear();
        foreach (int loadIds_sc in realizeId_sc)
        {
            for (int i = 0; i < changeData_sc.Count; i += 2)
            {
                if (changeData_sc[i] == loadIds_sc)
                {
                    exist_sc.Add(changeData_sc[i + 1]);
                    break;
                }
            }
        }
        string[] serchedIds_ap = PlayerPrefs.GetString("serchSaveData_ap").Split('/');
        serched_ap = serchedIds_ap.Select(int.Parse).ToList();
        // Removes the 0 terminator. For the same reason, an id of 0 can never be kept as searched.
        serched_ap.RemoveAll(value => value == 0);
        string[] serchedIds_sc = PlayerPrefs.GetString("serchSaveData_sc").Split('/');
        serched_sc = serchedIds_sc.Select(int.Parse).ToList();
        serched_sc.RemoveAll(value => value == 0);
        RealizeExistReLoad();
    }
    private void RealizeExistReLoad()
    {
        // Index i of exist_ap drives realizes_Appaer[i]. A 0 deactivates the object, and any other
        // value activates it.
        for (int i = 0; i < exist_ap.Count; i++)
        {
            if (exist_ap[i] == 0)
            {
                realizes_Appaer[i].SetActive(false);
            }
            else
            {
                realizes_Appaer[i].SetActive(true);
            }
        }
        for (int i = 0; i < exist_sc.Count; i++)
        {
            if (exist_sc[i] == 0)
            {
                realizes_Secret[i].SetActive(false);
            }
            else
            {
                realizes_Secret[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Every entry with a matching id is updated, not only the first, and then the active states
    /// are refreshed. For example, (0, 1, 7) hides every secret object with id 7, and (1, 0, 7)
    /// shows every appear object with id 7.
    /// </summary>
    public void RealizeExistChange(int mode, int type, int id)
    {
        //ap:0, sc:1, dis:0, app:1
        if(mode == 0)
        {
            if (type == 0) 
            {
                for (int i = 0; i < realizeId_ap.Count; i++)
                {
                    if (realizeId_ap[i] == id)
                    {
                        exist_ap[i] = 0;
                    }
                }
            }
            else
            {
                for (int i = 0; i < realizeId_sc.Count; i++)
                {
                    if (realizeId_sc[i] == id)
                    {
                        exist_sc[i] = 0;
                    }
                }
            }
        }
        else
        {
            if(type == 0)
            {
                for (int i = 0; i < realizeId_ap.Count; i++)
                {
                    if (realizeId_ap[i] == id)
                    {
                        exist_ap[i] = 1;
                    }
                }
            }
            else
            {
                for (int i = 0; i < realizeId_sc.Count; i++)
                {
                    if (realizeId_sc[i] == id)
                    {
                        exist_sc[i] = 1;
                    }
                }
            }
        }
        RealizeExistReLoad();
    }
}
