/*
 * Abstract weather source contract: each lookup is a coroutine that the caller starts, and it
 * reports its result through the given callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public abstract class BaseWeatherProvider 
{
	public abstract IEnumerator GetFindCityListByString(string LocationName, CityListCallback callback);

	public abstract IEnumerator GetWeatherForecastByCoordinates(float latitude, float longitude
		, UnityAction<bool, WeatherData> resultAction);

	public abstract IEnumerator GetTestWeatherForecast(WeatherDataCallback callback);
}
