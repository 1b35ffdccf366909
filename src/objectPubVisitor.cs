/*
 * Makes an object sway and drift around its starting local position. Each frame it eases its Z
 * rotation and X offset toward random targets. It picks a new tilt about every 1.5 to 1.7 seconds
 * and a new offset about every 0.5 to 0.7 seconds.
 */
using UnityEngine;

public class objectPubVisitor : MonoBehaviour {
	float _waitZ = 0f;
	float _rotZ = 0;
	float _rotTgtZ = 0;
	float _waitX = 0f;
	float _posX = 0f;
	float _posTgtX = 0;
	Vector3 _posOffset;

	public void Awake() {
		_posOffset = transform.localPosition;
		_waitZ=Random.Range(0.1f, 1.5f);
		_waitX = Random.Range(0.1f, 0.5f);
	}

	public void Update () {
		// 回転処理.
		_rotZ += (_rotTgtZ-_rotZ)*0.1f*Time.deltaTime*30.0f;
		transform.rotation = Quaternion.Euler(0, 0f, _rotZ);
		// 抑制処理.
		if (_waitZ > 0f) {
			_waitZ -= Time.deltaTime;
			if (_waitZ <= 0f) {
				_waitZ = 1.5f + Random.Range(0f, 0.2f);
				// Integer Random.Range excludes its upper bound, so tilt targets are whole numbers
				// from -10 to 9.
				_rotTgtZ = Random.Range(-10, 10);
			}
		}
		
		// 移動処理.
		_posX += (_posTgtX-_posX)*0.02f*Time.deltaTime*30.0f;
		transform.localPosition = new Vector3(_posOffset.x+_posX, _posOffset.y, _posOffset.z);
		// 抑制処理.
		if (_waitX > 0f) {
			_waitX -= Time.deltaTime;
			if (_waitX <= 0f) {
				_waitX = 0.5f + Random.Range(0f, 0.2f);
				_posTgtX = Random.Range(-5, 5);
			}
		}
	}
}
