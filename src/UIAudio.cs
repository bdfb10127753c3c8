/*
 * Toggles the background and effect AudioSources between full volume and silence, saving both
 * volumes through SecurePlayerPrefs after each toggle; Start first loads the saved volumes,
 * defaulting to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using SecPlayerPrefs;

public class UIAudio : MonoBehaviour
{

    public Button[] buttons = new Button[2];

    [Space]
    [Header("Buttons images")]
    AudioSource[] sources;

    private bool effect_btn_status = false;
    private bool bg_btn_status = false;

    void Start()
    {
        sources = Audio.Instance.audioSource;

		sources[0].volume = SecurePlayerPrefs.GetFloat("bgVolume",1f);
		sources[1].volume = SecurePlayerPrefs.GetFloat("effectsVolume",1f);

		// Each status flag is true when its source is muted, so any saved volume other than
		// exactly 1 counts as muted and the next toggle sets it back to 1.
		bg_btn_status = sources[0].volume == 1 ? false : true;
		effect_btn_status = sources[1].volume == 1 ? false : true;
    }


    public void TurnOnOff(int type)
    {
        // type 0 selects the background source; any other value selects effects.
        if (type == 0)
        {
            if (bg_btn_status)
            {
                sources[0].volume = 1f;
                bg_btn_status = false;
            }
            else
            {
                sources[0].volume = 0;
                bg_btn_status = true;
            }

        }
        else
        {
            if (effect_btn_status)
            {
                sources[1].volume = 1f;
                effect_btn_status = false;
            }
            else
            {
                sources[1].volume = 0;
                effect_btn_status = true;
            }

        }
       

        Debug.Log("SOURCES 0: " + sources[0].volume);
        Debug.Log("SOURCES 1: " + sources[1].volume);


        SaveChanges();
    }

    public void SaveChanges()
    {
		SecurePlayerPrefs.SetFloat("bgVolume", sources[0].volume);
		SecurePlayerPrefs.SetFloat("effectsVolume", sources[1].volume);
    }
}
