/*
 * Moves straight at the Ship with a speed set on each enable from loudness: rms 0.5 gives 0.5 * 4
 * + 1 = 3.
 */
using UnityEngine;

public class AsteoridAI : AI
{
	private Rigidbody2D _rigid;
	public void Start () {
		_rigid = GetComponent<Rigidbody2D>();
	}
    public void OnEnable () {
        Speed = Singleton<FFTAnalyzer>.instance.rmsValue * 4f+1f;
	}
    private void Update () {
        _rigid.velocity = (Singleton<Ship>.instance.ThisTransform.position - this.ThisTransform.position).normalized*Speed;
	}
}
