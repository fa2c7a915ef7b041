// One test a job of PLAN ("The jobs"), driven by the example's commands, asserting on the screen or saved files.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a fresh data folder and cleared LANG and DEVICE_LOCATION through the AppTest
/// constructor, and the folder is deleted in Dispose. Tests run one at a time because they share
/// the process environment, the culture, Console and the single proxy port.
/// </summary>
public class JobTests : AppTest
{
    /// <summary>
    /// Screen object prefixes of the four day parts, combined with "_Temperature" and "_Icon" to
    /// find their lines.
    /// </summary>
    private static readonly string[] Parts = { "Night", "Morning", "Day", "Evening" };

    [Fact]
    public void Job01_Start_OpensFindWithoutPlace_SetsDefaultUnits_ShowsSavedForecastAtOnce_RefreshesStaleOne()
    {
        // The screen is read before any frame runs, so the preloader must still be visible at this
        // point; after 2 s of frames it must be gone.
        Scene.Load();
        Assert.NotNull(Line(Program.Show(), "Preloader_Screen"));
        Engine.Run(2);
        var screen = Program.Show();
        Assert.Null(Line(screen, "Preloader_Screen"));
        // With no saved place the first start must open the search screen.
        Assert.NotNull(Line(screen, "Search_Input"));
        // The defaults are checked in the raw JSON text of the settings file, which must already
        // exist after the first start.
        var settings = File.ReadAllText(SavedFile("SettingsData"));
        Assert.Contains("\"SpeedUnit\":\"MeterS\"", settings);
        Assert.Contains("\"PressureUnit\":\"hPa\"", settings);
        Assert.Contains("\"TemperatureUnit\":\"Celsius\"", settings);
        // Going back and tapping the temperature with no forecast loaded must not print a stack
        // trace through GlobalEventSystem.OnUpdateUI_Call.
        Assert.DoesNotContain("at GlobalEventSystem.OnUpdateUI_Call", Run("click FindLocation_Back_Button", "tap Temperature_Text"));

        // A forecast last updated a day ago is saved. One Engine.Update frame must already show it
        // (Testville, day 0 at 10 → "+10°C"). After 2 s of frames the refresh has replaced it with
        // the forecast served for London.
        Save(Forecast(DateTime.Now.AddDays(-1)));
        Scene.Load();
        Engine.Update();
        screen = Program.Show();
        Assert.Equal("Testville", Text(screen, "LocationName_Text"));
        Assert.Equal("+10°C", Text(screen, "Temperature_Text"));
        Assert.Null(Line(screen, "Search_Input"));
        Engine.Run(2);
        Assert.Equal("London", Text(Program.Show(), "LocationName_Text"));
    }

    [Fact]
    public void Job02_FindPlace_ListsMatchingCities_SaysWhenNoneFoundOrServerFails()
    {
        // "Lon" must give the two cities the forecast service answers with, one in GB and one in
        // CA. Both are labelled London, so clones are counted by their text.
        Start();
        var screen = Run("type Search_Input Lon", "submit Search_Input", "show");
        Assert.Equal("Found 2 locations", Text(screen, "Result_Text"));
        Assert.Equal(2, Regex.Matches(screen, "City_Button\\(Clone\\)/Location_Text: \"London\"").Count);
        Assert.Contains("City_Button(Clone)/Region_Text: \"GB\"", screen);
        Assert.Contains("City_Button(Clone)/Region_Text: \"CA\"", screen);

        screen = Run("type Search_Input Atlantis", "submit Search_Input", "show");
        Assert.Equal("Location not found", Text(screen, "Result_Text"));
        Assert.DoesNotContain("City_Button(Clone)", screen);

        // Serve(null) leaves nothing listening on the proxy port, so the search request fails and
        // the server problem text must appear.
        Serve(null, () => screen = Run("type Search_Input Paris", "submit Search_Input", "show"));
        Assert.Equal("Server problem. Try again later", Text(screen, "Result_Text"));

        // The same search under a Russian system language must still list both Londons.
        Env("LANG", "ru_RU.UTF-8");
        Start();
        screen = Run("type Search_Input Lon", "submit Search_Input", "show");
        Assert.Equal(2, Regex.Matches(screen, "City_Button\\(Clone\\)/Location_Text: \"London\"").Count);
    }

