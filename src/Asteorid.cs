/*
 * Damage handler that, once hit points run out, turns each child piece into a dynamic body pushed
 * outward with spin, detaches the pieces, spawns DestroyEffect, plays the explosion sound, passes
 * its collider to GlobalTrigger.OnTriggerExit2D and destroys itself.
 */
using UnityEngine;

public class Asteorid : DamageAcceptor
{
    public float Speed = 4;

    /// <summary>
    /// Replaces DamageAcceptor.Damage without calling it, so no powerup drop, kill count or score
    /// happens here.
    /// </summary>
    public override void Damage(int dmg)
    {
        HitPoints -= dmg;
        if (HitPoints <= 0)
        {
            int pieceNumber = 1;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = this.transform.GetChild(i);
                // Pointing from this centre to the piece makes the pieces fly apart.
                Vector2 direction = (child.position - this.transform.position).normalized;
                Rigidbody2D body = child.GetComponent<Rigidbody2D>();
                body.isKinematic = false;

                // Pieces 1 and 4 spin with +300 torque, 2 and 3 with -300; a fifth or later child
                // is made dynamic and collidable but gets no force or torque.
                if (pieceNumber == 1)
                {
                    body.AddForce(direction * Speed);
                    body.AddTorque(300f);
                }
                else if (pieceNumber == 2)
                {
                    body.AddForce(direction * Speed);
                    body.AddTorque(-300f);
                }
                else if (pieceNumber == 3)
                {
                    body.AddForce(direction * Speed);
                    body.AddTorque(-300f);
                }
                else if (pieceNumber == 4)
                {
                    body.AddForce(direction * Speed);
                    body.AddTorque(300f);
                }

                pieceNumber++;

                child.GetComponent<Collider2D>().enabled = true;
            }

            // Detaching before Destroy lets the pieces outlive this object.
            this.transform.DetachChildren();

            Instantiate(DestroyEffect, transform.position, Quaternion.identity);
            Singleton<AudioManager>.instance.PlayExplosion(Explosion, .6f, .9f);
            Singleton<GlobalTrigger>.instance.OnTriggerExit2D(GetComponent<Collider2D>());
            Destroy(gameObject);
        }
    }
}
