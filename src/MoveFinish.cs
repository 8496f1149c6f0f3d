/*
 * Runs a race's start and finish lines: it places both at a base offset, scrolls the finish line
 * toward the cars, decides who crossed first and then resets the next race. Start and ResetAll
 * pick the enemy and the level distance through ChangeCars and RecalculateDistance, and that
 * distance sets how far past the start the finish sits. OnTriggerEnter settles wins, losses and
 * boss results. Whether the last boss was declined or lost is kept in PlayerPrefs under
 * "BossFailed" through Save, so a restart keeps the boss skipped.
 */
using UnityEngine;
using System.Collections;

public class MoveFinish : MonoBehaviour {
    UI2DSprite me;
    public bool isFinish;
    public UI2DSprite startLine;
	/// <summary>
	/// Base horizontal anchor offset for both lines. Start sets it again from the screen aspect
	/// ratio.
	/// </summary>
	private int resetPos = 1800;
	private int userHeroIndex = -1;
	public GoldRain goldRain;
	/// <summary>
	/// isBossFailed keeps level progress from advancing until the player takes on the boss again.
	/// playerFinished stops the enemy's later contact from also counting as a loss.
	/// </summary>
	public bool isBossFailed, teleportUsed, playerFinished;
	private bool isBossTut;
	private Collider myCollider;

	GameController gameController;
	UIController uiController;

	WaitForSeconds playerDelay, trigDelay;

	int reward = 1;
	bool isEndGameShowed;

	void Awake () {
		userHeroIndex = PlayerPrefs.GetInt("UserHeroIndex", 0);
		playerDelay = new WaitForSeconds(.01f);
		trigDelay = new WaitForSeconds (.2f);
		teleportUsed = false;
		isBossFailed = false;
	}

	void Start(){
        gameController = GameController.Instance;
		uiController = UIController.Instance;
		me = GetComponent<UI2DSprite> ();
		myCollider = GetComponent<Collider> ();
		resetPos = 1800;
		// Screens wider than 0.56875 width per height use 1500 instead of 1800. For example, 9:16
		// (0.5625) keeps 1800 and 3:4 (0.75) gets 1500.
		if(((float)Screen.width/(float)Screen.height) > 0.56875f) {
			resetPos = 1500;
		}
		if (isFinish) {
			isBossTut = PlayerPrefs.GetInt ("BossTutorial", 0) > 0;
			isBossFailed = PlayerPrefs.GetInt ("BossFailed", 0) > 0;
			// A boss refused or lost in an earlier session means a regular enemy and no boss
			// status, instead of letting ChangeCars pick a boss for this level again.
			if (isBossFailed) {
				if (!gameController.isCustomHeroChoice)
					gameController.hero.ChangePlayer (1);
				else {
					userHeroIndex = PlayerPrefs.GetInt ("UserHeroIndex", 0);
					gameController.hero.ChangeUserPlayer (userHeroIndex);
				}
				gameController.enemy.ChangeEnemy (1);
				uiController.UpdateBossStatus (false);
				isBossFailed = true;
			} else {
				ChangeCars ();
			}
			RecalculateDistance ();
			// The distance must be computed before this line, because the finish sits that far
			// beyond the start line.
			me.leftAnchor.absolute = resetPos + gameController.levelDistance;
		} else {
			me.leftAnchor.absolute = resetPos;
		}
    }

	public void Save(){
		if (isFinish) {
			PlayerPrefs.SetInt ("BossFailed", 0);
			if (isBossFailed) {
				PlayerPrefs.SetInt ("BossFailed", 1);
			}
		}
		else {}
	}

	/// <summary>
	/// Level distance multiplier: 1 for a regular enemy, 3 for a small boss, 6 for a big boss. The
	/// big-boss check runs last, so it wins if both flags are set.
	/// </summary>
	void RecalculateDistance(){
		CarJumping enemy = gameController.enemy;
		int dist = 1;
		if (enemy.isSmallBoss)
			dist = 3;
		if (enemy.isBigBoss)
			dist = 6;
		gameController.SetLevelDistance (dist);
	}

