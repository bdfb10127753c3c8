using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Step list is held but not yet advanced by any logic.
/// </summary>
public class Tutorial : MonoBehaviour
{
    [SerializeField]
    GameObject[] Steps;
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void NextStep()
    {
        
    }
}
