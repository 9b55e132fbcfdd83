/*
 * Jitters this object's x and y by random offsets for a set time, then returns it to where it
 * stood before. ShakeCamera arms a shake and Update applies it. Pressing T starts a shake of power
 * 0.1 lasting 1 second.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
    public float shakeTimer;
    public float shakeAmount;
    bool isShaking;
    Vector3 startPosition;
    float currentShakeTimer;
	// Use this for initialization
	void Start () {
        startPosition = transform.position;
        isShaking = false;
	}

    void FixedUpdate()
    {

    }
	
	// Update is called once per frame
	void Update () {
        // The restore point follows the object only while it is idle, so it holds the pre-shake
        // position during a shake.
        if (!isShaking) startPosition = transform.position;
        if (Input.GetKeyDown(KeyCode.T))
        {
            ShakeCamera(0.1f, 1f);
        }
        if (shakeTimer >= 0)
        {
            // Each offset is at most shakeAmount long. It is added to the current position, so
            // offsets pile up over the frames.
            Vector2 tempVec = Random.insideUnitCircle * shakeAmount;

            transform.position = new Vector3(transform.position.x + tempVec.x, transform.position.y + tempVec.y, transform.position.z);
            shakeTimer -= Time.deltaTime;
        }
        else
        {
            
            // This flag makes the restore happen once, on the first frame after shakeTimer drops
            // below zero.
            if (isShaking)
            {
                if (transform.position != startPosition)
                {
                    transform.position = startPosition;
                }
                isShaking = false;
            }
        }
	}

    public void ShakeCamera(float shakePower, float shakeDuration)
    {
        shakeAmount = shakePower;
        shakeTimer = shakeDuration;
        isShaking = true;
    }
}
