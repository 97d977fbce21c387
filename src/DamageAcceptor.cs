/*
 * Shared enemy health: hits lower HitPoints, and at zero or below the enemy may drop a powerup
 * when on screen, explodes, plays a sound, counts a kill, scores and is either destroyed or
 * returned to its AI's pool, with GlobalTrigger given its collider. OnEnable restores the hit
 * points saved in Awake, so pooled enemies return at full health. Particle hits deal damage parsed
 * from the particle object's name plus the rage bonus.
 */
using System.Linq;
using UnityEngine;

public class DamageAcceptor : MonoBehaviour
{
    private int _savedPoints;
    private AI aiinfo;

    public int HitPoints = 4;
	
	// Powerups and other boosts
	public bool SpawnPowerup;
	public bool DestroyOnDeath;

	public int MaxScore;

	public AudioClip Explosion;

	private Transform tr;

	public GameObject DestroyEffect;

    private void Awake()
    {
        tr = transform;
        _savedPoints = HitPoints;
        // The pooled death path calls this AI's pool, so it needs an AI on the same object.
        aiinfo = GetComponents<MonoBehaviour>().OfType<AI>().FirstOrDefault();
	}

    public virtual void OnEnable()
    {
        HitPoints = _savedPoints;
    }

    public virtual void Damage(int dmg)
    {
		// A dead enemy (HitPoints at or below 0, also after an overkill) takes no more hits until
		// OnEnable restores it.
		if(HitPoints <= 0)
		{
			return;
		}
        HitPoints -= dmg;
       
		if (HitPoints <= 0)
		{
		    // Powerup drops
			if(SpawnPowerup && 
				!(tr.position.x < -8.28f || tr.position.x > 8.28f || tr.position.y < -4.4f || tr.position.y > 4)
			   )
			{
				// Rolls run in turn, each only if all earlier ones failed, so Volume's real chance
				// is 58/60 * 3/45, about 6.4%.
				if(Random.Range(0, 60) < 2)
				{
					Singleton<PowerupManager>.instance.Spawn(tr.position, PowerType.Missle);
				}
				else if(Random.Range(0,45) < 3)
				{
					Singleton<PowerupManager>.instance.Spawn(tr.position, PowerType.Volume);
				}
				else if(Random.Range(0, 25) < 3)
				{
					Singleton<PowerupManager>.instance.Spawn(tr.position, PowerType.Multiplier);
				}
				else if(Random.Range(0, 22) < 5)
				{
					Singleton<PowerupManager>.instance.Spawn(tr.position, PowerType.Coins);
				}
				else if(Random.Range(0, 90) < 3)
				{
					Singleton<PowerupManager>.instance.Spawn(tr.position, PowerType.Bomb);
				}
				else if(Random.Range(0, 100) < 3)
				{
					Singleton<PowerupManager>.instance.SpawnPart(tr.position + new Vector3(Random.value * 2, Random.value*2));
				}
			}

			Singleton<Ship>.instance.Explode(DestroyEffect, tr.position);

            Singleton<AudioManager>.instance.PlayExplosion(Explosion, .4f, .8f);

		    Singleton<GameManager>.instance.ThisLevelKills++;

			AddScore();

			if(DestroyOnDeath)
			{
				Singleton<GlobalTrigger>.instance.OnTriggerExit2D(GetComponent<Collider2D>());
				Destroy(gameObject);
			}
			else
			{
				aiinfo.GetPool().Destroy(gameObject);
				Singleton<GlobalTrigger>.instance.OnTriggerExit2D(GetComponent<Collider2D>());
			}
		}
    }

	public void OnParticleCollision(GameObject other) {
		// A particle object named 3 deals 3 plus the rage bonus; a name that is not an integer
		// makes int.Parse throw.
		Damage(GameManager.rageDamageMultiplier + int.Parse(other.name));
    }

	/// <summary>
	/// Score is MaxScore times 0.2 plus rms, capped at 1: MaxScore 100 at rms 0.5 gives 70.
	/// </summary>
	public virtual void AddScore(){
		Singleton<GameManager>.instance.AddScore(Mathf.RoundToInt
				(MaxScore * Mathf.Clamp01(0.2f + Singleton<FFTAnalyzer>.instance.rmsValue))
			    );
	}
}
