/*
 * Speeds the game up in steps. Once started, a coroutine waits in real time, raises Time.timeScale
 * by timeScale, and fires OnTimeScale. ResetTimeScale restores scale 1 and the first delay.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimeScaleController : MonoBehaviour
{
    
    [SerializeField]
    private float timeDelay = 5f;
    [SerializeField]
    private float timeDelayIncrement = 2f;
    [SerializeField]
    private float timeScale = 0.05f;

    private float lastTimeScale = 1f;
    private float startTimeDelay;
    private int delay;
    private bool timeScaleStatus;

    IEnumerator coroutine;

	public static event Action OnTimeScale = delegate { };

	public float LastTimeScale
	{
		get
		{
			return lastTimeScale;
		}

		private set
		{
			lastTimeScale = value;
		}
	}

    void Awake()
    {
        coroutine = IncreaseTimeScale();
        startTimeDelay = timeDelay;
    }

    public void ResetTimeScale()
    {
        lastTimeScale = 1f;
        // GameManager relies on this before its scaled wait, and the pause menu's way out leaves
        // the time scale at 0.
        Time.timeScale = lastTimeScale;
        delay = 0;
        timeDelay = startTimeDelay;
    }

    public void StartIncreaseTimeScale()
    {
        timeScaleStatus = true;
        StartCoroutine(coroutine);
    }

    public void StopIncreaseTimeScale()
    {
        timeScaleStatus = false;
        StopCoroutine(coroutine);
    }


    IEnumerator IncreaseTimeScale()
    {
        while (timeScaleStatus)
        {
            float endTime = Time.realtimeSinceStartup + timeDelay;
            // Uses the real-time clock so the changing scale does not shorten the wait, and exits
            // when one second remains, so a 5-second delay gives about 4 seconds.
            while (endTime - Time.realtimeSinceStartup > 1)
            {
                yield return null;
            }

            // delay counts finished steps, so timeDelayIncrement is first added after the seventh
            // wait; with the defaults, waits one to seven are 5 seconds, the eighth is 7 and the
            // ninth 9, while the scale goes 1.05, 1.1 and so on.
            if (delay > 5)
            {
                timeDelay += timeDelayIncrement;
            }
            LastTimeScale += timeScale;


            Time.timeScale = LastTimeScale;
            OnTimeScale();
            delay++;
        }
        yield return null;
    }

    void Log()
    {
        Debug.Log("TimeScale : " + LastTimeScale);
    }


}
