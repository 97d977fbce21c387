/*
 * A pickup that, when a collider tagged "Player" enters its trigger, applies an effect chosen by
 * its type. The effects are more volume, coins scaled by the current audio RMS, a random laser
 * color, a multiplier, a bomb or a ship part. It then returns itself to the powerup pool and plays
 * the collection sound.
 */
using UnityEngine;



public class PowerUp : MonoBehaviour

{

    [SerializeField] internal PowerType powerupType;



	public void OnTriggerEnter2D(Collider2D other)

    {



        if (other.CompareTag("Player"))

        {



            switch (powerupType)

            {

                case PowerType.Volume:



                    // Raises the music volume by 0.1 and advances the volume bar by the same
                    // amount.
                    FFTAnalyzer.Instance.AudioSource.volume += 0.1f;

                    GameManager.Instance.VolumeBar.Progress(0.1f);



                    break;

                case PowerType.Coins:

                    // Gives 10 coins plus the RMS times 5, rounded; for example, an RMS of 0.6
                    // gives 10 + 3 = 13.
                    GameManager.Instance.AddCoins(10 + ((int)Mathf.Round(FFTAnalyzer.Instance.rmsValue * 5)));

                    break;

                case PowerType.Missle:



                    // One random color is shared by every basic laser particle system.
                    Color rand = GameManager.Instance.RandomColor();



                    foreach (ParticleSystem ps in Ship.Instance.BasicLaserParticleSystems)

                    {

                        ps.startColor = rand;

                    }

                    break;

                case PowerType.Multiplier:

                    GameManager.Instance.AddMulti();

                    break;

                case PowerType.Bomb:

                    GameManager.Instance.PickupBomb();

                    break;

                case PowerType.Part:

                    GameManager.Instance.PickupPart();

                    break;

            }



            // Returns the object to the pool, which deactivates it and moves it back to the pool's
            // default position.
            PowerupManager.Instance.DestroyPowerup(this);

            AudioManager.Instance.Collection();



        }

    }

}
