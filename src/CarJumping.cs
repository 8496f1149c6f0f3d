/*
 * Drives one racer on screen, either the player's car or the opponent, by setting its local x
 * every physics step and playing jump tweens on the car model, its shadow and its wheels. The
 * ChangeUserPlayer, ChangePlayer, ChangeEnemy, ActivateSmallBoss and ActivateBoss methods destroy
 * the current model and instantiate a new prefab from EraManager. They then re-fetch the
 * TweenPosition and Animator, which later jumps and animator toggles use. The opponent-side
 * methods also set CardManager.currentEnemy and the boss icon. In FixedUpdate the opponent moves
 * forward by a speed formula, while the player sits at deltaPlayerX, which decays toward zero, and
 * fires queued jumps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarJumping : MonoBehaviour 
{

	/// <summary>
	/// Picks the branch FixedUpdate and Start take: the player follows deltaPlayerX and jumps on
	/// request, while an opponent moves forward on its own and is snapped to the origin in Start.
	/// </summary>
	public bool isPlayer;
	
	/// <summary>
	/// Working position that FixedUpdate builds each step before writing x and y back to
	/// localPosition.
	/// </summary>
	Vector3 basic;

    float timer;

	/// <summary>
	/// Per-step forward distance factor for the opponent; Start resets it to 2.5.
	/// </summary>
	public float deltaSpeed;

	/// <summary>
	/// Player x offset pushed up from outside; FixedUpdate lowers it by 50 units per second until
	/// it drops to zero or below.
	/// </summary>
	public float deltaPlayerX;

    public bool isSmallBoss;
    public bool isBigBoss;

	public GameObject car;
	TweenPosition twp;
	Animator carAnimator;

	/// <summary>
	/// Jump request flag; Jump clears it only when the cooldown in jumpDelay has run out, so a
	/// request made during the cooldown stays pending.
	/// </summary>
	public bool isJump;
	public float jumpDelay;
	int carIndex;

	[Space(5)]
	public Wheels wheels;
	public Upgrade wheelUpgrade;
	public TweenScale shadow;

	float animatorTimer;

	public Transform levitating;

    GameController gameController;
    UIController uiController;
    EraManager eraManager;

    /// <summary>
    /// Cached once in Start and reused by every JumpDown call, so each jump creates no new wait
    /// object.
    /// </summary>
    WaitForSeconds jumpCorDelay;

	public bool isGolden;
    public bool isGoldenFailed;

    float playerSpeed;
    float speedMultiplier;
    /// <summary>
    /// Opponent speed divisor source: 1 for a normal enemy, 1.35 for the small boss and 1.7 for the
    /// big boss, recomputed every step from the boss flags.
    /// </summary>
    float bossMultiplier = 1;

    public void NoAnimator()
	{
		if (carAnimator) 
		{
			carAnimator.enabled = false;
		}
	}

	/// <summary>
	/// Used only for the player during the tutorial, so the car's animator runs only while
	/// GameController says the tutorial animator is active.
	/// </summary>
	void AnimatorStatus()
	{
		animatorTimer -= Time.deltaTime;
		if (!gameController.isTutorialAnimatorActive) 
		{			
			NoAnimator();
		}
		else
		{
			ActivateAnimator();
		}
	}

	/// <summary>
	/// Re-enables the model's Animator if the current car has one; a car without an Animator is
	/// skipped.
	/// </summary>
	public void ActivateAnimator()
	{
		animatorTimer = 1.125f;
		if (carAnimator) 
		{
			carAnimator.enabled = true;
		}
	}

	void Save()
	{
		if (isPlayer) 
		{
		}
	}

	/// <summary>
	/// Shows the wheel pair for a value in steps of five, e.g. val 12 gives 12 / 5 = 2 and enables
	/// element 2 of both wheel arrays; nothing is hidden first.
	/// </summary>
	public void ApplyWheel(int val)
	{
		int wheelIndex = val / 5;
		wheels.wheel1[wheelIndex].SetActive(true);
		wheels.wheel2[wheelIndex].SetActive(true);
	}

	/// <summary>
	/// Hides every wheel model, then shows one per side chosen by upgrade level in steps of 500,
	/// e.g. level 1200 gives index 2.
	/// </summary>
	void ChangeWheels()
	{
		foreach(GameObject g in wheels.wheel1)
		{
			g.SetActive(false);
		}


		 

		wheels.wheel1[wheelUpgrade.level / 500].SetActive(true);
	



		foreach(GameObject g in wheels.wheel2)
		{
			g.SetActive(false);
		}

		if (wheels.wheel2.Length > 0) {
			wheels.wheel2[wheelUpgrade.level / 500].SetActive(true);
		}
	}



	/// <summary>
	/// Fills the singleton references if none were set yet, resets jump and speed state and reads
	/// the model's tweens.
	/// </summary>
	void Start ()
	{
		if (eraManager == null) {
            eraManager = EraManager.Instance;
		}
		if (gameController == null) {
            gameController = GameController.Instance;
		}
		if (uiController == null) {
            uiController = UIController.Instance;
		}

		deltaPlayerX = 0;
		deltaSpeed = 2.5f;
		 timer = 1;
		// For the player this keeps the scene position; an opponent is then moved to the origin.
		basic = transform.localPosition;
		isJump = false;
		jumpDelay = 0;
		carIndex = 0;

		twp = car.GetComponent<TweenPosition>();
		carAnimator = car.GetComponent<Animator>();

		// Wheel tweens are reshaped so that playing forward drops each wheel by 3 units and
		// playing in reverse raises it again.
		if (wheels) 
		{
			foreach (TweenPosition t in wheels.wheels) 
			{
				// Each wheel tween ends 3 units below its start.
				t.to.y = t.from.y - 3;
			}
		}

		if (!isPlayer) 
		{
			transform.localPosition = new Vector3(0, 0, 0);
		}

        jumpCorDelay = new WaitForSeconds(0.15f);
	}

    /// <summary>
    /// Landing half of a jump: after the cached 0.15 s wait it plays the shadow, car and wheel
    /// tweens in reverse.
    /// </summary>
    IEnumerator JumpDown()
    {
        yield return jumpCorDelay;
        shadow.PlayReverse();
        twp.PlayReverse();

		if (wheels) 
		{
			foreach (TweenPosition t in wheels.wheels) 
			{
				t.PlayReverse();
			}			
		}
    }
 
	void DestroyCar()
	{
        Destroy(car);
    }

    /// <summary>
    /// Swaps the player's model to the hero val picked by the user. In holiday modes the holiday
    /// hero is used instead and parented to this transform; otherwise the model is parented to
    /// levitating.
    /// </summary>
    public void ChangeUserPlayer(int val)
    {
        // The singletons are fetched here too because UI code can call this before Start has run.
        if (eraManager == null)
        {
            eraManager = EraManager.Instance;
        }
        if (gameController == null)
        {
            gameController = GameController.Instance;
        }
        if (uiController == null)
        {
            uiController = UIController.Instance;
        }

        // The old model is destroyed before the new one is created, so twp and carAnimator must be
        // re-fetched below before any jump or animator call.
        DestroyCar();

        if (gameController.isHallow)
        {
            car = Instantiate(eraManager.hallow_hero, transform);
        }
        else if (gameController.isXmas)
        {
            car = Instantiate(eraManager.xmas_hero, transform);
        }
        else
        {

            if (val >= 17 && val <= 19)
            {
                car = Instantiate(eraManager.LoadUserHero(val), levitating);
            }
            else
            {
                car = Instantiate(eraManager.LoadUserHero(val), levitating);
            }
        }

        twp = car.GetComponent<TweenPosition>();
        carAnimator = car.GetComponent<Animator>();

        // The wheels reference is replaced by the new model's Wheels component, which can be null,
        // and its tweens get the same 3 unit drop as in Start.
        wheels = car.GetComponent<Wheels>();
        if (wheels)
        {
            for (int i = 0; i < wheels.wheels.Length; i++)
            {
                wheels.wheels[i].to.y = wheels.wheels[i].from.y - 3;
            }
        }
    }

	/// <summary>
	/// Puts the era's default hero model on the player, or the holiday hero when isHallow or isXmas
	/// is set.
	/// </summary>
	public void ChangePlayer(int val)
	{
        if (eraManager == null)
        {
            eraManager = EraManager.Instance;
        }
        if (gameController == null)
        {
            gameController = GameController.Instance;
        }
        if (uiController == null)
        {
            uiController = UIController.Instance;
        }
        carIndex += val;

        carIndex = eraManager.eraNum;

        DestroyCar();

		if (gameController.isHallow) 
        {
            car = Instantiate(eraManager.hallow_hero, transform);
        }
        else if (gameController.isXmas)
        {
            car = Instantiate(eraManager.xmas_hero, transform);
        }
		else 
		{

            if (carIndex >= 17)
            {
                car = Instantiate(eraManager.res_hero, levitating);
            }
            else
            {
                car = Instantiate(eraManager.res_hero, levitating);
            }

		}

		twp = car.GetComponent<TweenPosition>();
		carAnimator = car.GetComponent<Animator>();

		wheels = car.GetComponent<Wheels>();
		if (wheels) 
		{			
			for(int i = 0; i < wheels.wheels.Length; i++)
			{			
				wheels.wheels[i].to.y = wheels.wheels[i].from.y - 3;
			}
		}
	}

	/// <summary>
	/// Spawns a regular opponent for the current era and records which enemy card it matches. The
	/// model then jumps at once and the boss icon is reset.
	/// </summary>
	public void ChangeEnemy(int val)
	{

        if (eraManager == null)
        {
            eraManager = EraManager.Instance;
        }
        if (gameController == null)
        {
            gameController = GameController.Instance;
        }
        if (uiController == null)
        {
            uiController = UIController.Instance;
        }
        isSmallBoss = false;
        isBigBoss = false;

        // The upper bound of Random.Range is exclusive for ints, so this picks eraNum * 2 or
        // eraNum * 2 + 1; only its parity is used below.
        carIndex = Random.Range(eraManager.eraNum * 2, (eraManager.eraNum + 1) * 2);

		DestroyCar();

		if (gameController.isHallow) 
        {
            isGolden = false;
            // In holiday modes the index is 0 or 1, giving enemy ids 101 or 102 for isHallow and
            // 106 or 107 for isXmas.
            carIndex = Random.Range(0, 2);
            car = Instantiate(eraManager.hallow_enemy[carIndex], transform);
            CardManager.Instance.currentEnemy = 101 + carIndex % 2;
        }
        else if (gameController.isXmas)
        {
            isGolden = false;
            carIndex = Random.Range(0, 2);
            car = Instantiate(eraManager.xmas_enemy[carIndex], transform);
            CardManager.Instance.currentEnemy = 106 + carIndex % 2;
        }
		else 
		{
			// A golden car appears on levels above 5 that are multiples of 50, unless the next
			// level is a multiple of 11 or a golden attempt has failed; e.g. level 50 is golden,
			// but level 450 is not because 451 = 11 * 41.
			if (eraManager.currentLevel > 5 && eraManager.currentLevel % 50 == 0 && (eraManager.currentLevel + 1) % 11 != 0 && !isGoldenFailed) 
            {
                isGolden = true;
                car = Instantiate(eraManager.res_gold, levitating);
			} 
			else 
			{
                isGolden = false;
                if (carIndex == 17 || carIndex >= 34)
                {
                    car = Instantiate(eraManager.res_enemy[carIndex % 2], levitating);
                }
                else
                {
                    car = Instantiate(eraManager.res_enemy[carIndex % 2], levitating);
                }
                
            }
            // Enemy ids are grouped five per era: regular enemies take slots 1 and 2, the small
            // boss 3 and the big boss 4, e.g. eraNum 3 gives 16 or 17.
            CardManager.Instance.currentEnemy = eraManager.eraNum * 5 + 1 + carIndex % 2;
        }
        
		twp = car.GetComponent<TweenPosition>();
		carAnimator = car.GetComponent<Animator>();

        JumpNoDelay();

        // The icon is reset to 0 first and then raised to 3 only for a golden car.
        UIController.Instance.SetBossIcon(0);
        if (isGolden)
        {
            UIController.Instance.SetBossIcon(3);
        }
	}

    /// <summary>
    /// Replaces the opponent with the small boss. It clears the golden flags so a later ChangeEnemy
    /// may offer a golden car again, and sets the id to 103, 108 or eraNum * 5 + 3.
    /// </summary>
    public void ActivateSmallBoss()
    {
        if (eraManager == null)
        {
            eraManager = EraManager.Instance;
        }
        if (gameController == null)
        {
            gameController = GameController.Instance;
        }
        if (uiController == null)
        {
            uiController = UIController.Instance;
        }
        isGoldenFailed = false;
        isGolden = false;
		isSmallBoss = true;
        isBigBoss = false;

        DestroyCar();

        if (gameController.isHallow)
        {
            car = Instantiate(eraManager.hallow_mini, transform);
            CardManager.Instance.currentEnemy = 103;
        }
        else if (gameController.isXmas)
        {
            car = Instantiate(eraManager.xmas_mini, transform);
            CardManager.Instance.currentEnemy = 108;
        }
        else
        {

            if (eraManager.eraNum == 7 || eraManager.eraNum >= 17)
            {
                car = Instantiate(eraManager.res_mini, levitating);
            }
            else
            {
                car = Instantiate(eraManager.res_mini, levitating);
            }

            CardManager.Instance.currentEnemy = eraManager.eraNum * 5 + 3;

        }

        twp = car.GetComponent<TweenPosition>();
        carAnimator = car.GetComponent<Animator>();

        JumpNoDelay();

        UIController.Instance.SetBossIcon(1);
    }

	/// <summary>
	/// Same as ActivateSmallBoss for the big boss: it sets isBigBoss, which makes FixedUpdate use
	/// the 1.7 multiplier, and sets the id to 104, 109 or eraNum * 5 + 4.
	/// </summary>
	public void ActivateBoss()
	{
        if (eraManager == null)
        {
            eraManager = EraManager.Instance;
        }
        if (gameController == null)
        {
            gameController = GameController.Instance;
        }
        if (uiController == null)
        {
            uiController = UIController.Instance;
        }

        isGoldenFailed = false;
        isGolden = false;
        isSmallBoss = false;
        isBigBoss = true;

        DestroyCar();

        if (gameController.isHallow)
        {
            car = Instantiate(eraManager.hallow_boss, transform);
            CardManager.Instance.currentEnemy = 104;
        }
        else if (gameController.isXmas)
        {
            car = Instantiate(eraManager.xmas_boss, transform);
            CardManager.Instance.currentEnemy = 109;
        }
        else
        {

            if (eraManager.eraNum >= 17)
            {
                car = Instantiate(eraManager.res_boss, levitating);
            }
            else
            {
                car = Instantiate(eraManager.res_boss, levitating);
            }

            CardManager.Instance.currentEnemy = eraManager.eraNum * 5 + 4;

        }
        twp = car.GetComponent<TweenPosition>();
        carAnimator = car.GetComponent<Animator>();

        JumpNoDelay();

        UIController.Instance.SetBossIcon(2);
    }

    /// <summary>
    /// Starts a jump right away, then schedules the landing coroutine.
    /// </summary>
    void JumpNoDelay()
    {
		

		// Calling PlayForward, then ResetToBeginning, then PlayForward restarts the tween from its
		// start even if it was mid-play or reversed.
		shadow.PlayForward();
		shadow.ResetToBeginning();
		shadow.PlayForward();

        twp.PlayForward();
        twp.ResetToBeginning();
        twp.PlayForward();

        if (wheels)
        {
            for (int i = 0; i < wheels.wheels.Length; i++)
            {
                wheels.wheels[i].PlayForward();
                wheels.wheels[i].ResetToBeginning();
                wheels.wheels[i].PlayForward();
            }
        }

        StartCoroutine(JumpDown());
    }

	/// <summary>
	/// Counts the cooldown down every step and fires a queued jump once it reaches zero, then
	/// blocks further jumps for 0.7 s.
	/// </summary>
	void Jump () 
	{
		jumpDelay -= Time.deltaTime;
		if (isJump && jumpDelay <= 0) 
		{
			JumpNoDelay();

            isJump = false;
			jumpDelay = 0.7f;
		}
	}

	/// <summary>
	/// Runs the animator rule, then computes this step's position for the opponent or the player,
	/// and writes it to localPosition with z forced to 0.
	/// </summary>
	void FixedUpdate ()
	{
		if (gameController.isTutorial && isPlayer) 
		{
			AnimatorStatus();
		}
		else
		{
			ActivateAnimator();
		}



		// Time.deltaTime here is the fixed step, so at the default 0.02 s step the offset falls by
		// 1 per step.
		if (deltaPlayerX > 0) 
		{
			deltaPlayerX -= 10 * Time.deltaTime * 5;
		}	
		

		if (!isPlayer) 
		{

			bossMultiplier = 1;
			if (isSmallBoss) 
			{
				bossMultiplier = 1.35f;

			}	
			if (isBigBoss) 
			{
				bossMultiplier = 1.7f;

			}
			// y and z are dropped from the working position, so only x carries over between steps.
			basic = new Vector3(transform.localPosition.x, 0, 0);

			playerSpeed = gameController.playerBoost * gameController.playerNerf;
			// Dividing 5.7 by playerSpeed / bossMultiplier makes bosses faster and a stronger
			// player push them back; e.g. playerSpeed 1 with a big boss gives 5.7 * 1.7 = 9.69, so
			// x grows 2.5 * 9.69 = 24.2 per step.
			speedMultiplier = playerSpeed / bossMultiplier;
			// The opponent stands still during comic scenes, while the tutorial panel is shown and
			// while timeScale is 0.5 or below.
			if (!gameController.isComic && 
                !uiController.tutorialPanel.activeInHierarchy &&  
				Time.timeScale > 0.5f) {
                // E.g. playerSpeed = 1, no boss, finishSpeed = 0: coefficient 5.7, so x grows 2.5 * 5.7 =
                // 14.25 per fixed step.
                float speedCoef = 5.7f / speedMultiplier - playerSpeed * gameController.finishSpeed * 0.38f;
			basic += transform.right * deltaSpeed * speedCoef;
			}
		}
		else 
		{

			// The player's x is always the decaying offset, so its position is set from outside
			// and never builds up here.
			basic = new Vector3(deltaPlayerX, 0, 0);
             
            Jump();
        }
       



		transform.localPosition = new Vector3(basic.x, basic.y, 0);
        

		Save();
	}
}
