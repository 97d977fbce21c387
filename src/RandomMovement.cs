/*
 * An AI variant that, each time it is enabled, is launched straight at the player ship at a speed
 * set by the current audio RMS and turned to face that direction.
 */
using UnityEngine;



public class RandomMovement : AI

{

    Rigidbody2D _rigid;



    public override void Awake()

    {

        base.Awake();

        _rigid = GetComponent<Rigidbody2D>();

    }





    void OnEnable ()

    {

        // Speed is 5 × RMS; for example, an RMS of 0.4 gives 2.
        Speed = (2.5f * FFTAnalyzer.Instance.rmsValue)*2;

        Vector2 dir = (Ship.Instance.ThisTransform.position - ThisTransform.position).normalized;

        _rigid.velocity = dir * Speed;



        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg; 

        // Atan2 measures the angle from the +x axis, so subtracting 90 points the object's local
        // up axis along the direction of travel.
        ThisTransform.rotation = Quaternion.AngleAxis(angle-90, Vector3.forward);

    }



    

}
