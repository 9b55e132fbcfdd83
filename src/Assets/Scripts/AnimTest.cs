using UnityEngine;

public class AnimTest : MonoBehaviour {
    public Animator testAnim;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Trigger names must match the Animator parameters exactly, including the space.
        if(Input.GetKeyDown(KeyCode.E))
        {
            Debug.Log(testAnim.speed);
            testAnim.SetTrigger("left walk");
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Debug.Log("Q");
            testAnim.SetTrigger("right walk");
        }
	}
}
