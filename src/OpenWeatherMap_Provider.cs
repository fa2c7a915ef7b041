/*
 * Fetches city search results and forecasts from the OpenWeatherMap HTTP API as XML and turns them
 * into LocationData lists or WeatherData. Each request is a coroutine that waits on a WWW
 * download, parses inside try blocks, and reports false and null through the callback on any
 * exception. The forecast path parses the location, derives a UTC offset, then walks the time
 * entries through ParseNodeToWeatherCard to fill four WeatherDay objects with cards six hours
 * apart. PasteEmptyWeatherCards then fills gaps from the following day. GetTestWeatherForecast
 * builds random data of the same shape without network access.
 */
using UnityEngine.Networking;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System;
using System.Text;
using System.Globalization;
using UnityEngine.Events;

public class OpenWeatherMap_Provider : BaseWeatherProvider
{	
	public override IEnumerator GetFindCityListByString(string LocationName
		, CityListCallback callback)
	{
		List<LocationData> locationList = new List<LocationData>();
		XmlDocument doc = new XmlDocument();
		// With no resolver, DTDs or external entities in the response are not fetched while
		// parsing.
		doc.XmlResolver = null;
		// The APPID suffix depends on LicenseManager.IsPro.
		string dev_id = "&APPID=" + (MonoSingleton<LicenseManager>.Instance.IsPro ? "YOUR_OPENWEATHERMAP_PRO_APPID" : "YOUR_OPENWEATHERMAP_APPID");
		string parsedLocationName = ParseLocationNameForFind(LocationName);
        string url_link = "http://api.openweathermap.org/data/2.5/find?q=" + parsedLocationName + "&units=metric"+"&mode=xml"+"&lang=en" + dev_id;
		WWW xmlWWW = new WWW(url_link);
		// Resumes once the download completes, whether or not it succeeded; any parse error below
		// is caught.
		yield return xmlWWW;

        try
		{
			doc.LoadXml(xmlWWW.text);
			// The three lists are read in parallel by index i, so the response must hold one
			// country and one coord element per city.
			XmlNodeList city = doc.GetElementsByTagName("city");
			XmlNodeList country = doc.GetElementsByTagName("country");
			XmlNodeList coord = doc.GetElementsByTagName("coord");

			for (int i = 0; i < city.Count; i++)
			{
				LocationData info = new LocationData();
				info.Name = city.Item(i).Attributes.GetNamedItem("name").Value;

				// Workaround for crappy API, that returns some invalid results in find list
				if(info.Name == string.Empty)
				{
					continue;
				}

				info.Country = country.Item(i).FirstChild.Value;
				info.Latitude = float.Parse(coord.Item(i).Attributes.GetNamedItem("lat").Value, CultureInfo.InvariantCulture);
				info.Longitude = float.Parse(coord.Item(i).Attributes.GetNamedItem("lon").Value, CultureInfo.InvariantCulture);
				locationList.Add(info);
			}
		}
		catch (Exception e)
		{
			// The callback runs before logging, and yield break keeps the success callback from
			// also running.
			callback(false, null);
			LogCollector.LogException(e);
            yield break;
		}

		// Success still reports true, with an empty list, when no city matched.
		callback(true, locationList);
	}

	/// <summary>
	/// Capitalizes the first character and turns spaces into underscores, e.g. "new york" becomes
	/// "New_york". An empty name throws, since index 0 is read.
	/// </summary>
	private string ParseLocationNameForFind(string locationName)
	{
		StringBuilder sb = new StringBuilder();
		List<char> wordBuffer = locationName.ToCharArray().ToList();
		wordBuffer[0] = char.ToUpper(wordBuffer[0]);

		for(int i=0; i< wordBuffer.Count; i++)
		{
			if(wordBuffer[i] == ' ')
			{
				sb.Append('_');
			}
			else
			{
				sb.Append(wordBuffer[i]);
			}
		}

		return sb.ToString();
	}

