/*
 * Keeps a label showing the player's cash: it rereads Profile.Instance.Cash at start and after
 * purchases or skin unlocks, and shows the value passed with each CashUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class getCashInfo : MonoBehaviour
{
    [SerializeField]
    Text text;

    private void OnEnable()
    {
        // While the object is disabled the label misses these events and keeps its old value until
        // the next one after re-enabling.
        Purchaser.OnPurchaseCompleted += CheckCash;
        SkinController.OnSkinUnlock += CheckCash;
        Profile.CashUpdate += UpdateCash;
    }

    private void OnDisable()
    {
        Purchaser.OnPurchaseCompleted -= CheckCash;
        SkinController.OnSkinUnlock -= CheckCash;
        Profile.CashUpdate -= UpdateCash;
    }
    // Use this for initialization
    void Start()
    {
        CheckCash();
    }

    void CheckCash()
    {
        text.text = Profile.Instance.Cash.ToString();
    }

    void UpdateCash(int value)
    {
        if (text != null)
        {
            text.text = value.ToString();
        }
    }
}
