// The rules the jobs rest on, related cases grouped: forecast parse, card choice and freshness, units and codes,
// storage formats, settings cycling, popup stack, time since update, localisation, find checks, swipe edges.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Each test drives the app through inherited helpers such as Start, Serve, Run, Save and Env, then
/// asserts on the app's singletons or on the screen text those helpers return.
/// </summary>
public class RuleTests : AppTest
{
    /// <summary>
    /// The first test dates each part at 6 * ((int)part - 1) hours after midnight, so Night is
    /// expected at 00:00, Morning at 06:00, Day at 12:00 and Evening at 18:00.
    /// </summary>
    private static readonly DayTime[] Parts = { DayTime.Night, DayTime.Morning, DayTime.Day, DayTime.Evening };

    /// <summary>A forecast answer of 40 three-hour slots from start; slot(i) gives the i-th slot's values.</summary>
    private static string ForecastXml(DateTime start, Func<int, string> slot)
    {
        // Slot i is stamped start plus 3i hours, so the 40 slots span five days; with a 15:00
        // start, slot 3 falls at 00:00 the next day.
        return "<weatherdata><location><name>Testville</name><type/><country>GB</country><timezone/>"
            + "<location altitude=\"0\" latitude=\"51.5\" longitude=\"-0.13\" geobase=\"geonames\" geobaseid=\"0\"/></location><forecast>"
            + string.Concat(Enumerable.Range(0, 40).Select(i => "<time from=\"" + start.AddHours(3 * i).ToString("yyyy-MM-ddTHH:mm:ss") + "\">" + slot(i) + "</time>"))
            + "</forecast></weatherdata>";
    }

    /// <summary>
    /// The precipitation text is pasted in raw as attributes, so the default empty string gives a
    /// precipitation element with no value or type.
    /// </summary>
    private static string Slot(string temperature, string precipitation = "", string symbol = "800", string code = "N", string clouds = "20")
    {
        return "<symbol number=\"" + symbol + "\" name=\"light rain\" var=\"10d\"/><precipitation " + precipitation + "/>"
            + "<windDirection deg=\"0\" code=\"" + code + "\" name=\"\"/><windSpeed mps=\"5\" name=\"\"/>"
            + "<temperature unit=\"celsius\" value=\"" + temperature + "\"/><pressure unit=\"hPa\" value=\"1013.4\"/>"
            + "<humidity value=\"59.6\" unit=\"%\"/><clouds value=\"\" all=\"" + clouds + "\" unit=\"%\"/>";
    }

    /// <summary>Asks the app's provider for a forecast while the service answers with body.</summary>
    private static (bool? ok, WeatherData data) Parse(string body)
    {
        // ok stays null if the callback never fires, and Assert.True or Assert.False then fails on
        // it. The request and Engine.Run both sit inside Serve's action, so the provider reads the
        // served body before Parse returns.
        Start();
        bool? ok = null;
        WeatherData data = null;
        Serve(body, () =>
        {
            ProviderManager.Instance.GetWeatherForecastByCoordinates(51.5f, -0.13f, (r, d) => { ok = r; data = d; });
            Engine.Run(1);
        });
        return (ok, data);
    }

