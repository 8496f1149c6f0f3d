/*
 * When clicked, swaps the player's hero to this unit's index. It logs the choice if analytics
 * exist, saves that a custom hero was chosen, and closes the choice panel.
 */
using UnityEngine;

public class ChoiceUnit : MonoBehaviour
{
	public UI2DSprite icon;
    public int index;
    void OnClick()
    {
        GameController.Instance.hero.ChangeUserPlayer(index);

        if (Pet.Analytics.Instance) {
            Pet.Analytics.Instance.AddLog (
                new Pet.AnalitycsEvent ("CustomHeroChoice_" + index)
            );
        }

        PlayerPrefs.SetInt("IsCustomHeroChoice", 1);
        GameController.Instance.isCustomHeroChoice = true;
        UIController.Instance.ShowChoicePanel(false);
        CardManager.Instance.ChooseIsNotActive();
    }


}
