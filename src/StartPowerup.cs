/*
 * Shows a powerup for 10 seconds only if the user owns the item named by item, and destroys it at
 * once otherwise. Use consumes the item and applies its effect: "Volume Powerup" sets full volume
 * and advances the volume bar. Any other name adds 10 to the multiplier.
 */
using UnityEngine;

public class StartPowerup : MonoBehaviour
{
    void Start()
    {
        if (Singleton<GoogleAPIHelper>.instance.ActualUserData.HasItem(item))
        {
            Destroy(gameObject, 10);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public string item;

    public void Use()
    {
        Singleton<GoogleAPIHelper>.instance.ActualUserData.UseItem(item);
        if (item == "Volume Powerup")
        {
            Singleton<FFTAnalyzer>.instance.AudioSource.volume = 1f;
            Singleton<GameManager>.instance.VolumeBar.Progress();
        }
        else
        {
            Singleton<GameManager>.instance.AddMulti(10);
        }
        Destroy(gameObject);
    }
}
