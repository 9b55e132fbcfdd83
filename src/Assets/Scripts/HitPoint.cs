/*
 * When an Obstacle-tagged collider enters, shakes the MainCamera-tagged object at 0.2 for 0.4
 * seconds and marks death. After that, deathTimer counts physics steps.
 */
using UnityEngine;

public class HitPoint : MonoBehaviour {
    GameObject player;
    GameObject cam;
    bool isDead;
    public float deathTimer;
    public const int deathMax = 50;
    // Use this for initialization
    void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        cam = GameObject.FindGameObjectWithTag("MainCamera");
        deathTimer = 0;
        isDead = false;
	}
	
	void FixedUpdate () {
	if(isDead)
        {
            deathTimer += 1;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Obstacle")
        {   
            Debug.Log("rekt");
            cam.GetComponent<CameraShake>().ShakeCamera(0.2f, 0.4f);
            isDead = true;
        }
    }
}
