/*
 * Holds one roulette slot: its reward type, chance, angle, sprite and amount, shown in the
 * portrait and label. ItemInit sets everything at once. For money rewards, RecalculateGold
 * replaces the amount with a scaled gold value and can be called again to refresh it.
 */
using UnityEngine;

public class RoulettePrize : MonoBehaviour {
	
	public RewardManager.RewardType type;
	public int chance = 10;
	public float angle;
	public Sprite sprite;
	public UI2DSprite portrait;
	public float num;
	public UILabel text;

	void Awake() {
		text.text = num.ToString("0");
		portrait.sprite2D = sprite;
	}

	public void ItemInit(RewardManager.RewardType _type, int _chance, float _angle, Sprite _sprite, int _num) {
		// For money rewards this label is written twice, and RecalculateGold sets the final text.
		text.text = _num.ToString("0");
		if (_type == RewardManager.RewardType.money) {
			text.text = UIController.Instance.MoneyParser(_num);
		}
		portrait.sprite2D = _sprite;
		type = _type;
		chance = _chance;
		angle = _angle;
		sprite = _sprite;
		num = _num;
		RecalculateGold(_num);
	}

	public void RecalculateGold(int _num) {
		if (type == RewardManager.RewardType.money) {
			// For example, _num 2 with both multipliers at 1 gives 1500. After this, num no longer
			// holds the count that was passed in.
			num = 750 * _num * GameController.Instance.moneySmallMultiplier * GameController.Instance.globalPassiveBoost;
			text.text = UIController.Instance.MoneyParser(num);
		}
	}
}
