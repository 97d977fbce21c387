/*
 * Its Start and Update are empty, so the component does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ScenePersistant : MonoBehaviour {
	void Start () {
	}
	void Update () {
	}
}
