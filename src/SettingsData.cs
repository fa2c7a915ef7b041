/// <summary>
/// Holds the user's chosen speed, pressure and temperature units. GetDefaultData returns metres per
/// second, hectopascals and Celsius.
/// </summary>
public class SettingsData
{
	public SpeedUnit SpeedUnit;
	public PressureUnit PressureUnit;
	public TemperatureUnit TemperatureUnit;

	public SettingsData()
	{
	}

	public SettingsData(SpeedUnit speedUnit, PressureUnit pressureUnit, TemperatureUnit temperatureUnit)
	{
		SpeedUnit = speedUnit;
		PressureUnit = pressureUnit;
		TemperatureUnit = temperatureUnit;
	}

	public static SettingsData GetDefaultData()
	{
		var data = new SettingsData
		{
			SpeedUnit = SpeedUnit.MeterS,
			PressureUnit = PressureUnit.hPa,
			TemperatureUnit = TemperatureUnit.Celsius
		};
		return data;
	}

    public string GetTemperatureSymbol()
    {
        // Any unit other than Celsius, Kelvin included, gets the Fahrenheit symbol.
        return TemperatureUnit == TemperatureUnit.Celsius ? "°C" : "°F";
    }
}
