/*
 * Chases the Ship at a fixed, unscaled Speed, rewriting the Rigidbody2D velocity every frame and
 * rotating the sprite so its up axis faces the Ship.
 */
using UnityEngine;

public class AIBaseQuick : AI
{
	private Rigidbody2D _rigid;
	Vector2 dir;
	public void Start () {
		_rigid = GetComponent<Rigidbody2D>();
    }
    private void Update () {
        dir = (Singleton<Ship>.instance.ThisTransform.position - ThisTransform.position).normalized;
        _rigid.velocity = dir * Speed;
        ThisTransform.rotation =
            Quaternion.AngleAxis(
                Mathf.Atan2(dir.y, dir.x)
                   *
                Mathf.Rad2Deg - 90
                , Vector3.forward);
	}
}