	public override IEnumerator GetWeatherForecastByCoordinates(float latitude, float longitude
		, UnityAction<bool, WeatherData> resultAction)
	{
		string lat = "?lat=" + latitude.ToString(CultureInfo.InvariantCulture);
		string lon = "&lon=" + longitude.ToString(CultureInfo.InvariantCulture);
		string dev_id = "&APPID=" + (MonoSingleton<LicenseManager>.Instance.IsPro ? "YOUR_OPENWEATHERMAP_PRO_APPID" : "YOUR_OPENWEATHERMAP_APPID");
		string resultType = "&mode=xml";
		string metricSystem = "&units=metric";
		string langType = "&lang=en";
		string url_link = "http://api.openweathermap.org/data/2.5/forecast" + lat + lon
			                  + resultType + metricSystem + langType + dev_id;

		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		WWW xmlWWW = new WWW(url_link);
		yield return xmlWWW;

        try
        {	
			// If the response is not XML, the raw text is logged with the exception and the caller
			// gets false.
			xmlDocument.LoadXml(xmlWWW.text);
        }
		catch (Exception e)
		{
			resultAction(false, null);
			LogCollector.LogError(xmlWWW.text);
			LogCollector.LogException(e);
			yield break;
		}

		try
		{
			XmlNodeList xmlHourlyForecast = xmlDocument.GetElementsByTagName("time");
			List<XmlNode> hourlyForecastList = aWeatherTools.ConvertXmlNodeListToList(xmlHourlyForecast);

			// No time entries means no forecast, so this reports failure instead of building empty
			// days.
			if(hourlyForecastList == null || hourlyForecastList.Count == 0)
			{
				LogCollector.LogMessage("Hourly forecast lenght is:" + xmlHourlyForecast.Count);
				resultAction(false, null);

				yield break;
			}

			// Getting Location data
			LocationData locationData = MonoSingleton<UserSettings>.Instance.LocationData;
			// Only the first location element is used; ParseLocationDataXML reads its children.
			XmlNode locationDataXML = xmlDocument.GetElementsByTagName("location")[0];
			locationData = ParseLocationDataXML(locationDataXML);

            // Getting the offset
            var localDateTime = DateTime.UtcNow;
            Int64 utcLong = -localDateTime.Ticks;
            localDateTime = DateTime.Now;
            // Subtracting UTC ticks from local ticks gives the device's own offset, rounded to
            // whole minutes and then divided into hours: UTC+3 gives 180 minutes and 3.0, and
            // UTC+5:30 gives 330 minutes and 5.5. The offset reflects the device's time zone, not
            // the forecast location's.
            float offsetFromUtc = (float)Math.Round((double)(utcLong + localDateTime.Ticks) / TimeSpan.TicksPerMinute) / 60;
            locationData.UTC = offsetFromUtc;

            //Init new structure of WeatherData
            WeatherData weatherData = new WeatherData(locationData);
			// Four days are built regardless of how many entries the response holds.
			WeatherDay[] weatherDays = new WeatherDay[4];
			weatherData.UpdateTime = DateTime.Now;

			// Get cards
			DateTime CurrentTime = aWeatherTools.CalculateForecastTime(hourlyForecastList[0], useUTC: true);
			// The loop below takes every second entry, so dropping a first entry at 3, 9, 15 or 21
			// hours UTC aligns the picks to hours divisible by 6: with entries at 09:00, 12:00,
			// 15:00 and 18:00, removing 09:00 makes the picks 12:00 and 18:00.
			if(CurrentTime.Hour % 6 == 3)
			{
				hourlyForecastList.RemoveAt(0);
			}

            int currentHourlyForecastIndex = 0;
            for (int i = 0; i < weatherDays.Length; i++)
            {
				// A day starts at the entry where the previous day stopped; if the list ran out
				// before this day, the index read below throws and the catch reports failure.
				weatherDays[i] = new WeatherDay();
                // Calculate sunset and sunrise. Be Carefull because locationData.Longitude values less 0 mean WEST side.
                DateTime cardTime = aWeatherTools.CalculateForecastTime(hourlyForecastList[currentHourlyForecastIndex], useUTC: false);

                // Sun times are computed from the local time of this day's first card.
                SunsetValue sunset = SunsetSunriceCalculator.Calculate(cardTime, -locationData.Longitude, locationData.Latitude, locationData.UTC);

				weatherDays[i].SunsetTime = sunset.sunset;
				weatherDays[i].SunriseTime = sunset.sunrise;

				// Takes every second entry until an Evening card is added, which closes the day,
				// so DayDate ends up as the last card's date. A day that runs out of entries keeps
				// fewer cards.
				while(currentHourlyForecastIndex < hourlyForecastList.Count)
				{
					WeatherCard weatherCard = ParseNodeToWeatherCard(hourlyForecastList[currentHourlyForecastIndex]);
					weatherDays[i].DayDate = weatherCard.Date;
					weatherDays[i].AddCard(weatherCard);
					currentHourlyForecastIndex += 2;
					if(weatherCard.DayTime == DayTime.Evening)
					{
						break;
					}
				}

			}

			// Gaps left by the walk, such as a first day that starts after its night or morning
			// slot, are filled from the next day.
			PasteEmptyWeatherCards(weatherDays);

            foreach(WeatherDay weatherDay in weatherDays)
				weatherData.AddDayToList(weatherDay);

			resultAction(true, weatherData);
		}
		catch (Exception e)
		{
			// Any parse or index error while building days ends in a single failure callback after
			// logging.
			LogCollector.LogException(e);
			resultAction(false, null);
		}
	}

