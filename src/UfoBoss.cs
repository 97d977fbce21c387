/*
 * Runs a boss whose collider stays off until Rotate is called. Rotate then starts a repeating
 * Rotation cycle. Each cycle shows every laser for 2 s without damage, hides 0 to 2 at random,
 * arms the rest, spins the holder in a random direction, then hides all and stops. From the sixth
 * cycle on, each cycle raises the shared rage multiplier. OnDestroy resets it and lets the Spawner
 * resume.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityStandardAssets.Utility;
using System;

public class UfoBoss : MonoBehaviour, IBoss
{
    public AutoMoveAndRotate LaserHolder;

    private int phase;

    private GameObject[] Lasers;

    private void Awake()
    {
        GetComponent<Collider2D>().enabled = false;
    }

    void Start()
    {
        phase = 0;
        transform.position = new Vector3(0, 0, 0);
        // Each direct child of LaserHolder is one laser. Child 1 of each laser holds its damaging
        // BoxCollider2D.
        Lasers = new GameObject[LaserHolder.transform.childCount];
        for (int i = 0; i < LaserHolder.transform.childCount; i++)
        {
            Lasers[i] = LaserHolder.transform.GetChild(i).gameObject;
            Lasers[i].SetActive(false);
        }
        Singleton<AudioManager>.instance.PlayIncome();
    }

    public void Rotate()
    {
        GetComponent<Collider2D>().enabled = true;
        StartCoroutine(Rotation());
    }

    IEnumerator Rotation()
    {
        var w = new WaitForSeconds(2f);
        phase++;
        // Integer Range(0, 3) gives 0, 1 or 2 lasers to switch off this cycle.
        int count = UnityEngine.Random.Range(0, 3);
        foreach (var item in Lasers)
        {
            item.SetActive(true);
            item.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
        }
        // Lasers are visible but harmless during this first 2 s wait.
        yield return w;
        Helper.GetRandomElements(Lasers, count).ForEach(x => { x.SetActive(false); });
        foreach (var laser in Lasers.Where(laser => laser.activeSelf))
        {
            laser.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        }
        yield return w;
        // Spin speed is 20 to 42 degrees per second, and the sign is chosen by Range(0, 2).
        LaserHolder.rotateDegreesPerSecond = new Vector3(0f, 0f, UnityEngine.Random.Range(20f, 42f) * (UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1));
        // Integer Range(4, 9) spins for 4 to 8 whole seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(4, 9));
        foreach (var item in Lasers)
        {
            item.SetActive(false);
        }
        yield return w;
        LaserHolder.GetComponent<AutoMoveAndRotate>().rotateDegreesPerSecond = Vector3.zero;
        // phase counts cycles, so the rage increment starts on the sixth cycle.
        if (phase > 5)
        {
            GameManager.rageDamageMultiplier++;
        }
        StartCoroutine(Rotation());
    }

    public event EventHandler OnDestroyed;

    void OnDestroy()
    {
        if (OnDestroyed != null)
            OnDestroyed(this, EventArgs.Empty);
        GameManager.rageDamageMultiplier = 0;
        Singleton<GameManager>.instance.BossesKilled++;
        // Passes its own collider to GlobalTrigger.OnTriggerExit2D before Spawner.BossIsSpawned is
        // cleared.
        Singleton<GlobalTrigger>.instance.OnTriggerExit2D(GetComponent<Collider2D>());
        Singleton<Spawner>.instance.BossIsSpawned = false;
    }

    public void Disable()
    {
        GetComponent<Animator>().enabled = false;
        StopAllCoroutines();
    }
}
