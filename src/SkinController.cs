/*
 * Runs the skin picker: it steps an index through GameManager's skinsInfo, shows that skin's name,
 * cost or unlock hint and lock UI, and raises events so other code places the skin model under
 * skinParent. The index starts from the saved "SelectedSkin"; ConfirmSkin stores it, and
 * UnlockSkin buys the current skin through Profile and records the result through DataController.
 * Start must run first, since it fetches the UIController on the same object and sets the upper
 * bound of the index.
 */
using SecPlayerPrefs;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkinController : MonoBehaviour
{

    [SerializeField]
    Text skinName;

    [SerializeField]
    GameObject skinParent;

    [SerializeField]
    int skinCost;

    [Space]
    [SerializeField]
    GameObject unlockInfo;
    [SerializeField]
    GameObject costInfoCanvas;
    [SerializeField]
    Text costInfoText;
    UIController uiController;

    int currentSkinID;
    int maxSkinID = 1;


    public static event Action<GameObject> OnSkinAssign = delegate { };
    public static event Action<GameObject,int> OnSkinSelect = delegate { };
    public static event Action OnSkinUnlock = delegate { };

    void Start()
    {
        OnSkinAssign(skinParent);

        uiController = GetComponent<UIController>();

        currentSkinID = SecurePlayerPrefs.GetInt("SelectedSkin");
        if (skinName != null)
        {
            skinName.text = GameManager.Instance.skinsInfo[currentSkinID].name;
        }

        maxSkinID = GameManager.Instance.skinsInfo.Length - 1;
    }

    public void ChoosePrevSkin()
    {
        // Clamping stops at the ends instead of wrapping: at index 0 a further step back stays on
        // 0 and reloads that skin.
        currentSkinID = Mathf.Clamp(currentSkinID - 1, 0, maxSkinID);
        SelectSkin(currentSkinID);
    }

    public void ChooseNextSkin()
    {
        currentSkinID = Mathf.Clamp(currentSkinID + 1, 0, maxSkinID);
        SelectSkin(currentSkinID);
    }

    public void SelectSkin(int ID)
    {
        skinName.text = GameManager.Instance.skinsInfo[ID].name;

        // Chooses the cost panel state: 0 shows the price for a locked non-quest skin, 1 shows the
        // unlock hint for a locked quest skin, and 2 hides both for an unlocked skin.
        if (!GameManager.Instance.skinsInfo[ID].isQuestable && !GameManager.Instance.skinsInfo[ID].isUnlocked)
        {
            UpdateCostInfo(0);
        }
        else if (GameManager.Instance.skinsInfo[ID].isQuestable && !GameManager.Instance.skinsInfo[ID].isUnlocked)
        {
            UpdateCostInfo(1);
        }
        else
        {
            UpdateCostInfo(2);
        }

        // Destroys the object carrying the first Rigidbody in or under skinParent before
        // OnSkinSelect is raised for the new ID.
        if (skinParent.GetComponentInChildren<Transform>().gameObject != null)
        {
            Destroy(skinParent.GetComponentInChildren<Rigidbody>().gameObject);
        }

        uiController.LoadLockUI(GameManager.Instance.skinsInfo[ID].isUnlocked, GameManager.Instance.skinsInfo[ID].isQuestable);

        OnSkinSelect(skinParent, ID);
    }

    public void RefreshSkin()
    {
        currentSkinID = SecurePlayerPrefs.GetInt("SelectedSkin");
        skinName.text = GameManager.Instance.skinsInfo[currentSkinID].name;

        if (skinParent.GetComponentInChildren<Transform>().gameObject != null)
        {
            Destroy(skinParent.GetComponentInChildren<Rigidbody>().gameObject);
        }

        uiController.LoadLockUI(GameManager.Instance.skinsInfo[currentSkinID].isUnlocked, GameManager.Instance.skinsInfo[currentSkinID].isQuestable);
        UpdateCostInfo(2);

        OnSkinAssign(skinParent);
    }

    public void UnlockSkin()
    {
        // Buy's result sets both the lock UI and the value saved under the skin's name, 1 if
        // bought and 0 otherwise; OnSkinUnlock fires and both cost panels hide even when the
        // purchase fails.
        bool purchase = Profile.Instance.Buy(GameManager.Instance.skinsInfo[currentSkinID].cost);
        uiController.LoadLockUI(purchase, GameManager.Instance.skinsInfo[currentSkinID].isQuestable);
        DataController.Instance.SaveData(GameManager.Instance.skinsInfo[currentSkinID].name, purchase ? 1 : 0);
        OnSkinUnlock();
        UpdateCostInfo(2);
        
    }

    public void ConfirmSkin()
    {
        // Browsing with the step methods leaves "SelectedSkin" unchanged; this writes and saves
        // it.
        SecurePlayerPrefs.SetInt("SelectedSkin", currentSkinID);
        SecurePlayerPrefs.Save();
        uiController.CloseSettingsUI();
    }

    void UpdateCostInfo(int val)
    {
        if(val == 0)
        {
            unlockInfo.SetActive(false);
            costInfoCanvas.SetActive(true);
            costInfoText.text = GameManager.Instance.skinsInfo[currentSkinID].cost.ToString();
        }
        else if (val == 1)
        {
            costInfoCanvas.SetActive(false);
            unlockInfo.SetActive(true);
        }
        else
        {
            costInfoCanvas.SetActive(false);
            unlockInfo.SetActive(false);
        }
    }
}
