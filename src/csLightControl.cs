/*
 * After Delay seconds, dims the light by Down per second until intensity reaches zero, then holds
 * it at zero.
 */
using UnityEngine;

public class csLightControl : MonoBehaviour {

	//ライト
	public Light _lihgt ;
	public float Delay = 0.5f;
	//減衰の速さ
	public float Down = 1f;
	private float _time;
	void Update(){
		_time += Time.deltaTime;
		if (_time > Delay) {
			
			if (_lihgt.intensity > 0f) {
				_lihgt.intensity -= Time.deltaTime * Down;
			}
			if (_lihgt.intensity <= 0f) {
				_lihgt.intensity = 0f;
			}
			
		}
	}
}