    /// <summary>
    /// Reads the name, the country, and the latitude and longitude attributes of the nested
    /// location element; other children are ignored. The foreach cast requires every child to be an
    /// element, and unset fields stay as the new LocationData left them.
    /// </summary>
    public LocationData ParseLocationDataXML(XmlNode data)
    {
        LocationData locationData = new LocationData();

        foreach (XmlElement node in data.ChildNodes)
        {
            switch (node.Name)
            {
                case "name":
                    locationData.Name = node.InnerText;
                    break;

                case "type":
                    // Type Description place eg San Francisco, CA, US
                    break;

                case "country":
                    locationData.Country = node.InnerText;
                    break;

                case "timezone":
                    // Timezone definition is not used
                    break;

                case "location":
                    // Location cordinates
                    locationData.Latitude = float.Parse(node.Attributes.GetNamedItem("latitude").Value, CultureInfo.InvariantCulture);
                    locationData.Longitude = float.Parse(node.Attributes.GetNamedItem("longitude").Value, CultureInfo.InvariantCulture);
                    break;
            }
        }

        return locationData;
    }

	/// <summary>
	/// For every day except the last, fills each missing Night, Morning, Day or Evening slot with a
	/// clone of the next day's card for that slot, dated this day at 0, 6, 12 or 18 hours. The last
	/// day has no successor and is left as it is. Random.Range with int arguments excludes its
	/// upper bound, so the temperature shifts by -2 to 1: a copied 15 becomes 13 to 16.
	/// </summary>
	private void PasteEmptyWeatherCards(WeatherDay[] weatherDayList)
	{
		for(int i = 0; i < weatherDayList.Length; i++)
		{
			WeatherCard nightForecastCard       =  weatherDayList[i].GetWeatherCard(DayTime.Night);
			WeatherCard morningForecastCard  = weatherDayList[i].GetWeatherCard(DayTime.Morning);
			WeatherCard dayForecastCard         = weatherDayList[i].GetWeatherCard(DayTime.Day);
			WeatherCard eveningForecastCard   = weatherDayList[i].GetWeatherCard(DayTime.Evening);

			if(i + 1 == weatherDayList.Length)
			{
				continue;
			}

			DateTime time = weatherDayList[i].DayDate;
			if(nightForecastCard == null)
			{
				WeatherCard tempCard = weatherDayList[i+1].
					GetWeatherCard(DayTime.Night).
					Clone();
				tempCard.Date = new DateTime(time.Year,time.Month,time.Day,0,0,0);
				tempCard.Temperature += UnityEngine.Random.Range(-2, 2);
				weatherDayList[i].AddCard(tempCard);
			}
	
			if(morningForecastCard == null)
			{
				WeatherCard tempCard = weatherDayList[i+1].
					GetWeatherCard(DayTime.Morning).
					Clone();
				tempCard.Date = new DateTime(time.Year,time.Month,time.Day,6,0,0);
				tempCard.Temperature += UnityEngine.Random.Range(-2, 2);
				weatherDayList[i].AddCard(tempCard);
			}

			if(dayForecastCard == null)
			{
				WeatherCard tempCard = weatherDayList[i+1].
					GetWeatherCard(DayTime.Day).
					Clone();
				tempCard.Date = new DateTime(time.Year,time.Month,time.Day,12,0,0);
				tempCard.Temperature += UnityEngine.Random.Range(-2, 2);
				weatherDayList[i].AddCard(tempCard);
			}

			if(eveningForecastCard == null)
			{
				WeatherCard tempCard = weatherDayList[i+1].
					GetWeatherCard(DayTime.Evening).
					Clone();
				tempCard.Date = new DateTime(time.Year,time.Month,time.Day,18,0,0);
				tempCard.Temperature += UnityEngine.Random.Range(-2, 2);
				weatherDayList[i].AddCard(tempCard);
			}
		}
	}

