/*
 * Colours two button labels, background music and effects, from two toggle flags. Awake wires each
 * button to its toggle, and Start seeds each flag from its audio source's volume and then calls
 * each toggle once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTextReplace : MonoBehaviour
{
	[Header("BG Settings")]
	[SerializeField]
	Color activeColor;
	[SerializeField]
	Color inactiveColor;
	[Space]
	[SerializeField]
	Button button;
	[SerializeField]
	Text text;

	[Header("Effects Settings")]
	[SerializeField]
	Color activeColor2;
	[SerializeField]
	Color inactiveColor2;
	[Space]
	[SerializeField]
	Button button2;
	[SerializeField]
	Text text2;

	bool bgActive = false;
	bool effectsActive = false;

	private void Awake()
	{
		button.onClick.AddListener(ReplaceBGSprite);
		button2.onClick.AddListener(ReplaceEffectsSprite);
	}

	// Use this for initialization
	void Start()
	{
		// A volume of exactly 1 sets the flag to true, so the toggle below flips it to false and
		// shows activeColor; any other volume ends with inactiveColor and the flag true.
		bgActive = (Audio.Instance.audioSource[0].volume == 1 ? true : false);
		effectsActive = (Audio.Instance.audioSource[1].volume == 1 ? true : false);

		ReplaceBGSprite();
		ReplaceEffectsSprite();
	}

	public void ReplaceBGSprite()
	{
		if (bgActive)
		{
			text.color = activeColor;
			bgActive = false;
		}
		else
		{
			text.color = inactiveColor;
			bgActive = true;
		}
		Debug.Log(bgActive);
	}

	public void ReplaceEffectsSprite()
	{
		if (effectsActive)
		{
			text2.color = activeColor2;
			effectsActive = false;
		}
		else
		{
			text2.color = inactiveColor2;
			effectsActive = true;
		}
		Debug.Log(effectsActive);
	}
}
