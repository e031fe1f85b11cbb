/*
 * Shows a sprite, picked by index and tinted through the shared ColorManagement lookup, and hides
 * it again; Awake starts the renderer hidden. Only the first BalOpen after a close plays a sound,
 * so repeated opens just swap sprite and color.
 */
using UnityEngine;

public class SpeechBalManagement : MonoBehaviour
{
    private GameObject systemManager;
    private SpriteRenderer ballRenderer;
    private ColorManagement colorManagement;
    [SerializeField] private Sprite[] ballSprites;
    private SoundEffectManagement soundEffectManagement;
    private bool soundCheck;
    
    void Awake()
    {
        systemManager = GameObject.Find("SystemManager");
        ballRenderer = GetComponent<SpriteRenderer>();
        colorManagement = systemManager.GetComponent<ColorManagement>();
        ballRenderer.enabled = false;
        soundEffectManagement = GameObject.Find("SoundEffectSpeaker").GetComponent<SoundEffectManagement>();
    }

    void Start()
    {
        
    }
    
    void Update()
    {
       
    }

    public void BalOpen(int colorData, int spritaData)
    {
        ballRenderer.color = colorManagement.ColorReturn(colorData);
        ballRenderer.sprite = ballSprites[spritaData];
        ballRenderer.enabled = true;
        // soundCheck stays true until BalClose clears it, which keeps repeated opens silent.
        if (!soundCheck)
        {
            soundEffectManagement.SoundEffectPlay(7);
            soundCheck = true;
        }
    }
    public void BalClose()
    {
        ballRenderer.enabled = false;
        soundCheck = false;
    }
}
