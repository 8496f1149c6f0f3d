/*
 * Drives one card's detail panel: Start reads its unlock and upgrade state from PlayerPrefs and
 * shows or hides the bonus labels and buttons. The three public handlers change the CardManager
 * bonuses, save them and update the paired Card. Card keys use index + 1, and character upgrade
 * keys use index / 5 + 1.
 */
using UnityEngine;

public class CardInfo : MonoBehaviour
{
	public UI2DSprite cardInfoSprite;
	public int index;
	public int type;
	bool isOpened = false;
	bool isUpgraded = false;
	public UIButton btnUpgrade;
	public UIButton btnChoose;
	public UILabel afterApoc;
	public UILabel[] bonuses;
	public UILabel upgrText;

	int upgradeLevel;

	int availableUpgrade;

	void Start()
	{
		// Cards open and bonuses show only after more than one replay; before that the afterApoc
		// label is shown instead.
		var isAfterApoc = EraManager.Instance.replays > 1;
		isOpened = PlayerPrefs.GetInt ("Card" + (index + 1), 0) > 0 && isAfterApoc;
		// The "ok" key is written by UnlockCurrent, so an upgraded card shows its bonus in green
		// and hides its upgrade button on later loads.
		isUpgraded = PlayerPrefs.GetInt ("Card" + (index + 1) + "ok", 0) == 1;

		afterApoc.gameObject.SetActive (!isAfterApoc);

		bonuses [type].gameObject.SetActive (isAfterApoc);
		upgrText.gameObject.SetActive (isAfterApoc);
		if (isUpgraded) {
			bonuses [type].color = new Color (0, 0.8f, 0);
			upgrText.color = new Color (0, 0.8f, 0);
		}

		btnUpgrade.isEnabled = isOpened;
		btnChoose.isEnabled = isOpened;

		btnUpgrade.gameObject.SetActive(type > 0 && !isUpgraded);

		// Type 0 is a character card, and its upgrades are shared by each block of five indexes;
		// e.g. index 27 reads the keys for character 6 and lights bonus label 27 % 20 / 5 + 1 = 2.
		if (type == 0) {
			availableUpgrade = PlayerPrefs.GetInt ("CharUpgradesAvailable" + (index / 5 + 1), 0);
			btnChoose.isEnabled = availableUpgrade > 0;
			upgradeLevel = PlayerPrefs.GetInt ("CharUpgradesLevel" + (index / 5 + 1), 0);
			upgrText.text = "+" + upgradeLevel +"%";
			if (upgradeLevel > 0) {
				bonuses [index % 20 / 5 + 1].color = new Color (0, 0.8f, 0);
				upgrText.color = new Color (0, 0.8f, 0);
			}
			bonuses [index % 20 / 5 + 1].gameObject.SetActive (isAfterApoc);
			upgrText.gameObject.SetActive (isAfterApoc);
		} else {
			btnChoose.gameObject.SetActive (false);
		}

		// Indexes of 100 and above have every label and button hidden, whatever was set above.
		if (index >= 100) {
			afterApoc.gameObject.SetActive (false);
			bonuses [type].gameObject.SetActive (false);
			bonuses [index % 20 / 5 + 1].gameObject.SetActive (false);
			upgrText.gameObject.SetActive (false);
			btnChoose.gameObject.SetActive (false);
			btnUpgrade.gameObject.SetActive (false);
		}
	}

	public void ChooseChar()
	{
		GameController.Instance.hero.ChangeUserPlayer(index / 5);

		if (Pet.Analytics.Instance) {
			Pet.Analytics.Instance.AddLog (
				new Pet.AnalitycsEvent ("CustomHeroChoice_" + index / 5)
			);
		}

		PlayerPrefs.SetInt ("IsCustomHeroChoice", 1);
		GameController.Instance.isCustomHeroChoice = true;
		btnChoose.gameObject.SetActive (false);
	}

	/// <summary>
	/// Spends one available upgrade and saves both counters. btnChoose stays enabled only while
	/// upgrades remain, and the method itself does not check the count.
	/// </summary>
	public void UpgradeChar()
	{
		availableUpgrade--;
		PlayerPrefs.SetInt ("CharUpgradesAvailable" + (index / 5 + 1), availableUpgrade);
		upgradeLevel++;
		PlayerPrefs.SetInt ("CharUpgradesLevel" + (index / 5 + 1), upgradeLevel);

		btnChoose.isEnabled = availableUpgrade > 0;
		CardManager.Instance.cards [index].GetComponent<Card> ().UpdateCharInfo (availableUpgrade);

		// The same slot formula as in Start selects which CardManager bonus grows, and the new
		// total is saved under "CardBonus" plus that slot.
		CardManager.Instance.bonuses [index % 20 / 5 + 1]++;
		PlayerPrefs.SetInt ("CardBonus"+ (index % 20 / 5 + 1),CardManager.Instance.bonuses [index % 20 / 5 + 1]);
		bonuses [index % 20 / 5 + 1].color = new Color (0, 0.8f, 0);
		upgrText.color = new Color (0, 0.8f, 0);
		upgrText.text = "+" + upgradeLevel +"%";

	}

	/// <summary>
	/// Raises the bonus of this card's type by one and saves it, then sets the "ok" key so Start
	/// treats the card as upgraded from then on.
	/// </summary>
	public void UnlockCurrent()
	{
		CardManager.Instance.bonuses [type]++;
		PlayerPrefs.SetInt ("CardBonus"+type,CardManager.Instance.bonuses [type]);
		btnUpgrade.gameObject.SetActive (false);
		CardManager.Instance.cards [index].GetComponent<Card> ().AfterUpgrade ();
		bonuses [type].color = new Color (0, 0.8f, 0);
		upgrText.color = new Color (0, 0.8f, 0);
		PlayerPrefs.SetInt ("Card" + (index + 1) + "ok", 1);
	}
}
