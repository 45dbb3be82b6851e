/*
 * Moves this object, usually a camera, toward a source transform's scaled x and y, with a dead
 * zone, an offset, clamping to Min and Max and optional SmoothDamp easing; z is never changed.
 * Each frame Update counts duration down. Once it runs out, Update takes the next FollowInfo from
 * followQueue, which sets a new source, duration, threshold and smoothing. ExecuteInEditMode makes
 * the component run in the editor too.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CameraFollow : MonoBehaviour {

	public Transform thisTransform; 
	public Transform source;

	public bool followX = true;
	public bool followY = true;

	public Vector3 scale = Vector3.one;
	/// <summary>
	/// The default never runs out in practice, so without a queue the first source is followed
	/// indefinitely.
	/// </summary>
	public float duration = float.MaxValue;
	public Vector2 offset = Vector2.zero;
	public Vector2 Min = new Vector2(-float.MaxValue, -float.MaxValue);
	public Vector2 Max = new Vector2(float.MaxValue, float.MaxValue);

	public Vector2 threshold = Vector2.zero;
	public float smoothTime = 0.3f;
    public List<FollowInfo> followQueue;


	/// <summary>
	/// SmoothDamp's velocity for each axis, carried across frames and across changes of target.
	/// </summary>
	private Vector2 velocity;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
        UpdatePosition();

	}
	
	// Update is called once per frame
	void Update () {
	    duration -= Time.deltaTime;
        if (duration > 0f)
        {
            UpdatePosition();
        }
        else
        {
            if (followQueue != null)
            {
                if (followQueue.Count > 0)
                {
                    FollowInfo info = followQueue[0];
                    followQueue.RemoveAt(0);
                    // A zero or negative duration is used up on the next frame, which then pops
                    // the following entry.
                    duration = info.duration;
                    source = info.source;
                    threshold = info.threshold;
                    smoothTime = info.smoothTime;
                }
            }
            // The camera goes on following the target it has.
            UpdatePosition();
        }
	}

	void UpdatePosition () {	
		if (source != null)
        {
			if (followX || followY)
            {
				// scale multiplies the source position, so with a scale of 0.5 the camera moves
				// half as far as the source.
				float newX = source.position.x * scale.x;
				float newY = source.position.y * scale.y;
				
				Vector2 unshiftedPosition = new Vector2 (thisTransform.position.x - offset.x, thisTransform.position.y - offset.y);
				// Dead zone: with the unshifted camera at x 10 and a threshold of 2, a source at
				// 13 gives a target of 11, trailing it by 2, while a source at 11.5 stays inside
				// the zone and keeps 10.
				if (newX > unshiftedPosition.x && newX > unshiftedPosition.x + threshold.x) {
					newX -= threshold.x;
				} else if (newX < unshiftedPosition.x && newX < unshiftedPosition.x - threshold.x) {
					newX += threshold.x;
				} else {
					newX = unshiftedPosition.x;
				}				
				if (newY > unshiftedPosition.y && newY > unshiftedPosition.y + threshold.y) {
					newY -= threshold.y;
				} else if (newY < unshiftedPosition.y && newY < unshiftedPosition.y - threshold.y) {
					newY += threshold.y;
				} else {
					newY = unshiftedPosition.y;
				}
				
				newX += offset.x;
				newY += offset.y;
				
				// Clamping comes after the offset is added back, so Min and Max bound the camera's
				// real position.
				newX = Mathf.Clamp(newX, Min.x, Max.x);
				newY = Mathf.Clamp(newY, Min.y, Max.y);
				
				// The smoothed branch damps only the followed axes.
				if (smoothTime > 0f) {
					thisTransform.position = new Vector3 () {
						x = followX ? Mathf.SmoothDamp (thisTransform.position.x, newX, ref velocity.x, smoothTime) : thisTransform.position.x,
						y = followY ? Mathf.SmoothDamp (thisTransform.position.y, newY, ref velocity.y, smoothTime) : thisTransform.position.y,
						z = thisTransform.position.z
					};				
				} else {
					thisTransform.position = new Vector3 () {
						x = followX ? newX : thisTransform.position.x,
						y = followY ? newY : thisTransform.position.y,
						z = thisTransform.position.z
					};				
				}				
			}            		
        }
    }

    public void SetQueue(List<FollowInfo> queue)
    {
        // Zero makes the next Update count below zero, so it pops the first queued entry at once.
        duration = 0f;
        this.followQueue = queue;
    }

    /// <summary>
    /// Sets the source, snaps to initialPos keeping z, and drops any queue; duration and the
    /// SmoothDamp velocity keep their values.
    /// </summary>
    public void ResetPosition(Transform source, Vector2 initialPos, float smootTime)
    {
        this.source = source;
        this.followQueue = null;
        if (smoothTime > 0f)
        {
            this.transform.position = new Vector3(initialPos.x, initialPos.y, this.transform.position.z);
        }
        else
        {
            this.transform.position = new Vector3(initialPos.x, initialPos.y, this.transform.position.z);
        }

    }

    public class FollowInfo {
        public Transform source;
        public float duration;
        /// <summary>
        /// Declared as a Vector3, but only x and y survive once it is copied into the Vector2
        /// threshold.
        /// </summary>
        public Vector3 threshold;
        public float smoothTime;

        public FollowInfo(GameObject go, Vector3 threshold, float smoothTime, float duration)
        {
            // A null GameObject gives a null source, and UpdatePosition does nothing while source
            // is null, so the camera holds still for that entry's duration.
            if (go != null)
            {
                this.source = go.transform;
            }
            else
            {
                this.source = null;
            }
            this.duration = duration;
            this.smoothTime = smoothTime;
            this.threshold = threshold;
        }

        public FollowInfo(Transform tx, Vector3 threshold, float smoothTime, float duration)
        {
            this.source = tx;
            this.duration = duration;
            this.smoothTime = smoothTime;
            this.threshold = threshold;
        }
    }

}