    [Theory]
    [InlineData(15, 18)]
    [InlineData(12, 12)]
    public void ForecastParse_DropsFirstSlotAt3_9_15_21_MakesFourDays_FillsFirstDayFromNext(int startHour, int firstHour)
    {
        // With a 15:00 start the 15:00 slot is dropped and the first card is 18:00. With a 12:00
        // start the first card is the 12:00 slot itself.
        var start = new DateTime(2024, 6, 21, startHour, 0, 0);
        var (ok, data) = Parse(ForecastXml(start, i => Slot(i.ToString())));
        Assert.True(ok);
        Assert.Equal(4, data.WeatherDaysList.Count);
        var first = data.WeatherDaysList[0];
        Assert.Equal(start.Date.AddHours(firstHour), first.WeatherCardsList[0].Date);
        // Every part of the first day must be dated at its 6-hour mark from midnight, even parts
        // before the first slot. So those parts are filled in, and every one of the four days must
        // have all four parts.
        foreach (var part in Parts)
        {
            Assert.Equal(start.Date.AddHours(6 * ((int)part - 1)), first.GetWeatherCard(part).Date);
            Assert.All(data.WeatherDaysList, d => Assert.NotNull(d.GetWeatherCard(part)));
        }
        // Slot temperatures equal the slot index, so this difference shows which slot the filled
        // Night card came from relative to the next day's Night.
        Assert.InRange(first.GetWeatherCard(DayTime.Night).Temperature - data.WeatherDaysList[1].GetWeatherCard(DayTime.Night).Temperature, -2, 1);
        // The second day starts at the next midnight, not at the next slot after the first day's
        // last card.
        Assert.Equal(start.Date.AddDays(1), data.WeatherDaysList[1].WeatherCardsList[0].Date);
    }

    [Fact]
    public void ForecastParse_ConvertsSlotValues_AndBandsRainAndSnow_TakesTheDeviceUtcOffsetToTheMinute()
    {
        // Cards sit six hours apart and slots three, so with a midnight start card k is slot 2k,
        // and i / 2 hands card k precipitation[k]. The last entry has no precipitation and must
        // read as None.
        string[] precipitation = { "value=\"5\" type=\"rain\"", "value=\"15\" type=\"rain\"", "value=\"25\" type=\"rain\"", "value=\"5\" type=\"snow\"", "value=\"15\" type=\"snow\"", "" };
        var (ok, data) = Parse(ForecastXml(new DateTime(2024, 6, 21), i => Slot("10.6", i / 2 < 6 ? precipitation[i / 2] : "", "211", "", "80")));
        Assert.True(ok);
        var cards = data.WeatherDaysList.SelectMany(d => d.WeatherCardsList).ToList();
        Assert.Equal(new[] { PrecipitationType.RainLow, PrecipitationType.RainMedium, PrecipitationType.RainHigh, PrecipitationType.SnowRain, PrecipitationType.SnowHigh, PrecipitationType.None },
            cards.Take(6).Select(c => c.PrecipitationType));
        var card = cards[0];
        // Wind of 5 m/s is expected as 18, the km/h figure. The temperature 10.6 rounds to 11,
        // pressure 1013.4 to 1013, and humidity 59.6 to 60. Symbol 211 sets IsLighting, clouds at
        // 80 give Storm, and the wind code is passed empty while N is still expected.
        Assert.Equal(18, card.WindSpeed, 3);
        Assert.Equal("N", card.WindDirection);
        Assert.Equal(11, card.Temperature);
        Assert.Equal(1013, card.Pressure);
        Assert.Equal(60, card.Humidity);
        Assert.Equal("light_rain", card.Description);
        Assert.True(card.IsLighting);
        Assert.Equal(CloudType.Storm, card.CloudType);
        Assert.Equal("Testville", data.LocationData.Name);
        Assert.Equal(-0.13, data.LocationData.Longitude, 3);

        // TimeZoneInfo.ClearCachedData makes the local zone be read again from TZ. Asia/Kolkata is
        // UTC+5:30, so 5.5 shows the offset keeps its minutes. The finally block restores TZ so
        // later tests see the old zone.
        var tz = Environment.GetEnvironmentVariable("TZ");
        Env("TZ", "Asia/Kolkata");
        TimeZoneInfo.ClearCachedData();
        try { Assert.Equal(5.5f, Parse(ForecastXml(new DateTime(2024, 6, 21), i => Slot("10"))).data.LocationData.UTC); }
        finally { Env("TZ", tz); TimeZoneInfo.ClearCachedData(); }
    }