	public void ChangeCars(){
		if (!gameController.isCustomHeroChoice)
			gameController.hero.ChangePlayer (1);
		else {
			userHeroIndex = PlayerPrefs.GetInt ("UserHeroIndex", 0);
			gameController.hero.ChangeUserPlayer (userHeroIndex);
		}
		if (gameController.isHallow) {
			// Event levels count from 0, so the next level number decides the enemy. At
			// currentLevelHallow 54 (next 55) the big boss comes, because 55 is tested first even
			// though it is also a multiple of 11. At 10 (next 11) the small boss comes.
			if ((EraManager.Instance.currentLevelHallow + 1) % 55 == 0) {
				gameController.enemy.ActivateBoss ();
				uiController.UpdateBossButton (true);
				uiController.UpdateBossStatus (true);
			}
			else if ((EraManager.Instance.currentLevelHallow + 1) % 11 == 0) {
				gameController.enemy.ActivateSmallBoss ();
				uiController.UpdateBossButton (true);
				uiController.UpdateBossStatus (true);
			} else {
				gameController.enemy.ChangeEnemy (1);
				uiController.UpdateBossButton (false);
			}
		}
		else if (gameController.isXmas) {
			if ((EraManager.Instance.currentLevelXmas + 1) % 55 == 0) {
				gameController.enemy.ActivateBoss ();
				uiController.UpdateBossButton (true);
				uiController.UpdateBossStatus (true);
			}
			else if ((EraManager.Instance.currentLevelXmas + 1) % 11 == 0) {
				gameController.enemy.ActivateSmallBoss ();
				uiController.UpdateBossButton (true);
				uiController.UpdateBossStatus (true);
			} else {
				gameController.enemy.ChangeEnemy (1);
				uiController.UpdateBossButton (false);
			}
		}
		else {
			// The level is first made relative to the current replay by removing totalLevels for
			// each earlier replay. The big boss comes when that equals requiredLevel of this era
			// times 11 minus 1, for example 21 when requiredLevel is 2. Otherwise a small boss
			// comes when that relative level plus 1 is a multiple of 11.
			if ((EraManager.Instance.currentLevel - EraManager.Instance.totalLevels * (EraManager.Instance.replays - 1) == EraManager.Instance.requiredLevel [EraManager.Instance.eraNum] * 11 - 1)) {
				gameController.enemy.ActivateBoss ();
				uiController.UpdateBossButton (true);
				uiController.UpdateBossStatus (true);
			}
			else if (((EraManager.Instance.currentLevel + 1 - EraManager.Instance.totalLevels * (EraManager.Instance.replays - 1)) % 11 == 0)) {
				gameController.enemy.ActivateSmallBoss ();
				uiController.UpdateBossButton (true);
				uiController.UpdateBossStatus (true);
			} else {
				gameController.enemy.ChangeEnemy (1);
				uiController.UpdateBossButton (false);
			}
		}
	}

	/// <summary>
	/// Clears playerFinished one short delay after a reset, so an enemy contact in the same moment
	/// still sees that the player won.
	/// </summary>
	IEnumerator WaitPlayer(){
		yield return playerDelay;
		playerFinished = false;
		uiController.ResetPositions ();
	}

	IEnumerator TrigOn(){
		yield return trigDelay;
		myCollider.enabled = true;
	}

	public void ResetAll() {
		// The collider stays off for 0.2 s while the lines jump back, and TrigOn turns it on
		// again, so the cars' contact during the reset does not count as a new finish.
		myCollider.enabled = false;
		StartCoroutine (TrigOn());
		RecalculateDistance ();
		me.leftAnchor.absolute =  resetPos + GameController.Instance.levelDistance;
		startLine.leftAnchor.absolute = resetPos;
		gameController.ResetEnemy ();
		teleportUsed = false;
		if(uiController)
			uiController.ResetPositions ();
		StartCoroutine (WaitPlayer ());
	}

	/// <summary>
	/// Taking on the boss again: the flag is cleared and saved, and ChangeCars picks the boss for
	/// the current level again.
	/// </summary>
	public void GoBoss(){
		isBossFailed = false;
		Save ();
		ChangeCars ();
		uiController.UpdateBossStatus (true);
		ResetAll ();
	}

	/// <summary>
	/// Declining the boss: the flag is saved so later sessions also start with a regular enemy, and
	/// progress stays held back.
	/// </summary>
	public void NoBoss(){
		isBossFailed = true;
		Save ();
		gameController.enemy.ChangeEnemy (1);
		uiController.UpdateBossStatus (false);
		ResetAll ();
	}

