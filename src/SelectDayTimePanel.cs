/*
 * Fills the four day-time buttons (Night, Morning, Day, Evening) for the selected forecast day and
 * moves the highlight to the current card. It runs on both the weather-card and UI update events.
 * A missing card on the selected day is taken from the following day, so a day whose early slots
 * have passed still shows four values. If a card is missing from both days, the button gets a null
 * card and a temperature of 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectDayTimePanel : MonoBehaviour, IUIUpdatable
{
    public List<SelectDayTime_Button> selectQuarterButtons;
    public MovingImage_Image SelectDayTime_Image;

    protected void Awake()
    {
        GlobalEventSystem.Instance.OnUpdateWeatherCard += UpdateUI;
        GlobalEventSystem.Instance.OnUpdateUI += UpdateUI;
    }

    public void UpdateUI()
    {
        if (WeatherManager.Instance.CurrentWeatherData == null) return;
        List<WeatherDay> lst = WeatherManager.Instance.CurrentWeatherData.WeatherDaysList;
        WeatherDay weatherDay = WeatherManager.Instance.CurrentWeatherDay;

        // The next day is the entry after the selected one. For the last of four days the index is
        // 3, 4 is not below 4, and an empty WeatherDay is used, so missing cards stay null.
        int currentWeatherDayIndex = lst.IndexOf(weatherDay);
        // The last day has no next day to take a missing card from.
        WeatherDay nextWeatherDay = currentWeatherDayIndex + 1 < lst.Count ? lst[currentWeatherDayIndex + 1] : new WeatherDay();

        // Night is looked up only on the selected day here. The null checks below take it from the
        // next day.
        WeatherCard nightWeatherCard = weatherDay.GetWeatherCard(DayTime.Night);
        WeatherCard morningWeatherCard = weatherDay.GetWeatherCard(DayTime.Morning) ?? nextWeatherDay.GetWeatherCard(DayTime.Morning);
        WeatherCard dayWeatherCard = weatherDay.GetWeatherCard(DayTime.Day) ?? nextWeatherDay.GetWeatherCard(DayTime.Day);
        WeatherCard eveningWeatherCard = weatherDay.GetWeatherCard(DayTime.Evening) ?? nextWeatherDay.GetWeatherCard(DayTime.Evening);

        // A temperature of 0 stands in for a card missing on both days.
        int nightTemperature = (nightWeatherCard == null) ? 0 : nightWeatherCard.GetTemperature();
        int morningTemperature = (morningWeatherCard == null) ? 0 : morningWeatherCard.GetTemperature();
        int dayTemperature = (dayWeatherCard == null) ? 0 : dayWeatherCard.GetTemperature();
        int eveningTemperature = (eveningWeatherCard == null) ? 0 : eveningWeatherCard.GetTemperature();

        if (nightWeatherCard == null)
        {
            nightWeatherCard = nextWeatherDay.GetWeatherCard(DayTime.Night);
            nightTemperature = (nightWeatherCard == null) ? 0 : nightWeatherCard.GetTemperature();
        }
        if (morningWeatherCard == null)
        {
            morningWeatherCard = nextWeatherDay.GetWeatherCard(DayTime.Morning);
            morningTemperature = (morningWeatherCard == null) ? 0 : morningWeatherCard.GetTemperature();
        }
        if (dayWeatherCard == null)
        {
            dayWeatherCard = nextWeatherDay.GetWeatherCard(DayTime.Day);
            dayTemperature = (dayWeatherCard == null) ? 0 : dayWeatherCard.GetTemperature();
        }
        if (eveningWeatherCard == null)
        {
            eveningWeatherCard = nextWeatherDay.GetWeatherCard(DayTime.Evening);
            eveningTemperature = (eveningWeatherCard == null) ? 0 : eveningWeatherCard.GetTemperature();
        }

        // Buttons are assigned by position, so the list must hold four buttons in the order Night,
        // Morning, Day, Evening.
        selectQuarterButtons[0].UpdateButton(nightWeatherCard, nightTemperature);
        selectQuarterButtons[1].UpdateButton(morningWeatherCard, morningTemperature);
        selectQuarterButtons[2].UpdateButton(dayWeatherCard, dayTemperature);
        selectQuarterButtons[3].UpdateButton(eveningWeatherCard, eveningTemperature);

        int dayIndex=1;
        // The highlight follows the current card's day time: Night is slot 1 and Evening is slot
        // 4. Any other value keeps slot 1.
        switch (WeatherManager.Instance.CurrentWeatherCard.DayTime)
        {
            case DayTime.Night:
                dayIndex = 1;
                break;
            case DayTime.Morning:
                dayIndex = 2;
                break;
            case DayTime.Day:
                dayIndex = 3;
                break;
            case DayTime.Evening:
                dayIndex = 4;
                break;
        }
        SelectDayTime_Image.UpdatePosition(dayIndex);
    }
}