    /// <summary>
    /// Both bodies hold no slots: one is not XML at all, and the other is XML with an empty
    /// forecast.
    /// </summary>
    [Theory]
    [InlineData("Bad Gateway")]
    [InlineData("<weatherdata><forecast/></weatherdata>")]
    public void ForecastParse_UnreadableAnswer_CallsBackFalseAndNull(string body)
    {
        var (ok, data) = Parse(body);
        Assert.False(ok);
        Assert.Null(data);
    }

    [Fact]
    public void SetWeatherData_PicksLatestCardAlreadyPast_OrFirstCardWhenAllAhead()
    {
        // Each inner array lists card offsets in hours from now for one day. In past, day 0 has -5
        // and +1 and day 1 has -2 and +30. The -2 card is the latest one already gone, so day 1
        // and its first card are expected.
        Start();
        var now = DateTime.Now;
        Func<double[][], WeatherData> build = days =>
        {
            var data = new WeatherData(new LocationData());
            foreach (var hours in days)
            {
                var day = new WeatherDay();
                foreach (var h in hours) day.AddCard(new WeatherCard { Date = now.AddHours(h) });
                data.AddDayToList(day);
            }
            return data;
        };
        var past = build(new[] { new[] { -5.0, 1 }, new[] { -2.0, 30 } });
        WeatherManager.Instance.SetWeatherData(past);
        Assert.Same(past.WeatherDaysList[1], WeatherManager.Instance.CurrentWeatherDay);
        Assert.Same(past.WeatherDaysList[1].WeatherCardsList[0], WeatherManager.Instance.CurrentWeatherCard);

        // Every card is ahead, so day 0's +3 card is expected even though day 1's +2 card comes
        // sooner.
        var ahead = build(new[] { new[] { 3.0, 1 }, new[] { 2.0 } });
        WeatherManager.Instance.SetWeatherData(ahead);
        Assert.Same(ahead.WeatherDaysList[0].WeatherCardsList[0], WeatherManager.Instance.CurrentWeatherCard);
    }

    [Theory]
    [InlineData("now", "Testville")]
    [InlineData("same day of year, years ago", "London")]
    [InlineData("tomorrow", "London")]
    public void SavedForecast_RefreshedAtStart_WhenOlderThan12HoursOrFromAnotherDay(string updated, string shown)
    {
        var now = DateTime.Now;
        // The "years ago" case lands on the same day of year and clock time four years back, so
        // only the 12-hour age rule can flag it. Tomorrow is a different day though it is not
        // older. The saved name is expected when the forecast is kept, and London when it is
        // refreshed.
        var time = updated == "now" ? now : updated == "tomorrow" ? now.AddDays(1) : new DateTime(now.Year - 4, 1, 1).AddDays(now.DayOfYear - 1) + now.TimeOfDay;
        Save(Forecast(time));
        Assert.Equal(shown, Text(Start(), "LocationName_Text"));
    }

    [Fact]
    public void WeatherCard_ConvertsTemperatureWindAndPressure_ToChosenUnits()
    {
        Start();
        var card = new WeatherCard { Temperature = 20, WindSpeed = 36, Pressure = 1000 };
        var settings = UserSettings.Instance;
        // The card is in Celsius, km/h and hPa. 20 °C gives 68 °F and 293 K, with the .15 dropped.
        // 36 km/h gives 10 m/s, 22.4 mph and 32.8 ft/s. 1000 hPa gives 750.06 mmHg, 0.987 atm and
        // 14.5 psi. Each getter reads the unit currently set on UserSettings.
        var temperatures = new Dictionary<TemperatureUnit, int> { { TemperatureUnit.Celsius, 20 }, { TemperatureUnit.Fahrenheit, 68 }, { TemperatureUnit.Kelvin, 293 } };
        foreach (var t in temperatures) { settings.SetTemperatureUnits(t.Key); Assert.Equal(t.Value, card.GetTemperature()); }
        var winds = new Dictionary<SpeedUnit, string> { { SpeedUnit.KmH, "36" }, { SpeedUnit.MeterS, "10" }, { SpeedUnit.MilesH, "22.4" }, { SpeedUnit.FootS, "32.8" } };
        foreach (var w in winds) { settings.SetSpeedUnits(w.Key); Assert.Equal(w.Value, card.GetWind()); }
        var pressures = new Dictionary<PressureUnit, string> { { PressureUnit.hPa, "1000" }, { PressureUnit.mmHg, "750.06" }, { PressureUnit.atm, "0.987" }, { PressureUnit.psi, "14.5" } };
        foreach (var p in pressures) { settings.SetPreassureUnits(p.Key); Assert.Equal(p.Value, card.GetPressure()); }
    }

