/*
 * Fills the top panel's wind, pressure, sunrise/sunset and humidity labels from WeatherManager's
 * current card and day. Awake blanks the labels and subscribes UpdateUI to both the weather-card
 * and the generic UI events. Any card switch or unit change therefore reformats all four labels
 * with the units stored in UserSettings. Each label shows "-" when its source is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPanelPanel : MonoBehaviour,IUIUpdatable
{
    public Text WindText;
    public Text PressureText;
    public Text SunsetSunriseText;
    public Text HumidityText;

    public void Awake()
    {
        WindText.text = string.Empty;
        PressureText.text = string.Empty;
        SunsetSunriseText.text = string.Empty;
        HumidityText.text = string.Empty;

        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateWeatherCard += UpdateUI;
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
    }  

    public void UpdateUI()
    {
        var weatherCard = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard;

        UpdateWindText(weatherCard);
        UpdatePressureText(weatherCard);
        UpdateSunsetSunriseText(weatherCard);  
        UpdateHumidityText(weatherCard);
    }

    public void UpdateWindText(WeatherCard weatherCard)
    {
        // Two lines: wind direction on top, then speed followed by the localized speed unit label.
        WindText.text = weatherCard == null ? "-" : weatherCard.WindDirection + "\n" + weatherCard.GetWind() + " " + MonoSingleton<LocalizationWeather>.Instance.GetSpeedUnits(MonoSingleton<UserSettings>.Instance.GetSpeedUnits());
    }

    public void UpdatePressureText(WeatherCard weatherCard)
    {
        PressureText.text = weatherCard == null ? "-" : weatherCard.GetPressure()+"\n"+MonoSingleton<LocalizationWeather>.Instance.GetPressureUnits(MonoSingleton<UserSettings>.Instance.GetPressureUnits());
    }

    public void UpdateSunsetSunriseText(WeatherCard weatherCard)
    {
        // Reads WeatherManager's CurrentWeatherDay rather than the card argument, so the times
        // show whenever a day is set, whether or not a card is.
        SunsetSunriseText.text = MonoSingleton<WeatherManager>.Instance.CurrentWeatherDay == null ? "-" : MonoSingleton<WeatherManager>.Instance.CurrentWeatherDay.SunriseTime+"\n"+ MonoSingleton<WeatherManager>.Instance.CurrentWeatherDay.SunsetTime;
    }

    public void UpdateHumidityText(WeatherCard weatherCard)
    {
        // Humidity is shown as a bare number with a percent sign, e.g. 65 gives "65%".
        HumidityText.text = weatherCard == null ? "-" : weatherCard.Humidity+"%";
    }

    /// <summary>
    /// Opens the main menu through UIManager's popup stack, so Escape closes it again.
    /// </summary>
    public void OnPressMainMenuButton()
    {
        MonoSingleton<UIManager>.Instance.ActivatePopUp<MainMenu_UIPopUp>();
    }
}
