/*
 * Stand-in for the localisation library's ScriptLocalization (I2). Terms come from
 * Resources/I2Languages.json, shaped { "English": { "term": "text", ... }, "Russian": { ... } }.
 */
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        private static JsonElement? languages;

        /// <summary>
        /// The term's text in the system language when the data has that language, else in English;
        /// the term itself when the data or the term is missing.
        /// </summary>
        public static string Get(string term)
        {
            if (languages == null)
            {
                TextAsset asset = Resources.Load<TextAsset>("I2Languages");
                if (asset == null)
                {
                    return term;
                }
                languages = JsonDocument.Parse(asset.text).RootElement;
            }

            JsonElement terms;
            JsonElement text;
            if (!languages.Value.TryGetProperty(Application.systemLanguage.ToString(), out terms)
                && !languages.Value.TryGetProperty("English", out terms))
            {
                return term;
            }
            return terms.TryGetProperty(term, out text) ? text.GetString() : term;
        }
    }
}
