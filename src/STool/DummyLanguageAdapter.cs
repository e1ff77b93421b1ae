/*
 * Exposes DummyLocalization's languages to ScreenshotsTool by index. It remembers the language
 * name active at Backup so Restore can reapply it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace STool
{
    public class DummyLanguageAdapter : LanguageAdapter
    {
        private List<string> supportedLanguages;
        private string resetLanguage;
        private int currentLanguageIndex;
        private DummyLocalization loc;

        /// <summary>
        /// Needs a DummyLocalization in the scene; the language list is taken once here.
        /// </summary>
        private void Start()
        {
            loc = FindObjectOfType<DummyLocalization>();
            supportedLanguages = loc.GetSupportedLanguages();
        }

        public override void Backup()
        {
            resetLanguage = loc.CurrentLanguage;
        }

        public override int Count
        {
            get { return supportedLanguages.Count; }
        }

        public override void SetLanguage(int index)
        {
            currentLanguageIndex = index;
            loc.CurrentLanguage = supportedLanguages[currentLanguageIndex];
        }

        /// <summary>
        /// Returns the language of the last SetLanguage call, or the first language before any
        /// call, since the index starts at 0.
        /// </summary>
        public override string Current()
        {
            return supportedLanguages[currentLanguageIndex];
        }

        public override void Restore()
        {
            loc.CurrentLanguage = resetLanguage;
        }
    }
}
