/*
 * Pulses a Light's range and intensity once per cycle. When pulse passes 80, which is every 81
 * physics steps, range jumps to 140 and intensity to about 7.33. Each later step shrinks the range
 * by 4 down to 7 and lowers intensity by one third until it is no longer above 0.4, at which point
 * it is set to 0.4.
 */
using UnityEngine;

public class Pulse : MonoBehaviour {
    public float spotSize;
    public float pulse;
    public float intensity;

    public const int intenseDropOff = 1;
    public const int minSpot = 7;
    public const int maxSpotSize = 140;
    public const int pulseTime = 80;
    public const float minIntense = 0.4f;

    
	void Start () {
        spotSize = minSpot;
        intensity = minIntense;
        pulse = 0;
	}
	
	void FixedUpdate () {
        pulse += 1;
        if (pulse > pulseTime)
        {
            spotSize = maxSpotSize;
            // 140 / 15 - 2 is about 7.33.
            intensity = (spotSize / 15) -2;
            pulse = 0;
        }

        // Intensity only fades while the range is above 7. From 140, the range reaches 7 in 34
        // steps, which is enough for intensity to reach 0.4.
        if (spotSize > minSpot)
        {
                spotSize -= (intenseDropOff + 3);
            if(spotSize < minSpot)
            {
                spotSize = minSpot;
            }
            if(intensity > minIntense)
            {
                intensity = intensity - (1.0F / 3.0F);
            }
            else
            {
                intensity = minIntense;
            }
        }

        GetComponent<Light>().range = spotSize;
        GetComponent<Light>().intensity = intensity;
	}

	// Update is called once per frame
	void Update () {

	}
}
