/*
 * Keeps an object at a fixed height above whatever lies up to 3 units below it.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public float offset = 1;

    private void Update()
    {
        BallPosition();
    }

    private void BallPosition()
    {
        if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, 3))
        {
            // Uses the hit object's transform y, not the hit point, plus offset.
            transform.position = new Vector3(transform.position.x, hit.transform.position.y + offset, transform.position.z);
        }

        Debug.DrawRay(transform.position, Vector3.down, Color.green, 3);
    }
}
