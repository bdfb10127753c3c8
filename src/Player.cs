using UnityEngine;

/// <summary>
/// The run: the ball stays at the bottom of the tube while the pipe comes towards it. Distance
/// grows by speed x Time.deltaTime, so it follows the time scale and stops while paused.
/// </summary>
public class Player : MonoBehaviour
{
    [SerializeField] private float speed = 5f;
    [SerializeField] private Pipe pipe;

    /// <summary>
    /// How far ahead of the ball a new pipe starts, so that none of its items is on the ball.
    /// </summary>
    [SerializeField] private float pipeStartDistance = 10f;

    private bool running = true;

    private void OnEnable()
    {
        SwipeDetector.OnTouch += Turn;
        GameMenu.OnReviveFailure += StopRun;
    }

    private void OnDisable()
    {
        SwipeDetector.OnTouch -= Turn;
        GameMenu.OnReviveFailure -= StopRun;
    }

    private void Start()
    {
        NewPipe();
    }

    private void Update()
    {
        if (!running)
        {
            return;
        }

        float step = speed * Time.deltaTime;
        GameManager.Instance.distancePassed += step;

        Vector3 position = pipe.transform.localPosition;
        position.z -= step;
        pipe.transform.localPosition = position;

        // Once its far end is behind the ball, the pipe comes again from ahead.
        if (position.z + pipe.ArcLength(pipe.CurveAngle) < transform.position.z - pipe.pipeRadius)
        {
            NewPipe();
        }
    }

    private void NewPipe()
    {
        pipe.transform.localPosition = new Vector3(0f, 0f, transform.position.z + pipeStartDistance);
        pipe.Generate();
    }

    /// <summary>
    /// Left and right move the ball one place round the ring by turning the pipe under it.
    /// </summary>
    private void Turn(AreaData data)
    {
        if (data.Area == TouchArea.Left)
        {
            pipe.Turn(1);
        }
        else if (data.Area == TouchArea.Right)
        {
            pipe.Turn(-1);
        }
    }

    /// <summary>
    /// The run is over once the die menu is left for the menu.
    /// </summary>
    private void StopRun()
    {
        running = false;
    }
}
