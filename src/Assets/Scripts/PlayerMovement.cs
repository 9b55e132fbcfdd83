/*
 * Runs a timed round in which a character is steered with two leg axes. Update reads the legs and
 * the Restart button, and FixedUpdate turns the leg states into speed and heading once the
 * 3-second start delay is over. While the character is moving, FixedUpdate also counts the
 * 15-second timeLeft down and writes it and the score to the UI. Start hides the item at every
 * Food spot, then shows two. Food calls PickUpFood, which adds score and 4 seconds. Hitting an
 * obstacle or running out of time sets isDead, which stops all movement.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour {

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
		timeToStart = 3f;
		score = 0;
		isDead = false;
		started = false;
        // At 90, the first target rotation is AngleAxis(-90) about up.
        angle = 90f;
        Feet.Add("Left", 0);
        Feet.Add("Right", 0);
		moving = false;
		speed = 0f;
        SettingUpFood();
    }

    void FixedUpdate()
	{
		if(started && !isDead)
		{
			oldAngle = angle;

			// With both legs idle, speed drifts back to defaultSpeed, gaining or losing
			// deceleration each step and snapping to it when closer than one step.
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
				// A two-leg forward push gains 0.00390625 per step and is capped at topForward. A
				// two-leg backward push falls to topBack, -0.0625.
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
					// If the legs point opposite ways, the character spins 6 degrees per step with
					// speed zero. A single forward leg turns it 3 degrees per step.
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
				if(Feet["Right"] > 0)
				{
					angle = angle + turnSpeed;
				}
				else
				{
					angle = angle - turnSpeed;
				}
			}
			// Keeps angle in 0..360. A step never moves it more than 6 degrees, so one correction
			// is enough.
			if(angle > 360)
			{
				angle = angle - 360;
			}
			else if(angle < 0)
			{
				angle = angle + 360;
			}
			transform.position += transform.forward * speed;

            
			Quaternion from = transform.rotation;
        	Quaternion to = Quaternion.AngleAxis(-angle, Vector3.up);
        	// The body turns at most 180 times deltaTime degrees per step toward the target, so
        	// fast spins lag.
        	transform.rotation = Quaternion.RotateTowards(from, to, 180 * Time.deltaTime);

            transform.FindChild("Char_anim").localRotation = Quaternion.identity;

			// The Timer and Scrumptious text objects are looked up by name on every moving step.
			timer = GameObject.Find("Timer").GetComponent<Text>();
			timeLeft -= Time.deltaTime;
			// Once timeLeft is below zero, isDead stops movement. PickUpFood's extra 4 seconds
			// only help before then.
			if(timeLeft < 0)
			{
				isDead = true;
			}
			// Two decimals, so 12.3456 shows as "Time: 12.35 sec.".
			timer.text = string.Format("Time: {0:0.00} sec.", timeLeft);

			scoreBoard = GameObject.Find("Scrumptious").GetComponent<Text>();
			scoreBoard.text = "Score:" + score + ".";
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
        // The reload happens at any time, alive or dead.
        if (Input.GetButtonDown("Restart"))
        {
            SceneManager.LoadScene("NewSteve");
        }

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
    /// Random.Range(1, 9) yields 1..8, so the array's first spot is never shown at setup.
    /// PickNextFood(1) then shows a second spot from the same range.
    /// </summary>
    void SettingUpFood()
    {
        foods = GameObject.FindGameObjectsWithTag("Food");

        foreach(GameObject obj in foods)
        {
            obj.transform.GetChild(0).gameObject.SetActive(false);
        }
        foods[Random.Range(1, 9)].transform.GetChild(0).gameObject.SetActive(true);

        PickNextFood(1);
    }

    void PickNextFood(int start = 0)
    {

        // Draws again until a spot with a hidden item comes up. One spot is already showing, so
        // the second one differs from it.
        int next = Random.Range(start, 9);
        bool pick = false;
            while (!pick)
        {
                pick = !foods[next].transform.GetChild(0).gameObject.activeSelf;
                if (pick == false)
                {
                    next = Random.Range(start, 9);
                }
        }
        foods[next].transform.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Called by Food on pickup: adds that food's score and 4 seconds of time.
    /// </summary>
    public void PickUpFood(int newScore)
    {
        score += newScore;
        timeLeft += 4;
    }

    /// <summary>
    /// Unlike the menu version, this also plays this object's AudioSource.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Obstacle")
        {
            GetComponent<AudioSource>().Play();
			speed = 0f;
            charAnim.SetTrigger("turtle");
			isDead = true;
        }
    }
}
