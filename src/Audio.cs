/*
 * Persistent audio singleton that plays clips from an effects array or a background array on one
 * of two AudioSources, with volumes restored from SecurePlayerPrefs at start.
 */
using UnityEngine;
using SecPlayerPrefs;

public class Audio : MonoBehaviour
{
    public AudioClip[] effects = new AudioClip[1]; // effects from button
    public AudioClip[] bg = new AudioClip[2];

    public AudioSource[] audioSource = new AudioSource[2];

    public static Audio Instance;

    /// <summary>
    /// The first instance becomes Instance; a later duplicate destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        // Source 0 carries background music and source 1 carries effects; both default to volume 1
        // when nothing is stored.
        audioSource[0].volume = SecurePlayerPrefs.GetFloat("bgVolume", 1);
        audioSource[1].volume = SecurePlayerPrefs.GetFloat("effectsVolume", 1);
    }

    /// <summary>
    /// audioIndex must lie within the chosen clip array; SourceStream.First also turns on looping
    /// for source 0, and nothing here turns it off.
    /// </summary>
    public void PlaySound(SourceStream asType, AudioType type, int audioIndex)
    {
        AudioClip[] clip = null;

        switch (type)
        {
            case (AudioType.Effect):
                clip = effects;
                break;
            case (AudioType.BG):
                clip = bg;
                break;
        }

        AudioSource source = null;

        switch (asType)
        {
            case (SourceStream.First):
                source = audioSource[0];
                source.loop = true;
                break;
            case (SourceStream.Second):
                source = audioSource[1];
                break;
        }

        source.clip = clip[audioIndex];

        source.Play();
    }
}
