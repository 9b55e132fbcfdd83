/*
 * Steers a character with two leg axes and no timer, score or food. Update reads the legs as
 * integers. FixedUpdate waits 3 seconds, then turns the leg states into speed and heading changes
 * and moves along the body's forward direction. Touching an obstacle stops it for good.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuMovement : MonoBehaviour {

	public GameObject[] foods;
	public const int maxFoods = 10;

	public float speed;
	public float oldAngle;
	public float angle;

    public const float defaultSpeed = 0.0125f * 2.5f;
    public const float deceleration = 0.00078125f * 2.5f;
    public const float topForward = 0.125f;
    public const float topBack = -0.0625f;
    public const float turnSpeed = 3f;

	public const int startTime = 15;
	public float timeToStart;

    Dictionary<string, int> Feet = new Dictionary<string, int>();

	public bool started;
	public bool isDead;

	public int score;
	public float timeLeft;

	public bool moving;

	public Text timer;
	public Text scoreBoard;

    public Animator charAnim;
    // Use this for initialization
    void Start () {
		timeLeft = startTime;
		// FixedUpdate lowers this by the frame time. Once it drops below zero, started turns true
		// and startWalk fires.
		timeToStart = 3f;
		score = 0;
		isDead = false;
		started = false;
        angle = 0f;
        Feet.Add("Left", 0);
        Feet.Add("Right", 0);
        moving = false;
		speed = 0f;
    }

    void FixedUpdate()
	{
		if(started && !isDead)
		{
			oldAngle = angle;

			// With both legs idle, speed eases toward defaultSpeed (0.03125) by deceleration
			// (0.001953125) per step, and snaps to it when it is within one step. Starting from 0,
			// it reaches defaultSpeed in 16 steps.
			if(Feet["Left"] == 0 && Feet["Right"] == 0)
			{
				if(speed < defaultSpeed)
				{
					if(defaultSpeed - speed < deceleration)
						speed = defaultSpeed;
					else
                        speed += deceleration;
				}

				else if(speed > defaultSpeed)
				{
					if(speed - defaultSpeed < deceleration)
						speed = defaultSpeed;
					else
						speed -= deceleration;
				}
			}

			else if(Feet["Left"] > 0 && Feet["Right"] > 0)
			{
				// With both legs forward, speed rises by 0.00390625 per step up to 0.125. From
				// 0.03125 it reaches that cap in 24 steps.
				speed += 0.00390625f;
				if(speed > topForward)
				{
					speed = topForward;
				}
			}

			else if(Feet["Left"] < 0 && Feet["Right"] < 0)
			{
				speed -= 0.00390625f;
				if(speed < topBack)
				{
					speed = topBack;
				}
			}

			else if(Feet["Left"] > 0)
			{
				if(Feet["Right"] < 0)
				{
					// If one leg is forward and the other is back, the character spins in place at
					// 6 degrees per step and stops. If only one leg is forward, it turns 3 degrees
					// per step and keeps its speed.
					angle = angle - (turnSpeed * 2);
					speed = 0;
				}
				else
				{
					angle = angle - turnSpeed;
				}
			}

			else if(Feet["Left"] < 0)
			{
				if(Feet["Right"] > 0)
				{
					angle = angle + (turnSpeed * 2);
					speed = 0;
                }
				else
				{
					angle = angle + turnSpeed;
				}
			}

			else if(Feet["Left"] == 0)
			{
				// Here the left leg is idle and the right is not, since both-idle was handled
				// first. Right forward adds 3 degrees and right back subtracts 3.
				if(Feet["Right"] > 0)
				{
					angle = angle + turnSpeed;
				}
				else
				{
					angle = angle - turnSpeed;
				}
			}
			// One step changes the angle by at most 6 degrees, so a single wrap brings it back
			// into 0..360.
			if(angle > 360)
			{
				angle = angle - 360;
			}
			else if(angle < 0)
			{
				angle = angle + 360;
			}
			// Moves by speed units each physics step, not scaled by time.
			transform.position += transform.forward * speed;

            
			Quaternion from = transform.rotation;
        	Quaternion to = Quaternion.AngleAxis(-angle, Vector3.up);
        	// RotateTowards turns at most 180 times deltaTime degrees per step, which is 3.6
        	// degrees at a 0.02 s fixed step. A 6-degree spin therefore makes the body lag behind
        	// angle.
        	transform.rotation = Quaternion.RotateTowards(from, to, 180 * Time.deltaTime);

            // Resetting the Char_anim child each step keeps the model lined up with the body.
            transform.FindChild("Char_anim").localRotation = Quaternion.identity;
		}

		else
		{
			timeToStart -= Time.deltaTime;
			if(timeToStart < 0)
			{
				started = true;
				charAnim.SetTrigger("startWalk");
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
        // The int cast truncates toward zero, so only a full ±1 axis value counts as a step and a
        // partial press reads as 0.
        Feet["Left"] = (int)Input.GetAxis("LeftLeg");
        Feet["Right"] = (int)Input.GetAxis("RightLeg");
        
        if (Feet["Right"] == 0)
        {
            charAnim.SetTrigger("rightSlow");
        }
        else
        {
            charAnim.SetTrigger("rightFast");
        }

        if (Feet["Left"] == 0)
        {
            charAnim.SetTrigger("leftSlow");
        }
        else
        {
            charAnim.SetTrigger("leftFast");
        }
    }

    /// <summary>
    /// Setting isDead means the movement branch of FixedUpdate never runs again.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Obstacle")
        {
			speed = 0f;
            charAnim.SetTrigger("turtle");
			isDead = true;
        }
    }
}
