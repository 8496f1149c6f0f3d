// Stand-in for GameToolkit.Localization (the "Localization" package for Unity): the current language,
// the settings that list the available languages, and the event raised when the language changes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameToolkit.Localization
{
	public class LocaleChangedEventArgs : EventArgs
	{
	}

	/// <summary>The current language; starts at the first available language (English).</summary>
	public class Localization
	{
		static Localization sInstance;
		public static Localization Instance { get { return sInstance ?? (sInstance = new Localization()); } }

		SystemLanguage mCurrent = LocalizationSettings.Instance.AvailableLanguages[0];

		/// <summary>Raised after CurrentLanguage changes to another language.</summary>
		public event EventHandler<LocaleChangedEventArgs> LocaleChanged;

		public SystemLanguage CurrentLanguage
		{
			get { return mCurrent; }
			set
			{
				if (mCurrent == value) return;
				mCurrent = value;
				EventHandler<LocaleChangedEventArgs> handler = LocaleChanged;
				if (handler != null) handler(this, new LocaleChangedEventArgs());
			}
		}
	}

	public class LocalizationSettings
	{
		static LocalizationSettings sInstance;
		public static LocalizationSettings Instance { get { return sInstance ?? (sInstance = new LocalizationSettings()); } }

		/// <summary>[0] English, [1] Russian: SetLanguage picks them by index.</summary>
		public List<SystemLanguage> AvailableLanguages = new List<SystemLanguage> { SystemLanguage.English, SystemLanguage.Russian };
	}
}