	void OnTriggerEnter(Collider other){
        if (other.CompareTag("Player"))
        {
            if (isFinish)
            {
                // The hero being further right than the enemy when touching the finish counts as a
                // win.
                if (gameController.hero.transform.position.x > gameController.enemy.transform.position.x)
                {
                    // player успел
                    playerFinished = true;
                    // Base reward 1. Small boss gives 5, big boss 10, golden enemy 10, and a later
                    // match overwrites an earlier one.
                    reward = 1;
                    if (gameController.enemy.isSmallBoss)
                    {
                        reward = 5;
                        goldRain.SpawnOnFinish(1, 1f, true);
                    }

                    if (gameController.enemy.isBigBoss)
                    {
                        reward = 10;
                        goldRain.SpawnOnFinish(3, 1f, true);
                    }

                    if (gameController.enemy.isGolden)
                    {
                        reward = 10;
                        goldRain.SpawnOnFinish(1, 1f, true);
                    }

                    gameController.AddMoney(0);
                    if (gameController.isHallow || gameController.isXmas)
                        goldRain.SpawnOnFinish(reward, 600f, false);
                    else
                        goldRain.SpawnOnFinish(reward, 300f, false);
                    // The level advances and the enemy is chosen again only when no boss is being
                    // skipped. A win against a regular enemy while a boss is declined repeats the
                    // same level.
                    if (!isBossFailed)
                    {
                        CardManager.Instance.UnlockCurrent();
                        if (gameController.isXmas)
                            EraManager.Instance.NextXmasLevel();
                        else if (gameController.isHallow)
                            EraManager.Instance.NextHallowLevel();
                        else
                            EraManager.Instance.NextLevel();

                        EraManager.Instance.CheckEra();
                        ChangeCars();
                        if (StatisticsManager.Instance.GetStat(StatisticsManager.Type.maxLevel) < EraManager.Instance.currentLevel)
                            StatisticsManager.Instance.SetStat(StatisticsManager.Type.maxLevel, EraManager.Instance.currentLevel);
                    }

                    StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalRaces, 1);
                    AchieveManager.Instance.AddLevel(AchieveManager.Type.RacesWon, 1);
                    // Any reward above 1 counts as a boss win, and a golden enemy also sets reward
                    // to 10, so it is counted here as well.
                    if (reward > 1)
                    {
                        StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalBosses, 1);
                        AchieveManager.Instance.AddLevel(AchieveManager.Type.BossesWon, 1);
                    }
                }
                else
                {
                    // enemy успел
                    if (gameController.enemy.isGolden)
                    {
                        gameController.enemy.isGoldenFailed = true;
                        gameController.enemy.ChangeEnemy(1);
                    }
                    goldRain.SpawnOnFinish(1, 60f);
                    if (gameController.enemy.isSmallBoss || gameController.enemy.isBigBoss)
                    {
                        if (!isBossTut)
                        {
                            uiController.ShowBossTutorial();
                            isBossTut = true;
                        }
                        gameController.enemy.ChangeEnemy(1);
                        uiController.UpdateBossStatus(false);
                        isBossFailed = true;
                        Save();
                    }
                }
                ResetAll();
            }
        }
        else if (other.CompareTag("Enemy"))
        {
            // After a teleport the enemy's contact is ignored, and so are contacts with the start
            // line.
            if (isFinish && !teleportUsed)
            {
                // enemy успел
                if (gameController.enemy.isGolden)
                {
                    gameController.enemy.isGoldenFailed = true;
                    gameController.enemy.ChangeEnemy(1);
                }

                goldRain.SpawnOnFinish(1, 60f);
                // If the player already crossed in this race, the enemy's arrival is not a boss
                // loss.
                if (!playerFinished)
                {
                    if ((gameController.enemy.isSmallBoss || gameController.enemy.isBigBoss) && GameController.Instance.hero.transform.position.x
                        < GameController.Instance.enemy.transform.position.x)
                    {
                        if (!isBossTut)
                        {
                            uiController.ShowBossTutorial();
                            isBossTut = true;
                        }
                        gameController.enemy.ChangeEnemy(1);
                        uiController.UpdateBossStatus(false);
                        isBossFailed = true;
                        Save();
                    }
                }
                ResetAll();
            }
        }

		// Writes the "BossFailed" value that Save set during this contact.
		PlayerPrefs.Save ();
    }

	float playerSpeed;
	float scrollStep;

	void FixedUpdate() {
		// Scroll per fixed step is boost times nerf times finishSpeed, truncated to whole units.
		// For example, 2 × 1 × 3 moves the finish 6 units left, and 2.7 would move it 2. Nothing
		// moves while timeScale is 0.5 or lower.
		playerSpeed = gameController.playerBoost * gameController.playerNerf;
		scrollStep = playerSpeed * gameController.finishSpeed;
		if(Time.timeScale > 0.5f)
			me.leftAnchor.absolute -= (int) scrollStep;
    }
}
