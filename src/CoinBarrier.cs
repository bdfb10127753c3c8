/*
 * On contact with the Player, plays effect clip 4 on the second audio source, raises OnCoinTouch
 * with 1 and destroys the coin.
 */
using System;
using UnityEngine;

public class CoinBarrier : MonoBehaviour
{
    public static event Action<int> OnCoinTouch = delegate { };

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Audio.Instance.PlaySound(SourceStream.Second, AudioType.Effect, 4);

            OnCoinTouch(1);
            Destroy(gameObject);
        }
    }
}
