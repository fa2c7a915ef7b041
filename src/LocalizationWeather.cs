/*
 * Loads string tables from XML assets in Awake: English always goes into a default table, and
 * Russian goes into an override table when the system language is Russian, Ukrainian or
 * Belarusian. A lookup first checks that the default table has the key, then prefers the override
 * table's text, and otherwise falls back to the key in upper case. The unit helpers turn enum
 * values into labels through these lookups. GetTranslate writes the merged table back out as a
 * resources XML string.
 */
using System.Xml;
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class LocalizationWeather : MonoSingleton<LocalizationWeather>
{
	public Language[] supportLanguages;
	public SystemLanguage testLanguage;

	/// <summary>
	/// English strings keyed by each element's name attribute; its keys decide which lookups count
	/// as known.
	/// </summary>
	private Hashtable defaultTable;
	/// <summary>
	/// Russian overrides, filled only for Russian, Ukrainian or Belarusian system languages; it
	/// stays empty otherwise, so lookups fall back to defaultTable.
	/// </summary>
	private Hashtable localTable;

	public void Awake()
	{
		defaultTable = new Hashtable();
		localTable = new Hashtable();
		
		SystemLanguage localeLanguage = SystemLanguage.English;

        localeLanguage = Application.systemLanguage;
           
        // Both loads need a matching entry in supportLanguages: First throws
        // InvalidOperationException when there is none.
        if (localeLanguage == SystemLanguage.Russian || localeLanguage == SystemLanguage.Ukrainian || localeLanguage == SystemLanguage.Belarusian)
       {
			LoadLanguage(supportLanguages.First(c => c.langName == SystemLanguage.Russian).xmlAsset.text, localTable);
        }
					   
		LoadLanguage(supportLanguages.First(c => c.langName == SystemLanguage.English).xmlAsset.text, defaultTable);
	}

	private void LoadLanguage(string xml, Hashtable hashtable)
	{
		// Null or empty text leaves the table untouched. Each string element needs a name
		// attribute, and Hashtable.Add throws on a repeated name.
		if(xml != string.Empty && xml != null)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);

			XmlNodeList strings = doc.GetElementsByTagName("string");

			foreach (XmlNode node in strings)
			{
				string nodeName = node.Attributes.GetNamedItem("name").Value;
				string translateString = node.InnerText;

				hashtable.Add(nodeName, translateString);
			}
		}
	}
	
	public string GetTextByKey(LocalizationKey key)
	{
		return GetTextByString(key.ToString());
	}
	
	public string GetLangName()
	{
		return Application.systemLanguage.ToString();
	}
	
	public string GetTranslate()
	{
		// Entries come out in Hashtable order, not file order; values are escaped, while keys are
		// written as stored.
		string retVal = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<resources>\n";
		foreach (DictionaryEntry pair in defaultTable)
		{
			string value = (string)pair.Value;
			if (localTable.ContainsKey(pair.Key))
			{
				value = (string)localTable[pair.Key];
			}

			retVal = retVal + "<string name=\"" + (string)pair.Key + "\">" + System.Security.SecurityElement.Escape(value) + "</string>\n"; 
		}

		retVal += "</resources>";

		return retVal;
	}

	// Get the corresponding string
	public string GetTextByString(string key)
	{
		// A key missing from defaultTable falls back to its upper-case form even if localTable
		// holds it, e.g. an untranslated "kmh" returns "KMH"; a null key returns an empty string.
		if (key != null && defaultTable != null && defaultTable.ContainsKey(key))
		{
			if (localTable.ContainsKey(key))
			{
				return (string)localTable[key];
			}

			return (string)defaultTable[key];
		}
		return key == null ? string.Empty : key.ToUpperInvariant();
	}

	public string GetPressureUnits(PressureUnit unitType)
	{
		// These labels are fixed rather than translated; an unlisted value returns an empty
		// string.
		string result = string.Empty;
		switch (unitType)
		{
			case PressureUnit.atm:
				result = "atm";
				break;
			case PressureUnit.hPa:
				result = "hPa";
				break;
			case PressureUnit.mmHg:
				result = "mmHg";
				break;
			case PressureUnit.psi:
				result = "psi";
				break;
		}
		return result;
	}

	public string GetSpeedUnits(SpeedUnit unitType)
	{
		string result = string.Empty;
		switch (unitType)
		{
			case SpeedUnit.KmH:
				result = GetTextByKey(LocalizationKey.kmh);
				break;
			case SpeedUnit.MeterS:
				result = GetTextByKey(LocalizationKey.ms);
				break;
			case SpeedUnit.MilesH:
				result = GetTextByKey(LocalizationKey.mph);
				break;
			case SpeedUnit.FootS:
				result = GetTextByKey(LocalizationKey.fpsec);
				break;
		}

		return result;
	}

	public string GetTempteratureUnit(TemperatureUnit unitType)
	{
		string result = string.Empty;
		switch (unitType)
		{
			case TemperatureUnit.Fahrenheit:
				result = GetTextByString("TemperatureUnit_Fahrenheit");
				break;
			case TemperatureUnit.Celsius:
				result = GetTextByString("TemperatureUnit_Celsius");
				break;
		}

		return result;
	}
}