    [Fact]
    public void WeatherCard_ConditionCodesAndCloudBands()
    {
        // These cases test edges: 802 is the last sunny code and 803 is not. 200 and 232 bound the
        // lightning codes, and 741 is fog while 701 is not.
        Func<string, WeatherCard> coded = code => { var c = new WeatherCard(); c.CalculateOpenWeatherCondition(code); return c; };
        Assert.All(new[] { "800", "801", "802" }, code => Assert.True(coded(code).IsSunny));
        Assert.False(coded("803").IsSunny);
        Assert.True(coded("200").IsLighting);
        Assert.True(coded("232").IsLighting);
        Assert.False(coded("500").IsLighting);
        Assert.True(coded("741").IsFog);
        Assert.False(coded("701").IsFog);

        // These bands test edges: 0 gives no cloud, 1–30 is light, 31–75 is medium and 76 upward
        // is storm.
        var bands = new Dictionary<string, CloudType> { { "0", CloudType.NoCloud }, { "1", CloudType.Light }, { "30", CloudType.Light }, { "31", CloudType.Medium }, { "75", CloudType.Medium }, { "76", CloudType.Storm } };
        foreach (var band in bands)
        {
            var card = new WeatherCard();
            card.CalculateCloudsType(band.Key);
            Assert.Equal(band.Value, card.CloudType);
        }
    }

    /// <summary>A forecast with one card of every kind of value, updated at 13:45:30.</summary>
    private static WeatherData Varied()
    {
        // The 30 seconds on the update time let the JSON test show that seconds are dropped. The
        // one edited card has every field away from its default, so a lost field shows up in the
        // comparison.
        var data = Forecast(new DateTime(2024, 6, 21, 13, 45, 30));
        data.LocationData.UTC = 3;
        var card = data.WeatherDaysList[1].WeatherCardsList[2];
        card.Temperature = -7;
        card.WindSpeed = 12.5f;
        card.WindGusts = 17.5f;
        card.WindDirection = "NNE";
        card.Pressure = 1013.5f;
        card.Humidity = 77;
        card.Description = "heavy_snow";
        card.CloudType = CloudType.Storm;
        card.PrecipitationType = PrecipitationType.SnowHigh;
        card.IsLighting = true;
        return data;
    }

    private static IEnumerable<string> Values(WeatherData data)
    {
        var l = data.LocationData;
        // Each record becomes one string, so Assert.Equal compares the sequences item by item and
        // a failure names the record that differs.
        return new[] { string.Join("|", data.UpdateTime, l.Name, l.Country, l.Latitude, l.Longitude, l.UTC) }
            .Concat(data.WeatherDaysList.Select(d => string.Join("|", d.DayDate, d.SunriseTime, d.SunsetTime)))
            .Concat(data.WeatherDaysList.SelectMany(d => d.WeatherCardsList).Select(c => string.Join("|", c.Date, c.DayTime, c.Temperature,
                c.WindSpeed, c.WindGusts, c.WindDirection, c.Pressure, c.Humidity, c.Description, c.CloudType, c.PrecipitationType, c.IsLighting)));
    }

