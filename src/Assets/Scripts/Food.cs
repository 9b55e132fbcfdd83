/*
 * Implements a spinning pickup whose first child is the visible item. When a Player-tagged
 * collider enters while that child is active, it plays a sound and flashes the screen. It then
 * shows the item at another Food spot chosen at random, hides its own item and gives thisScore to
 * the player's PlayerMovement. After a pickup, foodGet counts frames in Update until it clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class Food : MonoBehaviour {
    private Animator whiteFlash;
    public int thisScore;

    public GameObject[] foods;
    public GameObject doughnut;
    public const int maxFoods = 10;

    public float foodCount;
    public const int maxFoodCount = 255;

    public bool foodGet;
    public int foodType;
    public Text yayFood;
    public int foodPos;

	// Use this for initialization
	void Start () {
        foodCount = 0;
        foodGet = false;
        // OnTriggerEnter depends on both of these lookups.
        whiteFlash = GameObject.Find("Flash white").GetComponent<Animator>();
        doughnut = transform.GetChild(0).gameObject;
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 1 degree about y per frame.
        transform.Rotate(0, 1, 0);
	    if(foodGet)
        {
            foodCount += 1;
            switch(foodPos)
            {
                case 0:
                      
                    break;

                default:
                    break;
                        
            }
            // foodCount starts at 0 and goes up by 1 per frame, so foodGet clears after 256 Update
            // frames.
            if(foodCount > maxFoodCount)
            {
                foodCount = 0;
                foodGet = false;
            }
        }
	}

    void OnTriggerEnter(Collider other)
    {
        // A spot whose item is hidden ignores the player, so it cannot be scored twice.
        if (doughnut.activeSelf == true && other.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().Play();
            PickNextFood();
            whiteFlash.SetTrigger("Flash");
            foodGet = true;
            foodType = 0;
            yayFood = GameObject.Find("Yum").GetComponent<Text>();
            foodPos = 0;
            other.gameObject.GetComponent<PlayerMovement>().PickUpFood(thisScore);
        }
    }

    void PickNextFood(int start = 0)
    {
        foods = GameObject.FindGameObjectsWithTag("Food");
        // Random.Range with int bounds excludes the maximum, so next is in start..8. The loop
        // draws again until it finds a spot whose item is inactive. This pickup's own item is
        // still active at this point, so it cannot pick itself.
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
        doughnut.SetActive(false);
    }
}
