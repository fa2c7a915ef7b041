/*
 * Stores weather, location and settings data as files in a WeatherData folder under
 * Application.persistentDataPath. JSON is written and read back as ISO-8859-1 text, and a missing
 * file loads as null. SaveXmlWeatherData instead writes raw UTF-16 bytes, to the same file name as
 * the JSON weather data.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Runtime;

public class PersistentDataTool
{
    /// <summary>
    /// Every path is persistentDataPath plus this folder plus a file name with no extension.
    /// </summary>
    private const string FOLDER_PATH = "/Resources/WeatherData/";

    private const string WEATHERDATA_FILENAME = "WeatherData";
    private const string LOCATIONDATA_FILENAME = "LocationData";
    private const string SETTINGSDATA_FILENAME = "SettingsData";

    /// <summary>
    /// File.Delete ignores a missing file but throws DirectoryNotFoundException when the folder was
    /// never created, which skips the remaining deletes.
    /// </summary>
    public static void RemoveFiles()
    {
        string persistentDataPath = Application.persistentDataPath + FOLDER_PATH;
        File.Delete(persistentDataPath + WEATHERDATA_FILENAME);
        File.Delete(persistentDataPath + LOCATIONDATA_FILENAME);
        File.Delete(persistentDataPath + SETTINGSDATA_FILENAME);
    }

    public static void SaveXmlWeatherData(string weatherDataXmlDocument)
    {
        byte[] data = SerializeString(weatherDataXmlDocument);
        SaveData(data, WEATHERDATA_FILENAME);
    }

    public static void SaveJSONWeatherData(JSONObject weatherDataJSON)
    {
        SaveDataWith_ISO_8859_1(weatherDataJSON.toString(), WEATHERDATA_FILENAME);
    }

    public static void SaveJSONLocationData(JSONObject weatherDataJSON)
    {
        SaveDataWith_ISO_8859_1(weatherDataJSON.toString(), LOCATIONDATA_FILENAME);
    }

    public static void SaveJSONSettingsData(JSONObject setttingsDataJSON)
	{
        SaveDataWith_ISO_8859_1(setttingsDataJSON.toString(), SETTINGSDATA_FILENAME);
	}

    public static JSONObject LoadJSONWeatherData()
    {
        return TryLoadFromFileWith_ISO_8859_1(WEATHERDATA_FILENAME);
    }

	public static JSONObject LoadJSONLocationData()
	{
		return TryLoadFromFileWith_ISO_8859_1(LOCATIONDATA_FILENAME);
	}

	public static JSONObject LoadJSONSettingsData()
	{
		return TryLoadFromFileWith_ISO_8859_1(SETTINGSDATA_FILENAME);
	}


    /// <summary>
    /// FileMode.Create replaces any existing file with the new content.
    /// </summary>
    private static void SaveData(byte[] data, string name)
    {
        string persistentDataPath = Application.persistentDataPath + FOLDER_PATH;

        if (!Directory.Exists(persistentDataPath))
        {
            Directory.CreateDirectory(persistentDataPath);
        }
        
        LogCollector.LogMessage(persistentDataPath + name);
        FileStream fileStream = new FileStream(persistentDataPath + name, FileMode.Create, FileAccess.Write);
        fileStream.Write(data, 0, data.Length);
        fileStream.Close(); 
    }

    /// <summary>
    /// Returns null when the file is absent, so callers must handle a missing save; existing text
    /// is parsed as a JSONObject.
    /// </summary>
    private static JSONObject TryLoadFromFileWith_ISO_8859_1(string fileName)
    {
        var path = Application.persistentDataPath+FOLDER_PATH + fileName;
        if (!File.Exists(path))
        {
            return null;
        }

		var text = File.ReadAllText(path, Encoding.GetEncoding("ISO-8859-1"));
        JSONObject jsonObject = new JSONObject(text);

        return jsonObject;
	}

    /// <summary>
    /// The folder is created on the first save. The writer's default fallback writes characters
    /// outside Latin-1 as '?'.
    /// </summary>
    private static void SaveDataWith_ISO_8859_1(string str, string name)
    {
        string persistentDataPath = Application.persistentDataPath + FOLDER_PATH;

        if (!Directory.Exists(persistentDataPath))
        {
            Directory.CreateDirectory(persistentDataPath);
        }

        LogCollector.LogMessage(persistentDataPath + name);
        FileStream fileStream = new FileStream(persistentDataPath + name
                                              , FileMode.Create, FileAccess.Write);

		StreamWriter writer = new StreamWriter(fileStream, Encoding.GetEncoding("ISO-8859-1"));
		writer.Write(str);
        writer.Close();
    }

    /// <summary>
    /// Copies the chars' in-memory UTF-16 code units with no encoding step or byte order mark, so
    /// "hi" becomes 4 bytes.
    /// </summary>
    private static byte[] SerializeString(string str)
    {
        byte[] stringBytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, stringBytes, 0, stringBytes.Length);
        return stringBytes;
    }
}