    [Fact]
    public void Json_RoundTripKeepsTheForecast_DatesToTheMinute()
    {
        var data = Varied();
        // The JSON is sent through text and parsed again. The expected update time is cut to
        // 13:45:00 because only minutes survive the round trip.
        var back = WeatherDataJSONTool.ParseJSONToWeatherData(new JSONObject(WeatherDataJSONTool.WeatherDataToJSON(data).toString()));
        data.UpdateTime = new DateTime(2024, 6, 21, 13, 45, 0);
        Assert.Equal(Values(data), Values(back));
    }

    [Fact]
    public void Json_SavedCardThatFailsToParse_IsLeftOut()
    {
        var text = WeatherDataJSONTool.WeatherDataToJSON(Forecast(DateTime.Now)).toString();
        int at = text.IndexOf("\"daytime\":\"Morning\"");
        // 19 is the length of "daytime":"Morning" with its quotes. Only the first match is swapped
        // for the unknown Dawn, so only day 0 loses a card and the other three remain in order.
        text = text.Substring(0, at) + "\"daytime\":\"Dawn\"" + text.Substring(at + 19);
        var cards = WeatherDataJSONTool.ParseJSONToWeatherData(new JSONObject(text)).WeatherDaysList[0].WeatherCardsList;
        Assert.Equal(new[] { DayTime.Night, DayTime.Day, DayTime.Evening }, cards.Select(c => c.DayTime));
    }

    [Fact]
    public void Xml_RoundTripKeepsTheForecast()
    {
        var data = Varied();
        // Unlike the JSON test, the update time keeps its seconds here, so XML must keep them.
        Assert.Equal(Values(data), Values(WeatherDataXMLTool.ConvertXMLInWeatherData(WeatherDataXMLTool.ConvertDataInXML(data))));
    }

    [Fact]
    public void SettingsButton_NextElementWrapsFromLastToFirst_RefusesNameNotInList()
    {
        Start();
        var button = Scene.Find("SpeedUnit_Button").GetComponent<SettingsButton>();
        // The expected order puts MeterS after KmH and FootS last, so the next element after FootS
        // wraps to KmH. A name outside the list gives null.
        Assert.Equal("MeterS", button.GetNextElement("KmH"));
        Assert.Equal("KmH", button.GetNextElement("FootS"));
        Assert.Null(button.GetNextElement("Knots"));
    }

    [Fact]
    public void PopUpStack_OpeningHidesTheOneBelow_EscapeClosesTopAndShowsBelow_EscapeOnNoneOpensQuit()
    {
        Save(Forecast(DateTime.Now));
        Start();
        // Opening Reset from Settings from the menu must leave only the top popup showing.
        var screen = Run("click Menu_Button", "click Settings_Button", "click Reset_Button", "show");
        Assert.Equal("trigger Show", Line(screen, "Reset_PopUp"));
        Assert.NotEqual("trigger Show", Line(screen, "Settings_PopUp"));
        Assert.NotEqual("trigger Show", Line(screen, "MainMenu_PopUp"));
        screen = Run("key Escape", "show");
        Assert.NotEqual("trigger Show", Line(screen, "Reset_PopUp"));
        Assert.Equal("trigger Show", Line(screen, "Settings_PopUp"));
        // Two more Escapes close Settings and then the main menu, leaving nothing shown.
        screen = Run("key Escape", "key Escape", "show");
        Assert.DoesNotContain("trigger Show", new[] { "Reset_PopUp", "Settings_PopUp", "MainMenu_PopUp", "Quit_PopUp" }.Select(p => Line(screen, p)));
        // Escape with nothing open opens Quit, and the next Escape closes it.
        Assert.Equal("trigger Show", Line(Run("key Escape", "show"), "Quit_PopUp"));
        Assert.NotEqual("trigger Show", Line(Run("key Escape", "show"), "Quit_PopUp"));
    }

