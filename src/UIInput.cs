/*
 * Button that toggles between touch and swipe input and stores the choice through DataController.
 * The field touch holds the mode the next click switches to: InputType shows that mode's info,
 * saves it as the string StoredInputType and the int touch (1 for touch, 0 for swipe), then raises
 * OnDropdownValueChanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIInput : MonoBehaviour
{
    [SerializeField]
    private GameObject touchInfo = null;
    [SerializeField]
    private GameObject swipeInfo = null;
    [SerializeField]
    private GameObject swipeSens = null;

    private Button button;
    private bool touch = true;

    // Update current input on enable
    private void OnEnable()
    {
        UpdateCurrentInput();
    }
    private void OnDisable()
    {
        // The sensitivity slider is saved whenever this is disabled; the swipe branch of InputType
        // reads it back with 20 as the fallback argument.
        DataController.Instance.SaveData("swipeSens", swipeSens.GetComponentInChildren<Slider>(true).value);
    }

    private void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(InputType);
        UpdateCurrentInput();
    }

    // Get input type event (TOUCH or SWIPE) by clicking on (middle) UI info button
    private void InputType()
    {
        if (touch)
        {
            // Set touch settings
            touch = false;
            touchInfo.SetActive(true);
            swipeInfo.SetActive(false);
            swipeSens.SetActive(false);
            DataController.Instance.SaveData("StoredInputType", "TOUCH");
        }
        else
        {
            // Set swipe settings
            touch = true;
            touchInfo.SetActive(false);
            swipeInfo.SetActive(true);
            swipeSens.SetActive(true);
            swipeSens.GetComponentInChildren<Slider>().value = DataController.Instance.LoadFloatData("swipeSens", 20f);
            DataController.Instance.SaveData("StoredInputType", "SWIPE");
        }
        // Save new input settings
        DataController.Instance.SaveData("touch", touch ? 0 : 1);
        // Execute OnDropdownValueChanged event
        OnDropdownValueChanged();
    }

    public static event Action OnDropdownValueChanged = delegate { } ;

    // Update current input
    private void UpdateCurrentInput()
    {
        // A saved 1 (touch) sets touch to true, so InputType takes its touch branch, saves 1 again
        // and flips the field to false.
        touch = DataController.Instance.LoadIntData("touch") == 1 ? true : false;
        InputType();
    }
}
