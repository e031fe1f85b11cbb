/*
 * Plays one of the inspector-assigned clips, chosen by index, through this object's AudioSource,
 * replacing any clip already playing.
 */
using UnityEngine;

public class BgmManagement : MonoBehaviour
{
    AudioSource bgmSpeaker;
    [SerializeField]
    AudioClip[] bgms;
    void Awake()
    {
        bgmSpeaker = GetComponent<AudioSource>();
    }

    void Start()
    {

    }

    void Update()
    {

    }
    public void bgmStart(int bgmNum)
    {
        bgmSpeaker.clip = bgms[bgmNum];
        bgmSpeaker.Play();
    }
}
