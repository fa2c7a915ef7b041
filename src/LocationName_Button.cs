/*
 * Shows the current location's name on a button, starting from the localized text for the key
 * input_select_location, and opens the location search popup when pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LocationName_Button : MonoBehaviour, IUIUpdatable
{
    public Text LocationNameText;

    public void Start()
    {
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
        LocationNameText.text = MonoSingleton<LocalizationWeather>.Instance
            .GetTextByString("input_select_location");
    }

    public void OnPressButton()
    {
        MonoSingleton<UIManager>.Instance.ActivatePopUp<FindLocation_UIPopUp>();
    }

    #region IUIUpdatable Implementation

    public void UpdateUI()
    {
        // With no weather data yet, the previous text, such as the initial prompt, stays.
        if (MonoSingleton<WeatherManager>.Instance.CurrentWeatherData == null) return;
        LocationNameText.text = MonoSingleton<WeatherManager>.Instance
            .CurrentWeatherData.LocationData.Name;
    }

    #endregion

    public void OnPointerClick(PointerEventData eventData)
    {
    }
}
