/*
 * Moves the level's start and finish markers on activation, then puts the enemy back at its former
 * offset from the start. ActivateTeleport flags MoveFinish, replays the effect, moves both anchors
 * and starts DragEnemy, which repositions the enemy after a short wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Teleport : MonoBehaviour
{
    public UIButton[] myBtns;
    public UI2DSprite[] myFades;
    public GameObject myEffect;

    private float cooldown;


    private GameController gameController;

    void Start()
    {
        gameController = GameController.Instance;
        cooldown = 0;
    }

    IEnumerator DragEnemy(float delta)
    {
        // The start position is read after this wait rather than at activation.
        yield return new WaitForSeconds(0.01f);
        // For example, enemy x 5 and start x 2 give delta 3, so the enemy lands 3 along
        // transform.right from the start.
        gameController.enemy.gameObject.transform.position = gameController.start.gameObject.transform.position + transform.right * delta;
    }

    public void ActivateTeleport()
    {

        gameController.finish.GetComponent<MoveFinish>().teleportUsed = true;
        myEffect.SetActive(false);
        // Turning it off first makes it re-enable even if it was still active.
        myEffect.SetActive(true);

        float enemyX = gameController.enemy.gameObject.transform.position.x;
        float startX = gameController.start.gameObject.transform.position.x;
        float delta = enemyX - startX;

        gameController.finishSprite.leftAnchor.absolute = 1900;
        // The start anchor sits levelDistance below the finish's 1900.
        gameController.startSprite.leftAnchor.absolute = 1900 - gameController.levelDistance;

        StartCoroutine(DragEnemy(delta));


        cooldown = 10;

        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }
}
