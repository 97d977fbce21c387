/*
 * Slowly turns the particle system toward the Ship's rotation minus 90 degrees, and at random
 * intervals gives its particles a new random start colour with the old alpha.
 */
using UnityEngine;
public class BGNoise : MonoBehaviour {

	Transform thistr;
	ParticleSystem ps;
	Color c;
    private float counter;
    private float maximum;

	void Start()
	{
		ps = GetComponent<ParticleSystem>();
		thistr = transform;
        maximum = UnityEngine.Random.Range(5,15);
	}

	void Update()
	{
        thistr.rotation = Quaternion.Lerp(thistr.rotation, Quaternion.Euler(Singleton<Ship>.instance.ThisTransform.eulerAngles - new Vector3(0,0,90)), .4f * Time.deltaTime);
	    counter += Time.deltaTime;
	    if (counter > maximum)
	    {
            counter = 0;
            ps.startColor = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, ps.startColor.a);
            // Integer Range excludes its maximum, so later intervals are 5 to 19 whole seconds,
            // while the first was 5 to 14.
            maximum = UnityEngine.Random.Range(5, 20);
		}
	}
}
