/*
 * Runs a boss fixed at the origin with a random X/Y tilt. Each Spawning pass launches a minion
 * toward Director, enables its AIBase after 1 s, waits 4 to 7 s, then starts the next pass. Passes
 * 5 and 11 release sub-bosses, and every third pass triggers lasers. OnDestroy notifies listeners,
 * resets the shared rage multiplier, counts the kill and lets the Spawner resume.
 */
using UnityEngine;
using System.Collections;
using System;

public class TankBoss : MonoBehaviour, IBoss
{
    public Transform SpawnPos;
    public Transform Director;
    public GameObject[] SubBosses;
    public GameObject Prefab;
    int countSpawned = 0;
    public void Start()
    {
        transform.position = new Vector3(0, 0, 0);
        transform.eulerAngles = new Vector3(Helper.RandomRanges(0f, 180f), Helper.RandomRanges(0f, 180f), -50.546f);
        Singleton<AudioManager>.instance.PlayIncome();
    }
    public ParticleSystem vytvorenie;
    IEnumerator Position()
    {
        yield return new WaitForSeconds(0.2f);
        transform.position = new Vector3(0, 0, 0);
    }
    public IEnumerator Spawning()
    {
        countSpawned++;
        // From the sixth pass on, each pass raises the static rageDamageMultiplier. OnDestroy
        // resets it to 0.
        if(countSpawned > 5)
        {
            GameManager.rageDamageMultiplier++;
        }
        vytvorenie.Play();
        var minion = Instantiate(Prefab, SpawnPos.position, transform.rotation);
        var tankAI = minion.GetComponent<AIBase>();
        var r = minion.GetComponent<Rigidbody2D>();
        if (r)
        {
            r.AddForce((Director.position - SpawnPos.position).normalized * 300f);
        }
        yield return new WaitForSeconds(1f);
        if (tankAI)
            tankAI.enabled = true;
        yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 7f));
        // With countSpawned at 3, 6 or 9 the Animator gets the "lasers" trigger. After the reset
        // to -1000, multiples of 3 such as -999 also qualify.
        if (countSpawned % 3 == 0)
            GetComponent<Animator>().SetTrigger("lasers");
        if (countSpawned == 5)
        {
            yield return new WaitForSeconds(2f);
            SubBosses[0].SetActive(true);
            vytvorenie.Play();
            SubBosses[0].transform.SetParent(null);
            yield return new WaitForSeconds(10f);
            // Each pass starts the next one as a new coroutine, so the chain runs until Disable
            // calls StopAllCoroutines or the object is destroyed.
            StartCoroutine(Spawning());
        }
        else if (countSpawned == 11)
        {
            SubBosses[1].SetActive(true);
            vytvorenie.Play();
            SubBosses[1].transform.SetParent(null);
            yield return new WaitForSeconds(2f);
            SubBosses[2].SetActive(true);
            vytvorenie.Play();
            SubBosses[2].transform.SetParent(null);
            // With a negative count, the rage increments stop, and another 1006 passes are needed
            // before the count exceeds 5 again.
            countSpawned = -1000;
            StartCoroutine(Spawning());
        }
        else
        {
            StartCoroutine(Spawning());
        }
    }

    public event EventHandler OnDestroyed;

    private void OnDestroy()
    {
        if (OnDestroyed != null)
            OnDestroyed(this, EventArgs.Empty);
        GameManager.rageDamageMultiplier = 0;
        Singleton<GameManager>.instance.BossesKilled++;
        // Clearing this flag lets Spawner.Update leave its boss-only branch.
        Singleton<Spawner>.instance.BossIsSpawned = false;
    }

    public void Disable()
    {
        GetComponent<Animator>().enabled = false;
        StopAllCoroutines();
    }
}
