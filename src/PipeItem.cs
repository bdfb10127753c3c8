using UnityEngine;

/// <summary>
/// Something on the pipe's wall: a barrier or a coin.
/// </summary>
public class PipeItem : MonoBehaviour
{
    /// <summary>
    /// Puts the item on the pipe's wall as its child: curveRotation degrees along the pipe and
    /// ringRotation degrees round the ring, 0 being the bottom.
    /// </summary>
    public void Position(Pipe pipe, float curveRotation, float ringRotation)
    {
        transform.SetParent(pipe.transform, false);
        transform.localPosition = Quaternion.Euler(0f, 0f, ringRotation) * new Vector3(0f, -pipe.pipeRadius, pipe.ArcLength(curveRotation));
    }
}
