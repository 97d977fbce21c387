/*
 * Boss whose ActualCount is lowered by Counter objects beneath it. At zero a shout plays and a
 * coroutine raises OnDestroyed, explodes every child but the last at 0.1 s steps, frees and plays
 * the last child's particle effect, credits the kill when IsBoss and destroys the boss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CaterpillarBoss : MonoBehaviour, IBoss
{

    public AudioClip Explosion;
    public AudioClip PartExpl;

    /// <summary>
    /// Every write of zero or less starts the destruction sequence.
    /// </summary>
    public int ActualCount
    {
        set
        {
            this._count = value;
            if (this._count <= 0)
            {
                Singleton<AudioManager>.instance.PlayShout();
                this.Dstr();
            }
        }
        get
        {
            return this._count;
        }
    }

    public bool IsBoss;

    public event EventHandler OnDestroyed;

    /// <summary>
    /// Writing this field directly skips the zero check in the ActualCount setter.
    /// </summary>
    public int _count;

    public void Dstr()
    {
        // Clears the global bonus that particle hits add to damage.
        GameManager.rageDamageMultiplier = 0;
        StartCoroutine(this.DstrCo());
    }
    private IEnumerator DstrCo()
    {
        if (this.OnDestroyed != null)
        {
            OnDestroyed(this, EventArgs.Empty);
        }
        var wait = new WaitForSeconds(0.1f);
        Transform t;
        for (int i = 0; i < this.transform.childCount-1; i++)
        {
            t = this.transform.GetChild(i);
            Singleton<Ship>.instance.Explode(t.position);
            t.gameObject.SetActive(false);
            Singleton<AudioManager>.instance.Play(PartExpl,.55f,.75f);
            yield return wait;
        }
        // The last child is not exploded; its first child is unparented so its particles keep
        // playing after this object is destroyed.
        t = this.transform.GetChild(this.transform.childCount-1);
        t = t.GetChild(0);
        t.SetParent(null);
        t.GetComponent<ParticleSystem>().Play(true);
        Singleton<AudioManager>.instance.Play(Explosion, .6f,1);
        if(IsBoss){
			Singleton<GameManager>.instance.BossesKilled++;
			Singleton<Spawner>.instance.BossIsSpawned = false;
			Singleton<GameManager>.instance.AddScore(2000);
		}
        Destroy(this.gameObject);
    }

    public void Disable()
    {
        StopAllCoroutines();
    }
}
