/*
 * Tracks the player's level progress through a cycle of eras, plus separate Halloween and
 * Christmas bonus runs, and swaps the scene's vehicles, background layers, atlases and sky objects
 * to match. Awake restores the counters from PlayerPrefs, derives the replay count, current era
 * and fraction done, loads the era's assets and applies its look. Start then begins preloading the
 * following era. Each NextLevel call advances eraStatus by one level's share and, after an era
 * change, loads one next-era asset per call. Update polls CheckEra, which calls NextEra once
 * eraStatus reaches 1; NextEra promotes the preloaded next-era slots into the current ones.
 */
using UnityEngine;
using System;
using Pet;
using System.Collections;

public class EraManager : MonoBehaviour
{
    public static EraManager Instance;
    /// <summary>
    /// 1-based count of passes through all levels, derived as 1 + currentLevel / totalLevels;
    /// levels from earlier passes are subtracted before any era lookup.
    /// </summary>
    public int replays;
    public int eraNum;
    /// <summary>
    /// Index of the era after eraNum, wrapped to 0 past the last icon; PreloadNext and
    /// LoadNextByCircle set it and build 1-based resource paths from it.
    /// </summary>
    int NextEraNum;
    public GameObject neweraPopup;
    public int currentLevel;
    public int currentLevelHallow;
    public int currentLevelXmas;
    /// <summary>
    /// Fraction of the current era completed, counting up from 0; CheckEra starts the next era once
    /// it reaches 1f.
    /// </summary>
    public float eraStatus;
    /// <summary>
    /// Cumulative era boundaries in units of 11 levels: era i spans requiredLevel[i - 1] * 11 up to
    /// requiredLevel[i] * 11 levels into a pass.
    /// </summary>
    public int[] requiredLevel;
    public int totalLevels = 14300;
    public GameObject snow;

    public GameObject sun;
    public GameObject sun1;
    public GameObject moon;
    public GameObject moon1;
    bool isSpecial = false;
    public Sprite[] specialIcon;
    public UI2DSprite currentEra;
    public UI2DSprite nextEra;
    public Sprite[] eraIcon;
    public GameObject shadowP;
    public GameObject shadowE;
    public HallowCD hallow;
    public HallowCD xmas;

    GameController gameController;
    UIController uiController;

    [Header ("Машинки")]
    public GameObject res_gold;
    /// <summary>
    /// Stays -1 until LoadUserHero runs. It lets LoadUserHero skip reloading the same hero, and
    /// makes NextEra reward that hero's upgrade instead of the era's.
    /// </summary>
    int userHeroIndex = -1;
    public GameObject user_hero;
    [Header("_CurrentEra")]
    public GameObject res_hero;
    public GameObject[] res_enemy;
    public GameObject res_mini;
    public GameObject res_boss;
    [Header("_NextEra")]
    public GameObject next_hero;
    public GameObject[] next_enemy;
    public GameObject next_mini;
    public GameObject next_boss;
    [Header("_HallowEra")]
    public GameObject hallow_hero;
    public GameObject[] hallow_enemy;
    public GameObject hallow_mini;
    public GameObject hallow_boss;
    [Header("_XmasEra")]
    public GameObject xmas_hero;
    public GameObject[] xmas_enemy;
    public GameObject xmas_mini;
    public GameObject xmas_boss;
    
    bool isIos;

    [Header("Локации")]
    public UI2DSprite layer1;
    public UITexture layer2;
    public UITexture layer3;
    public UITexture layer4;
    public UI2DSprite layer5;

    /// <summary>
    /// Per-layer art slots: index 0 is the current era, 1 the preloaded next era, 2 Halloween and 3
    /// Christmas; ApplyNewCars copies slot 1 into slot 0.
    /// </summary>
    public Sprite[] spritesFor1;
    public Texture[] spritesFor2;
    public Texture[] spritesFor3;
    public Texture[] spritesFor4;
    public Sprite[] spritesFor5;
    public UISprite[] locationSprites;

