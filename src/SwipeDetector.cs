/*
 * Turns player input into TouchArea directions and broadcasts them through OnTouch. In SWIPE mode,
 * each touch's movement from its start, or from its last reported point, is checked against
 * minDistanceForSwipe and classified by its larger axis. In TOUCH mode, a press below the top
 * strip picks left or right by screen half. The mode is read on Start and whenever either dropdown
 * event fires, the threshold reloads on each level load, and the menu and game events decide
 * whether a sound plays with each direction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SwipeDetector : MonoBehaviour
{
    // Parsed from the stored texts "SWIPE" and "TOUCH".
    public enum InputType { SWIPE, TOUCH }

    [SerializeField]
    private float minDistanceForSwipe = 20f;

    public bool detectSwipeAfterRelease = false;

    //новый тип обработчика события
	public static event Action<AreaData> OnTouch = delegate { };

    public static InputType inputType;

    private Vector2 fingerDownPosition;
    private Vector2 fingerUpPosition;

    bool inGame = false;

    /// <summary>
    /// Подписки
    /// </summary>
    private void OnEnable()
    {
        UIInput.OnDropdownValueChanged += GetInputType;
        SettingsController.OnDropdownValueChanged += GetInputType;
        UIController.OnMenuLoaded += MenuState;
        UIController.OnGameLoaded += GameState;
        UIController.OnLevelLoad += GetInputSens;
    }

    private void OnDisable()
    {
        UIInput.OnDropdownValueChanged -= GetInputType;
        SettingsController.OnDropdownValueChanged -= GetInputType;
        UIController.OnMenuLoaded -= MenuState;
        UIController.OnGameLoaded -= GameState;
        UIController.OnLevelLoad -= GetInputSens;
    }

	private void Start()
	{
		GetInputType();
	}
	

	private void Update()
    {
		if (inputType == InputType.SWIPE)
		{
			foreach (Touch touch in Input.touches)
			{

				if (touch.phase == TouchPhase.Began)
				{
					fingerUpPosition = touch.position;
					fingerDownPosition = touch.position;
				}
				// With release detection off, every move is tested, and after a reported swipe the
				// origin moves to the current point, so one long drag can send several directions.
				if (!detectSwipeAfterRelease && touch.phase == TouchPhase.Moved)
				{
					fingerDownPosition = touch.position;
					DetectSwipe();
				}
				if (touch.phase == TouchPhase.Ended)
				{
					fingerDownPosition = touch.position;
					DetectSwipe();
				}
			}
		}
		else if (inputType == InputType.TOUCH)
		{
			if (Input.GetMouseButtonDown(0))
			{
				DetectArea();
			}
		}
    }

	void GetInputSens()
	{
		minDistanceForSwipe = DataController.Instance.LoadFloatData("swipeSens",20f);
	}

	void GetInputType()
	{
		// Enum.Parse matches case-sensitively and throws on text naming neither member; with
		// nothing stored, the "SWIPE" default applies.
		inputType = (InputType)Enum.Parse(typeof(InputType), DataController.Instance.LoadStringData("StoredInputType", "SWIPE"));
	}

	void DetectSwipe()
    {
        if (SwipeDistanceCheckMet())
        {
            if (IsVerticalSwipe())
            {
                // Screen y grows upward, so a positive difference means Up; e.g. from (100,100) to
                // (110,160) the vertical 60 beats the horizontal 10 and passes the 20 threshold,
                // giving Up.
                TouchArea dir = fingerDownPosition.y - fingerUpPosition.y > 0 ? TouchArea.Up : TouchArea.Down;
                SendDirection(dir);
            }
            else
            {
                TouchArea dir = fingerDownPosition.x - fingerUpPosition.x > 0 ? TouchArea.Right : TouchArea.Left;
                SendDirection(dir);
            }

            fingerUpPosition = fingerDownPosition;

        }
    }

    void DetectArea()
    {
        // Taps in the top 150 pixels are ignored, and a tap exactly on the middle column matches
        // neither branch.
        if (Input.mousePosition.y < Screen.height - 150)
        {
            //left panel
            if (Input.mousePosition.x < Screen.width / 2)
            {
                TouchArea dir = TouchArea.Left;
                SendDirection(dir);
            }
            //right panel
            else if ((Input.mousePosition.x > Screen.width / 2))
            {
                TouchArea dir = TouchArea.Right;
                SendDirection(dir);
            }
        }
    }

    bool IsVerticalSwipe()
    {
        return VerticalMovementDistance() > HorizontalMovementDistance();
    }

    bool SwipeDistanceCheckMet()
    {
        // Either axis alone may pass the threshold, which starts at 20 pixels until GetInputSens
        // replaces it.
        return VerticalMovementDistance() > minDistanceForSwipe || HorizontalMovementDistance() > minDistanceForSwipe;
    }

    float VerticalMovementDistance()
    {
        return Mathf.Abs(fingerDownPosition.y - fingerUpPosition.y);
    }

    float HorizontalMovementDistance()
    {
        return Mathf.Abs(fingerDownPosition.x - fingerUpPosition.x);
    }

    void SendDirection(TouchArea area)
    {
        AreaData touchData = new AreaData
        {
            Area = area
        };

        OnTouch(touchData);

        // The sound plays only in game and only while the time scale is above zero.
        if (inGame && Time.timeScale > 0)
        {
            Audio.Instance.PlaySound( SourceStream.Second, AudioType.Effect, 3);
        }
    }

    void GameState()
    {
        inGame = true;
    }

    void MenuState()
    {
        inGame = false;
    }
}
