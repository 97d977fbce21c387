/*
 * Follows the object found by name at Start, moving at Speed and facing the travel direction;
 * Speed is scaled by loudness unless dontchangespeed is set.
 */
using UnityEngine;

public class AISlowFollow : AI
{
	private Rigidbody2D _rigid;
	public Transform goal;
	Vector2 dir;
	public bool dontchangespeed;
	public void Start () {
		// GameObject.Find returns null when no object has that name, and reading transform from it
		// then throws.
		goal = GameObject.Find("New sprite player").transform;
		_rigid = GetComponent<Rigidbody2D>();
		if(!dontchangespeed){
			
			Speed *= Singleton<FFTAnalyzer>.instance.rmsValue;
		}
	}
    private void Update () {
        dir = (goal.position - transform.position).normalized;
        _rigid.velocity = dir * Speed;
        float a = Mathf.Atan2(dir.y, dir.x)*Mathf.Rad2Deg;
        this.ThisTransform.rotation = Quaternion.AngleAxis(a - 90, Vector3.forward);
	}
}
