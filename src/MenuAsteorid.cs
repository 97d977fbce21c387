/*
 * Moves a decorative menu asteroid from a random spawn point toward a fixed point and returns it
 * to a spawn when it meets a Junk trigger. On click it breaks into its child parts and is replaced
 * by a fresh asteroid.
 */
using UnityEngine;

public class MenuAsteorid : MonoBehaviour
{
    public Transform[] Spawns;

    private Rigidbody2D rigid;

    public GameObject DestroyEffect;
    public GameObject NewAsteorid;

    public void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        Transition();
    }

    public void Transition()
    {
        transform.position = Spawns[Random.Range(0, Spawns.Length)].position;
        // The scale is multiplied on every Transition, so repeated respawns compound the size
        // change.
        transform.localScale *= Random.Range(.8f,1.2f);
        // The normalized direction gives a speed of one unit per second toward the fixed point.
        var dir = (new Vector3(-7.47f, -1.28f) - transform.position).normalized;
        rigid.velocity = dir;

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Junk"))
        {
            Transition();
        }
    }


    private void OnMouseDown()
    {
        Damage();
    }

    public void Damage()
    {
        int i = 1;
        for (int j = 0; j < transform.childCount; j++)
        {
            var child = transform.GetChild(j);
            Vector2 direction = (child.position - transform.position).normalized;
            var rb2D = child.GetComponent<Rigidbody2D>();
            rb2D.velocity = rigid.velocity;
            rb2D.isKinematic = false;

            // The first four children are pushed outward from the center with torques of +300,
            // -300, -300 and +300; any further child keeps only the inherited velocity.
            if (i == 1)
            {
                rb2D.AddForce(direction * 2000f);
                rb2D.AddTorque(300f);
            }
            else if (i == 2)
            {
                rb2D.AddForce(direction * 2000f);
                rb2D.AddTorque(-300f);
            }
            else if (i == 3)
            {
                rb2D.AddForce(direction * 2000f);
                rb2D.AddTorque(-300f);
            }
            else if (i == 4)
            {
                rb2D.AddForce(direction * 2000f);
                rb2D.AddTorque(300f);
            }
            i++;
            child.GetComponent<Collider2D>().enabled = true;
        }
        // Detaching lets the parts outlive the Destroy below.
        transform.DetachChildren();

        Instantiate(DestroyEffect, transform.position, Quaternion.identity);
        // Spawns is assigned right after Instantiate, before the new asteroid's Start runs its
        // first Transition.
        Instantiate(NewAsteorid).GetComponent<MenuAsteorid>().Spawns = Spawns;
        Destroy(gameObject);
    }
}
