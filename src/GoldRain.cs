using UnityEngine;
using System.Collections;

/// <summary>
/// Drops coin prefabs at random positions along the parent widget; the rain keeps isActive for
/// thirty seconds.
/// </summary>
public class GoldRain : MonoBehaviour
{
    public bool isActive = false;
    public GameObject parent;
    CoinTweener ctw;

    public GameObject prefab;

    private float cooldown;

    public UIButton[] myBtns;
    public UI2DSprite[] myFades;

    private UIWidget p;
    private Vector3 coinPos;

    private float maxLength;

    // Use this for initialization
    void Start()
    {
        isActive = false;
        // Three hours in seconds.
        maxLength = 3 * 3600;
        cooldown = 0;
        p = parent.GetComponent<UIWidget>();
        coinPos = new Vector3(0f, 0f, 0f);
        ctw = parent.GetComponent<CoinTweener>();
        dropDelay = new WaitForSeconds(0.01f);
    }

    private int w_;
    private int h_;
    GameObject c_;
    WaitForSeconds dropDelay;
    IEnumerator DropCoin(float s, float x = 1f, bool isCrystal = false)
    {
        yield return new WaitForSeconds(s);
        w_ = p.width;
        h_ = p.height;
        // x spans the widget width around its centre; y sits a third of the height above centre.
        coinPos.x = Random.Range(-w_ / 2f, w_ / 2f);
        coinPos.y = h_ / 3f;
        c_ = Instantiate(prefab, parent.transform) as GameObject;
        c_.transform.localPosition = coinPos;
        c_.GetComponent<CoinJump>().x = x;
        if(isCrystal) c_.GetComponent<CoinJump>().isCrystal = true;
    }

    IEnumerator DropCoinOptimized(int num, float x = 1f, bool isCrystal = false)
    {
        for(int i = 0; i < num; i++)
        {
            // One coin every 0.01 seconds, so num coins take about num/100 seconds.
            yield return dropDelay;
            w_ = p.width;
            h_ = p.height;
            coinPos.x = Random.Range(-w_ / 2f, w_ / 2f);
            coinPos.y = h_ / 3f;
            c_ = Instantiate(prefab, parent.transform) as GameObject;
            c_.transform.localPosition = coinPos;
            c_.GetComponent<CoinJump>().x = x;
            if(isCrystal) c_.GetComponent<CoinJump>().isCrystal = true;
        }
    }

    public void SpawnOnFinish(int num = 4, float x = 1f, bool isCrystal = false)
    {
        StartCoroutine(DropCoinOptimized(num, x, isCrystal));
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

        // Each coroutine waits 0.1 × i seconds, spreading 100 coins over about ten seconds, each
        // valued 100.
        for(int i = 0; i < 100; i++)
        {
            StartCoroutine(DropCoin(0.1f * i, 100f));
        }

        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }
}
