/*
 * Runs a collectible coin or crystal: it gets a random impulse at start, bounces once on the floor
 * and then flies to its counter, either after 3 seconds or as soon as it is pressed. On arrival it
 * credits x to GameController and destroys itself; DestroyCoin instead returns it to the
 * CoinTweener pools.
 */
using UnityEngine;

public class CoinJump : MonoBehaviour 
{
	private CoinTweener ct;
	private float timer;
	Vector3 startPos;

	float startTime;
	float journeyLength;

	public float speed = 10.0F;
	public float x = 1;

	public bool isCrystal;

	UI2DSprite sprite;
	public Sprite crystal;

	Rigidbody rb;
	Collider col;

	bool isClicked;
	bool isBounced;

	float bounceDirection;

	bool isTextShowed;

	private void ForceCoin ()
	{
		bounceDirection = Random.Range(-2f, 2f);
		rb.AddForce(bounceDirection, Random.Range(0f, 2f), 0);

	}

	void Start()
	{
		StartCoin();

		if (isCrystal) 
		{
			sprite.sprite2D = crystal;
		}

	}

	void StartCoin ()
	{
		ct = transform.parent.GetComponent<CoinTweener>();
		startPos = new Vector3(0, 0, 0);

        // Turns off physics collisions between layers 4 and 5 for the whole scene, not just this
        // coin.
        Physics.IgnoreLayerCollision(4, 5);


		rb = GetComponent<Rigidbody>();
		ForceCoin();

		

		timer = 3.0f;
		sprite = GetComponent<UI2DSprite>();
		col = GetComponent<Collider>();
		isClicked = false;
		isBounced = false;
	}

	public void ResetCoin ()
	{
		gameObject.SetActive(true);
		StartCoin();
		sprite.alpha = 1;
	}

    public void DestroyCoin()
    {
        transform.position.Set(0, 0, 0);
        gameObject.SetActive(false);

        ct.inactiveCoins.Add(this);
        ct.activeCoins.Remove(this);
    }

	void OnTriggerEnter (Collider other) 
	{
		// Only the first floor contact bounces, pushing the coin further along its initial
		// horizontal direction.
		if (other.CompareTag("Floor") && !isBounced)
		{
			float hor;
			if (bounceDirection > 0) 
			{
				hor = 1;
			}
			else
			{
				hor = -1;
			}
			rb.AddForce(hor * Random.Range(0f, 0.5f), Random.Range(1.1f, 3.5f), 0);
			isBounced = true;
            SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["DropCoin"]);
        }
	}

	void OnCollisionEnter(Collision collision) 
	{
		if (collision.gameObject.tag == "Coin") {
			Physics.IgnoreCollision (collision.collider, col);
		}
	}

	void OnPress(bool isPressed)
	{
		if (isPressed) 
		{
			isClicked = true;;
		}
	}
	 
	void Update()
	{
		float distCovered = (Time.time - startTime) * speed;
		float fracJourney = distCovered / journeyLength;

        

        timer -= Time.deltaTime;

        Vector3 coinEnd = ct.endPos.transform.position;
        if (isCrystal) {
            coinEnd = ct.endCrystal.transform.position;
        }

        // Until the flight starts, the else branch keeps resetting the start point, time and
        // distance, so the flight begins from wherever the coin lies; e.g. a distance of 5 at
        // speed 10 takes 0.5 s.
        if (timer <= 0 || isClicked)
		{
            transform.position = Vector3.Lerp(startPos, coinEnd, fracJourney);
				
			// Alpha falls from 0.9 to -0.1 over the flight, so the coin is fully transparent just
			// before it arrives.
			sprite.alpha = -0.1f + (1 - fracJourney);

            // Lerp clamps its fraction at 1, so the position equals the target exactly once the
            // full journey time has passed.
            if (transform.position == coinEnd)
			{
                if (isCrystal)
                {
                    GameController.Instance.AddCrystals((int)x);
                }
                else
                {
                    GameController.Instance.AddTapMoney(x);
                }
                
				Destroy(gameObject);
			}
		}
		else
		{
			startPos = transform.position;
			startTime = Time.time;
			journeyLength = Vector3.Distance(startPos, coinEnd);
		}
	}
}
