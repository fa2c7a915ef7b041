/*
 * Callback types reporting success together with the loaded weather data or city list.
 */
using System.Collections.Generic;

public delegate void WeatherDataCallback(bool result, WeatherData weatherData);
public delegate void CityListCallback(bool result, List<LocationData> cityList);
