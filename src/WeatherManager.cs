/*
 * Loads, caches and exposes the current forecast, along with the day and forecast slot selected
 * within it. Every provider response, live or test, goes through CallbackToUpdateWeatherData,
 * which is subscribed in Awake. That handler selects the slot, saves the location and forecast to
 * UserSettings, and asks the UI to redraw. At start-up, LoadSavedWeatherData shows the cached
 * forecast at once and starts a refresh when the cache is stale. The day and card setters only
 * move the selection within the loaded data and then trigger a redraw.
 */
using System;
using UnityEngine;
using System.Linq;
using UnityEngine.Events;

public class WeatherManager : MonoSingleton<WeatherManager>
{
    /// <summary>
    /// The loaded forecast and the day and card picked within it. SetWeatherData replaces all three
    /// together, while SetCurrentWeatherDay and SetCurrentWeatherCard move only the selection.
    /// </summary>
    private WeatherData _currentWeatherData;
    private WeatherDay _currentWeatherDay;
    private WeatherCard _currentWeatherCard;

    /// <summary>
    /// Provider callback carrying a success flag and the forecast. Awake subscribes the handler
    /// that applies and saves the result.
    /// </summary>
    public UnityAction<bool, WeatherData> OnWeatherDataLoadAction;
    
    /// <summary>
    /// Like the two getters below, this logs an error when the field is unset but still returns
    /// null, so callers must handle null.
    /// </summary>
    public WeatherData CurrentWeatherData
    {
        get
        {
            if (_currentWeatherData == null) Debug.LogError("CurrentWeatherData is null");
            return _currentWeatherData;
        }
    }

    public WeatherCard CurrentWeatherCard
    {
        get
        {
            if (_currentWeatherCard == null) Debug.LogError("CurrentWeatherCard is null");
            return _currentWeatherCard;
        }
    }

    public WeatherDay CurrentWeatherDay
    {
        get
        {
            if (_currentWeatherDay == null) Debug.LogError("CurrentWeatherDay is null");
            return _currentWeatherDay;
        }
    }
    

    /// <summary>
    /// Subscribing here, before any refresh can start, means every provider result passes through
    /// the save-and-redraw handler.
    /// </summary>
    public void Awake() 
    {
        OnWeatherDataLoadAction += CallbackToUpdateWeatherData;
    }

    public void RefreshCurrentWeatherForecast(LocationData locationData)
    {
        MonoSingleton<ProviderManager>.Instance.GetWeatherForecastByCoordinates(locationData.Latitude, locationData.Longitude,OnWeatherDataLoadAction);
    }

    /// <summary>
    /// Reloads the forecast for the saved location, but only after some forecast has been set. With
    /// none set, it logs and returns without a request.
    /// </summary>
    public void RefreshCurrentWeatherForecast()
    {
        if (_currentWeatherData == null)
        {
            LogCollector.LogError("CurrentLocationData is null");
            return;
        }
        var locationData = MonoSingleton<UserSettings>.Instance.LoadLocation();
        RefreshCurrentWeatherForecast(locationData);
    }

    /// <summary>
    /// A null forecast keeps the existing data and shows the localised server message. Otherwise
    /// the slot is selected before saving, so the redraw sees the new selection.
    /// </summary>
    public void CallbackToUpdateWeatherData(bool result, WeatherData newWeatherData)
    {
        if (newWeatherData == null)
        {
            LogCollector.LogError("WeatherData not loaded from provider");
            MonoSingleton<UIManager>.Instance.InformationTicker.PlayString(MonoSingleton<LocalizationWeather>.Instance.GetTextByString("server_not_responding"));
            return;
        }
        SetWeatherData(newWeatherData);
        MonoSingleton<UserSettings>.Instance.SaveLocation(newWeatherData.LocationData);
        MonoSingleton<UserSettings>.Instance.SaveWeatherData(newWeatherData);
        MonoSingleton< GlobalEventSystem>.Instance.OnUpdateUI_Call();
    }

    /// <summary>
    /// Feeds the provider's test forecast through the same handler as live data.
    /// </summary>
    public void OnLoadTestWeatherData(LocationData locationData)
    {
        MonoSingleton<ProviderManager>.Instance.GetTestWeatherForecast(CallbackToUpdateWeatherData);
    }