    [Theory]
    [InlineData(30, "less minute")]
    [InlineData(200, "3 min")]
    [InlineData(7000, "2 hr")]
    public void TimeSinceUpdate_LessThanMinute_Minutes_Hours(int secondsAgo, string shown)
    {
        // 200 s is 3.33 minutes and shows 3. 7000 s is 1.94 hours and shows 2, so the hour count
        // is not truncated.
        Start();
        WeatherManager.Instance.SetWeatherData(Forecast(DateTime.Now.AddSeconds(-secondsAgo)));
        // The update event is raised by hand so the label is redrawn from the newly set update
        // time before the screen is read.
        GlobalEventSystem.Instance.OnUpdateUI_Call();
        Assert.Equal(shown, Text(Program.Show(), "LastUpdate_Text"));
    }

    [Fact]
    public void Localization_MissingKeyComesBackUpperCased()
    {
        Start();
        // A key with no entry comes back as the key in upper case, while a known key gives its
        // English text.
        Assert.Equal("NO_SUCH_KEY", LocalizationWeather.Instance.GetTextByString("no_such_key"));
        Assert.Equal("Version", LocalizationWeather.Instance.GetTextByString("version"));
    }

    [Theory]
    [InlineData("ru_RU.UTF-8")]
    [InlineData("uk_UA.UTF-8")]
    [InlineData("be_BY.UTF-8")]
    public void Localization_RussianForRussianUkrainianAndBelarusianSystems(string lang)
    {
        // LANG is set before Start, so the language is chosen from it at start. All three locales
        // must give the Russian strings.
        Env("LANG", lang);
        Assert.Equal("Выберите место", Text(Start(), "LocationName_Text"));
        Assert.Equal("Версия", LocalizationWeather.Instance.GetTextByString("version"));
    }

    [Fact]
    public void FindLocation_RefusesFewerThan3LettersAndNonEnglish_BeforeAnyRequest()
    {
        Start();
        string shortName = null, russian = null;
        // Serve returns how many requests were made. The two-letter and Cyrillic names must be
        // refused on the spot, so Paris accounts for the single request.
        int requests = Serve("<cities><count>0</count><list/></cities>", () =>
        {
            shortName = Run("type Search_Input Lo", "submit Search_Input", "show");
            russian = Run("type Search_Input Лондон", "submit Search_Input", "show");
            Run("type Search_Input Paris", "submit Search_Input");
        });
        Assert.Equal("Type at least 3 letters of the city name", Text(shortName, "Result_Text"));
        Assert.Equal("Please use English letters only", Text(russian, "Result_Text"));
        Assert.Equal(1, requests);
    }

    [Fact]
    public void Swipe_PastFirstOrLastDayPart_ShadesThatEdge_AndStays()
    {
        Save(Forecast(DateTime.Now));
        Start();
        var gesture = Scene.Find("ScreenGesture").GetComponent<ScreenGestureHandler>();
        // From Evening, the last part, a leftward drag shades the right edge. From Night, the
        // first part, a rightward drag shades the left edge. Shading shows as 0.278 during the
        // drag, 0.000 after it ends, and the card title must still name the same part.
        foreach (var (part, dx, edge) in new[] { ("Evening", -300f, "RightEdge"), ("Night", 300f, "LeftEdge") })
        {
            Run("click " + part + "_Button");
            var swipe = new PointerEventData(null) { delta = new Vector2(dx, 0) };
            gesture.OnBeginDrag(swipe);
            gesture.OnDrag(swipe);
            Assert.EndsWith("0.278)", Line(Program.Show(), edge));
            gesture.OnEndDrag(swipe);
            var screen = Run("show");
            Assert.EndsWith(", " + part.ToLower(), Text(screen, "CardTitle_Text"));
            Assert.EndsWith("0.000)", Line(screen, edge));
        }
    }
}
