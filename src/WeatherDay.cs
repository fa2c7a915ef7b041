/*
 * Holds one day's forecast: its date, its sunrise and sunset as text, and a list of weather cards,
 * each tagged with a time of day, that callers fill with AddCard and look up by that time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

    [Serializable]
    public class WeatherDay
    {
        [SerializeField] private DateTime _dayDate;
        [SerializeField] private string _sunriseTime;
        [SerializeField] private string _sunsetTime;
        [SerializeField] private List<WeatherCard> _weatherCardsList = new List<WeatherCard>();

        public DateTime DayDate
        {
            get { return _dayDate; }
            set { _dayDate = value; }
        }

        public string SunriseTime
        {
            get { return _sunriseTime; }
            set { _sunriseTime = value; }
        }

        public string SunsetTime
        {
            get { return _sunsetTime; }
            set { _sunsetTime = value; }
        }

        public List<WeatherCard> WeatherCardsList
        {
            get { return _weatherCardsList; }
            set { _weatherCardsList = value; }
        }

        public void AddCard(WeatherCard card)
        {
            _weatherCardsList.Add(card);
        }

        public WeatherCard GetWeatherCard(DayTime dayTime)
        {
            // Skips null entries and returns the first card whose DayTime matches, so with
            // duplicates the earliest added wins; gives null when nothing matches or the list is
            // empty.
            return _weatherCardsList.FirstOrDefault(card => card != null && card.DayTime == dayTime);
        }

        public WeatherCard GetFirstNotNullableCard()
        {
            // Null when the list is empty or holds only nulls.
            return _weatherCardsList.FirstOrDefault(card => card != null);
        }
    }
