/*
 * Counts countdownTimer down by frame time and shows it after a colon. It turns on tenSec at 10 or
 * less and fiveSec at 5 or less, and never turns them off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
    public float countdownTimer;
    public Text timerText;
    public GameObject tenSec;
    public GameObject fiveSec;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        countdownTimer -= Time.deltaTime;
        timerText.text = ":" + countdownTimer;

        if (countdownTimer <= 10)
        {
            tenSec.SetActive(true);
        }
        if (countdownTimer <= 5)
        {
            fiveSec.SetActive(true);
        }
	}
}