    [Fact]
    public void Job03_PickCity_FetchesSavesAndShowsItsForecast()
    {
        Start();
        // Clicking a result must close the search screen and fill the main screen. Each regex
        // below fixes the format of one field rather than its value, because the served values are
        // not fixed here.
        var screen = Run("type Search_Input Lon", "submit Search_Input", "click City_Button(Clone)", "show");
        Assert.Null(Line(screen, "Search_Input"));
        Assert.Equal("London", Text(screen, "LocationName_Text"));
        Assert.Matches(@"^[+-]?\d+°C$", Text(screen, "Temperature_Text"));
        Assert.Matches("^[A-Z][a-z ]+$", Text(screen, "Ticker_Text"));
        Assert.Matches(@"^[NESW]{1,3} \| \d+(\.\d)? m/s$", Text(screen, "Wind_Text"));
        Assert.Matches(@"^\d+ \| hPa$", Text(screen, "Pressure_Text"));
        Assert.Matches(@"^\d\d:\d\d \| \d\d:\d\d$", Text(screen, "SunriseSunset_Text"));
        Assert.Matches(@"^\d+%$", Text(screen, "Humidity_Text"));
        Assert.Matches(@"^(Today|Tomorrow) \d\d [A-Z][a-z]+, (night|morning|day|evening)$", Text(screen, "CardTitle_Text"));
        // The forecast was fetched during this Run, so the age label reads "less minute".
        Assert.Equal("less minute", Text(screen, "LastUpdate_Text"));
        for (int i = 1; i <= 3; i++)
        {
            Assert.Matches("^(Mon|Tue|Wed|Thu|Fri|Sat|Sun)$", Text(screen, "Day" + i + "_Name"));
            Assert.Matches(@"^[+-]?\d+° / [+-]?\d+°$", Text(screen, "Day" + i + "_Temperature"));
            Assert.Matches("^sprite [01]", Line(screen, "Day" + i + "_Icon"));
        }
        foreach (var part in Parts)
        {
            Assert.Matches(@"^[+-]?\d+°$", Text(screen, part + "_Temperature"));
            Assert.Matches("^sprite [01]", Line(screen, part + "_Icon"));
        }
        // Choosing the city must also write the forecast to the saved WeatherData file.
        Assert.Contains("\"name\":\"London\"", File.ReadAllText(SavedFile("WeatherData")));

        // A Thai system language with its own data folder still gets an English card title
        // starting with "Today".
        Env("LANG", "th_TH.UTF-8");
        Env("UNITY_DATA_PATH", Path.Combine(Data, "th"));
        Start();
        screen = Run("type Search_Input Lon", "submit Search_Input", "click City_Button(Clone)", "show");
        Assert.Matches("^Today ", Text(screen, "CardTitle_Text"));
    }

    [Fact]
    public void Job04_LocateMe_ShowsForecastForDevicePosition_OrSaysWhyNot()
    {
        // With DEVICE_LOCATION unset the location service counts as off. "failed" and "no-fix"
        // drive the other two errors, and "no-fix" needs "wait 20" to reach its timeout.
        // Coordinates give a place whose forecast replaces the search screen.
        Start();
        Assert.Equal("The location service is off. Turn it on in the device settings", Text(Run("click Locate_Button", "show"), "Result_Text"));
        Env("DEVICE_LOCATION", "failed");
        Assert.Equal("Your location was not found", Text(Run("click Locate_Button", "show"), "Result_Text"));
        Env("DEVICE_LOCATION", "no-fix");
        Assert.Equal("The location service did not answer in time", Text(Run("click Locate_Button", "wait 20", "show"), "Result_Text"));
        Env("DEVICE_LOCATION", "37.77,-122.42");
        var screen = Run("click Locate_Button", "show");
        Assert.Equal("San Francisco", Text(screen, "LocationName_Text"));
        Assert.Null(Line(screen, "Search_Input"));

        Env("LANG", "ru_RU.UTF-8");
        Env("UNITY_DATA_PATH", Path.Combine(Data, "ru"));
        Start();
        Assert.Equal("San Francisco", Text(Run("click Locate_Button", "show"), "LocationName_Text"));
    }

