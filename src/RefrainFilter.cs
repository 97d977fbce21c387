/*
 * Restarts the particle system every frame in which the audio RMS is above Value. A new random
 * color is picked only when the system is not already playing, so louder passages keep the same
 * color.
 */
using UnityEngine;



[RequireComponent(typeof(ParticleSystem))]

public class RefrainFilter : MonoBehaviour {



    ParticleSystem system;

    public float Value = 0.5f;



	// Use this for initialization

	void Start ()

    {

        system = GetComponent<ParticleSystem>();

    }

	

	// Update is called once per frame

	void Update ()

    {



        if(FFTAnalyzer.Instance.rmsValue > Value)

        {

            if(!system.isPlaying)

                system.startColor = new Color(Random.value, Random.value, Random.value, system.startColor.a);



            // Stop followed by Play restarts emission from the beginning on every loud frame.
            system.Stop();

            system.Play();

        }

    }

}
