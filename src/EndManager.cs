/*
 * Shows the ending's answer on the End scene. Awake picks a name and description from the item
 * CSV, using the static answerId and answerKrackCheck set before the scene loads. The name appears
 * at once. The description is typed out character by character after TextSetUp is called, and once
 * it is fully shown each frame calls FadeFilter.FadeSetUp_Text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using TMPro;


public class EndManager : MonoBehaviour
{
    FadeFilter fadeFilter;
    /// <summary>
    /// Static, so the value set in the play scene is still there when this scene's Awake reads it;
    /// it indexes CSV rows counted from the first line.
    /// </summary>
    public static int answerId = 0;

    public static bool answerKrackCheck;

    Text answerNameText;

    Text answerDiscriptionText;

    List<string[]> itemDatas = new List<string[]>();

    List<string> answerNames_Nor = new List<string>();
    List<string> answerNames_Kra = new List<string>();
    List<string> answerDiscriptions_Nor = new List<string>();
    List<string> answerDiscriptions_Kra = new List<string>();


    //ここからタイプライター
    string answerSentence;

    [SerializeField]
    [Range(0.001f, 0.3f)]
    float intervalForCharDisplay = 0.05f;

    float timeBeganDisplay = 1f;
    float timeUntilDisplay;

    int lastUpdateCharCount = -1;
    bool textUpdateCheck = false;



    // Use this for initialization
    void Awake()
    {
        answerNameText = GameObject.Find("AnswerNameText").GetComponent<Text>();
        answerDiscriptionText = GameObject.Find("AnswerDiscriptionText").GetComponent<Text>();

        var csvFile = "ItemDates";

        TextAsset csv = Resources.Load("csv/" + csvFile) as TextAsset;

        StringReader reader = new StringReader(csv.text);

        while (reader.Peek() > -1)
        {

            string line = reader.ReadLine();

            string[] values = line.Split(',');

            itemDatas.Add(values);

        }

        // Every row needs at least 21 comma-separated fields, because columns 15, 16, 19 and 20
        // hold the normal and krack names and descriptions; a shorter row throws.
        foreach (var parameters in itemDatas)
        {
            answerNames_Nor.Add(parameters[15]);
            answerNames_Kra.Add(parameters[16]);
            answerDiscriptions_Nor.Add(parameters[19]);
            answerDiscriptions_Kra.Add(parameters[20]);
        }

        if (answerKrackCheck)
        {
            answerNameText.text = "応え：" + answerNames_Kra[answerId];
            answerSentence = answerDiscriptions_Kra[answerId];
        }
        else
        {
            answerNameText.text = "応え：" + answerNames_Nor[answerId];
            answerSentence = answerDiscriptions_Nor[answerId];
        }
    }

    private void Start()
    {
        fadeFilter = GetComponent<FadeFilter>();
    }

    // Update is called once per frame
    void Update()
    {
        if (textUpdateCheck)
        {
            if (IsDisplayComplete())
            {

                fadeFilter.FadeSetUp_Text(1);

            }

            // The shown count is the elapsed fraction times the length: a 40-character sentence at
            // 0.05 s per character takes 2 s, so 1 s in it shows 20 characters.
            int displayCharCount = (int)(Mathf.Clamp01((Time.time - timeBeganDisplay) / timeUntilDisplay) * answerSentence.Length);


            if (displayCharCount != lastUpdateCharCount)
            {
                answerDiscriptionText.text = answerSentence.Substring(0, displayCharCount);
                lastUpdateCharCount = displayCharCount;
            }
        }
    }

    public void TextSetUp()
    {

        timeUntilDisplay = answerSentence.Length * intervalForCharDisplay;

        timeBeganDisplay = Time.time;
        // Starting at 0 means the text is not written until the first character is due.
        lastUpdateCharCount = 0;
        textUpdateCheck = true;
    }

    bool IsDisplayComplete()
    {
        return Time.time > timeBeganDisplay + timeUntilDisplay;
    }
}
