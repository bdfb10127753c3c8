/*
 * At start, shows either the tutorial or the main menu depending on the "firstLaunch" value from
 * DataController, and keeps a single instance reachable through Instance.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    bool firstLaunch = true;
    public static TutorialManager Instance { get; private set; }

    [Header("Tutorial Object")]
    [SerializeField]
    GameObject Tutorial;

    [Header("Main Menu Object")]
    [SerializeField]
    GameObject MainMenu;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // A second copy destroys its object, though the lines below still run for it this
            // frame.
            Destroy(gameObject);
        }

        // A stored 0, or no value with its default of 0, means the tutorial hasn't been skipped;
        // SkipTutorial saves 1 so later runs open the menu.
        firstLaunch = (DataController.Instance.LoadIntData("firstLaunch", 0) == 0 ? true : false);
    }
    // Use this for initialization
    void Start()
    {
        if (firstLaunch)
        {
            Tutorial.SetActive(true);
            MainMenu.SetActive(false);
        }
        else
        {
            Tutorial.SetActive(false);
            MainMenu.SetActive(true);
        }
    }


    // Tutorial's skip button
    public void SkipTutorial()
    {
        Tutorial.SetActive(false);
        MainMenu.SetActive(true);   
        DataController.Instance.SaveData("firstLaunch", 1);
    }


}
