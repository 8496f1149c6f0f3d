using UnityEngine;
using GameToolkit.Localization;

namespace Pet
{
    /// <summary>
    /// Tells scripts which language is in use: the one chosen with SetLanguage.
    /// </summary>
    public class LocalizationManager : MonoBehaviour
    {
        public static LocalizationManager Instance;

        /// <summary>
        /// The language in use, read from GameToolkit's Localization each time.
        /// </summary>
        public class CurrentLocalization
        {
            public SystemLanguage language
            {
                get { return Localization.Instance.CurrentLanguage; }
            }
        }

        public CurrentLocalization currentLocalization = new CurrentLocalization();

        void Awake()
        {
            Instance = this;
        }
    }
}
