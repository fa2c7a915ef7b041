/*
 * Localization enums and a translation request record. The record holds a term, its source text
 * and language, target language codes and a Results array.
 */
using UnityEngine;
using System;
using I2.Loc.SimpleJSON;

namespace I2.Loc
{
    /// <summary>
    /// AutoTranslated_All is 0xFF, setting every bit so it covers both other flags.
    /// </summary>
    public enum TranslationFlag : byte { AutoTranslated_Normal = 1, AutoTranslated_Touch = 2, AutoTranslated_All = 0xFF };

    public struct TranslationRequest
    {
        public string Term;
        public string Text;
        public string LanguageCode;
        public string[] TargetLanguagesCode;

        public string[] Results;
    }

    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms };

    public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Material, Object}
}

namespace I2.Loc.SimpleJSON
{
    /// <summary>
    /// Type tags for values in binary-serialized JSON.
    /// </summary>
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
