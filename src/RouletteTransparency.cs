/*
 * Blinks overlay images on the roulette segments in an endless cycle and can single out one
 * segment by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RouletteTransparency : MonoBehaviour {
    private List<Image> Images;
    int i;
    Image LastChanged;

    void Start()
    {
        Images = new List<Image>();
        // Each direct child must have a descendant named "krytie" with an Image; otherwise the
        // lookup result is null.
        foreach (Transform t in transform)
        {
            Images.Add(t.Find("krytie").GetComponent<Image>());
        }

        StartCoroutine(BlinkRoulette());
    }

    /// <summary>
    /// One cycle hides every overlay for 3 seconds (two 1.5s waits), shows them for 1.5 seconds,
    /// then starts a fresh coroutine for the next cycle.
    /// </summary>
    IEnumerator BlinkRoulette()
    {
        WaitForSeconds w = new WaitForSeconds(1.5f);
        foreach(Image image in Images)
        {
            image.enabled = false;
        }
        yield return w;
        yield return w;
        foreach(Image image in Images)
        {
            image.enabled = true;
        }
        yield return w;

        StartCoroutine(BlinkRoulette());
    }

    /// <summary>
    /// Hides every overlay at once.
    /// </summary>
    public void LightUpAll()
    {
        foreach (Image image in Images)
        {
            image.enabled = false;
        }
    }

    /// <summary>
    /// Hides only the overlay whose parent segment has the same name as the reward collider and
    /// shows the rest; it does not stop the blink cycle.
    /// </summary>
    public void Highlight(Collider2D reward)
    {
        foreach(Image image in Images)
        {
            if (image.transform.parent.name == reward.name)
            {
                image.enabled = false;
            }
            else
            {
                image.enabled = true;
            }
        }
    }
}
