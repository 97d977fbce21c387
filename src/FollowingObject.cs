/*
 * Each frame, passes this transform and its speed limits to the target's MoveFollower, which
 * performs the movement.
 */
using UnityEngine;


public class FollowingObject : MonoBehaviour
{
	public FollowedObject target;

    public float maxSpeed = 2f;

    public float maxAngleSpeed = 180f;

    private void Update()
    {
        if(target != null)
			target.MoveFollower(transform, maxSpeed, maxAngleSpeed);
    }
}
