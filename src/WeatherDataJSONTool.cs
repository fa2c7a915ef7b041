/*
 * Converts WeatherData with its location, days and cards, and unit settings, to and from
 * JSONObject trees with fixed keys. Numbers, enums and bools are written in their string form and
 * dates as TIME_FORMAT. Parsing reverses this with Parse, Enum.Parse and ParseExact, so the keys
 * and formats on both sides must change together. Location, card and settings parsing log
 * exceptions and return null, while weather-data and day parsing let failures reach the caller.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class WeatherDataJSONTool
{
    /// <summary>
    /// Seconds are not stored, so a round trip truncates every date to the minute.
    /// </summary>
    public const string TIME_FORMAT = "dd MM yyyy HH:mm";

    public static JSONObject WeatherDataToJSON(WeatherData weatherData)
    {
        JSONObject jsonObject = new JSONObject();
        jsonObject.put("location", LocationDataToJSON(weatherData.LocationData));
        // WeatherManager's freshness check relies on this value after a reload.
        jsonObject.put("updatetime", weatherData.UpdateTime.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));

        JSONArray weatherDaysJson = new JSONArray();
        foreach (var weatherDay in weatherData.WeatherDaysList)
        {
            weatherDaysJson.put(WeatherDayToJSON(weatherDay));
        }
        jsonObject.put("weatherdays", weatherDaysJson);
        return jsonObject;
    }

    public static JSONObject LocationDataToJSON(LocationData info)
    {
        JSONObject jsonObject = new JSONObject();
        jsonObject.put("name", info.Name);
        jsonObject.put("country", info.Country);
        // Written and read back with the invariant culture, so a change of device language keeps
        // them readable.
        jsonObject.put("latitude", info.Latitude.ToString(CultureInfo.InvariantCulture));
        jsonObject.put("longitude", info.Longitude.ToString(CultureInfo.InvariantCulture));
        jsonObject.put("utc", info.UTC.ToString(CultureInfo.InvariantCulture));
        return jsonObject;
    }

    private static JSONObject WeatherDayToJSON(WeatherDay weatherDay)
    {
        JSONObject weatherDayJson = new JSONObject();

        weatherDayJson.put("date", weatherDay.DayDate.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
        // Sunrise and sunset are already strings and are stored unchanged.
        weatherDayJson.put("sunrise", weatherDay.SunriseTime);
        weatherDayJson.put("sunset", weatherDay.SunsetTime);

        JSONArray weatherCardsArray = new JSONArray();

        foreach (var weatherCard in weatherDay.WeatherCardsList)
        {
            var cardJson = WeatherCardToJSON(weatherCard);
            weatherCardsArray.put(cardJson);
        }
        weatherDayJson.put("weathercards", weatherCardsArray);

        return weatherDayJson;
    }

    private static JSONObject WeatherCardToJSON(WeatherCard weatherCard)
    {
        JSONObject cardJSON = new JSONObject();

        cardJSON.put("date", weatherCard.Date.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
        cardJSON.put("daytime", weatherCard.DayTime.ToString());
        cardJSON.put("humidity", weatherCard.Humidity.ToString(CultureInfo.InvariantCulture));
        cardJSON.put("pressure", weatherCard.Pressure.ToString(CultureInfo.InvariantCulture));
        cardJSON.put("temperature", weatherCard.Temperature.ToString(CultureInfo.InvariantCulture));
        // Wind direction and description are stored as raw strings; every other field goes through
        // ToString, because the parser casts each value to string.
        cardJSON.put("winddirection", weatherCard.WindDirection);
        // The key "windstrong" carries WindSpeed, and the parser reads that same key.
        cardJSON.put("windstrong", weatherCard.WindSpeed.ToString(CultureInfo.InvariantCulture));
        cardJSON.put("windgusts", weatherCard.WindGusts.ToString(CultureInfo.InvariantCulture));
        cardJSON.put("description", weatherCard.Description);
        cardJSON.put("cloudtype", weatherCard.CloudType.ToString());
        cardJSON.put("precipitation", weatherCard.PrecipitationType.ToString());
        // ToString gives "True" or "False", both of which bool.Parse accepts.
        cardJSON.put("islighting", weatherCard.IsLighting.ToString());
        return cardJSON;
    }


    public static WeatherData ParseJSONToWeatherData(JSONObject jsonObject)
    {
        // There is no try block here, so a missing key, wrong type or bad date throws to the
        // caller.
        string dateTimeString = (string)jsonObject.get("updatetime");
        DateTime updateDateTime = DateTime.ParseExact(dateTimeString, TIME_FORMAT, CultureInfo.InvariantCulture);
        List<WeatherDay> weatherDaysList = new List<WeatherDay>();
        JSONArray weatherDaysJsonArray = (JSONArray)(jsonObject.get("weatherdays"));
        for (int i = 0; i < weatherDaysJsonArray.Count(); i++)
        {
            JSONObject weatherDayJsonObject = (JSONObject) weatherDaysJsonArray.get(i);
            WeatherDay weatherDay = ParseWeatherDayFromJSON(weatherDayJsonObject);
            weatherDaysList.Add(weatherDay);
        }

        // The location is parsed last. ParseLocationInfo yields null rather than throwing, so the
        // returned WeatherData can hold a null LocationData.
        LocationData loc = ParseLocationInfo((JSONObject) jsonObject.get("location"));
        WeatherData weatherData = new WeatherData(updateDateTime, loc, weatherDaysList);
        return weatherData;
    }

    public static LocationData ParseLocationInfo(JSONObject jsonObject)
    {
        LocationData locationInfo = null;
        try
        {
            string name = (string) jsonObject.get("name");
            string country = (string) jsonObject.get("country");
            // All fields are read before the object is built, so any failure leaves the result
            // null rather than half-filled.
            float latitude = float.Parse((string)jsonObject.get("latitude"), CultureInfo.InvariantCulture);
            float longitude = float.Parse((string)jsonObject.get("longitude"), CultureInfo.InvariantCulture);
            float utc = float.Parse((string) jsonObject.get("utc"), CultureInfo.InvariantCulture);
            locationInfo = new LocationData() {Name = name, Country = country, Latitude = latitude, Longitude = longitude, UTC = utc};
        }
        catch (Exception e)
        {
            LogCollector.LogException(e);
        }
        
        return locationInfo;
    }

    private static WeatherDay ParseWeatherDayFromJSON(JSONObject jsonObject)
    {
        WeatherDay wd = new WeatherDay();

        string dateString = (string) jsonObject.get("date");
        string sunrise = (string) jsonObject.get("sunrise");
        string sunset = (string) jsonObject.get("sunset");
        JSONArray weatherCardsJsonArray = (JSONArray) jsonObject.get("weathercards");
        List<WeatherCard> weatherCards = new List<WeatherCard>();
        for (int i = 0; i < weatherCardsJsonArray.Count(); i++)
        {
            JSONObject weatherCardJsonObject = (JSONObject) weatherCardsJsonArray.get(i);
            // A card that fails to parse comes back null and is left out of the day's list.
            WeatherCard weatherCard = ParseWeatherCardFromJSON(weatherCardJsonObject);
            if (weatherCard != null)
                weatherCards.Add(weatherCard);
        }
        wd.WeatherCardsList = weatherCards;
        // The day's date is parsed after its cards, and a bad date throws out of this method.
        wd.DayDate = DateTime.ParseExact(dateString, TIME_FORMAT, CultureInfo.InvariantCulture);
        wd.SunriseTime = sunrise;
        wd.SunsetTime = sunset;
        return wd;
    }

    private static WeatherCard ParseWeatherCardFromJSON(JSONObject jsonObject)
    {
        try
        {
            WeatherCard weatherCard = new WeatherCard();
            var dateString = (string) jsonObject.get("date");
            DateTime cardDate = DateTime.ParseExact(dateString, TIME_FORMAT, CultureInfo.InvariantCulture);
            // Enum.Parse expects the member names ToString wrote, so renaming a DayTime, CloudType
            // or PrecipitationType member makes saved cards unreadable.
            DayTime cardDayTime = (DayTime) Enum.Parse(typeof (DayTime), (string) jsonObject.get("daytime"));
            // Humidity and temperature must be integer strings; a value such as "21.5" throws, and
            // the card becomes null.
            int humidity = int.Parse((string)jsonObject.get("humidity"), CultureInfo.InvariantCulture);
            float pressure = float.Parse((string)jsonObject.get("pressure"), CultureInfo.InvariantCulture);
            int temperature = int.Parse((string)jsonObject.get("temperature"), CultureInfo.InvariantCulture);
            string windDir = (string) jsonObject.get("winddirection");
            float windStrong = float.Parse((string)jsonObject.get("windstrong"), CultureInfo.InvariantCulture);
            float windGusts = float.Parse((string)jsonObject.get("windgusts"), CultureInfo.InvariantCulture);
            string description = (string) jsonObject.get("description");
            CloudType cloudtype =
                (CloudType) Enum.Parse(typeof (CloudType), (string) jsonObject.get("cloudtype"));
            PrecipitationType precipitationType =
                (PrecipitationType)
                    Enum.Parse(typeof(PrecipitationType),
                        (string)jsonObject.get("precipitation"));
            bool isLighting = bool.Parse((string)jsonObject.get("islighting"));
            weatherCard.Date = cardDate;
            weatherCard.DayTime = cardDayTime;
            weatherCard.Temperature = temperature;
            weatherCard.Pressure = pressure;
            weatherCard.Humidity = humidity;
            weatherCard.WindDirection = windDir;
            weatherCard.WindSpeed = windStrong;
            weatherCard.WindGusts = windGusts;
            weatherCard.Description = description;
            weatherCard.CloudType = cloudtype;
            weatherCard.PrecipitationType = precipitationType;
            weatherCard.IsLighting = isLighting;

            return weatherCard;
        }
        catch (Exception exception)
        {
            LogCollector.LogException(exception);
            return null;
        }
    }

    public static JSONObject ParseSettingsDataToJSON(SettingsData data)
    {
        try
        {
            JSONObject jsonObject = new JSONObject();
            // Each unit is stored by its enum member name.
            jsonObject.put("SpeedUnit", data.SpeedUnit.ToString());
            jsonObject.put("PressureUnit", data.PressureUnit.ToString());
            jsonObject.put("TemperatureUnit", data.TemperatureUnit.ToString());
            return jsonObject;
        }
        catch (Exception e)
        {
            LogCollector.LogException(e);
            return null;
        }
    }

    /// <summary>
    /// A missing key or unknown name logs the error and returns null, never a partial SettingsData.
    /// </summary>
    public static SettingsData ParseJSONToSettingsObject(JSONObject jsonObject)
    {
        try
        {
            var speedUnit = (string) jsonObject.get("SpeedUnit");
            var pressureUnit = (string) jsonObject.get("PressureUnit");
            var temperatureUnit = (string) jsonObject.get("TemperatureUnit");
            SpeedUnit su = (SpeedUnit)Enum.Parse(typeof(SpeedUnit), speedUnit);
            PressureUnit pu = (PressureUnit)Enum.Parse(typeof(PressureUnit), pressureUnit);
            TemperatureUnit tu = (TemperatureUnit)Enum.Parse(typeof(TemperatureUnit), temperatureUnit);
            SettingsData data = new SettingsData(su,pu,tu);
            return data;
        }
        catch (Exception exception)
        {
            LogCollector.LogException(exception);
            return null;
        }
    }

}
