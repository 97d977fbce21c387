/*
 * Runs a boss on two timers: every 10 seconds its rotators stop, the phase count rises and an
 * animator trigger fires, and at 19 seconds they restart with a particle burst and both timers
 * reset. From the fourth phase on, each stop raises the shared GameManager.rageDamageMultiplier,
 * which OnDestroy sets back to 0.
 */
using System;
using UnityEngine;

public class KillarBoss : MonoBehaviour, IBoss
{
    public KillarRotator move1;
    public KillarRotator move2;
    private ParticleSystem disappear;

    public Transform bossPosition;
    private float counter;
    private float counter2;
    private byte phase;

    private void Start()
    {
        disappear = transform.Find("Disappear").GetComponent<ParticleSystem>();
        transform.position = Vector3.zero;
        phase = 0;
        AudioManager.instance.PlayIncome();
    }
    public void PlayParticle()
    {
        disappear.Play();
    }

    private void Update()
    {
        counter += Time.deltaTime;
        counter2 += Time.deltaTime;
        // Trace: the stop at 10 s resets counter, and counter2 passes 19 when counter is near 9,
        // so each cycle is about 10 s moving and then 9 s stopped.
        if (counter > 10)
        {
            move1.Disable();
            move2.Disable();
            phase++;
            if (phase > 3)
                GameManager.rageDamageMultiplier++;
            bossPosition.position = new Vector3(-11.31f, -6.25f, 0);
            disappear.transform.position = bossPosition.position;
            GetComponent<Animator>().SetTrigger("killermain");
            counter = 0;
        }

        if (counter2 > 19)
        {
            move1.Enable();
            move2.Enable();
            disappear.transform.position = bossPosition.position;
            disappear.Play();
            GetComponent<Animator>().SetTrigger("killarenable");
            counter = 0;
            counter2 = 0;
        }
    }


    public void Disable()
    {
        // Switching off the component halts Update, freezing both timers.
        enabled = false;
        StopAllCoroutines();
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
}
