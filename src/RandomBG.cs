/*
 * Gives the SpriteRenderer a random sprite from Bgs once at Start, then removes this component.
 */
using UnityEngine;



public class RandomBG : MonoBehaviour

{

    public Sprite[] Bgs;



	// Use this for initialization

	void Start ()

    {

        // The integer Random.Range excludes Bgs.Length, so every index can be chosen.
        GetComponent<SpriteRenderer>().sprite = Bgs[Random.Range(0, Bgs.Length)];

        Destroy(this);

    }

}
