/*
 * Copies the particle system's start colour RGB onto a UI Graphic every frame, keeping the
 * Graphic's own alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssignColorToParticle : MonoBehaviour {

	public ParticleSystem System;

	public Graphic Change;

	void Update () {
		Change.color = new Color(System.startColor.r,System.startColor.g,System.startColor.b, Change.color.a);
	}
}
