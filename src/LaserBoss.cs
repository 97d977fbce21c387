/*
 * Drives a boss whose lasers and audio are switched together by StartLasers and StopLasers, and
 * which spawns airerPrefab at three fixed points. Only SpawnAirer1 counts phases; after the third,
 * each call raises the shared rage multiplier. Destruction notifies OnDestroyed listeners, resets
 * that multiplier, counts the kill and clears the spawner's boss flag.
 */
using System;
using UnityEngine;

public class LaserBoss : MonoBehaviour, IBoss
{
    public GameObject[] lasers;
    public GameObject airerPrefab;
    private AudioSource source;

    private int phase;

    private void Start()
    {
        transform.position = Vector3.zero;
        source = GetComponent<AudioSource>();
        AudioManager.instance.PlayIncome();
    }

    public void StartLasers()
    {
        foreach (var laser in lasers)
        {
            laser.SetActive(true);
        }
        source.Play();
    }

    public void StopLasers()
    {
        foreach (var laser in lasers)
        {
            laser.SetActive(false);
        }
        source.Stop();
    }

    public event EventHandler OnDestroyed;
    private void OnDestroy()
    {
        if (OnDestroyed != null)
            OnDestroyed(this, EventArgs.Empty);
        GameManager.rageDamageMultiplier = 0;
        GameManager.instance.BossesKilled++;
        Spawner.instance.BossIsSpawned = false;
    }
    public void SpawnAirer1()
    {
        phase++;
        if (phase > 3)
            GameManager.rageDamageMultiplier++;
        Instantiate(airerPrefab, new Vector3(0.3f, 0.86f), Quaternion.identity);
    }
    public void SpawnAirer2()
    {
        Instantiate(airerPrefab, new Vector3(0.393f, -0.41f), Quaternion.identity);
    }
    public void SpawnAirer3()
    {
        Instantiate(airerPrefab, new Vector3(0.36f, -1.65f), Quaternion.identity);
    }
    public void Disable()
    {
        // Disabling the Animator freezes the boss before its lasers and sound are switched off.
        GetComponent<Animator>().enabled = false;
        StopLasers();
    }
}
