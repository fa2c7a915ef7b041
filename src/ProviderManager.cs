/*
 * Runs the current provider's request coroutines on this singleton and keeps only one active at a
 * time.
 */
using UnityEngine;
using UnityEngine.Events;

// Collect\manage current provider
public class ProviderManager : MonoSingleton<ProviderManager>
{
    public UnityAction OnLoadingDataAction;
	/// <summary>
	/// Defaults to OpenWeatherMap_Provider; reassigning it switches the source for later calls.
	/// </summary>
	public BaseWeatherProvider CurrentWeatherProvider = new OpenWeatherMap_Provider();

	public void GetCityList(string locationName, CityListCallback callback)
	{
		// Cancels whatever request is running, so a replaced request never invokes its callback;
		// only the latest caller hears back.
		StopAllCoroutines();
		StartCoroutine(CurrentWeatherProvider.GetFindCityListByString(locationName, callback));
	}
	
	public void GetWeatherForecastByCoordinates(LocationData info, UnityAction<bool, WeatherData> callback)
	{
		StopAllCoroutines();
		StartCoroutine(CurrentWeatherProvider.GetWeatherForecastByCoordinates(info.Latitude, info.Longitude, callback));
	}

	public void GetWeatherForecastByCoordinates(float latitude, float longitude, UnityAction<bool, WeatherData> callback)
	{
		StopAllCoroutines();
		StartCoroutine(CurrentWeatherProvider.GetWeatherForecastByCoordinates(latitude, longitude, callback));
	}

	public void GetTestWeatherForecast(WeatherDataCallback callback)
	{
		StopAllCoroutines();
		StartCoroutine(CurrentWeatherProvider.GetTestWeatherForecast(callback));
	}
}
