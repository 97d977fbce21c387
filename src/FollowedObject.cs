using UnityEngine;

/// <summary>
/// Target of FollowingObject; pulls a follower toward itself at limited speeds.
/// </summary>
public class FollowedObject : MonoBehaviour
{
    public void MoveFollower(Transform follower, float maxSpeed, float maxAngleSpeed)
    {
        Vector3 dir = transform.position - follower.position;
        follower.position = Vector3.MoveTowards(follower.position, transform.position, maxSpeed * Time.deltaTime);
        // On the target there is no direction to face, so the rotation is kept.
        if (dir.x == 0f && dir.y == 0f)
            return;
        // Subtracts 90 degrees because the sprite faces up while Atan2 measures from the x axis.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        Quaternion targetRotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward);
        follower.rotation = Quaternion.RotateTowards(follower.rotation, targetRotation, maxAngleSpeed * Time.deltaTime);
    }
}
