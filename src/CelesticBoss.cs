using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss that hands control between two coroutines in turn. UpdateRoutine plays a random celestic_l
/// animation unlike the last and waits 9 s; PhaseHit then shows the boss at a random spot for 10 to
/// 19 s, hides it and restarts UpdateRoutine. From the fifth phase on, each phase raises the global
/// rage damage bonus. OnDestroy raises OnDestroyed, clears that bonus, counts a boss kill,
/// deregisters the boss collider and lets the spawner spawn again.
/// </summary>
public class CelesticBoss : MonoBehaviour, IBoss
{

    GameObject BossObject;
    Animation anims;
    ParticleSystem Disappear;
    int lastAnimPos;
    int phase;

    WaitForSeconds wait;

    public event EventHandler OnDestroyed;

    void Start()
    {
        wait = new WaitForSeconds(9);
        phase = 0;
        lastAnimPos = -1;
        BossObject = this.transform.Find("boss").gameObject;
        Disappear = this.transform.Find("Disappear").GetComponent<ParticleSystem>();
        this.anims = this.GetComponent<Animation>();
        StartCoroutine(UpdateRoutine());
        Singleton<AudioManager>.instance.PlayIncome();
        this.transform.position = Vector3.zero;
    }
    private IEnumerator UpdateRoutine()
    {
        // Integer Range excludes the maximum, so with 4 clips indices 0 to 2 are drawn, playing
        // celestic_l1 to celestic_l3.
        var animIndx = UnityEngine.Random.Range(0, anims.GetClipCount() - 1);
        while (this.lastAnimPos == animIndx)
        {
            animIndx = UnityEngine.Random.Range(0, anims.GetClipCount() - 1);
        }
        this.lastAnimPos = animIndx;
        this.anims.Play("celestic_l" + (animIndx + 1));
        yield return wait;
        StartCoroutine(PhaseHit());
    }

    IEnumerator PhaseHit()
    {
        this.phase++;
        // phase counts from 1 here, so the bonus first grows on the fifth phase.
        if (this.phase > 4)
        {
            GameManager.rageDamageMultiplier++;
        }
        BossObject.transform.position = new Vector2(UnityEngine.Random.Range(-6.2f, 6.2f), UnityEngine.Random.Range(-1.81f, 1.8f));
        Disappear.transform.position = BossObject.transform.position;
        Disappear.Play(true);
        this.anims.Play("celestic_show_boss");
        // Integer Range gives 10 to 19 whole seconds.
        WaitForSeconds wait = new WaitForSeconds(UnityEngine.Random.Range(10, 20));
        yield return wait;
        Disappear.transform.position = this.BossObject.transform.position;
        Disappear.Play(true);
        anims.Stop();
        // Parking at y 10 with BossMovement off and velocity zeroed keeps the hidden boss still.
        this.BossObject.transform.position = new Vector2(0, 10);
        this.BossObject.GetComponent<BossMovement>().enabled = false;
        this.BossObject.GetComponent<Rigidbody2D>().velocity *= 0;
        StartCoroutine(UpdateRoutine());
    }

    void OnDestroy()
    {
        if (this.OnDestroyed != null)
        {
            OnDestroyed(this, EventArgs.Empty);
        }
        GameManager.rageDamageMultiplier = 0;
        Singleton<GameManager>.instance.BossesKilled++;
        // Unity's bool check is false when the object is already destroyed.
        if (this.BossObject)
        {
            Singleton<GlobalTrigger>.instance.OnTriggerExit2D(this.BossObject.GetComponent<Collider2D>());
        }
        Singleton<Spawner>.instance.BossIsSpawned = false;
    }

    /// <summary>
    /// Stops the animation and the coroutine chain.
    /// </summary>
    public void Disable()
    {
        this.GetComponent<Animation>().enabled = false;
        this.StopAllCoroutines();
    }
}
