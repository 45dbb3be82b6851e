/*
 * Holds public damping, target, distance and transform-array fields, and Start only clears the
 * target.
 */
using UnityEngine;

public class Cam : MonoBehaviour {

	public float damping = 6f;
	public Transform target;
	public float dist;
	public Transform[] transArray;

	void Start () {
		target = null;
	}


}
