/*
 * Sends a click to Abilities only when a button number is set and the sprite fill is at least
 * 0.01.
 */
using UnityEngine;

public class ClickCD : MonoBehaviour 
{
    UI2DSprite mySprite;
    public int num = -1; //Порядковый номер на кнопке

    void Start()
    {
        mySprite = GetComponent<UI2DSprite>();
    }

    void OnClick()
    {
        if (num >= 0 && mySprite.fillAmount >= 0.01f)
        {
            Abilities.Instance.ActivateMe(num);
        }
    }
}
