using UnityEngine;

/// <summary>
/// Forwards the yes button to the fiveCrystals handler on AdsManager.Instance.
/// </summary>
public class ConfirmationFive : MonoBehaviour {
	public void AdsYes() {
		AdsManager.Instance.fiveCrystals.AdsYes();
	}
}
