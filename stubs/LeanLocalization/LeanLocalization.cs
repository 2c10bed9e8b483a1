// Stand-in for Lean Localization: the current language, phrases (scene data: a LeanPhrase
// component named like the phrase, with a text per language) and LeanLocalizedTextMeshPro, which
// shows its phrase in the current language on the TextMeshPro beside it.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Lean.Localization
{
    public static class LeanLocalization
    {
        static string currentLanguage;
        public static string CurrentLanguage
        {
            get => currentLanguage;
            set
            {
                currentLanguage = value;
                foreach (var t in Engine.Components<LeanLocalizedTextMeshPro>().ToList()) t.UpdateLocalization();
            }
        }

        internal static string GetTranslationText(string name) =>
            Engine.Components<LeanPhrase>().FirstOrDefault(p => p.name == name)?.Text(CurrentLanguage);
    }

    public class LeanPhrase : MonoBehaviour
    {
        readonly Dictionary<string, string> entries = new Dictionary<string, string>();
        public void AddEntry(string language, string text) => entries[language] = text;
        internal string Text(string language) => language != null && entries.TryGetValue(language, out var t) ? t : null;
    }

    public class LeanLocalizedTextMeshPro : MonoBehaviour
    {
        string translationName;
        public string TranslationName
        {
            get => translationName;
            set { translationName = value; UpdateLocalization(); }
        }

        void OnEnable() => UpdateLocalization();

        internal void UpdateLocalization()
        {
            var text = LeanLocalization.GetTranslationText(translationName);
            if (text != null) GetComponent<TMP_Text>().text = text;
        }
    }
}
