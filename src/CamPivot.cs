/*
 * A component that exposes a public integer array and has no behaviour.
 */
using UnityEngine;

public class CamPivot : MonoBehaviour {

	public int[] angles;
}
