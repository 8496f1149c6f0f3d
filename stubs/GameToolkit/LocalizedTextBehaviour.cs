// Stand-in for GameToolkit.Localization (the "Localization" package for Unity): LocalizedTextBehaviour,
// which keeps the UILabel on its object showing its LocalizedText in the current language.
using UnityEngine;

namespace GameToolkit.Localization
{
	public class LocalizedTextBehaviour : MonoBehaviour
	{
		[SerializeField] LocalizedText localizedAsset;
		bool mSubscribed;

		/// <summary>Setting it writes the text into the label at once.</summary>
		public LocalizedText LocalizedAsset
		{
			get { return localizedAsset; }
			set { localizedAsset = value; UpdateLabel(); }
		}

		void OnEnable()
		{
			if (!mSubscribed) { Localization.Instance.LocaleChanged += OnLocaleChanged; mSubscribed = true; }
			UpdateLabel();
		}

		void OnDisable()
		{
			if (mSubscribed) { Localization.Instance.LocaleChanged -= OnLocaleChanged; mSubscribed = false; }
		}

		void OnLocaleChanged(object sender, LocaleChangedEventArgs e) { UpdateLabel(); }

		void UpdateLabel()
		{
			if (ReferenceEquals(localizedAsset, null)) return;
			UILabel label = GetComponent<UILabel>();
			if (label != null) label.text = localizedAsset.Value;
		}
	}
}
