/*
 * Spawns coin objects inside the parent widget, either as a 30-second gold rain power-up or as a
 * short burst through SpawnOnFinish. Each coin is made from the prefab at a random x across the
 * widget's width and a third of its height up. Its CoinJump gets a value x and an optional crystal
 * flag. ActivateGoldRain sets isActive, schedules its reset after 30 seconds, and starts 100
 * delayed drops.
 */
using UnityEngine;
using System.Collections;

public class GoldRain : MonoBehaviour
{
    public bool isActive = false;
    public GameObject parent;
    CoinTweener ctw;

    public GameObject prefab;

    private float cooldown;

    public UIButton[] myBtns;
    public UI2DSprite[] myFades;

    private UIWidget parentWidget;
    private Vector3 coinPos;

    private float maxLength;

    // Use this for initialization
    void Start()
    {
        isActive = false;
        maxLength = 3 * 3600;
        cooldown = 0;
        parentWidget = parent.GetComponent<UIWidget>();
        coinPos = new Vector3(0f, 0f, 0f);
        ctw = parent.GetComponent<CoinTweener>();
        dropDelay = new WaitForSeconds(0.01f);
    }

    private int width;
    private int height;
    GameObject coin;
    WaitForSeconds dropDelay;
    /// <summary>
    /// Each drop reads width, height and coinPos again just before it creates its coin, so a coin
    /// always uses the widget's current size.
    /// </summary>
    IEnumerator DropCoin(float delay, float x = 1f, bool isCrystal = false)
    {
        yield return new WaitForSeconds(delay);
        width = parentWidget.width;
        height = parentWidget.height;
        // A width of 600 gives an x between −300 and 300, and a height of 900 places the coin at y
        // = 300 in local space.
        coinPos.x = Random.Range(-width / 2f, width / 2f);
        coinPos.y = height / 3f;
        coin = Instantiate(prefab, parent.transform);
        coin.transform.localPosition = coinPos;
        coin.GetComponent<CoinJump>().x = x;
        if(isCrystal) coin.GetComponent<CoinJump>().isCrystal = true;
    }

    IEnumerator DropCoinOptimized(int count, float x = 1f, bool isCrystal = false)
    {
        for(int i = 0; i < count; i++)
        {
            // One coin every 0.01 seconds, so count coins take about count/100 seconds.
            yield return dropDelay;
            width = parentWidget.width;
            height = parentWidget.height;
            coinPos.x = Random.Range(-width / 2f, width / 2f);
            coinPos.y = height / 3f;
            coin = Instantiate(prefab, parent.transform);
            coin.transform.localPosition = coinPos;
            coin.GetComponent<CoinJump>().x = x;
            if(isCrystal) coin.GetComponent<CoinJump>().isCrystal = true;
        }
    }

    public void SpawnOnFinish(int count = 4, float x = 1f, bool isCrystal = false)
    {
        StartCoroutine(DropCoinOptimized(count, x, isCrystal));
    }

    IEnumerator Disable()
    {
        yield return new WaitForSeconds(30);
        isActive = false;
    }

    public void ActivateGoldRain()
    {
        isActive = true;

        StartCoroutine(Disable());
        cooldown = 10;

        for(int i = 0; i < 100; i++)
        {
            // Coin i waits 0.1 × i seconds, so the 100 coins spread over about 10 seconds, each
            // passing 100 as x.
            StartCoroutine(DropCoin(0.1f * i, 100f));
        }

        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }
}
