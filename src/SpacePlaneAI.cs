/*
 * Fires the plane in a straight line at the ship's current position each time it is enabled, at a
 * speed that grows with track loudness.
 */
using UnityEngine;

public class SpacePlaneAI : AI
{
    private Rigidbody2D _rigid;

    public override void Awake()
    {
        base.Awake();
        _rigid = GetComponent<Rigidbody2D>();
    }

    public void OnEnable()
    {
        // Speed is 1.5 + 3 × rms, so rmsValue 0.5 gives 3.
        Speed = 3 * FFTAnalyzer.instance.rmsValue;
        Speed += 1.5f;

        Vector2 dir = (Ship.instance.ThisTransform.position - ThisTransform.position).normalized;

        _rigid.velocity = dir * Speed;
        // Subtracting 90 degrees turns the sprite to face its direction of travel.
        ThisTransform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg -90, Vector3.forward);
    }
}