    [Fact]
    public void Job05_Refresh_ReloadsSavedPlace_IconStartsAndStops_EvenWhenServerFails()
    {
        // The saved forecast is current, so starting shows Testville without a refresh replacing
        // it.
        Save(Forecast(DateTime.Now));
        Assert.Equal("Testville", Text(Start(), "LocationName_Text"));
        string screen = null;
        Serve(null, () =>
        {
            // Engine.Click is called directly rather than through Run, so no frame passes before
            // Show. The refresh icon's "Start" trigger can therefore be seen before the failing
            // request ends.
            Engine.Click(Scene.Find("Refresh_Button"));
            Assert.Equal("trigger Start", Line(Program.Show(), "Refresh_Button"));
            screen = Run("wait 1", "show");
        });
        // After the failure the icon must be stopped, the ticker must say so, and the old place
        // must stay on screen.
        Assert.Equal("trigger Stop", Line(screen, "Refresh_Button"));
        Assert.Equal("Server not responding", Text(screen, "Ticker_Text"));
        Assert.Equal("Testville", Text(screen, "LocationName_Text"));

        // Serve restarts the forecast service on the same port in its finally block, so this
        // second refresh succeeds and replaces Testville with London on screen and on disk.
        Engine.Click(Scene.Find("Refresh_Button"));
        Assert.Equal("trigger Start", Line(Program.Show(), "Refresh_Button"));
        screen = Run("wait 1", "show");
        Assert.Equal("trigger Stop", Line(screen, "Refresh_Button"));
        Assert.Equal("London", Text(screen, "LocationName_Text"));
        Assert.Contains("\"name\":\"London\"", File.ReadAllText(SavedFile("WeatherData")));
    }

