/*
 * Homing missile: pushed downward once at start, then each frame it adds velocity toward the ship
 * and turns so its sprite's up axis faces it.
 */
using System;
using UnityEngine;


public class FollowingMissile : MonoBehaviour
{
    public Rigidbody2D _rigid;


    private Vector2 dir;

    public float Speed = 5f;

    private void Start()
    {
        _rigid.AddForce(new Vector2(0f, -150f));
    }

    private void Update()
    {
        this.dir = Singleton<Ship>.instance.ThisTransform.position - transform.position;
        this.dir.Normalize();
        this._rigid.velocity += this.dir * this.Speed * 0.05f;
        // Subtracting 90 points the sprite's up axis at the ship.
        float rotZ = Mathf.Atan2(this.dir.y, this.dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(rotZ - 90f, Vector3.forward);
    }

}
