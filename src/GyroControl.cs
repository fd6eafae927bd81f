/*
 * Moves this object by each frame's change in gyro gravity, times fMoveKeisu.
 */
using UnityEngine;
using System.Collections;

public class GyroControl : MonoBehaviour
{
	public float fMoveKeisu = 20f;
	Vector3 v3GravityBefore;

	void Start ()
	{
		Input.gyro.enabled = true;
		v3GravityBefore = Input.gyro.gravity;
	}

	//傾きの変化分だけ背景をずらす(演出の移動を邪魔しないように)
	void Update ()
	{
		Vector3 v3Gravity = Input.gyro.gravity;
		// A rise of 0.1 in gravity x moves the object +2 in x at the default of 20.
		transform.localPosition += new Vector3 (v3Gravity.x - v3GravityBefore.x, v3Gravity.y - v3GravityBefore.y, 0) * fMoveKeisu;
		v3GravityBefore = v3Gravity;
	}
}
