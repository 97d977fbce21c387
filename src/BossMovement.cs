/*
 * Sets velocity each frame to move at Speed straight toward the Ship.
 */
using UnityEngine;

public class BossMovement : MonoBehaviour {
	private Rigidbody2D _rigid;
	public float Speed;
	public void Start () {
		_rigid = GetComponent<Rigidbody2D>();
    }
    private void Update () {
        this._rigid.velocity = (Singleton<Ship>.instance.ThisTransform.position - this.transform.position).normalized*Speed;
	}
}
