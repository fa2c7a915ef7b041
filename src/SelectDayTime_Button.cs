/*
 * One day-time button showing a weather icon and a signed temperature. Pressing it selects that
 * day time and moves the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectDayTime_Button : MonoBehaviour
{
    public Image WeatherImage;
    public Text TemperatureText;
    public Button Button;

    public MovingImage_Image SelectDayTime_Image;

    /// <summary>
    /// Starts with the empty icon and blank text until the panel fills it in.
    /// </summary>
    public void Awake()
    {
        WeatherImage.sprite = WeatherIconManager.Instance.GetEmptyIcon();
        TemperatureText.text = string.Empty;
    }

    public void UpdateButton(WeatherCard weatherCard, int temperature)
    {
        SetTemperatureForecastText(temperature);
        SetWeatherImage(weatherCard);
    }

    public void SetWeatherImage(WeatherCard card)
    {
        WeatherImage.sprite = WeatherIconManager.Instance.GetWeatherDayTimeIcon(card);
    }

    public void SetTemperatureForecastText(int temperature)
    {
        // Only positive values get a plus sign: 5 gives "+5°", 0 gives "0°" and -3 gives "-3°".
        string sign = (temperature > 0) ? "+" : string.Empty;
        TemperatureText.text = string.Format("{0}{1}°", sign, temperature);
    }
    public void OnPressButton(int dayTimeIndex)
    {
        // The same integer serves as the DayTime value and as the 1-based highlight slot, so the
        // two orders must match.
        WeatherManager.Instance.SetCurrentWeatherCard((DayTime)dayTimeIndex);
        SelectDayTime_Image.UpdatePosition(dayTimeIndex);
    }

    /// <summary>
    /// Shows the key icon and the localized "NA" text in place of a forecast.
    /// </summary>
    public void LockButton()
    {
        WeatherImage.sprite = WeatherIconManager.Instance.GetKeyIcon();
        TemperatureText.text = LocalizationWeather.Instance.GetTextByString("NA");
    }
}
