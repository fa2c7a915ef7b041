/*
 * Displays the current weather card's temperature with a sign and a unit symbol, redrawn on the
 * global weather-card and UI update events. A click toggles the user's unit setting between
 * Celsius and Fahrenheit and then calls OnUpdateUI_Call on the global event system to ask for a
 * redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainTemperatureText : MonoBehaviour, IUIUpdatable, IPointerClickHandler
{
    public Text TemperatureText;

    protected void Awake()
    {
        TemperatureText.text = string.Empty;
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateWeatherCard += UpdateUI;
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
    }

    #region IUIUpdatable Implementation

    public void UpdateUI()
    {
        WeatherCard card = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard;
        if (card == null)
        {
            // With no current card, the localized "NA" text is shown instead of a number.
            TemperatureText.text = MonoSingleton<LocalizationWeather>.Instance.GetTextByString("NA");
            return;
        }

        int temperature = card.GetTemperature();
        // Only positive values get an explicit plus: 5 gives "+5", 0 gives "0" and -3 gives "-3".
        // The unit symbol from the settings is then appended.
        string temperatureString = (temperature > 0 ? "+" + temperature : temperature.ToString())+ 
            MonoSingleton<UserSettings>.Instance.SettingsData.GetTemperatureSymbol();
            
        TemperatureText.text = temperatureString;
    }
    #endregion

    #region IPointerClickHandler Implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        TemperatureUnit temperatureUnit = MonoSingleton<UserSettings>.Instance.GetTemperatureUnits();
        // Celsius switches to Fahrenheit, and any other unit switches to Celsius.
        TemperatureUnit newTemperatureUnit = TemperatureUnit.Celsius.Equals(temperatureUnit)
            ? TemperatureUnit.Fahrenheit : TemperatureUnit.Celsius;
        MonoSingleton<UserSettings>.Instance.SetTemperatureUnits(newTemperatureUnit);
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI_Call();
    }

    #endregion
}