	public override IEnumerator GetTestWeatherForecast(WeatherDataCallback callback)
	{
		// Yields one frame so the callback runs on a later frame, as it does on the network path.
		yield return null;

		LocationData locationData = MonoSingleton<UserSettings>.Instance.LocationData;
		WeatherData weatherData = new WeatherData(locationData);
		weatherData.UpdateTime = DateTime.Now;

		for (int i = 0; i < 4; i++)
		{
			WeatherDay weatherDay = new WeatherDay();
			weatherDay.DayDate = DateTime.Today.AddDays(i);
			SunsetValue sunset = SunsetSunriceCalculator.Calculate(weatherDay.DayDate, -locationData.Longitude, locationData.Latitude, locationData.UTC);
			weatherDay.SunsetTime = sunset.sunset;
			weatherDay.SunriseTime = sunset.sunrise;

			// Four cards per day at 0, 6, 12 and 18 hours, the same slots the forecast path aligns
			// to.
			for (int hour = 0; hour < 24; hour += 6)
			{
				WeatherCard weatherCard = new WeatherCard();
				weatherCard.Randomize();
				weatherCard.Date = weatherDay.DayDate.AddHours(hour);
				weatherCard.SetCardTime(hour);
				weatherDay.AddCard(weatherCard);
			}
			weatherData.AddDayToList(weatherDay);
		}

		callback(true, weatherData);
	}

	private WeatherCard ParseNodeToWeatherCard(XmlNode firstForecast)
	{
		WeatherCard weatherCardData = new WeatherCard();
		// The card's slot and Date come from the entry's UTC time.
		DateTime dayTime = aWeatherTools.CalculateForecastTime(firstForecast, useUTC:true);

		weatherCardData.SetCardTime(dayTime.Hour);
		weatherCardData.Date = dayTime;

		// Each child node is one value of the forecast
		foreach (XmlElement node in firstForecast.ChildNodes)
		{
			switch (node.Name)
			{
				case "symbol":
					weatherCardData.Description = ParseDescriptionInOurFormat(node.Attributes.GetNamedItem("name").Value);
					weatherCardData.CalculateOpenWeatherCondition(node.Attributes.GetNamedItem("number").Value);
					break;

				case "windDirection":
					string direction = ((node.Attributes.GetNamedItem("code").Value == string.Empty) ? "N" : node.Attributes.GetNamedItem("code").Value);
					weatherCardData.WindDirection = direction;
					break;

				case "windSpeed":
					// Converting from m/s to km/h
					float speed = 3.6f * float.Parse(node.Attributes.GetNamedItem("mps").Value, CultureInfo.InvariantCulture);
					weatherCardData.WindSpeed = speed;
					break;

				case "temperature":
					// Math.Round on the double rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
					int temp = (int)Math.Round(float.Parse(node.Attributes.GetNamedItem("value").Value, CultureInfo.InvariantCulture));
					weatherCardData.Temperature = temp;
					break;

				case "pressure":
					float pressure = float.Parse(node.Attributes.GetNamedItem("value").Value, CultureInfo.InvariantCulture);
					weatherCardData.Pressure = Mathf.Round(pressure);
					break;

				case "humidity":
					int humidity = (int)Math.Round(float.Parse(node.Attributes.GetNamedItem("value").Value, CultureInfo.InvariantCulture));
					weatherCardData.Humidity = humidity;
					break;

				case "clouds":
					string cloudiness = node.Attributes.GetNamedItem("all").Value;
					weatherCardData.CalculateCloudsType(cloudiness);
					break;
				case "precipitation":

					var attributesNum = node.Attributes.Count;

					// An element with no attributes means no precipitation and leaves the card's
					// type unchanged.
					if(attributesNum == 0)
						break;

					float prec = float.Parse(node.Attributes.GetNamedItem("value").Value, CultureInfo.InvariantCulture);
					PrecipitationType precipitation = PrecipitationType.None;

					// Rain is graded by amount: 5 gives RainLow, 15 gives RainMedium and 25 gives
					// RainHigh, while exactly 10 or 20 stays in the lower band. Any other type
					// maps to SnowHigh above 10, and to SnowRain otherwise.
					if(node.Attributes.GetNamedItem("type").Value.Contains("rain"))
					{
						precipitation = PrecipitationType.RainLow;
						if(prec > 10)
							precipitation = PrecipitationType.RainMedium;
						if(prec > 20)
							precipitation = PrecipitationType.RainHigh;
					}
					else
					{
						precipitation = (prec > 10) ? PrecipitationType.SnowHigh : PrecipitationType.SnowRain;
					}

					weatherCardData.PrecipitationType = precipitation;
					break;
			}		  	
		}
		return weatherCardData;
	}

	/// <summary>
	/// Spaces become underscores and commas, periods and colons are dropped, so "light rain" gives
	/// "light_rain"; letter case is kept.
	/// </summary>
	private string ParseDescriptionInOurFormat(string description)
	{		
		char[] tmpChars = description.ToCharArray();
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < tmpChars.Length; i++)
		{
			char c = tmpChars[i];
			if(c.Equals(' '))
			{
				c = '_';

			}
			if(c.Equals(',') || c.Equals('.') || c.Equals(':'))
			{
				continue;
			}
			sb.Append(c);
		}
		string outputStr = sb.ToString(); 
		return outputStr;
	}
}
