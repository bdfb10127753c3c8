/*
 * Shakes this camera's rotation with DOTween whenever GameMenu raises OnReviveFailure, using the
 * serialized duration, strength, vibrato and randomness.
 */
using UnityEngine;
using DG.Tweening;

public class CameraControl : MonoBehaviour
{
    #region Camera

    private Camera objCamera;

    #endregion

    #region ShakeFeatures

    [SerializeField] private float duration;
    [SerializeField] private float strength;
    [SerializeField] private int vibrato;
    [SerializeField] private float randomness;

    #endregion

    /// <summary>
    /// The subscription follows the component's enabled state, so a disabled camera does not shake.
    /// </summary>
    private void OnEnable()
    {
        GameMenu.OnReviveFailure += CameraShake;
    }

    private void OnDisable()
    {
        GameMenu.OnReviveFailure -= CameraShake;
    }

    private void Start()
    {
        // Requires a Camera on the same GameObject.
        objCamera = GetComponent<Camera>();
    }

    private void CameraShake()
    {
        objCamera.DOShakeRotation(duration, strength, vibrato, randomness);
    }
}
