using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	Transform target;
	
	/// <summary>
	/// A maximum speed makes each step unbounded, so the piece turns fully toward the camera every
	/// frame.
	/// </summary>
	private float speed = float.MaxValue;

	// Use this for initialization
	void Start () {
		// Needs a camera tagged MainCamera at Start. A later main-camera change is not followed.
		target = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Determine which direction to rotate towards
		Vector3 targetDirection = target.position - transform.position;
		
		// The step size is equal to speed times frame time.
		float singleStep = speed * Time.deltaTime;

		// Rotate the forward vector towards the target direction by one step
		Vector3 newDirection = Vector3.RotateTowards(transform.forward, targetDirection, singleStep, 0.0f);

		// Draw a ray pointing at our target
		Debug.DrawRay(transform.position, newDirection, Color.red);
		
		// Calculate a rotation a step closer to the target and applies rotation to this object
		transform.rotation = Quaternion.LookRotation(newDirection);
	}
}
