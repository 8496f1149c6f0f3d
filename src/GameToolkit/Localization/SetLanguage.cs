/*
 * Two button handlers switch the localization language and show the matching fader. Ru picks
 * AvailableLanguages[1] and En picks AvailableLanguages[0], and each hides the other's fader.
 */
using UnityEngine;

namespace GameToolkit.Localization
{
	public class SetLanguage : MonoBehaviour {
		public GameObject ruFader;
		public GameObject enFader;
		public void Ru () {
			ruFader.SetActive(true);
			enFader.SetActive(false);
			Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[1]; 
		}

		public void En () {
			ruFader.SetActive(false);
			enFader.SetActive(true);
			Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[0]; 
		}
	}
}
