using System;
using UnityEngine;

/// <summary>
/// Sits on the banner shown when a rewarded video cannot load; closing it revives the run.
/// </summary>
public class OfflineBannerController : MonoBehaviour
{
    public static event Action OnOfflineBannerDisable = delegate { };

    // Close button
    public void CloseBanner()
    {
        gameObject.SetActive(false);
        OnOfflineBannerDisable();
    }
}
