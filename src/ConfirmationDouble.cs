/*
 * Forwards the yes button to the doubleMoney handler on AdsManager.Instance.
 */
using UnityEngine;

public class ConfirmationDouble : MonoBehaviour {
	public void AdsYes() {
		AdsManager.Instance.doubleMoney.AdsYes();
	}
}
