/*
 * Shows the heading above the weather card: a day word, the day number, the localized month and
 * the time of day. Start writes today's heading before any card exists and subscribes to the card
 * and UI events. UpdateUI then rewrites the heading from the current card and does nothing when
 * there is none. LockPanel replaces the heading with the Pro-only text.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class WeatherCardTitlePanel : MonoBehaviour, IUIUpdatable
{
    public Text DayDiscription;

    public void Start()
    {
        var day = MonoSingleton<LocalizationWeather>.Instance.GetTextByString("today_day");
        // The month key is built from the invariant culture's month name, e.g. "mon_march", whatever
        // the device's culture.
        var mon = MonoSingleton<LocalizationWeather>.Instance.GetTextByString("mon_" + DateTime.Now.Date.ToString("MMMM", CultureInfo.InvariantCulture).ToLower());
        var dayNumber = DateTime.Now.ToString("dd", CultureInfo.InvariantCulture);

        DayDiscription.text = string.Format("{0} {1} {2}", day, dayNumber, mon);

        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateWeatherCard += UpdateUI;
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
    }

    public void UpdateUI()
    {
        var weatherCard = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard;

        if (weatherCard == null)
        {
            return;
        }

        var stringDayDiscription = GetStringDayDescription(weatherCard);

        DayDiscription.text = stringDayDiscription;
    }

         public string GetStringDayDescription(WeatherCard card)
        {
            string result = string.Empty;

            string day = string.Empty;
            string time = string.Empty;
            string dayNumber = string.Empty;
            string mon = string.Empty;

            var today = DateTime.Now.Date;

            // Only today and tomorrow get a day word; any other date leaves it empty, so the
            // heading starts with a space.
            if (today == card.Date.Date)
            {
                day = MonoSingleton<LocalizationWeather>.Instance.GetTextByString("today_day");
            }

            if (today.AddDays(1) == card.Date.Date)
            {
                day = MonoSingleton<LocalizationWeather>.Instance.GetTextByString("tomorrow_day");
            }

            // The time key comes from the enum name, e.g. DayTime.Evening gives "time_evening".
            time = MonoSingleton<LocalizationWeather>.Instance.GetTextByString("time_" + card.DayTime.ToString().ToLower());
            mon = MonoSingleton<LocalizationWeather>.Instance.GetTextByString("mon_" + card.Date.ToString("MMMM", CultureInfo.InvariantCulture).ToLower());
            dayNumber = card.Date.ToString("dd", CultureInfo.InvariantCulture);


            // Produces day word, two-digit day, month text, comma, then time text; e.g. a card for
            // tomorrow morning yields the tomorrow word, "05", the month and the morning word.
            result = string.Format("{0} {1} {2}, {3}", day, dayNumber, mon, time);

            return result;
        }

    public void LockPanel()
    {
        DayDiscription.text = MonoSingleton<LocalizationWeather>.Instance.GetTextByString("onlyInPro");
    }
}
