/*
 * Tilts a camera toward nearby pipe walls found by two side raycasts, and keeps a player transform
 * hovering over the pipe surface below it. Every step runs in LateUpdate. A ray that hits a "Pipe"
 * collider with a steep enough normal within hitDistance slerps the camera toward a yawed target.
 * Any other hit slerps it back toward zero rotation. The right ray is handled after the left, so
 * when both hit in one frame the right result is blended on top.
 */
using UnityEngine;

public class AngleCheck : MonoBehaviour
{
    #region Features

    /// <summary>
    /// Degrees of yaw per unit of |normal.z| added to the tilt target; with delta 10 and normal.z
    /// -0.5 the y term grows by 5.
    /// </summary>
    [SerializeField] private float delta = 10f;
    /// <summary>
    /// Multiplies Time.deltaTime to give the Slerp factor, so at 60 fps and speed 10 the camera
    /// covers about a sixth of the remaining angle per frame.
    /// </summary>
    [SerializeField] private float speed = 10f;
    /// <summary>
    /// Hits at or beyond this distance ease the camera back toward zero rotation instead of tilting
    /// it.
    /// </summary>
    [SerializeField] private float hitDistance = 3;

    #endregion

    #region GameObjects

    [SerializeField] private Transform cameraTransform;
    [SerializeField] private Transform playerTransform;
    [SerializeField] private Transform child;
    /// <summary>
    /// Origin of the left ray, which is cast along this transform's forward axis.
    /// </summary>
    [SerializeField] private Transform left;
    /// <summary>
    /// Origin of the right ray, which is cast along this transform's right axis.
    /// </summary>
    [SerializeField] private Transform right;

    #endregion

    #region Smoothing

    [SerializeField] private float velocity;
    /// <summary>
    /// SmoothDamp time for the player's height; the child uses 1.5 times this value, so it settles
    /// more slowly.
    /// </summary>
    [SerializeField] private float smoothSpeed;
    /// <summary>
    /// Carries SmoothDamp velocity between frames; it must live in a field for the damping to stay
    /// continuous.
    /// </summary>
    private Vector3 currentVelocity;

    //child
    private Vector3 velocity_child;

    #endregion

    private void LateUpdate()
    {
        HitWall();
    }

    private void HitWall()
    {
        // Raycast

        RaycastHit hitLeft;

        // Unbounded ray; when it hits nothing, no branch runs and this ray leaves the camera
        // rotation unchanged.
        if (Physics.Raycast(left.position, left.forward, out hitLeft, Mathf.Infinity))
        {
            if (hitLeft.collider.tag == "Pipe")
            {
                // Only faces whose normal has a z component beyond ±0.3 count as walls to lean
                // toward.
                if (hitLeft.normal.z < -0.3f || hitLeft.normal.z > 0.3f)
                {
                    // The target Euler angles reuse the current localRotation's x, y and z
                    // components, with y increased by |normal.z| * delta.
                    if (hitLeft.distance < hitDistance)
                    {
                        // Camera tilt
                        cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler
                            (new Vector3(
                                cameraTransform.localRotation.x,
                                cameraTransform.localRotation.y +
                                (Mathf.Abs(hitLeft.normal.z) * delta),
                                cameraTransform.localRotation.z
                                )), Time.deltaTime * speed);
                    }
                    else
                    {
                        // Wall too far away: ease back toward zero rotation at the same rate.
                        cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * speed);
                    }
                }
                else
                {
                    cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * speed);
                }
            }
            else
            {
                cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * speed);
            }
        }

        RaycastHit hitRight;

        // Mirrors the left check, but subtracts the yaw offset so the camera turns the other way.
        if (Physics.Raycast(right.position, right.right, out hitRight, Mathf.Infinity))
        {
            if (hitRight.collider.tag == "Pipe")
            {
                if (hitRight.normal.z < -0.3f || hitRight.normal.z > 0.3f)
                {
                    if (hitRight.distance < hitDistance)
                    {
                        // Camera tilt
                        cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler
                            (new Vector3(
                                cameraTransform.localRotation.x,
                                cameraTransform.localRotation.y -
                                (Mathf.Abs(hitRight.normal.z) * delta),
                                cameraTransform.localRotation.z
                                )), Time.deltaTime * speed);
                    }
                    else
                    {
                        cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * speed);
                    }
                }
                else
                {
                    cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * speed);
                }
            }
            else
            {
                cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * speed);
            }
        }

        RaycastHit hitDown;

        // Limited to 10 units; with no hit, the player's height is left unchanged.
        if (Physics.Raycast(playerTransform.position, -playerTransform.up, out hitDown, 10f))
        {
            Debug.DrawRay(playerTransform.position, -playerTransform.up * hitDown.distance, Color.yellow);

            if (hitDown.collider.tag == "Pipe")
            {
                // The target local y is the current y minus the hit distance plus 0.21, so the
                // player settles 0.21 above the surface; y 5 with distance 1 gives a target of
                // 4.21.
                if(hitDown.distance > 0.02f)
                {
                    playerTransform.localPosition = Vector3.SmoothDamp(playerTransform.localPosition, new Vector3(playerTransform.localPosition.x, playerTransform.localPosition.y - hitDown.distance + 0.21f, playerTransform.localPosition.z), ref currentVelocity, smoothSpeed);

                    // The child is optional; when assigned, it is damped toward its parent's local
                    // origin.
                    if(child != null)
                    {
                        child.localPosition = Vector3.SmoothDamp(child.localPosition, Vector3.zero, ref velocity_child, smoothSpeed * 1.5f);
                    }
                }
                
            }
        }
    }
}
