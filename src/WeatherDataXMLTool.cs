/*
 * Serializes WeatherData into an XmlDocument and parses such a document back, using the same
 * element and attribute names in both directions. The WeatherData root holds Location with city
 * attributes, UpdateTime with a date attribute, and WeatherDays. Each WeatherDay holds DayDate,
 * Sunrise, Sunset and WeatherCards, and every WeatherCard carries all its fields as attributes.
 * Values are written with the default ToString and read with Parse in the current culture, so a
 * document round-trips only under the same culture. ConvertDataInXMLWithEndTags builds the same
 * tree and then forces explicit end tags.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class WeatherDataXMLTool
{
    public static XmlDocument ConvertDataInXML(WeatherData data)
    {
        // Builds the tree top-down: the declaration, then the root as the document's single
        // element, then Location, UpdateTime and one WeatherDay per list entry in list order.
        XmlDocument output = new XmlDocument();
        // The declaration must come before the root element; it carries UTF-8 as the encoding and
        // no standalone value.
        output.AppendChild(output.CreateXmlDeclaration("1.0", "UTF-8", null));

        XmlElement root = output.CreateElement("WeatherData");
        output.AppendChild(root);

        XmlElement City = ConvertCityInfoInXml(data.LocationData, output);
        root.AppendChild(City);

        XmlElement updateTime = output.CreateElement("UpdateTime");
        root.AppendChild(updateTime);

        XmlAttribute date = output.CreateAttribute("date");
        // DateTime.ToString() uses the current culture's general format, which keeps seconds but
        // drops fractions of a second; ConvertXMLInWeatherData reads it back with DateTime.Parse
        // in the same culture.
        date.Value = data.UpdateTime.ToString();
        updateTime.Attributes.Append(date);

        XmlElement weatherDaysList = output.CreateElement("WeatherDays");
        root.AppendChild(weatherDaysList);

        // An empty WeatherDaysList yields an empty WeatherDays element, which parses back to an
        // empty day list.
        foreach (WeatherDay item in data.WeatherDaysList)
        {
            XmlElement element = ConvertWeatherDayInXml(item, output);
            weatherDaysList.AppendChild(element);
        }

        return output;
    }

    public static XmlDocument ConvertDataInXMLWithEndTags(WeatherData data)
    {
        // Builds the same tree as ConvertDataInXML; the extra pass below changes only how
        // childless elements are written.
        XmlDocument output = new XmlDocument();
        output.AppendChild(output.CreateXmlDeclaration("1.0", "UTF-8", null));

        XmlNode root = output.CreateElement("WeatherData");
        output.AppendChild(root);

        XmlElement City = ConvertCityInfoInXml(data.LocationData, output);
        root.AppendChild(City);

        XmlElement updateTime = output.CreateElement("UpdateTime");
        root.AppendChild(updateTime);

        XmlAttribute date = output.CreateAttribute("date");
        date.Value = data.UpdateTime.ToString();
        updateTime.Attributes.Append(date);

        XmlElement weatherDaysList = output.CreateElement("WeatherDays");
        root.AppendChild(weatherDaysList);

        foreach (WeatherDay item in data.WeatherDaysList)
        {
            XmlElement element = ConvertWeatherDayInXml(item, output);
            weatherDaysList.AppendChild(element);
        }

        // The nested loops walk the tree one level deeper each. Setting IsEmpty to false on an
        // element without children makes it serialize as a start and end tag pair, as in <Sunrise
        // time="..."></Sunrise> instead of <Sunrise time="..." />. In the tree built here
        // WeatherCard sits at item4, so the two innermost loops find no children.
        foreach (XmlElement item0 in output.ChildNodes)
        {
            item0.IsEmpty = false;

            foreach (XmlElement item1 in item0.ChildNodes)
            {
                item1.IsEmpty = false;

                foreach (XmlElement item2 in item1.ChildNodes)
                {
                    item2.IsEmpty = false;

                    foreach (XmlElement item3 in item2.ChildNodes)
                    {
                        item3.IsEmpty = false;

                        foreach (XmlElement item4 in item3.ChildNodes)
                        {
                            item4.IsEmpty = false;

                            foreach (XmlElement item5 in item4.ChildNodes)
                            {
                                item5.IsEmpty = false;

                                foreach (XmlElement item6 in item5.ChildNodes)
                                {
                                    item6.IsEmpty = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        return output;
    }

    private static XmlElement ConvertCityInfoInXml(LocationData locationData, XmlDocument document)
    {
        // Location carries cityName, countryName, latitude, longitude and utc as attributes in
        // that order. The numbers are formatted with ToString in the current culture, so a
        // latitude of 55.75 is written as 55,75 under a culture that uses a comma as the decimal
        // separator.
        XmlElement cityName = document.CreateElement("Location");

        XmlAttribute cityNameAtribute = document.CreateAttribute("cityName");
        cityNameAtribute.Value = locationData.Name;
        cityName.Attributes.Append(cityNameAtribute);

        XmlAttribute countryName = document.CreateAttribute("countryName");
        countryName.Value = locationData.Country;
        cityName.Attributes.Append(countryName);

        XmlAttribute latitude = document.CreateAttribute("latitude");
        latitude.Value = locationData.Latitude.ToString();
        cityName.Attributes.Append(latitude);

        XmlAttribute longitude = document.CreateAttribute("longitude");
        longitude.Value = locationData.Longitude.ToString();
        cityName.Attributes.Append(longitude);

        XmlAttribute utc = document.CreateAttribute("utc");
        utc.Value = locationData.UTC.ToString();
        cityName.Attributes.Append(utc);

        return cityName;
    }

    /// <summary>
    /// Reverses ConvertCityInfoInXml. A missing attribute makes GetNamedItem return null, so the
    /// .Value access throws NullReferenceException. A number not in the current culture's format
    /// makes float.Parse throw FormatException.
    /// </summary>
    private static LocationData ParseXMLElementInCityInfo(XmlElement cityInfo)
    {
        string cityName = cityInfo.Attributes.GetNamedItem("cityName").Value;
        string countryName = cityInfo.Attributes.GetNamedItem("countryName").Value;
        float latitude = float.Parse(cityInfo.Attributes.GetNamedItem("latitude").Value);
        float longitude = float.Parse(cityInfo.Attributes.GetNamedItem("longitude").Value);
        float utc = float.Parse(cityInfo.Attributes.GetNamedItem("utc").Value);

        LocationData locationData = new LocationData()
        {
            Name = cityName,
            Country = countryName,
            Latitude = latitude,
            Longitude = longitude,
            UTC = utc,
        };

        return locationData;
    }

    private static XmlElement ConvertWeatherDayInXml(WeatherDay day, XmlDocument document)
    {
        // A day element gets DayDate, Sunrise, Sunset and WeatherCards children in that order.
        // Sunrise and sunset are stored as the strings they already are, and the cards are
        // appended in list order.
        XmlElement weatherDay = document.CreateElement("WeatherDay");

        XmlElement dayDate = document.CreateElement("DayDate");
        weatherDay.AppendChild(dayDate);

        XmlAttribute date = document.CreateAttribute("date");
        date.Value = day.DayDate.ToString();
        dayDate.Attributes.Append(date);

        XmlElement sunrise = document.CreateElement("Sunrise");
        weatherDay.AppendChild(sunrise);

        XmlAttribute sunriseTime = document.CreateAttribute("time");
        sunriseTime.Value = day.SunriseTime;
        sunrise.Attributes.Append(sunriseTime);

        XmlElement sunset = document.CreateElement("Sunset");
        weatherDay.AppendChild(sunset);

        XmlAttribute sunsetTime = document.CreateAttribute("time");
        sunsetTime.Value = day.SunsetTime;
        sunset.Attributes.Append(sunsetTime);

        XmlElement weatherCards = document.CreateElement("WeatherCards");
        weatherDay.AppendChild(weatherCards);

        foreach (WeatherCard item in day.WeatherCardsList)
        {
            XmlElement element = ConvertWeatherCardInXml(item, document);
            weatherCards.AppendChild(element);
        }

        return weatherDay;
    }

    private static XmlElement ConvertWeatherCardInXml(WeatherCard card, XmlDocument document)
    {
        // Each card field becomes one attribute. WindSpeed is stored under the name windStrong and
        // IsLighting under lighting; enums are written by member name and bools as "True" or
        // "False".
        XmlElement weatherCard = document.CreateElement("WeatherCard");

        XmlAttribute date = document.CreateAttribute("date");
        date.Value = card.Date.ToString();
        weatherCard.Attributes.Append(date);

        XmlAttribute dayTime = document.CreateAttribute("daytime");
        dayTime.Value = card.DayTime.ToString();
        weatherCard.Attributes.Append(dayTime);

        XmlAttribute description = document.CreateAttribute("description");
        description.Value = card.Description;
        weatherCard.Attributes.Append(description);

        XmlAttribute temperature = document.CreateAttribute("temperature");
        temperature.Value = card.Temperature.ToString();
        weatherCard.Attributes.Append(temperature);

        XmlAttribute isLighting = document.CreateAttribute("lighting");
        isLighting.Value = card.IsLighting.ToString();
        weatherCard.Attributes.Append(isLighting);

        XmlAttribute pressure = document.CreateAttribute("pressure");
        pressure.Value = card.Pressure.ToString();
        weatherCard.Attributes.Append(pressure);

        XmlAttribute humidity = document.CreateAttribute("humidity");
        humidity.Value = card.Humidity.ToString();
        weatherCard.Attributes.Append(humidity);

        XmlAttribute windDirection = document.CreateAttribute("windDirection");
        windDirection.Value = card.WindDirection;
        weatherCard.Attributes.Append(windDirection);

        XmlAttribute windStrong = document.CreateAttribute("windStrong");
        windStrong.Value = card.WindSpeed.ToString();
        weatherCard.Attributes.Append(windStrong);

        XmlAttribute windGusts = document.CreateAttribute("windGusts");
        windGusts.Value = card.WindGusts.ToString();
        weatherCard.Attributes.Append(windGusts);

        XmlAttribute cloudType = document.CreateAttribute("cloudType");
        cloudType.Value = card.CloudType.ToString();
        weatherCard.Attributes.Append(cloudType);

        XmlAttribute precipitationType = document.CreateAttribute("precipitationType");
        precipitationType.Value = card.PrecipitationType.ToString();
        weatherCard.Attributes.Append(precipitationType);

        return weatherCard;
    }

    public static WeatherData ConvertXMLInWeatherData(XmlDocument weatherDataXmlDocument)
    {
        // Indexers such as root["Location"] return the first child element with that name, or null
        // when it is absent, in which case the following member access throws.
        XmlElement root = weatherDataXmlDocument.DocumentElement;
        List<WeatherDay> wetherDayList = new List<WeatherDay>();

        LocationData cityInfo = ParseXMLElementInCityInfo(root["Location"]);

        DateTime updateTime = DateTime.Parse(
            root["UpdateTime"].Attributes.GetNamedItem("date").Value);

        XmlElement weatherDaysList = root["WeatherDays"];

        // Each child node is cast to XmlElement, so WeatherDays must contain only element
        // children. The days are read in document order, so the list keeps the order in which they
        // were written.
        foreach (XmlElement element in weatherDaysList.ChildNodes)
        {
            WeatherDay day = ParseXMLElementInWeatherDay(element);
            wetherDayList.Add(day);
        }

        WeatherData weatherData = new WeatherData(updateTime, cityInfo, wetherDayList);
        return weatherData;
    }

    /// <summary>
    /// DayDate, Sunrise, Sunset and WeatherCards are looked up by name, so their order does not
    /// matter here, only that each one exists.
    /// </summary>
    private static WeatherDay ParseXMLElementInWeatherDay(XmlElement weatherdayElement)
    {
        DateTime date = DateTime.Parse(
            weatherdayElement["DayDate"].Attributes.GetNamedItem("date").Value);

        string sunrise = weatherdayElement["Sunrise"].Attributes.GetNamedItem("time").Value;

        string sunset = weatherdayElement["Sunset"].Attributes.GetNamedItem("time").Value;

        List<WeatherCard> weatherList = new List<WeatherCard>();
        XmlElement weatherCardsList = weatherdayElement["WeatherCards"];

        foreach (XmlElement element in weatherCardsList.ChildNodes)
        {
            WeatherCard card = ParseXMLElementInWeatherCard(element);
            weatherList.Add(card);
        }

        WeatherDay day = new WeatherDay()
        {
            DayDate = date,
            SunriseTime = sunrise,
            SunsetTime = sunset,
            WeatherCardsList = weatherList,
        };

        return day;
    }

    /// <summary>
    /// Enum.Parse matches member names case-sensitively and also accepts numeric strings.
    /// bool.Parse accepts True or False in any case. int.Parse for temperature and humidity rejects
    /// decimal text, so "21.5" throws FormatException.
    /// </summary>
    private static WeatherCard ParseXMLElementInWeatherCard(XmlElement weathercardElement)
    {
        DateTime date = DateTime.Parse(
            weathercardElement.Attributes.GetNamedItem("date").Value);

        DayTime dayTime = (DayTime)Enum.Parse(typeof(DayTime),
            weathercardElement.Attributes.GetNamedItem("daytime").Value);

        string description = weathercardElement.Attributes.GetNamedItem("description").Value;

        int temperature = int.Parse(
            weathercardElement.Attributes.GetNamedItem("temperature").Value);

        bool isLighting = bool.Parse(
            weathercardElement.Attributes.GetNamedItem("lighting").Value);

        float pressure = float.Parse(
            weathercardElement.Attributes.GetNamedItem("pressure").Value);

        int humidity = int.Parse(
            weathercardElement.Attributes.GetNamedItem("humidity").Value);

        string windDirection = weathercardElement.Attributes.GetNamedItem("windDirection").Value;

        float windStrong = float.Parse(
            weathercardElement.Attributes.GetNamedItem("windStrong").Value);

        float windGusts = float.Parse(
            weathercardElement.Attributes.GetNamedItem("windGusts").Value);

        CloudType cloudType = (CloudType)Enum.Parse(typeof(CloudType),
            weathercardElement.Attributes.GetNamedItem("cloudType").Value);

        PrecipitationType precipitationType = (PrecipitationType)Enum.Parse(typeof(PrecipitationType),
            weathercardElement.Attributes.GetNamedItem("precipitationType").Value);

        WeatherCard card = new WeatherCard()
        {
            Date = date,
            DayTime = dayTime,
            Description = description,
            Temperature = temperature,
            IsLighting = isLighting,
            Pressure = pressure,
            Humidity = humidity,
            WindDirection = windDirection,
            WindSpeed = windStrong,
            WindGusts = windGusts,
            CloudType = cloudType,
            PrecipitationType = precipitationType,
        };

        return card;
    }
}
