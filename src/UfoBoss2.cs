/*
 * Runs a boss that fires Laser1 at the ship every 3 s. After the seventh Laser1 shot it also fires
 * Laser2 every 4 s. Each shot aims the laser, plays its particles and a sound, and starts a
 * coroutine that arms the matching collider briefly. Every Laser2 shot raises the shared rage
 * multiplier, which OnDestroy resets. Disable stops Update and all coroutines.
 */
using UnityEngine;
using System.Collections;
using System;

public class UfoBoss2 : MonoBehaviour, IBoss
{

    public Transform Laser1, Laser2;

    public ParticleSystem LaserSystem1, LaserSystem2;

    private float counter, counter2;

    private byte phase;

    public Collider2D col1, col2;

    public AudioClip clip;

    void Start()
    {
        transform.position = new Vector3(0, 0, 0);
        phase = 0;
        Singleton<AudioManager>.instance.PlayIncome();
    }
    void Update()
    {
        counter += Time.deltaTime;
        if (counter > 3f)
        {
            // The direction runs from the laser to the ship, so adding 180 degrees turns the
            // laser's +x toward the ship. For example, a ship directly to the right gives
            // direction (-1, 0), which is 180 degrees; 180 + 180 gives 360, pointing right.
            Vector3 direction = Laser1.transform.position - Singleton<Ship>.instance.ThisTransform.position;
            direction.Normalize();
            float rotateAmount = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Laser1.transform.rotation = Quaternion.AngleAxis(rotateAmount + 180, Vector3.forward);
            LaserSystem1.Play();
            StartCoroutine(ActivateCollider1());
            counter = 0f;
            // phase counts Laser1 shots and controls when Laser2 joins in.
            phase++;
            Singleton<AudioManager>.instance.Play(clip, 0.6f, 1f);
        }
        // True from the seventh Laser1 shot onward.
        if (phase > 6)
        {
            counter2 += Time.deltaTime;
            if (counter2 > 4f)
            {
                Vector3 direction = Laser2.transform.position - Singleton<Ship>.instance.ThisTransform.position;
                direction.Normalize();
                float rotateAmount = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                Laser2.transform.rotation = Quaternion.AngleAxis(rotateAmount + 180, Vector3.forward);
                LaserSystem2.Play();
                StartCoroutine(ActivateCollider2());
                counter2 = 0f;
                GameManager.rageDamageMultiplier++;
                Singleton<AudioManager>.instance.Play(clip, 0.6f, 1f);
            }
        }
    }

    /// <summary>
    /// col1 is active from 1 s to 2.5 s after the shot, while the laser particles play.
    /// </summary>
    IEnumerator ActivateCollider1()
    {
        yield return new WaitForSeconds(1f);
        col1.enabled = true;
        yield return new WaitForSeconds(1.5f);
        col1.enabled = false;
    }

    /// <summary>
    /// col2 is active from 1 s to 2.4 s after the Laser2 shot.
    /// </summary>
    IEnumerator ActivateCollider2()
    {
        yield return new WaitForSeconds(1f);
        col2.enabled = true;
        yield return new WaitForSeconds(1.4f);
        col2.enabled = false;
    }

    public void Disable()
    {
        enabled = false;
        StopAllCoroutines();
    }

    public event EventHandler OnDestroyed;

    private void OnDestroy()
    {
        if (OnDestroyed != null)
            OnDestroyed(this, EventArgs.Empty);
        GameManager.rageDamageMultiplier = 0;
        Singleton<GameManager>.instance.BossesKilled++;
        Singleton<Spawner>.instance.BossIsSpawned = false;
    }
}