    public GameObject locAtlasPrefab;
    public GameObject nextAtlasPrefab;
    public GameObject hallowAtlasPrefab;
    public GameObject xmasAltasPrefab;
    UIAtlas locAtlas;

    [Header("Разное")]
    
    public GameObject iosLocation;
    public GameObject androidLocation;

    WaitForSeconds nextDelay = new WaitForSeconds(0.05f);
    WaitForSeconds nextLongDelay = new WaitForSeconds(2f);
    WaitForSeconds adsDelay = new WaitForSeconds(2f);
    WaitForSeconds selectorDelay = new WaitForSeconds(3f);

    /// <summary>
    /// Step counter for LoadNextByCircle; NextEra resets it to 0 so the next era's assets load one
    /// per level.
    /// </summary>
    int nextAssetIndex = 0;

    public Transform hoodContainer;

    /// <summary>
    /// Points every location sprite at the Halloween atlas and shows slot 2 of each background
    /// layer.
    /// </summary>
    void ApplyHallowAtlas()
    {
        locAtlas = hallowAtlasPrefab.GetComponent<UIAtlas>();
        for (int i = 0; i < locationSprites.Length; i++)
        {
            locationSprites[i].atlas = locAtlas;
        }
        layer1.sprite2D = spritesFor1[2];
        layer2.mainTexture = spritesFor2[2];
        layer3.mainTexture = spritesFor3[2];
        layer4.mainTexture = spritesFor4[2];
        layer5.sprite2D = spritesFor5[2];
    }

    /// <summary>
    /// Same as ApplyHallowAtlas with the Christmas atlas and slot 3.
    /// </summary>
    void ApplyXmasAtlas()
    {
        locAtlas = xmasAltasPrefab.GetComponent<UIAtlas>();
        for (int i = 0; i < locationSprites.Length; i++)
        {
            locationSprites[i].atlas = locAtlas;
        }
        layer1.sprite2D = spritesFor1[3];
        layer2.mainTexture = spritesFor2[3];
        layer3.mainTexture = spritesFor3[3];
        layer4.mainTexture = spritesFor4[3];
        layer5.sprite2D = spritesFor5[3];
    }

    /// <summary>
    /// Reads locAtlasPrefab, which PreloadCars or ApplyNewCars must have set, and shows slot 0 of
    /// each layer.
    /// </summary>
    void ApplyEraAtlas()
    {
        locAtlas = locAtlasPrefab.GetComponent<UIAtlas>();
        for (int i = 0; i < locationSprites.Length; i++)
        {
            locationSprites[i].atlas = locAtlas;
        }
        layer1.sprite2D = spritesFor1[0];
        layer2.mainTexture = spritesFor2[0];
        layer3.mainTexture = spritesFor3[0];
        layer4.mainTexture = spritesFor4[0];
        layer5.sprite2D = spritesFor5[0];
    }

