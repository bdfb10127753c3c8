/*
 * Raises the static OnCrashed event when an object tagged "Player" enters this trigger.
 */
using System;
using UnityEngine;

public class Barrier : MonoBehaviour
{
    /// <summary>
    /// The empty default delegate keeps the call valid when nothing is subscribed.
    /// </summary>
    public static event Action OnCrashed = delegate { };
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            //логика столкновения
            OnCrashed();
        }
    }
}
