/*
 * Serializable forecast for one location: the update time, the location and an ordered list of
 * WeatherDay entries. The parameterless constructor leaves the list null, and AddDayToList then
 * throws. The other two constructors set the list, so days can be appended in order and read back
 * by position with getDay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

    [Serializable]
    public class WeatherData
    {
        [SerializeField] private DateTime _updateTime;
        [SerializeField] private LocationData _locationData;
        [SerializeField] private List<WeatherDay> _weatherDaysList;

        public WeatherData()
        {
        }

        public WeatherData(DateTime updateTime, LocationData locationData, List<WeatherDay> weatherDaysList)
        {
            _updateTime = updateTime;
            _locationData = locationData;
            _weatherDaysList = weatherDaysList;
        }

        public WeatherData(LocationData inf)
        {
            _weatherDaysList = new List<WeatherDay>();
            _locationData = inf;
        }

        public List<WeatherDay> WeatherDaysList
        {
            get { return _weatherDaysList; }
        }

        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }

        public LocationData LocationData
        {
            get { return _locationData; }
            set { _locationData = value; }
        }
        
        public WeatherDay getDay(int index)
        {
            // A forecast built with the parameterless constructor has no list, so this returns
            // null without logging.
            if (_weatherDaysList == null)
            {
                return null;
            }

            // Matches the first element whose first occurrence is at index. A WeatherDay instance
            // stored twice can only be found at its earlier slot. A negative or out-of-range index
            // returns null and logs an error.
            var foundDay = _weatherDaysList.FirstOrDefault(day => _weatherDaysList.IndexOf(day) == index);
            if (foundDay != null)
            {
                return foundDay;
            }
            else
            {
                LogCollector.LogError("Day with index" +index + "not found");
                return null;
            }
        }
        public void AddDayToList(WeatherDay data)
        {
            _weatherDaysList.Add(data);
        }
    }
