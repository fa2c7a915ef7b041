// Shared by the tests: a fresh data folder and settings per test, the scene from the example, the commands
// a person types, and the forecast service stand-in in-process as the HTTP proxy (one port for the run).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using WeatherServerStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class AppTest : IDisposable
{
    private static WeatherServer server = WeatherServer.Start();
    private static readonly int port = server.Port;
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "weather-tests", Guid.NewGuid().ToString("N"));

    static AppTest()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    protected AppTest()
    {
        Env("UNITY_DATA_PATH", Data);
        Env("LANG", null);
        Env("DEVICE_LOCATION", null);
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    public void Dispose()
    {
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }

    protected static void Env(string name, string value) { Environment.SetEnvironmentVariable(name, value); }

    /// <summary>Starts the app as a new process and runs 2 s of frames; returns the screen.</summary>
    protected static string Start()
    {
        Scene.Load();
        Engine.Run(2);
        return Program.Show();
    }

    /// <summary>The commands of the example, each followed by 2 s of frames; returns what they printed.</summary>
    protected static string Run(params string[] commands)
    {
        return Capture(() => { foreach (var c in commands) Program.Run(c); });
    }

    protected static string Capture(Action action)
    {
        var output = new StringWriter();
        var (oldOut, oldError) = (Console.Out, Console.Error);
        Console.SetOut(output);
        Console.SetError(output);
        try { action(); }
        finally { Console.SetOut(oldOut); Console.SetError(oldError); }
        return output.ToString();
    }

    /// <summary>What follows "NAME:" on the screen line of the object named NAME, or null when not shown.</summary>
    protected static string Line(string screen, string name)
    {
        var m = Regex.Match(screen, "^(?:.*/)?" + Regex.Escape(name) + ": ?(.*)$", RegexOptions.Multiline);
        return m.Success ? m.Groups[1].Value : null;
    }

    protected static string Text(string screen, string name)
    {
        return Regex.Match(Line(screen, name) ?? string.Empty, "^\"(.*)\"").Groups[1].Value;
    }

    protected static float[] At(string screen, string name)
    {
        var m = Regex.Match(Line(screen, name) ?? string.Empty, @"at \((\S+), (\S+),");
        return new[] { 1, 2 }.Select(i => m.Success ? float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture) : 0).ToArray();
    }

    protected static void AssertAt(string screen, string name, float x, float y)
    {
        var at = At(screen, name);
        Assert.InRange(at[0], x - 5, x + 5);
        Assert.InRange(at[1], y - 5, y + 5);
    }

    protected static void AssertMinutes(string expected, string actual)
    {
        Assert.InRange(TimeSpan.Parse(actual).TotalMinutes - TimeSpan.Parse(expected).TotalMinutes, -2, 2);
    }

    protected string SavedFile(string name) { return Path.Combine(Data, "Resources", "WeatherData", name); }

    /// <summary>A forecast for Testville (at London's place): today and 3 days on, cards at 0, 6, 12 and 18 h,
    /// 10 + day index degrees, wind 36 km/h N, 1000 hPa, clear.</summary>
    protected static WeatherData Forecast(DateTime updated)
    {
        var data = new WeatherData(new LocationData { Name = "Testville", Country = "GB", Latitude = 51.5f, Longitude = -0.13f });
        data.UpdateTime = updated;
        for (int d = 0; d < 4; d++)
        {
            var day = new WeatherDay { DayDate = DateTime.Today.AddDays(d), SunriseTime = "08:0" + d, SunsetTime = "16:0" + d };
            for (int h = 0; h < 24; h += 6)
            {
                var card = new WeatherCard { Date = day.DayDate.AddHours(h), Temperature = 10 + d, WindSpeed = 36, WindDirection = "N", Pressure = 1000, Humidity = 50, Description = "clear_sky" };
                card.SetCardTime(h);
                day.AddCard(card);
            }
            data.AddDayToList(day);
        }
        return data;
    }

    /// <summary>Leaves the data folder as the app does once a place is chosen: forecast, place, HasPlayed.</summary>
    protected static void Save(WeatherData data)
    {
        Engine.Reset();
        PlayerPrefs.SetInt("HasPlayed", 1);
        PlayerPrefs.Save();
        PersistentDataTool.SaveJSONWeatherData(WeatherDataJSONTool.WeatherDataToJSON(data));
        PersistentDataTool.SaveJSONLocationData(WeatherDataJSONTool.LocationDataToJSON(data.LocationData));
    }

    /// <summary>Runs the action while the forecast service answers every request with body (null: nothing
    /// listens); returns the number of requests it got.</summary>
    protected static int Serve(string body, Action action)
    {
        server.Dispose();
        var listener = new TcpListener(IPAddress.Loopback, port);
        int requests = 0;
        if (body != null)
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    using (client)
                    using (var stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream);
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        requests++;
                        var bytes = Encoding.UTF8.GetBytes(body);
                        var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head.Concat(bytes).ToArray());
                    }
                }
            });
        }
        try { action(); }
        finally
        {
            listener.Stop();
            server = WeatherServer.Start(port);
        }
        return requests;
    }
}
