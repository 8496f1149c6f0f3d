/*
 * Forwards this confirmation's yes button to Abilities.Instance.AdsYes.
 */
using UnityEngine;

public class ConfirmationAblis : MonoBehaviour {
	public UILabel timer;
	public UI2DSprite icon;
	public void AdsYes() {
		Abilities.Instance.AdsYes();
	}
}
