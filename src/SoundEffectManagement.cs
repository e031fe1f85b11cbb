using UnityEngine;

public class SoundEffectManagement : MonoBehaviour
{
    private AudioSource audioSource_Se;
    [SerializeField] private AudioClip[] soundEffects;
    // Start is called before the first frame update
    void Start()
    {
        audioSource_Se = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// seNum indexes soundEffects directly; setting clip and calling Play cuts off any effect still
    /// playing.
    /// </summary>
    public void SoundEffectPlay(int seNum)
    {
        audioSource_Se.clip = soundEffects[seNum];
        audioSource_Se.Play();
    }
}
