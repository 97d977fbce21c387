/*
 * Records each collider it touches as the roulette's current reward and plays a tick.
 */
using UnityEngine;

public class RouletteSendTrigger : MonoBehaviour {
    [SerializeField]
    AudioClip RouletteSound;

    [SerializeField]
    Roulette _roulette;

    void OnTriggerEnter2D(Collider2D other)
    {
        // The most recent collider overwrites the previous one.
        _roulette.Reward = other;

        AudioManager.instance.Play(RouletteSound, 0.9f, 1f);
    }
}