    /// <summary>
    /// Subtracts the levels of earlier passes, then returns the first i whose span [requiredLevel[i
    /// - 1] * 11, requiredLevel[i] * 11) holds the remainder. If none does, including anything
    /// below requiredLevel[0] * 11, it returns 0. With requiredLevel starting {5, 10} and 60 levels
    /// into a pass, 55 &lt;= 60 &lt; 110 gives era 1.
    /// </summary>
    int FindEra()
    {
        for (int i = 1; i<requiredLevel.Length; i++)
        {
            if (currentLevel - totalLevels * (replays - 1)>=requiredLevel[i-1]*11 && currentLevel - totalLevels * (replays - 1)<requiredLevel[i] * 11)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Levels in the current era, taken as the gap between its two boundaries times 11, e.g. (10 -
    /// 5) * 11 = 55; era 0 has no lower boundary and uses a fixed 55.
    /// </summary>
    public int LapsPerEra()
    {
        if (eraNum > 0)
            return (requiredLevel[eraNum] - requiredLevel[eraNum - 1]) * 11;
            else
            return 55;
    }

    void Awake()
    {
        Instance = this;
        androidLocation.SetActive(!isIos);
        iosLocation.SetActive(isIos);
        isSpecial = false;
        currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
        currentLevelHallow = PlayerPrefs.GetInt("currentLevelHallow", 0);
        currentLevelXmas = PlayerPrefs.GetInt("currentLevelXmas", 0);
        // Must be set before FindEra, which uses it to strip earlier passes. With totalLevels
        // 14300, currentLevel 15000 gives replays 2 and 700 levels into the pass.
        replays = 1 + currentLevel / totalLevels;
        eraNum = FindEra();
        // Levels since the era's start, modulo its length, divided by that length. For example, 60
        // levels into a pass in era 1 (start 55, length 55) gives 5 / 55, about 0.09.
        if (eraNum > 0)
            eraStatus = (float)((currentLevel - totalLevels * (replays - 1) - requiredLevel[eraNum - 1] * 11) % LapsPerEra()) / LapsPerEra()+0.0000001f;
            else
            eraStatus = (float)((currentLevel - totalLevels*(replays-1)) % LapsPerEra()) / LapsPerEra()+0.0000001f;
        // Brings an era index past the last icon back into range by subtracting the icon count.
        if (eraNum > eraIcon.Length - 1)
            eraNum -= eraIcon.Length;
        // PreloadCars must run first, because it sets locAtlasPrefab and the slot-0 backgrounds
        // that ApplyEra's atlas step reads.
        PreloadCars();
        ApplyEra(eraNum);
    }

    void Start()
    {
        // Starts the staggered coroutine load of the following era, with the short 0.05 s gaps.
        PreloadNext(true);
        gameController = GameController.Instance;
        uiController = UIController.Instance;
        // A bonus run flagged on the game controller is reapplied only after both controller
        // references are fetched, since ApplyBonusLevel and ApplyXmasLevel call into them.
        if (gameController.isHallow)
            ApplyBonusLevel();
        if (gameController.isXmas)
            ApplyXmasLevel();
        if (CardManager.Instance)
        CardManager.Instance.UnlockByIndex(0);
    }

    void Save()
    {
        PlayerPrefs.SetInt("currentLevel", currentLevel);
        PlayerPrefs.SetInt("currentLevelHallow", currentLevelHallow);
        PlayerPrefs.SetInt("currentLevelXmas", currentLevelXmas);
    }

    /// <summary>
    /// Loads the hero prefab from Resources only when the index changes, e.g. index 0 loads
    /// Player/W1Hero; every call saves the index to PlayerPrefs.
    /// </summary>
    public GameObject LoadUserHero(int val)
    {
        if (userHeroIndex != val)
        user_hero = Resources.Load("Player/W" + (val + 1) + "Hero") as GameObject;
        userHeroIndex = val;
        PlayerPrefs.SetInt("UserHeroIndex", val);
        return user_hero;
    }

    /// <summary>
    /// Performs one step of loading the next era per call, chosen by nextAssetIndex. Step 0 loads
    /// nothing, and steps 1 to 5 load the hero, two enemies, mini boss and boss. The platform
    /// branch then loads the location assets, and its last step unloads unused assets and clears
    /// canNext. This keeps each level to at most one Resources.Load.
    /// </summary>
    void LoadNextByCircle()
    {
        NextEraNum = eraNum + 1;
        if (NextEraNum > eraIcon.Length - 1)
            NextEraNum = 0;
        if (nextAssetIndex == 1)
        next_hero = Resources.Load("Player/W" + (NextEraNum + 1) + "Hero") as GameObject;
        if (nextAssetIndex == 2)
        next_enemy[0] = Resources.Load("Enemy/W" + (NextEraNum + 1) + "Enemy1") as GameObject;
        if (nextAssetIndex == 3)
        next_enemy[1] = Resources.Load("Enemy/W" + (NextEraNum + 1) + "Enemy2") as GameObject;
        if (nextAssetIndex == 4)
        next_mini = Resources.Load("Enemy/W" + (NextEraNum + 1) + "miniBoss") as GameObject;
        if (nextAssetIndex == 5)
        next_boss = Resources.Load("Enemy/W" + (NextEraNum + 1) + "Boss") as GameObject;
        // On iOS, step 6 loads the location atlas prefab and step 7 ends the sequence.
        if (isIos)
        {
            if (nextAssetIndex == 6)
                nextAtlasPrefab = Resources.Load("Atlases/Locations/Location" + (NextEraNum + 1)) as GameObject;
            if (nextAssetIndex == 7)
            {
                Resources.UnloadUnusedAssets();
                canNext = false;
            }
        }
        else
        {
            // Elsewhere, steps 7 to 9 load the three background textures into slot 1, steps 6 and
            // 10 load nothing, and step 11 ends the sequence.
            if (nextAssetIndex == 7)
                spritesFor2[1] = Resources.Load("LocationsOriginal/Location" + (NextEraNum + 1) + "/Location" + (NextEraNum + 1) + "_Background1") as Texture;
            if (nextAssetIndex == 8)
                spritesFor3[1] = Resources.Load("LocationsOriginal/Location" + (NextEraNum + 1) + "/Location" + (NextEraNum + 1) + "_Background2") as Texture;
            if (nextAssetIndex == 9)
                spritesFor4[1] = Resources.Load("LocationsOriginal/Location" + (NextEraNum + 1) + "/Location" + (NextEraNum + 1) + "_Background3") as Texture;
            if (nextAssetIndex == 11)
            {
                Resources.UnloadUnusedAssets();
                canNext = false;
            }
        }
        nextAssetIndex++;
    }

    /// <summary>
    /// NextEra sets this, and LoadNextByCircle clears it at its final step, which stops NextLevel
    /// from loading further.
    /// </summary>
    bool canNext;
    /// <summary>
    /// Called once per completed level. It may perform one preload step, then adds one level's
    /// share to eraStatus and saves currentLevel.
    /// </summary>
    public void NextLevel()
    {
        if (canNext)
        {
            LoadNextByCircle();
        }
        // Adding 1 / LapsPerEra per level reaches 1f after LapsPerEra calls, e.g. 55 calls of
        // 1/55. The tiny addend makes float rounding overshoot 1f rather than fall just short of
        // it.
        eraStatus += 1f / LapsPerEra() + 0.0000001f;
        currentLevel++;
        Save();
    }

    /// <summary>
    /// After 55 Christmas levels the run ends: the normal era is restored, the counter restarts at
    /// 0 and xmas.SetCD is called. The counter is saved either way.
    /// </summary>
    public void NextXmasLevel()
    {
        currentLevelXmas++;
        if (currentLevelXmas >= 55)
        {
            if (Analytics.Instance)
            Analytics.Instance.AddLog(new AnalitycsEvent("XmasComplete"));
            DisableBonusLevel();
            currentLevelXmas = 0;
            xmas.SetCD();
        }
        Save();
    }

    /// <summary>
    /// Same flow as NextXmasLevel for the Halloween counter and timer.
    /// </summary>
    public void NextHallowLevel()
    {
        currentLevelHallow++;
        if (currentLevelHallow >= 55)
        {
            if (Analytics.Instance)
            Analytics.Instance.AddLog(new AnalitycsEvent("HalloweenComplete"));
            DisableBonusLevel();
            currentLevelHallow = 0;
            hallow.SetCD();
        }
        Save();
    }
    /// <summary>
    /// Switches to the Christmas atlas and a night sky with snow. The next-era icon shows the
    /// regular current era, the one the player goes back to when the run ends.
    /// </summary>
    public void ColorXmas()
    {
        LoadEraResources(true, true);
        snow.SetActive(true);
        sun.SetActive(false);
        sun1.SetActive(false);
        moon.SetActive(true);
        moon1.SetActive(true);
        currentEra.sprite2D = specialIcon[1];
        nextEra.sprite2D = eraIcon[eraNum];
        if (CardManager.Instance)
            CardManager.Instance.UnlockByIndex(105);
    }

    /// <summary>
    /// Same as ColorXmas with the Halloween atlas and no snow.
    /// </summary>
    public void ColorHallow()
    {
        LoadEraResources(true);
        snow.SetActive(false);
        sun.SetActive(false);
        sun1.SetActive(false);
        moon.SetActive(true);
        moon1.SetActive(true);
        currentEra.sprite2D = specialIcon[0];
        nextEra.sprite2D = eraIcon[eraNum];
        if (CardManager.Instance)
            CardManager.Instance.UnlockByIndex(100);
    }

    /// <summary>
    /// Snow shows only in era 1, era 19 swaps the suns for moons, and the shadows show up to era
    /// 17. The last era gets specialIcon[2] as its next icon because there is no following era
    /// icon. The card unlock reads the field eraNum, which each caller here passes as val.
    /// </summary>
    void ApplyEra(int val)
    {
        LoadEraResources(false);
        if (val == 1)
            snow.SetActive(true);
            else
            snow.SetActive(false);
        sun.SetActive(val != 19);
        sun1.SetActive(val != 19);
        moon.SetActive(val == 19);
        moon1.SetActive(val == 19);
        currentEra.sprite2D = eraIcon[val];
        if (val < eraIcon.Length - 1)
            nextEra.sprite2D = eraIcon[val + 1];
        else
            nextEra.sprite2D = specialIcon[2];

        shadowE.SetActive(val <= 17);
        shadowP.SetActive(val <= 17);
        if (CardManager.Instance)
            CardManager.Instance.UnlockByIndex(eraNum * 5);
    }

    /// <summary>
    /// Fills the current-era slots from the EraInfo component on the Resources prefab
    /// EraInfo/Era(eraNum + 1). It then copies them into the next-era slots, so those hold valid
    /// assets until LoadNext replaces them.
    /// </summary>
    void PreloadCars()
    {
        GameObject eraPrefab = Resources.Load("EraInfo/Era" + (eraNum + 1)) as GameObject;
        EraInfo eInfo = eraPrefab.GetComponent<EraInfo>();
        res_hero = eInfo.hero;
        res_enemy[0] = eInfo.enemy1;
        res_enemy[1] = eInfo.enemy2;
        res_mini = eInfo.mini;
        res_boss = eInfo.boss;
        locAtlasPrefab = eInfo.location;
        if (!isIos)
        {
            spritesFor2[0] = Resources.Load("LocationsOriginal/Location" + (eraNum + 1) + "/Location" + (eraNum + 1) + "_Background1") as Texture;
            spritesFor3[0] = Resources.Load("LocationsOriginal/Location" + (eraNum + 1) + "/Location" + (eraNum + 1) + "_Background2") as Texture;
            spritesFor4[0] = Resources.Load("LocationsOriginal/Location" + (eraNum + 1) + "/Location" + (eraNum + 1) + "_Background3") as Texture;
        }

        next_hero = res_hero;
        next_enemy[0] = res_enemy[0];
        next_enemy[1] = res_enemy[1];
        next_mini = res_mini;
        next_boss = res_boss;
        nextAtlasPrefab = locAtlasPrefab;
        if (!isIos)
        {
            spritesFor1[1] = spritesFor1[0];
            spritesFor2[1] = spritesFor2[0];
            spritesFor3[1] = spritesFor3[0];
            spritesFor4[1] = spritesFor4[0];
            spritesFor5[1] = spritesFor5[0];
        }
    }

    /// <summary>
    /// Promotes each next-era slot into the current one. NextEra calls it before ApplyEra so that
    /// the atlas and layers shown are the new era's.
    /// </summary>
    void ApplyNewCars()
    {
        res_hero = next_hero;
        res_enemy[0] = next_enemy[0];
        res_enemy[1] = next_enemy[1];
        res_mini = next_mini;
        res_boss = next_boss;
        locAtlasPrefab = nextAtlasPrefab;
        spritesFor1[0] = spritesFor1[1];
        spritesFor2[0] = spritesFor2[1];
        spritesFor3[0] = spritesFor3[1];
        spritesFor4[0] = spritesFor4[1];
        spritesFor5[0] = spritesFor5[1];
    }

    /// <summary>
    /// Loads the next era's hero, enemies, mini boss, boss and location assets one at a time with a
    /// delay before each, 0.05 s at start and 2 s otherwise. Only the non-start path waits again
    /// and then unloads unused assets.
    /// </summary>
    IEnumerator LoadNext(bool isStart)
    {
        yield return (isStart) ? nextDelay : nextLongDelay;
        next_hero = Resources.Load("Player/W" + (NextEraNum + 1) + "Hero") as GameObject;
        yield return (isStart) ? nextDelay : nextLongDelay;
        next_enemy[0] = Resources.Load("Enemy/W" + (NextEraNum + 1) + "Enemy1") as GameObject;
        yield return (isStart) ? nextDelay : nextLongDelay;
        next_enemy[1] = Resources.Load("Enemy/W" + (NextEraNum + 1) + "Enemy2") as GameObject;
        yield return (isStart) ? nextDelay : nextLongDelay;
        next_mini = Resources.Load("Enemy/W" + (NextEraNum + 1) + "miniBoss") as GameObject;
        yield return (isStart) ? nextDelay : nextLongDelay;
        next_boss = Resources.Load("Enemy/W" + (NextEraNum + 1) + "Boss") as GameObject;
        yield return (isStart) ? nextDelay : nextLongDelay;
        if (isIos)
        {
            nextAtlasPrefab = Resources.Load("Atlases/Locations/Location" + (NextEraNum + 1)) as GameObject;
        }
        else
        {
            spritesFor2[1] = Resources.Load("LocationsOriginal/Location" + (NextEraNum + 1) + "/Location" + (NextEraNum + 1) + "_Background1") as Texture;
            spritesFor3[1] = Resources.Load("LocationsOriginal/Location" + (NextEraNum + 1) + "/Location" + (NextEraNum + 1) + "_Background2") as Texture;
            spritesFor4[1] = Resources.Load("LocationsOriginal/Location" + (NextEraNum + 1) + "/Location" + (NextEraNum + 1) + "_Background3") as Texture;
        }
        if (!isStart)
        {
            yield return nextLongDelay;
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Computes NextEraNum, wrapping to 0 after the last era, before starting LoadNext, which reads
    /// it for every path.
    /// </summary>
    void PreloadNext(bool isStart = false)
    {
        NextEraNum = eraNum + 1;
        if (NextEraNum > eraIcon.Length - 1)
            NextEraNum = 0;
        StartCoroutine(LoadNext(isStart));
    }

    /// <summary>
    /// isXmas takes precedence over isHallow; with neither set, the regular era atlas in slot 0 is
    /// applied.
    /// </summary>
    void LoadEraResources(bool isHallow, bool isXmas = false)
    {
        if (isXmas)
            ApplyXmasAtlas();
        else if (isHallow)
            ApplyHallowAtlas();
        else
            ApplyEraAtlas();
    }

    /// <summary>
    /// Enters the Christmas run. It recolours the scene, saves the counters and sets the controller
    /// flags so only Christmas is on. It then resets the finish's MoveFinish state before
    /// refreshing the GUI.
    /// </summary>
    public void ApplyXmasLevel()
    {
        isSpecial = true;
        ColorXmas();
        Save();
        uiController.SetBackFromHallow(true);
        gameController.SetXmas(true);
        gameController.SetHallow(false);
        MoveFinish mf = gameController.finish.GetComponent<MoveFinish>();
        mf.isBossFailed = false;
        mf.Save();
        mf.ChangeCars();
        mf.ResetAll();
        gameController.UpdateGUI(true);
    }

    /// <summary>
    /// Same sequence as ApplyXmasLevel for Halloween.
    /// </summary>
    public void ApplyBonusLevel()
    {
        isSpecial = true;
        ColorHallow();
        Save();
        uiController.SetBackFromHallow(true);
        gameController.SetHallow(true);
        gameController.SetXmas(false);
        MoveFinish mf = gameController.finish.GetComponent<MoveFinish>();
        mf.isBossFailed = false;
        mf.Save();
        mf.ChangeCars();
        mf.ResetAll();
        gameController.UpdateGUI(true);
    }

    /// <summary>
    /// Leaves either bonus run by reapplying the current era and clearing both flags, followed by
    /// the same MoveFinish reset.
    /// </summary>
    public void DisableBonusLevel()
    {
        isSpecial = false;
        ApplyEra(eraNum);
        uiController.SetBackFromHallow(false);
        gameController.SetHallow(false);
        gameController.SetXmas(false);
        MoveFinish mf = gameController.finish.GetComponent<MoveFinish>();
        mf.isBossFailed = false;
        mf.Save();
        mf.ChangeCars();
        mf.ResetAll();
        gameController.UpdateGUI(true);
    }
    
    /// <summary>
    /// Jumps one era ahead, then sets every non-pet upgrade level in proportion to the era before
    /// calling BuyBoost(1). The level is eraNum * maxLevel / 20 with integer division, e.g. era 10
    /// and maxLevel 30 give 15.
    /// </summary>
    public void CheatNext()
    {
        CheatEra(1);
        foreach(UpgradeManager.UpgradeInfo uinfo in UpgradeManager.Instance.upgradeInfos)
        {
            if (uinfo.link.group != UpgradeManager.Group.pets)
            {
                uinfo.link.level = eraNum * uinfo.maxLevel / 20;
                uinfo.link.BuyBoost(1);
            }
        }
            gameController.UpdateGUI(true);
            gameController.UpdateUpgrades();
    }
    
    /// <summary>
    /// Mirror of CheatNext for one era back.
    /// </summary>
    public void CheatPrev()
    {
        CheatEra(-1);
        foreach(UpgradeManager.UpgradeInfo uinfo in UpgradeManager.Instance.upgradeInfos)
        {
            if (uinfo.link.group != UpgradeManager.Group.pets)
            {
                uinfo.link.level = eraNum * uinfo.maxLevel / 20;
                uinfo.link.BuyBoost(1);
            }
        }
    gameController.UpdateGUI(true);
    gameController.UpdateUpgrades();
    }
    
    /// <summary>
    /// After moving the era, sets currentLevel to the era's first level within a pass,
    /// requiredLevel[eraNum - 1] * 11, or 0 for era 0.
    /// </summary>
    public void CheatEra (int val) {
        if (val > 0)
            NextEra();
            else
            PreviousEra();
        currentLevel = 0;
        if (eraNum > 0)
            currentLevel = requiredLevel[eraNum - 1]*11;

    }
    
    /// <summary>
    /// Does nothing at era 0. Otherwise it spawns the popup under hoodContainer, reapplies the
    /// earlier era and resets its progress to 0.
    /// </summary>
    public void PreviousEra () {
        if (eraNum>0)
        {
            Instantiate(neweraPopup, hoodContainer);
            eraNum--;
            ApplyEra(eraNum);
            eraStatus = 0;
        }
    }

    /// <summary>
    /// Shows an interstitial ad 2 s after being started.
    /// </summary>
    IEnumerator InterstAds()
    {
        yield return adsDelay;
        AdMob.Instance.ShowInterstitialBanner();
    }

    /// <summary>
    /// After 3 s, shows the planet button and choice panel and calls ChooseIsActive.
    /// </summary>
    IEnumerator Selector()
    {
        yield return selectorDelay;
        uiController.ShowPlanetButton(true);
        UIController.Instance.ShowChoicePanel(true);
        CardManager.Instance.ChooseIsActive();
    }

    public void NextEra()
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["NewEra"]);
        neweraPopup.SetActive(true);
        // The event name records replays and the era just finished, before eraNum changes.
        if (Analytics.Instance)
            Analytics.Instance.AddLog(new AnalitycsEvent("EraComplete_" + replays + "_" + eraNum));
        // From the second pass on, finishing an era grants a card upgrade: the chosen hero's if
        // LoadUserHero has run, otherwise the finished era's.
        if (replays > 1)
        {
            uiController.ActivateNew(4, true);
            if (userHeroIndex >= 0)
                CardManager.Instance.AddAvailableUpgrade(userHeroIndex);
                else
                CardManager.Instance.AddAvailableUpgrade(eraNum);
        }
        eraNum++;
        // Past the last era the cycle restarts at era 0, replays is recomputed from currentLevel,
        // and the cards are reset.
        if (eraNum > eraIcon.Length - 1)
        {
            eraNum = 0;
            replays = 1 + currentLevel / totalLevels;
            CardManager.Instance.ResetAfterApoc();
            uiController.ShowCardTutorial();
            uiController.ActivateNew(1, true);
        }
        if (replays > 1)
            StartCoroutine(Selector());
        // Order matters here. The preloaded assets are promoted first so that ApplyEra applies the
        // new era's atlas. Then canNext and nextAssetIndex restart the per-level loading of the
        // era after it.
        ApplyNewCars();
        ApplyEra(eraNum);
        eraStatus = 0;
        canNext = true;
        nextAssetIndex = 0;
        AchieveManager.Instance.AddLevel(AchieveManager.Type.ErasOpened, 1);
        // In the first pass, eras 0 to 5 and every fifth era flag something new in UI slot 1.
        if (eraNum <= 5 || eraNum % 5 == 0)
        {
          if (replays<2) 
          uiController.ActivateNew(1,true);  
        }
        gameController.UpdateGUI(true);
        // Interstitial ads are scheduled only from era 3 on.
        if (eraNum >= 3 && AdMob.Instance)
            StartCoroutine(InterstAds());
    }

    float eraStatusTimer;
    float specialStatusTimer;

    int eraStartLevel;

    /// <summary>
    /// Called every frame from Update. The era switch is checked every frame, while each status
    /// display refreshes at most once per 0.2 s of its timer.
    /// </summary>
    public void CheckEra()
    {
        eraStatusTimer -= Time.deltaTime;
        specialStatusTimer -= Time.deltaTime;
        if (eraStatus >= 1f)
        {
            NextEra();
        }
        if (gameController.isHallow)
        {
                	if (specialStatusTimer <= 0)
				{
					uiController.UpdateSpecialStatus(currentLevelHallow);
					specialStatusTimer = 0.2f;
				}
        }
        else if (gameController.isXmas)
        {
            if (specialStatusTimer <= 0)
            {
                uiController.UpdateSpecialStatus(currentLevelXmas);
                specialStatusTimer = 0.2f;
            }
        }
        else
        {
            // Era bounds here are in requiredLevel units of 11 levels, so earlier passes add
            // totalLevels / 11. For example, totalLevels 14300 in pass 2 with requiredLevel[0] = 5
            // gives era 1 a start of 1300 + 5 = 1305.
            eraStartLevel = totalLevels*(replays-1)/11;
            if (eraNum > 0)
                eraStartLevel = requiredLevel[eraNum - 1]+totalLevels*(replays-1)/11;
        	if (eraStatusTimer <= 0)
        	{
        			uiController.UpdateEraStatus(currentLevel,requiredLevel[eraNum]+totalLevels*(replays-1)/11, eraStartLevel);
        			eraStatusTimer = 0.2f;
        	}
    	}
    }

	void Update()
    {
        CheckEra();
    }
}
