using UnityEngine;

/// <summary>
/// Swings local yaw around -90 degrees by plus or minus maxAngle.
/// </summary>
public class SinusRotator : MonoBehaviour {

	private float _t = 0;
	public float speed = 5.0f;
	public float maxAngle = 20;

	void Update () {

		_t += Time.deltaTime * speed; //uset the time as a parameter for the sin function
		// With speed 5 the sine completes a cycle about every 1.26 seconds.
		float wave = Mathf.Sin(_t) * maxAngle; //calculate the current angle
		Vector3 dir = Vector3.zero; // create a new direction
        // Overwrites all local rotation each frame, so x and z are always zero.
        dir.y = wave - 90; //use the previous angle as the current direction (only y) to make it point left and right
		transform.localEulerAngles = dir; //finally set the angle

	}
}
