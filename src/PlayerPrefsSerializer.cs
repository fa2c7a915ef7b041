/*
 * Converts between stored data and model objects: Save and Load keep XmlSerializer output in a
 * PlayerPrefs string, and the JSON helpers pair PersistentDataTool files with WeatherDataJSONTool
 * conversions.
 */
using System.Text;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class PlayerPrefsSerializer
{

	public static void Save(string prefKey, object serializableObject)
	{
		// A null object stores an empty string, which Load then reads as default(T).
		string save = string.Empty;
		if (serializableObject != null)
		{
			XmlSerializer serializer = new XmlSerializer(serializableObject.GetType());
			StringWriter writer = new StringWriter();
			serializer.Serialize(writer, serializableObject);
			save = writer.ToString();
		}
		PlayerPrefs.SetString(prefKey, save);    
	}

	public static object Load<T>(string prefKey)
	{
		if (!PlayerPrefs.HasKey(prefKey))
		{
			// A missing key or an empty value gives default(T), boxed as object.
			return default(T);
		}

		string loadStr = PlayerPrefs.GetString(prefKey);
		if (string.IsNullOrEmpty(loadStr))
		{
			return default(T);
		}

		XmlSerializer serializer = new XmlSerializer(typeof(T));
		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver, DTD or external references in the stored XML are not fetched.
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(new StringReader(loadStr), settings);
		T newObject = (T)serializer.Deserialize(reader);
		    
		return newObject;
	}

    public static WeatherData LoadWeatherDataFromJSON()
    {
        // Passes on whatever the file load returns, including null when no file exists.
        var jsonObject = PersistentDataTool.LoadJSONWeatherData();
        WeatherData weatherData = WeatherDataJSONTool.ParseJSONToWeatherData(jsonObject);
        return weatherData;
    }

    public static LocationData LoadLocationDataFromJSON()
    {
        var jsonObject = PersistentDataTool.LoadJSONLocationData();
        LocationData locationData = WeatherDataJSONTool.ParseLocationInfo(jsonObject);
        return locationData;
    }

    public static void SaveLocationData(LocationData data)
    {
        var result = WeatherDataJSONTool.LocationDataToJSON(data);
        PersistentDataTool.SaveJSONLocationData(result);
    }

    public static void SaveWeatherData(WeatherData data)
    {
        var result = WeatherDataJSONTool.WeatherDataToJSON(data);
        PersistentDataTool.SaveJSONWeatherData(result);
    }
}
