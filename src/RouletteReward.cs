/*
 * Holds a reward's name and amount on a roulette segment.
 */
using UnityEngine;

public class RouletteReward : MonoBehaviour {
    public string Name;
    public int Amount;
}
