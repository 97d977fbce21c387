/*
 * Receives Unity's particle collision callback for this object and takes no action on it.
 */
using UnityEngine;





public class ParticleCollision : MonoBehaviour {



    void OnParticleCollision(GameObject other)

    {

       

    }

}
