/*
 * Steers an enemy straight at the Ship each frame by setting Rigidbody2D velocity, and turns the
 * sprite to face the Ship.
 */
using UnityEngine;

public class AIBase : AI
{
	private Rigidbody2D _rigid;
	Vector2 dir;
	public bool dontchangespeed;
	public void Start () {
		_rigid = GetComponent<Rigidbody2D>();
		if(!dontchangespeed){
			// Speed is scaled once by the current loudness, so Speed 3 at rmsValue 0.5 becomes
			// 1.5.
			Speed *= Singleton<FFTAnalyzer>.instance.rmsValue;
		}
	}
    private void Update () {
        dir = (Singleton<Ship>.instance.ThisTransform.position - ThisTransform.position).normalized;
        _rigid.velocity = dir * Speed;
        // Subtracting 90 degrees points the sprite's up axis, not its right axis, along dir.
        ThisTransform.rotation =
            Quaternion.AngleAxis(
                Mathf.Atan2(dir.y, dir.x)
                   *
                Mathf.Rad2Deg - 90
                , Vector3.forward);
	}
}
