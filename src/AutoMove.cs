/*
 * Translates the object in its local space at a constant rate per second.
 */
using UnityEngine;

public class AutoMove : MonoBehaviour {
	public Vector3 moveUnitsPerSecond;

	void Update () {
		transform.Translate(moveUnitsPerSecond * Time.deltaTime, Space.Self);
	}
}
