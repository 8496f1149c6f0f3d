// Stand-in for GameToolkit.Localization (the "Localization" package for Unity): localized assets,
// here a text per language (English and Russian).
using UnityEngine;

namespace GameToolkit.Localization
{
	/// <summary>An asset with a value per language.</summary>
	public abstract class LocalizedAssetBase : UnityEngine.Object
	{
		/// <summary>The value in the current language.</summary>
		public abstract object ValueAsObject { get; }
	}

	public class LocalizedText : LocalizedAssetBase
	{
		public string english;
		public string russian;

		public LocalizedText(string en, string ru)
		{
			english = en;
			russian = ru;
		}

		/// <summary>The text in language; English when there is none for it.</summary>
		public string GetLocaleValue(SystemLanguage language)
		{
			return language == SystemLanguage.Russian && russian != null ? russian : english;
		}

		/// <summary>The text in the current language.</summary>
		public string Value { get { return GetLocaleValue(Localization.Instance.CurrentLanguage); } }
		public override object ValueAsObject { get { return Value; } }
	}
}
