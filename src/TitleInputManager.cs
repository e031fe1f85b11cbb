/*
 * Handles title-screen keys once inputTrue has been called. Space plays a sound and starts a fade
 * once, X plays a sound and starts a different fade, and holding L for over three seconds while a
 * save exists deletes all PlayerPrefs. Start picks the prompt from the "saveCheck" key and shows
 * the reset hint only when that key exists.
 */
using UnityEngine;

public class TitleInputManager : MonoBehaviour
{
    private FadeFilter fadeFilter;
    private SoundEffectManagement soundEffectManagement;
    private bool inputEnable;
    public static bool gameStartCheck;
    private bool startInputCheck;
    [SerializeField] private UnityEngine.UI.Text startText;
    [SerializeField] private UnityEngine.UI.Text resetText;

    private float timer;
    
    // Start is called before the first frame update
    void Start()
    {
        soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();
        fadeFilter = GetComponent<FadeFilter>();
        fadeFilter.FadeFirstSetup();
        if (PlayerPrefs.HasKey("saveCheck"))
        {
            // A stored 1 shows the same prompt as having no save; any other value shows the prompt
            // for starting again.
            if (PlayerPrefs.GetInt("saveCheck") == 1)
            {
                startText.text = "スペースキー：物語を始める\nXキー：物語をを閉じる";
            }else{
                startText.text = "スペースキー：もう一度物語を始める\nXキー：物語をを閉じる";
            }
            resetText.enabled = true;
        }else{
            startText.text = "スペースキー：物語を始める\nXキー：物語をを閉じる";
            resetText.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (inputEnable && startInputCheck == false)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                soundEffectManagement.SoundEffectPlay(0);
                fadeFilter.FadeSetUp(0,4,0,0);
                // After Space, startInputCheck blocks every key; X sets it to false, so X leaves
                // the keys usable.
                startInputCheck = true;
            }
            if (Input.GetKeyDown(KeyCode.X)) 
            {
                soundEffectManagement.SoundEffectPlay(11);
                startInputCheck = false;
                fadeFilter.FadeSetUp(0,5,1,0);
            }
            if (Input.GetKey(KeyCode.L) && PlayerPrefs.HasKey("saveCheck"))
            {
                timer += Time.deltaTime;
            }
            // timer resets only after a deletion, so separate holds of L add up. After DeleteAll
            // the key is gone, which stops this branch from repeating.
            if (timer > 3 && PlayerPrefs.HasKey("saveCheck"))
            {
                fadeFilter.saveCheck = false;
                PlayerPrefs.DeleteAll();
                soundEffectManagement.SoundEffectPlay(8);
                resetText.enabled = false;
                timer = 0;
            }
        }
    }

    public void inputTrue(){
        inputEnable = true;
    }
}
