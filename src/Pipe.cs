using UnityEngine;

/// <summary>
/// A tube segment along its local z axis. Each generation picks a new length (CurveAngle along a
/// curve of curveRadius, in CurveSegmentCount segments) and has one of its generators place items.
/// </summary>
public class Pipe : MonoBehaviour
{
    public float pipeRadius = 1f;
    public int pipeSegmentCount = 8;
    public float curveRadius = 10f;

    [SerializeField] private int minCurveSegmentCount = 8;
    [SerializeField] private int maxCurveSegmentCount = 16;
    [SerializeField] private float minCurveAngle = 60f;
    [SerializeField] private float maxCurveAngle = 120f;
    [SerializeField] private PipeItemGenerator[] generators;

    public int CurveSegmentCount { get; private set; }
    public float CurveAngle { get; private set; }

    /// <summary>
    /// Distance along the pipe from its start to the given angle of its curve.
    /// </summary>
    public float ArcLength(float curveRotation)
    {
        return curveRotation * Mathf.Deg2Rad * curveRadius;
    }

    public void Generate()
    {
        CurveSegmentCount = Random.Range(minCurveSegmentCount, maxCurveSegmentCount + 1);
        CurveAngle = Random.Range(minCurveAngle, maxCurveAngle);

        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        generators[Random.Range(0, generators.Length)].GenerateItems(this);
    }

    /// <summary>
    /// Turns the pipe round its axis by whole places of the ring.
    /// </summary>
    public void Turn(int places)
    {
        transform.localRotation = transform.localRotation * Quaternion.Euler(0f, 0f, places * 360f / pipeSegmentCount);
    }
}
