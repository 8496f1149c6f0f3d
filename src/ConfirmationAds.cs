/*
 * Forwards yes to the ad chest on AdsManager; the no handler does nothing.
 */
using UnityEngine;

public class ConfirmationAds : MonoBehaviour {
	public UILabel txtMoney;
	public void AdsYes() {
		AdsManager.Instance.adsChest.AdsYes();
	}

	public void AdsNo() {

	}
}
