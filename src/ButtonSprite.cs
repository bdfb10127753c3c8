/*
 * Shows an active or inactive sprite on the button's Image, either flipping it on each call or
 * setting a given state; the active flag records which sprite is shown.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonSprite : MonoBehaviour
{
    [Space]
    [Header("Sprite replace")]
    [SerializeField]
    private Sprite Active_btn;

    [SerializeField]
    private Sprite InActive_btn;

    [SerializeField]
    private Image image;

    bool active = false;

    public void ReplaceSprite()
    {
        if (!active)
        {
            image.sprite = Active_btn;
            active = true;
        }
        else
        {
            image.sprite = InActive_btn;
            active = false;
        }
    }

    /// <summary>
    /// Sets the sprite and the flag together, so a later toggle continues from this state.
    /// </summary>
    public void ReplaceSprite(bool state)
    {
        if(state)
        {
            image.sprite = Active_btn;
        }
        else
        {
            image.sprite = InActive_btn;
        }

        active = state;

    }
}
