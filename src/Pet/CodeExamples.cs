using System.Globalization;
using UnityEngine;
using GameToolkit.Localization;

namespace Pet
{
    /// <summary>
    /// Writes textAsset in the current language into the UILabel on this object, with values:
    /// mode 0 the text alone, 1 the text as a format with {0}, 2 with {0} and {1} (minutes and
    /// seconds), 5 the text followed by a string. The last call is written again when the
    /// language changes.
    /// </summary>
    public class CodeExamples : MonoBehaviour
    {
        public LocalizedAssetBase textAsset;

        private UILabel label;
        private bool isSet;
        private float lastVal;
        private int lastMode;
        private float lastVal2;
        private string lastStr;

        void OnEnable()
        {
            Localization.Instance.LocaleChanged += OnLocaleChanged;
            // The language may have changed while this object was hidden.
            if (isSet)
            {
                Apply();
            }
        }

        void OnDisable()
        {
            Localization.Instance.LocaleChanged -= OnLocaleChanged;
        }

        void OnLocaleChanged(object sender, LocaleChangedEventArgs e)
        {
            if (isSet)
            {
                Apply();
            }
        }

        /// <summary>
        /// The text alone.
        /// </summary>
        public void SetVal(float val)
        {
            SetVal(val, 0, -1f, null);
        }

        public void SetVal(float val, int mode, float val2)
        {
            SetVal(val, mode, val2, null);
        }

        public void SetVal(float val, int mode, float val2, string str)
        {
            lastVal = val;
            lastMode = mode;
            lastVal2 = val2;
            lastStr = str;
            isSet = true;
            Apply();
        }

        void Apply()
        {
            if (label == null)
            {
                label = GetComponent<UILabel>();
            }
            string text = textAsset ? textAsset.ValueAsObject as string : null;
            if (label == null || text == null)
            {
                return;
            }
            switch (lastMode)
            {
                case 1:
                    text = string.Format(CultureInfo.InvariantCulture, text, lastVal);
                    break;
                case 2:
                    text = string.Format(CultureInfo.InvariantCulture, text, lastVal, lastVal2);
                    break;
                case 5:
                    text = text + lastStr;
                    break;
            }
            label.text = text;
        }
    }
}
