/*
 * One day button in the day row showing the weekday, a day icon and day/night temperatures.
 * Pressing it selects that day and moves the highlight. Without a Pro license the fourth day is
 * locked, and pressing it shows the Buy Pro popup instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectDay_Button : MonoBehaviour
{
    public Image WeatherTypeImage;
    public Text DayOfWeekText;
    public Text TemperatureForecastText;

    public MovingImage_Image SelectDayTime_Image;

    public void Awake()
    {
        WeatherTypeImage.sprite = WeatherIconManager.Instance.GetEmptyIcon();
        DayOfWeekText.text = string.Empty;
        TemperatureForecastText.text = string.Empty;
    }

    public void UpdateButton(WeatherDay weatherDay)
    {
        // Builds the localization key from the lowercase English weekday, so Monday gives
        // "day_monday".
        DayOfWeekText.text = LocalizationWeather.Instance.GetTextByString("day_" + weatherDay.DayDate.DayOfWeek.ToString().ToLower());
        SetWeatherImage(weatherDay);
        SetTemperatureForecastText(weatherDay);
    }

    public void SetWeatherImage(WeatherDay weatherDay)
    {
        WeatherTypeImage.sprite = WeatherIconManager.Instance.GetDayIcon(weatherDay);
    }

    public void SetTemperatureForecastText(WeatherDay weatherDay)
    {
        WeatherCard dayWeatherCard = weatherDay.GetWeatherCard(DayTime.Day);
        WeatherCard nightWeatherCard = weatherDay.GetWeatherCard(DayTime.Night);

        // Both values start as the localized "NA" text, so a missing card shows as "NA°".
        string dayTemperature = LocalizationWeather.Instance.GetTextByString("NA");
        string nightTemperature = LocalizationWeather.Instance.GetTextByString("NA");
        string degreeSign = "°";
        if (dayWeatherCard != null)
        {
            // Adding the char '+' to the string gives "+12" for 12. Zero and negative values keep
            // only their own sign.
            dayTemperature = (dayWeatherCard.GetTemperature() > 0) ? '+'+dayWeatherCard.GetTemperature().ToString() : dayWeatherCard.GetTemperature().ToString();
        }
        if (nightWeatherCard != null)
        {
            nightTemperature = (nightWeatherCard.GetTemperature() > 0) ? '+' + nightWeatherCard.GetTemperature().ToString() : nightWeatherCard.GetTemperature().ToString();
        }

        // The day value comes first and the degree sign follows each value. Day 12 and night -3
        // give "+12° / -3°".
        TemperatureForecastText.text = string.Format("{0}{2} / {1}{2}", dayTemperature, nightTemperature, degreeSign);
    }

    public void OnButtonPress(int dayIndex)
    {
        // Index 4 is the fourth button, which SelectDayPanel also locks at list index 3. For
        // non-Pro users, the press locks this button, opens the Buy Pro popup and stops before any
        // day is selected.
        if (!LicenseManager.Instance.IsPro && dayIndex == 4)
        {
            LockButton();
            UIManager.Instance.ActivatePopUp<UIPopUp_BuyPro>();
            return;
        }
        // dayIndex is also the 1-based highlight slot, matching the values SelectDayPanel uses.
        WeatherManager.Instance.SetCurrentWeatherDay(dayIndex);
        SelectDayTime_Image.UpdatePosition(dayIndex);

    }
    /// <summary>
    /// Replaces the day's content with the localized "buy" and "pro" texts and the key icon.
    /// </summary>
    public void LockButton()
    {
        DayOfWeekText.text = LocalizationWeather.Instance.GetTextByString("buy");
        WeatherTypeImage.sprite = WeatherIconManager.Instance.GetKeyIcon();
        TemperatureForecastText.text = LocalizationWeather.Instance.GetTextByString("pro");
    }
}
