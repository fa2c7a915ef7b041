/*
 * Holds unit settings and the saved location, loading each lazily on first property access and
 * caching it. Settings are persisted twice: as a JSON file and as three PlayerPrefs ints, which
 * Start checks so it can restore defaults on first launch or when any of them is unset. Location
 * and weather data go through PersistentDataTool and PlayerPrefsSerializer.
 */
using UnityEngine;

public class UserSettings : MonoSingleton<UserSettings>
{
    private SettingsData _settingsData;
    private LocationData _locationData;

	#region Properties

	public SettingsData SettingsData
	{   	
		// Loaded once, from the JSON file or from defaults when the file is missing, then kept for
		// the object's lifetime.
		get	{ return _settingsData ?? (_settingsData = LoadSettingsData()); }
	}
	public LocationData LocationData 
	{ 	
		// A null load result is not cached, so later reads retry the file.
		get	{ return _locationData ?? (_locationData = LoadLocation());	}
	}

	#endregion

	public void Start()
	{        
        IsFirstLaunch();
        CheckSettingsResources();
	}

    public void CheckSettingsResources()
    {
		int speedUnits = PlayerPrefs.GetInt("SpeedUnit");
        int pressureUnits = PlayerPrefs.GetInt("PressureUnit");
        int temperatureUnits = PlayerPrefs.GetInt("TemperatureUnit");

		// GetInt returns 0 for a missing key, so a stored 0 also counts as unset and resets all
		// three units to their defaults.
		if (temperatureUnits == 0
            || pressureUnits == 0
            || speedUnits == 0)
		{
			SetDefaultParameters();
		}
    }

	public bool IsFirstLaunch()
	{
		bool result = false;
		int hasPlayed = PlayerPrefs.GetInt("HasPlayed");
		if (hasPlayed == 0)
		{
			SetDefaultParameters();
            result = true;
		}
        return result;
	}

    public void SetDefaultParameters()
	{
		// Saves the defaults without replacing the cached _settingsData.
		SaveSettingsData(SettingsData.GetDefaultData());
	}

	public void SetHasPlayed()
	{
		PlayerPrefs.SetInt("HasPlayed", 1);
	}

	public SpeedUnit GetSpeedUnits()
	{
		return SettingsData.SpeedUnit;
	}

    public void SetSpeedUnits(SpeedUnit newUnit)
    {
		// Changes the cached object, then rewrites the whole settings file and its PlayerPrefs
		// mirror.
		SettingsData.SpeedUnit = newUnit;
        SaveSettingsData(SettingsData);
    }

    public TemperatureUnit GetTemperatureUnits()
	{
		return SettingsData.TemperatureUnit;
	}

    public void SetTemperatureUnits(TemperatureUnit newUnit)
    {
		SettingsData.TemperatureUnit = newUnit;
        SaveSettingsData(SettingsData);
    }

    public PressureUnit GetPressureUnits()
	{
		return SettingsData.PressureUnit;
	}

    public void SetPreassureUnits(PressureUnit newUnit)
    {
		SettingsData.PressureUnit = newUnit;
        SaveSettingsData(SettingsData);
    }

	public void SaveLocation(LocationData locationData)
	{
		// Marks HasPlayed and stores XML under the "Location" key; LoadLocation reads the JSON
		// file instead.
		SetHasPlayed();
		PlayerPrefsSerializer.Save("Location", locationData);
	}

	public void SaveCurrentLocation(LocationData data)
	{
		PlayerPrefsSerializer.SaveLocationData(data);
	}

    public LocationData LoadLocation()
    {
        var locationData = PlayerPrefsSerializer.LoadLocationDataFromJSON();
        return locationData;
	}

	public SettingsData LoadSettingsData()
	{
        var txt = PersistentDataTool.LoadJSONSettingsData();

        SettingsData settings = (txt == null)
            ? SettingsData.GetDefaultData() 
                : WeatherDataJSONTool.ParseJSONToSettingsObject(txt);

        return settings;
	}

	public void SaveSettingsData(SettingsData data)
	{
		// A null argument saves nothing.
		if (data != null)
		{
            PersistentDataTool.SaveJSONSettingsData(WeatherDataJSONTool.ParseSettingsDataToJSON(data));

            PlayerPrefs.SetInt("SpeedUnit", (int)data.SpeedUnit);
            PlayerPrefs.SetInt("PressureUnit", (int)data.PressureUnit);
            PlayerPrefs.SetInt("TemperatureUnit", (int)data.TemperatureUnit);
		}
	}

	public void SaveWeatherData(WeatherData data)
	{
        PersistentDataTool.SaveJSONWeatherData(WeatherDataJSONTool.WeatherDataToJSON (data));
        PersistentDataTool.SaveJSONLocationData (WeatherDataJSONTool.LocationDataToJSON (data.LocationData));
	}

    public WeatherData LoadWeatherData(LocationData locationData)
    {
        WeatherData weatherData = PlayerPrefsSerializer.LoadWeatherDataFromJSON();
        return weatherData;
    }

	public void RemoveAllSettings()
	{
        // Deleting all PlayerPrefs clears HasPlayed, so the next Start treats the app as first
        // launched. Files are removed first; if their folder is missing, the exception stops
        // PlayerPrefs from being cleared.
        PersistentDataTool.RemoveFiles();
		PlayerPrefs.DeleteAll();
	}
}
