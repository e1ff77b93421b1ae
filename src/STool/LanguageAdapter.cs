/*
 * Contract ScreenshotsTool drives: Backup, SetLanguage for each index below Count, Current for
 * names, then Restore.
 */
using UnityEngine;

namespace STool
{
    public abstract class LanguageAdapter : MonoBehaviour
    {
        public abstract void Backup();
        public abstract int Count { get; }
        public abstract void SetLanguage(int index);
        public abstract string Current();
        public abstract void Restore();
    }
}
