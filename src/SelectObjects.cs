/*
 * Runs simple time-based animations on its own transform. Each public method records a start time
 * from Time.realtimeSinceStartup and sets a flag, and Update advances every flagged animation
 * until it reaches its end.
 */
using UnityEngine;

public class SelectObjects : MonoBehaviour {

	private float startAnimTime;
	private float translateStartTime;
	private float camera_time;
	private float highscore_time;
	private float text_time;
	private float tile_time;
	
	private bool startAnimation;
	private bool canAnimate;
	private bool translate;
	private bool move_camera;
	private bool high_score;
	private bool text_anim;
	private bool high_score_tile;
	public Vector3 cd;
	public Vector3 cc;
	public AnimationCurve anim_high;
	// Use this for initialization
	void Awake () {	
		// SelectAnimation starts only while canAnimate is true.
		canAnimate = true;
		startAnimation = false;
		anim_high = new AnimationCurve();
		anim_high.AddKey(0.0f,0.1f);
		anim_high.AddKey(0.25f,0.12f);
		anim_high.AddKey(0.5f,0.1f);
		anim_high.AddKey(0.75f,0.12f);
		anim_high.AddKey(1.0f,0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		
		//Maximize the object size
		if(startAnimation)
		{
			// Lerp clamps t at 1, so the scale grows from 0 to 0.35 in a quarter second and then
			// ends exactly at 0.35.
			transform.localScale = Vector3.Lerp(Vector3.zero, 0.35f*Vector3.one, (Time.realtimeSinceStartup - startAnimTime)*4);
			if(transform.localScale.x == 0.35f)
				startAnimation = false;
			
		}
		
		//translate the objects
		if(translate)
		{
			// At ten times elapsed time the move from cc to cd takes 0.1 seconds.
			transform.localPosition = Vector3.Lerp(cc, cd, (Time.realtimeSinceStartup - translateStartTime)*10);
			if(transform.localPosition == cd)
				translate = false;	
		}
		
		//Move camera for juicy styles
		if(move_camera)
		{
			float cameraElapsed = Time.realtimeSinceStartup - camera_time;
			// The squared time eases in; 3e² reaches 1 at about 0.58 seconds.
			transform.position = Vector3.Lerp(cc, cd, cameraElapsed*cameraElapsed*3);
			if(transform.position == cd)
				move_camera = false;	
		}
		
		//Highscore Animation
		if(high_score)
		{
			// The curve runs over 2 seconds, pulsing the scale between 0.1 and 0.12.
			transform.localScale = Vector3.one *anim_high.Evaluate((Time.realtimeSinceStartup - highscore_time)/2);
			if(Time.realtimeSinceStartup - highscore_time > 2)	
				high_score = false;	
		}
		//TextAnimation
		if(text_anim)
		{
			float textElapsed = Time.realtimeSinceStartup - text_time;
			// 16e² reaches 1 after 0.25 seconds, growing from 0.3 to 0.35.
			transform.localScale = Vector3.Lerp(Vector3.one*0.3f, 0.35f*Vector3.one, textElapsed*textElapsed*16);
			if(transform.localScale.x == 0.35f)
				text_anim = false;	
		}
		
		if(high_score_tile)
		{
			// Uses the same curve as highscore multiplied by 3.5, giving scales from 0.35 to 0.42.
			transform.localScale = Vector3.one *anim_high.Evaluate((Time.realtimeSinceStartup - tile_time)/2)*3.5f;
			if(transform.localScale.x == 0.35f)	
				high_score_tile = false;	
		}
	}
	
	public void SelectAnimation()
	{
		if(canAnimate)
		{
			startAnimTime = Time.realtimeSinceStartup;
			startAnimation = true;
		}
	}
	
	public void Translate()
	{
		translate = true;
		translateStartTime = Time.realtimeSinceStartup;	
	}
	
	public void move_Camera()
	{
		move_camera = true;
		camera_time = Time.realtimeSinceStartup;
	}
	
	public void highscore()
	{
		high_score = true;
		highscore_time = Time.realtimeSinceStartup;
	}
	
	public void text_animation()
	{
		text_anim = true;
		text_time = Time.realtimeSinceStartup;	
	}
	
	public void tile()
	{
		high_score_tile = true;
		tile_time = Time.realtimeSinceStartup;		
	}
}