    [Fact]
    public void Job06_ChooseDay_FourthLockedOnFreeOpensBuyPro_OpenOnPro()
    {
        // The Forecast helper gives day d the temperature 10 + d, so Day2 shows +11. Day4 would
        // show +13, but only once it is unlocked.
        Save(Forecast(DateTime.Now));
        Start();
        var screen = Run("click Day2_Button", "show");
        Assert.Equal("Tomorrow " + DateTime.Today.AddDays(1).ToString("dd MMMM", CultureInfo.InvariantCulture) + ", morning", Text(screen, "CardTitle_Text"));
        Assert.Equal("+11°C", Text(screen, "Temperature_Text"));
        // Marker x is -135 for Day2 and 405 for Day4, so the steps are 270 apart ((405 - -135) /
        // 2).
        AssertAt(screen, "DayMarker", -135, 0);

        // On the free licence Day4 is labelled "Buy" and leaves the shown day unchanged at +11. It
        // opens the BuyPro popup instead, which closes once its button has opened the store URL.
        screen = Run("click Day4_Button", "show");
        Assert.Equal("Buy", Text(screen, "Day4_Name"));
        Assert.Equal("+11°C", Text(screen, "Temperature_Text"));
        Assert.NotNull(Line(screen, "BuyPro_Button"));
        Assert.Contains("open URL: market://details?id=YOUR_PRO_VERSION_PACKAGE", Run("click BuyPro_Button"));
        Assert.Null(Line(Program.Show(), "BuyPro_Button"));

        // The singleton's private _licenseType field is set to Pro by reflection, with no purchase
        // flow.
        typeof(LicenseManager).GetField("_licenseType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LicenseManager.Instance, LicenseType.Pro);
        screen = Run("click Day4_Button", "show");
        Assert.Equal("+13°C", Text(screen, "Temperature_Text"));
        // The expected day name is the first three letters of the English DayOfWeek name three
        // days on.
        Assert.Equal(DateTime.Today.AddDays(3).DayOfWeek.ToString().Substring(0, 3), Text(screen, "Day4_Name"));
        AssertAt(screen, "DayMarker", 405, 0);
        Assert.Null(Line(screen, "BuyPro_Button"));
    }

    [Fact]
    public void Job07_ChooseDayPart_ByButtonOrSwipe_SkySunAndMoonFollow()
    {
        Save(Forecast(DateTime.Now));
        Start();
        // Evening puts the sun at x 600 and the moon opposite at x -600.
        var evening = Run("click Evening_Button", "show");
        Assert.EndsWith(", evening", Text(evening, "CardTitle_Text"));
        AssertAt(evening, "DayPartMarker", 405, 0);
        AssertAt(evening, "Sun", 600, 0);
        AssertAt(evening, "Moon", -600, 0);

        // Dragging the gesture area 300 units right from evening must move back one part to day.
        // The sun then goes to y 700 and the moon to y -700, the sky, filter and tree layers
        // change, and the stars are hidden.
        var day = Run("drag ScreenGesture 300 0", "show");
        Assert.EndsWith(", day", Text(day, "CardTitle_Text"));
        AssertAt(day, "DayPartMarker", 135, 0);
        AssertAt(day, "Sun", 0, 700);
        AssertAt(day, "Moon", 0, -700);
        foreach (var layer in new[] { "DaySky", "Filter", "Trees" })
            Assert.NotEqual(Line(evening, layer), Line(day, layer));
        Assert.Null(Line(day, "Stars"));

        var night = Run("click Night_Button", "show");
        Assert.EndsWith(", night", Text(night, "CardTitle_Text"));
        Assert.NotNull(Line(night, "Stars"));

        // The Forecast helper's cards are at 0, 6, 12 and 18 h, so RemoveAt(3) drops day 4's 18 h
        // card. Choosing Evening there must not throw and must leave the morning card shown.
        var forecast = Forecast(DateTime.Now);
        forecast.WeatherDaysList[3].WeatherCardsList.RemoveAt(3);
        Save(forecast);
        Start();
        typeof(LicenseManager).GetField("_licenseType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LicenseManager.Instance, LicenseType.Pro);
        var output = Run("click Day4_Button", "click Evening_Button", "show");
        Assert.DoesNotContain("Exception", output);
        Assert.EndsWith(", morning", Text(output, "CardTitle_Text"));
    }

    [Fact]
    public void Job08_TapScreen_HidesAndBringsBackPanels_TopPanelDrags()
    {
        Save(Forecast(DateTime.Now));
        // Panel rest positions are top y -100 and bottom y 0. A tap on the gesture area moves them
        // out to 700 and -800, and a second tap brings them back.
        var screen = Start();
        AssertAt(screen, "TopPanel", 0, -100);
        AssertAt(screen, "BottomPanel", 0, 0);
        screen = Run("tap ScreenGesture", "show");
        AssertAt(screen, "TopPanel", 0, 700);
        AssertAt(screen, "BottomPanel", 0, -800);
        screen = Run("tap ScreenGesture", "show");
        AssertAt(screen, "TopPanel", 0, -100);
        AssertAt(screen, "BottomPanel", 0, 0);

        // A direct drag with no frames in between must move the top panel with the pointer, so it
        // ends up between -300 and -200. One second of frames must let it spring back to -100.
        Engine.Drag(Scene.Find("TopPanel"), 0, -200);
        Assert.InRange(At(Program.Show(), "TopPanel")[1], -300, -200);
        AssertAt(Run("wait 1", "show"), "TopPanel", 0, -100);
    }

    [Fact]
    public void Job09_Units_TemperatureTapAndSettings_ReformatEveryValue_AndAreKept()
    {
        // The forecast wind of 36 km/h shows as 10 m/s under the default MeterS.
        Save(Forecast(DateTime.Now));
        var screen = Start();
        Assert.Equal("+10°C", Text(screen, "Temperature_Text"));
        Assert.Equal("N | 10 m/s", Text(screen, "Wind_Text"));
        Assert.Equal("1000 | hPa", Text(screen, "Pressure_Text"));

        // Tapping the temperature switches to Fahrenheit, and each settings button advances its
        // unit once. Check then expects the converted values.
        Check(Run("tap Temperature_Text", "click Menu_Button", "click Settings_Button", "click SpeedUnit_Button", "click PressureUnit_Button", "show"));
        // Quitting and starting again must keep the chosen units.
        Run("quit");
        Start();
        screen = Run("click Menu_Button", "click Settings_Button", "show");
        Check(screen);
        Assert.Equal("°F", Text(screen, "TemperatureUnit_Text"));

        // One more click on the temperature unit button returns to Celsius.
        screen = Run("click TemperatureUnit_Button", "show");
        Assert.Equal("+10°C", Text(screen, "Temperature_Text"));
        Assert.Equal("°C", Text(screen, "TemperatureUnit_Text"));
    }

    /// <summary>
    /// The expected values follow from the forecast values. 10 °C gives 50 °F. 36 km/h is about
    /// 22.37 mph, shown to one decimal as 22.4. 1000 hPa is about 750.06 mmHg. Day1's minimum and
    /// maximum are equal because all of its cards share one temperature.
    /// </summary>
    private static void Check(string screen)
    {
        Assert.Equal("+50°F", Text(screen, "Temperature_Text"));
        Assert.Equal("+50° / +50°", Text(screen, "Day1_Temperature"));
        Assert.Equal("+50°", Text(screen, "Night_Temperature"));
        Assert.Equal("N | 22.4 mph", Text(screen, "Wind_Text"));
        Assert.Equal("750.06 | mmHg", Text(screen, "Pressure_Text"));
        Assert.Equal("mph", Text(screen, "SpeedUnit_Text"));
        Assert.Equal("mmHg", Text(screen, "PressureUnit_Text"));
    }

    [Fact]
    public void Job10_Menus_OpenTheirPopups_BackCloses_QuitNoStays_QuitYesSavesAndExits()
    {
        Save(Forecast(DateTime.Now));
        Start();
        // An open popup shows as the "trigger Show" line of its animator.
        var screen = Run("click Menu_Button", "click Settings_Button", "show");
        Assert.Equal("trigger Show", Line(screen, "Settings_PopUp"));
        screen = Run("click Settings_Back_Button", "click EditLocation_Button", "show");
        Assert.NotEqual("trigger Show", Line(screen, "Settings_PopUp"));
        Assert.NotNull(Line(screen, "Search_Input"));
        screen = Run("click FindLocation_Back_Button", "click Feedback_Button", "show");
        Assert.Null(Line(screen, "Search_Input"));
        Assert.NotNull(Line(screen, "Message_Input"));
        screen = Run("click Feedback_Back_Button", "click Quit_Button", "show");
        Assert.Null(Line(screen, "Message_Input"));
        Assert.Equal("trigger Show", Line(screen, "Quit_PopUp"));
        // Quit No closes only the quit popup and leaves the main menu open. The app must not have
        // asked to quit yet.
        screen = Run("click Quit_No_Button", "show");
        Assert.NotEqual("trigger Show", Line(screen, "Quit_PopUp"));
        Assert.Equal("trigger Show", Line(screen, "MainMenu_PopUp"));
        Assert.NotEqual("trigger Show", Line(Run("click MainMenu_Back_Button", "show"), "MainMenu_PopUp"));
        Assert.False(Engine.QuitRequested);

        // Quit Yes must print the quit notice and set Engine.QuitRequested. The prefs file must
        // then hold the speed unit entry, which shows the prefs were saved on the way out.
        Assert.Contains("application quit", Run("click Menu_Button", "click Quit_Button", "click Quit_Yes_Button"));
        Assert.True(Engine.QuitRequested);
        Assert.Contains("\"SpeedUnit\":\"2\"", File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json")));
    }

    [Fact]
    public void Job11_Reset_RemovesSavedDataAndPrefs()
    {
        Save(Forecast(DateTime.Now));
        Start();
        // Confirming the reset closes its popup and leaves the settings popup open.
        var screen = Run("click Menu_Button", "click Settings_Button", "click Reset_Button", "show");
        Assert.Equal("trigger Show", Line(screen, "Reset_PopUp"));
        screen = Run("click Reset_Yes_Button", "show", "quit");
        Assert.NotEqual("trigger Show", Line(screen, "Reset_PopUp"));
        Assert.Equal("trigger Show", Line(screen, "Settings_PopUp"));
        // The reset must delete all three saved files and empty the prefs. The next start must
        // then open the search screen again, as on a first run.
        foreach (var file in new[] { "WeatherData", "LocationData", "SettingsData" })
            Assert.False(File.Exists(SavedFile(file)), file);
        Assert.Equal("{}", File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json")));
        Assert.NotNull(Line(Start(), "Search_Input"));
    }

    [Fact]
    public void Job12_Feedback_StarsAndMessage_SendOpensMailWithRatingMessageAndLog()
    {
        Save(Forecast(DateTime.Now));
        Start();
        // After choosing four stars, star 4 is lit and star 5 is not. Send stays disabled without
        // a message, and clicking it while disabled must open nothing. A one-letter message is not
        // enough to enable it.
        var screen = Run("click Menu_Button", "click Feedback_Button", "click Star4_Button", "show");
        Assert.Equal("sprite star_enabled", Line(screen, "Star4_Button"));
        Assert.Equal("sprite star_disabled", Line(screen, "Star5_Button"));
        Assert.Equal("(disabled)", Line(screen, "Send_Button"));
        Assert.DoesNotContain("open URL", Run("click Send_Button"));
        Assert.Equal("(disabled)", Line(Run("type Message_Input a", "show"), "Send_Button"));

        // An empty Line result means nothing follows "Send_Button:", so the button is enabled.
        Assert.Equal(string.Empty, Line(Run("type Message_Input Great app", "show"), "Send_Button"));
        var output = Run("click Send_Button");
        // The mail body is percent-encoded. It holds the rating line, a blank line and the
        // message, and then the log, which must include the popup activation entry.
        Assert.Contains("open URL: mailto:YOUR_FEEDBACK_EMAIL?subject=User%20Feedback&body=", output);
        Assert.Contains("Rating%3A%204%0A%0AGreat%20app%0A", output);
        Assert.Contains("Activate%20PopUpFeedback_UIPopUp", output);
    }

    [Fact]
    public void Job13_FreeLicence_RequestsBanner_ShiftsPanels_ShowsFreeTexts()
    {
        Save(Forecast(DateTime.Now));
        string screen = null;
        // Start runs inside Capture so that the banner request printed during the frames can be
        // checked.
        Assert.Contains("Banner ad requested", Capture(() => screen = Start()));
        // On the free licence the banner background sits at y -50. The popups container is moved
        // down to y -100, within one unit.
        AssertAt(screen, "Banner_Background", 0, -50);
        AssertAt(screen, "TopPanel", 0, -100);
        Assert.Equal(-100, ((RectTransform)Scene.Find("PopUps").transform).anchoredPosition.y, 1);
        // Clicking the locked Day4 shows the free licence text and image.
        screen = Run("click Day4_Button", "show");
        Assert.Equal("Free version: 3-day forecast with ads", Text(screen, "License_Text"));
        Assert.Equal("sprite licence_free", Line(screen, "License_Image"));
    }

    [Fact]
    public void Job14_Language_RussianForRussianSystem_EnglishOtherwise_VersionLabel()
    {
        // LANG is cleared in the constructor, so the interface is in English. A two-letter search
        // is rejected with the minimum-length hint.
        Assert.Equal("Select location", Text(Start(), "LocationName_Text"));
        Assert.Equal("Type at least 3 letters of the city name", Text(Run("type Search_Input Lo", "submit Search_Input", "show"), "Result_Text"));
        Assert.Equal("Version 1.0", Text(Run("click Menu_Button", "click Settings_Button", "show"), "Version_Text"));

        // A Russian system language switches every text, including the month name in the card
        // title.
        Env("LANG", "ru_RU.UTF-8");
        var screen = Start();
        Assert.Equal("Выберите место", Text(screen, "LocationName_Text"));
        Assert.Matches("^Сегодня \\d\\d [а-я]+$", Text(screen, "CardTitle_Text"));
        Assert.Equal("Введите не менее 3 букв названия города", Text(Run("type Search_Input Lo", "submit Search_Input", "show"), "Result_Text"));
        Assert.Equal("Версия 1.0", Text(Run("click Menu_Button", "click Settings_Button", "show"), "Version_Text"));
    }

    [Fact]
    public void Job15_TestForecast_GoesThroughTheLiveDataHandler()
    {
        Save(Forecast(DateTime.Now));
        // The saved clear_sky description shows as "Clear sky" before the test forecast runs.
        Assert.Equal("Clear sky", Text(Start(), "Ticker_Text"));
        var screen = Run("click TestForecast_Button", "show");
        // The expected sunrise and sunset come from the same calculator for today, joined as
        // "sunrise | sunset".
        var sun = SunsetSunriceCalculator.Calculate(DateTime.Today, 0.13f, 51.5f, 0);
        Assert.Equal(sun.sunrise + " | " + sun.sunset, Text(screen, "SunriseSunset_Text"));
        // The ticker line must be exactly an empty quoted string.
        Assert.Equal("\"\"", Line(screen, "Ticker_Text"));
        Assert.Equal("Testville", Text(screen, "LocationName_Text"));
        // The test forecast keeps the saved place and all four days, but leaves every card's
        // description empty.
        var saved = WeatherDataJSONTool.ParseJSONToWeatherData(new JSONObject(File.ReadAllText(SavedFile("WeatherData"))));
        Assert.Equal("Testville", saved.LocationData.Name);
        Assert.Equal(4, saved.WeatherDaysList.Count);
        Assert.All(saved.WeatherDaysList.SelectMany(d => d.WeatherCardsList), c => Assert.Equal(string.Empty, c.Description));
    }

    [Fact]
    public void Job16_Storage_ForecastPlaceAndSettingsAsJsonFiles_ForecastAsXml()
    {
        Start();
        // London is picked and the speed unit is advanced once, which must give MilesH. The screen
        // is captured before quitting so it can be compared after a restart.
        var screen = Run("type Search_Input Lon", "submit Search_Input", "click City_Button(Clone)", "click Menu_Button", "click Settings_Button", "click SpeedUnit_Button", "show", "quit");
        var forecast = WeatherDataJSONTool.ParseJSONToWeatherData(new JSONObject(File.ReadAllText(SavedFile("WeatherData"))));
        var place = WeatherDataJSONTool.ParseLocationInfo(new JSONObject(File.ReadAllText(SavedFile("LocationData"))));
        var settings = WeatherDataJSONTool.ParseJSONToSettingsObject(new JSONObject(File.ReadAllText(SavedFile("SettingsData"))));
        Assert.Equal("London", forecast.LocationData.Name);
        Assert.Equal(4, forecast.WeatherDaysList.Count);
        Assert.Equal("London", place.Name);
        Assert.Equal(51.5, place.Latitude, 1);
        Assert.Equal(SpeedUnit.MilesH, settings.SpeedUnit);

        // Serializing to XML and parsing back must keep every card's date and temperature in the
        // same order.
        var back = WeatherDataXMLTool.ConvertXMLInWeatherData(WeatherDataXMLTool.ConvertDataInXML(forecast));
        Assert.Equal(forecast.WeatherDaysList.SelectMany(d => d.WeatherCardsList).Select(c => c.Date + " " + c.Temperature),
            back.WeatherDaysList.SelectMany(d => d.WeatherCardsList).Select(c => c.Date + " " + c.Temperature));

        // A restart must show the same values that were on screen before quitting.
        var again = Start();
        foreach (var name in new[] { "LocationName_Text", "Temperature_Text", "Wind_Text", "Day1_Temperature", "Evening_Temperature" })
            Assert.Equal(Text(screen, name), Text(again, name));

        // Under a Finnish system language a forecast saved there must still load on a start where
        // nothing answers. The temperature sign may be "+" or the "−" minus sign.
        Env("LANG", "fi_FI.UTF-8");
        Env("UNITY_DATA_PATH", Path.Combine(Data, "fi"));
        Start();
        Run("type Search_Input Lon", "submit Search_Input", "click City_Button(Clone)", "quit");
        Serve(null, () => again = Start());
        Assert.Equal("London", Text(again, "LocationName_Text"));
        Assert.Matches(@"^[+−]?\d+°C$", Text(again, "Temperature_Text"));
    }

    [Fact]
    public void Job17_SunriseAndSunset_LondonMidsummer()
    {
        // The London midsummer times must match within 2 minutes, the tolerance of AssertMinutes.
        var sun = SunsetSunriceCalculator.Calculate(new DateTime(2024, 6, 21), 0.1257, 51.5085, 0);
        AssertMinutes("03:43", sun.sunrise);
        AssertMinutes("20:21", sun.sunset);

        // At latitude 69.65 in December both sunrise and sunset are the fixed text "always
        // invisible", each with two leading spaces.
        var polarNight = SunsetSunriceCalculator.Calculate(new DateTime(2024, 12, 21), -18.96, 69.65, 1);
        Assert.Equal("  always invisible", polarNight.sunrise);
        Assert.Equal("  always invisible", polarNight.sunset);
    }
}