    public void SetWeatherData(WeatherData data)
    {
        try
        {
            if (data == null) return;

            _currentWeatherData = data;

            // Picks the latest card whose time has already passed. Example: at 14:10, with cards
            // at 12:00, 15:00 and 09:00 next day, the 12:00 card wins at 130. Future cards are
            // skipped, so if all cards lie ahead, the first card of the first day stays selected.
            double minTimeSpan = Double.MaxValue;

            // First() throws on an empty day list or an empty first day. The catch logs it,
            // leaving the new forecast stored with the previous day and card.
            var weatherDay = data.WeatherDaysList.First();
            var weatherCard = weatherDay.WeatherCardsList.First();
            foreach (var day in data.WeatherDaysList)
            {
                foreach (var card in day.WeatherCardsList)
                {
                    // The gap in minutes (milliseconds divided by 60000), measured against local
                    // DateTime.Now.
                    double minutes = Math.Abs(new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds - new TimeSpan(card.Date.Ticks).TotalMilliseconds) / (60 * 1000);
                    bool isPastTime = card.Date.Ticks < DateTime.Now.Ticks;
                        if (minutes < minTimeSpan && isPastTime)    
                        {
                            minTimeSpan = minutes;
                            weatherCard = card;
                            weatherDay = day;
                        }
                }
            }

            _currentWeatherDay = weatherDay;
            _currentWeatherCard = weatherCard;
        }
        catch (Exception e)
        {
            LogCollector.LogException(e);
        }
    }

    /// <summary>
    /// Fresh means under 12 hours old and on the same day of year. An update at 23:00 checked at
    /// 01:00 is only 2 hours old but falls on a new day, so it is stale.
    /// </summary>
    private bool ValidateWeatherData(WeatherData weatherData)
    {
        bool isValid = new TimeSpan(DateTime.Now.Ticks).TotalHours - new TimeSpan(weatherData.UpdateTime.Ticks).TotalHours < 12;
        
        bool isOneDay = DateTime.Now.DayOfYear.Equals(weatherData.UpdateTime.DayOfYear);

        return isOneDay && isValid;
    }

    public void LoadSavedWeatherData()
    {
        try
        {
            LocationData loadedLocationData = MonoSingleton<UserSettings>.Instance.LoadLocation();
            if (loadedLocationData != null)
            {
                var loadedWeatherData = MonoSingleton<UserSettings>.Instance.LoadWeatherData(loadedLocationData);
                if (loadedWeatherData != null)
                {
                    // Stale data is still shown first. The refresh then replaces it through the
                    // handler when the provider answers.
                    var valid = ValidateWeatherData(loadedWeatherData);
                    SetWeatherData(loadedWeatherData);
                    MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI_Call();
                    if (!valid) RefreshCurrentWeatherForecast();
                }
                else
                    LogCollector.LogMessage("Loaded Data is null, " + loadedLocationData.Name);
            }
            else
            {
                // With no saved location, the user is asked to pick one instead.
                MonoSingleton<UIManager>.Instance.ActivatePopUp<FindLocation_UIPopUp>();
                LogCollector.LogError("Loaded location is null");
            }
        }
        catch (Exception e)
        {
            LogCollector.LogException(e);
        }
    }

    public void SetCurrentWeatherDay(int dayIndex)
    {
        // dayIndex is 1-based. The Morning card is preferred, falling back to the first non-null
        // card of that day.
        _currentWeatherDay = _currentWeatherData.WeatherDaysList[(dayIndex - 1)];
        _currentWeatherCard = _currentWeatherDay.GetWeatherCard(DayTime.Morning) ?? _currentWeatherDay.GetFirstNotNullableCard();    
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI_Call();
    }

    public void SetCurrentWeatherCard(DayTime dayTime)
    {
        // If the selected day has no card for dayTime, the card is taken from the next day in the
        // list while the selected day stays unchanged. The last day has none after it, so the
        // selection stays as it was.
        var weatherCard = _currentWeatherDay.GetWeatherCard(dayTime);
        if (weatherCard == null)
        {
            var indexOfDay = CurrentWeatherData.WeatherDaysList.IndexOf(CurrentWeatherDay);
            if (indexOfDay + 1 == CurrentWeatherData.WeatherDaysList.Count) return;
            weatherCard = CurrentWeatherData.WeatherDaysList[indexOfDay + 1].GetWeatherCard(dayTime);
        }
        _currentWeatherCard = weatherCard;
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI_Call();
    }

}
