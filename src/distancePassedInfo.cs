/*
 * Shows GameManager's distancePassed, cut to a whole number, once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class distancePassedInfo : MonoBehaviour
{

    [SerializeField]
    Text text;
    // Use this for initialization
    void Start()
    {
        text.text = ((int)GameManager.Instance.distancePassed).ToString();
    }

}
