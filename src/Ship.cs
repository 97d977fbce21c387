/*
 * Drives the player ship. Joystick input sets velocity, the ship turns toward the closest enemy it
 * is given, and collisions with enemies or particles lower its health. When health reaches zero,
 * Die slows game time and music and starts one countdown coroutine. That coroutine shows the death
 * screen, counts down, restores normal speed, and then shows the rating. Explosions come from a
 * pool of ten instances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CnControls;
using UnityEngine.UI;

public class Ship : Singleton<Ship>
{
    internal AudioSource source;

    internal Rigidbody2D rigid;

    internal Transform ThisTransform;

    public ParticleSystem[] BasicLaserParticleSystems;
    public ParticleSystem ExplosionPrefab;
    ObjectPool<ParticleSystem> _explodePool;

    public float Speed = 10;

    [SerializeField]
    internal int _maxHp;
    internal int currHp;


    float newParticleCount;

    private int particleLife = 4;

    void Start()
    {
        // The Relax mode check runs first, and the later currHp assignment copies this
        // int.MaxValue, so health is effectively unlimited.
        if(FFTAnalyzer.instance.Mode == "Relax")
        {
            currHp = _maxHp = int.MaxValue;
        }
        rigid = GetComponent<Rigidbody2D>();

        ThisTransform = transform;

        source = GetComponent<AudioSource>();

        _explodePool = new ObjectPool<ParticleSystem>(ExplosionPrefab, 10);
        currHp = _maxHp;
    }

    private void FixedUpdate()
    {
        float x = CnInputManager.GetAxis("Horizontal");
        float y = CnInputManager.GetAxis("Vertical");

        rigid.velocity = new Vector2(x * Speed, y * Speed);

        // Damps near-diagonal input: x=y=1 gives a sum of 2, so velocity (10,10) becomes about
        // (6.67,6.67).
        if (Mathf.Abs(x) + Mathf.Abs(y) >= 1.9f)
        {
            rigid.velocity /= 1.5f;
        }
    }

    Vector3 diff;
    internal Transform ClosestEnemy;

    void Update()
    {
        // A laser sound plays only on frames where the first laser system has more live particles
        // than it had on the previous frame.
        if(BasicLaserParticleSystems[0].particleCount > newParticleCount)
        {
            source.Play();
        }
        newParticleCount = BasicLaserParticleSystems[0].particleCount;

        if (ClosestEnemy == null)
            return;

        // diff points from the enemy to the ship; adding 90 degrees to its angle aligns the
        // sprite, and turning is capped at 320 degrees per second.
        diff = (ThisTransform.position - ClosestEnemy.position).normalized;

        ThisTransform.rotation = Quaternion.RotateTowards(ThisTransform.rotation, Quaternion.AngleAxis(Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + 90, Vector3.forward), Time.deltaTime * 320.0f);
        
    }

    public void TriggerStay2D(Collider2D closestEnemy)
    {
        ClosestEnemy = closestEnemy.transform;
    }

    public void OnCollisionEnter2D(Collision2D c)
    {
        if (c.collider.CompareTag("Enemy"))
        {
            Damage(1);

            Explode(c.collider.transform.position);

            // Enemies from a pool go back to it; others have the global trigger's exit handler
            // called directly before they are destroyed.
            var info = c.collider.GetComponent<IAIInfo<AI>>();

            if (info != null && info.GetPool() != null)
            {
                info.GetPool().Destroy(c.collider.gameObject);
            }
            else
            {
                GlobalTrigger.instance.OnTriggerExit2D(c.collider);
                Destroy(c.collider.gameObject);
            }
        }
    }

    void OnParticleCollision(GameObject other)
    {
        // The colliding object's name is parsed as its damage value, and int.Parse throws if the
        // name is not an integer. With 4 points and a hit named "3", 1 point is left; a second "3"
        // brings it to -2, costs 1 HP and resets the counter to 4.
        particleLife -= int.Parse(other.name);

        if (particleLife <= 0)
        {
            Damage(1);
            particleLife = 4;
        }
    }

    public void Damage(int dmg)
    {
        currHp -= dmg;
        // Plays the camera's animation on every hit, including fatal ones.
        Camera.main.GetComponent<Animation>().Play();

        GameManager.instance.HPBar.Progress(dmg);

        if (currHp <= 0)
        {
            GameManager.instance.HPBar.Progress();
            Die();
            // Health is clamped to zero after Die, so further damage keeps calling Die, and the
            // flag stops a second countdown.
            currHp = 0;
        }
    }

    void Die()
    {
        AudioSource fftAudioSource = FFTAnalyzer.instance.AudioSource;

        float destroySpeed = 0.4f;
        Time.timeScale = destroySpeed;
        fftAudioSource.pitch = destroySpeed;

        if(!timeToDeathRunning)
            StartCoroutine(TimeToDeath());
    }

    internal bool timeToDeathRunning = false;

    IEnumerator TimeToDeath()
    {
        timeToDeathRunning = true;

        Explode(ThisTransform.position);
        DeathAndRating.instance.DeathScreen(true);

        float time = 5.0f;
        // WaitForSeconds uses scaled time, so waiting Time.timeScale (0.4) scaled seconds takes
        // about one real second while time is slowed.
        WaitForSeconds wait = new WaitForSeconds(Time.timeScale);
        while (time > 0)
        {
            // The value is decremented before display, so the counter shows 4, 3, 2, 1, 0.
            time--;
            DeathAndRating.instance.DeathCounter.text = time.ToString();
            yield return wait;
        }


        AudioSource fftAudioSource = FFTAnalyzer.instance.AudioSource;

        float destroySpeed = 1f;
        Time.timeScale = destroySpeed;
        fftAudioSource.pitch = destroySpeed;

        timeToDeathRunning = false;

        DeathAndRating.instance.RatingSingleShow(true);
    }

    public void Explode(Vector2 pos)
    {
        _explodePool.Instantiate(pos, Quaternion.identity).Play();
    }

    public void Explode(GameObject destroyEffect, Vector3 position)
    {
        // With no effect prefab, the pooled explosion is used instead.
        if (destroyEffect == null) { Explode(position); return; };
        Instantiate(destroyEffect, position, Quaternion.identity);
    }
}
