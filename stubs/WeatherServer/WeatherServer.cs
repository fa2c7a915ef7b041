// Stand-in for the forecast web service that OpenWeatherMap_Provider calls, in XML mode:
// GET /data/2.5/find?q=NAME (cities of cities.csv whose name contains NAME, '_' read as a space) and
// GET /data/2.5/forecast?lat=..&lon=.. (40 three-hour slots computed from the position and the slot time).
// The app reaches it as its HTTP proxy, so absolute-form request targets are accepted as well as origin form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace WeatherServerStub
{
    /// <summary>
    /// Serves one request per connection on loopback. Serve reads the request line and skips the
    /// headers. Answer routes the request by path and checks its parameters. Find or Forecast then
    /// builds the XML from the city table, which is read once from cities.csv. Forecast names the
    /// table city nearest on the sphere and builds 40 slots, starting at the current three-hour
    /// boundary.
    /// </summary>
    public sealed class WeatherServer : IDisposable
    {
        private sealed class City { public int Id; public string Name, Country; public double Lat, Lon; }

        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly string[] CloudNames = { "clear sky", "few clouds", "scattered clouds", "broken clouds", "overcast clouds" };
        private static readonly string[] RainNames = { "light rain", "moderate rain", "heavy intensity rain" };
        private static readonly string[] SnowNames = { "light snow", "snow", "heavy snow" };
        private static readonly string[] WindCodes = { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };
        private static readonly string[] WindNames = { "North", "North-northeast", "NorthEast", "East-northeast", "East", "East-southeast", "SouthEast", "South-southeast",
            "South", "South-southwest", "Southwest", "West-southwest", "West", "West-northwest", "Northwest", "North-northwest" };

        private static readonly List<City> Cities = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "cities.csv"))
            .Skip(1).Where(line => line.Trim().Length > 0).Select(line => line.Split(','))
            .Select((f, i) => new City { Id = i + 1, Name = f[0], Country = f[1], Lat = double.Parse(f[2], Inv), Lon = double.Parse(f[3], Inv) })
            .ToList();

        private readonly TcpListener _listener;

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        private WeatherServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
        }

        /// <summary>Starts listening on 127.0.0.1; port 0 picks a free port.</summary>
        public static WeatherServer Start(int port = 0)
        {
            WeatherServer server = new WeatherServer(port);
            Task.Run(server.AcceptLoop);
            return server;
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        public static void Main(string[] args)
        {
            using (WeatherServer server = Start(args.Length > 0 ? int.Parse(args[0], Inv) : 8080))
            {
                Console.WriteLine("listening on http://127.0.0.1:" + server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; } // listener stopped
                _ = Task.Run(() => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine();
                while (!string.IsNullOrEmpty(reader.ReadLine())) { } // headers are not needed
                if (requestLine == null)
                    return;

                (int status, string body) = Answer(requestLine, DateTime.UtcNow);
                byte[] content = Encoding.UTF8.GetBytes(body);
                string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Bad Request")
                    + "\r\nContent-Type: " + (status == 200 ? "text/xml" : "text/plain") + "; charset=utf-8"
                    + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(content, 0, content.Length);
            }
        }

        private static (int, string) Answer(string requestLine, DateTime now)
        {
            string[] parts = requestLine.Split(' ');
            Uri uri;
            if (parts.Length < 2 || !Uri.TryCreate(parts[1].StartsWith("/") ? "http://localhost" + parts[1] : parts[1], UriKind.Absolute, out uri))
                return (400, "bad request line");

            // Parameters other than q, lat and lon, such as the key, units and mode, are ignored.
            // The real service refuses a request without a valid key and switches units and format
            // on request; here every answer is XML in Celsius.
            Dictionary<string, string> query = new Dictionary<string, string>();
            foreach (string pair in uri.Query.TrimStart('?').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }

            string q, s;
            if (uri.AbsolutePath == "/data/2.5/find")
                return query.TryGetValue("q", out q) && q.Length > 0 ? (200, Find(q)) : (400, "missing parameter q");

            if (uri.AbsolutePath != "/data/2.5/forecast")
                return (404, "unknown path " + uri.AbsolutePath);

            double lat, lon;
            // A forecast query needs lat and lon, or it gets 400; the real endpoint also accepts a
            // city name or id.
            if (!(query.TryGetValue("lat", out s) && double.TryParse(s, NumberStyles.Float, Inv, out lat) && Math.Abs(lat) <= 90
                && query.TryGetValue("lon", out s) && double.TryParse(s, NumberStyles.Float, Inv, out lon) && Math.Abs(lon) <= 180))
                return (400, "missing or bad parameter lat or lon");

            DateTime start = new DateTime(now.Year, now.Month, now.Day, now.Hour / 3 * 3, 0, 0, DateTimeKind.Utc);
            return (200, Forecast(lat, lon, start));
        }

        private static string Find(string q)
        {
            string needle = q.Replace('_', ' ');
            List<City> found = Cities.Where(c => c.Name.IndexOf(needle, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            XElement cities = new XElement("cities", new XElement("count", found.Count), new XElement("list",
                found.Select(c => new XElement("item", new XElement("city", new XAttribute("id", c.Id), new XAttribute("name", c.Name),
                    new XElement("coord", new XAttribute("lon", F(c.Lon, "0.####")), new XAttribute("lat", F(c.Lat, "0.####"))),
                    new XElement("country", c.Country))))));
            return cities.ToString(SaveOptions.DisableFormatting);
        }

        private static string Forecast(double lat, double lon, DateTime start)
        {
            // This takes the city with the largest cosine of the central angle, which is the
            // nearest on the sphere. The name in the answer is therefore always a cities.csv
            // entry, however far away it lies.
            City near = Cities.OrderByDescending(c => Math.Sin(Rad(c.Lat)) * Math.Sin(Rad(lat))
                + Math.Cos(Rad(c.Lat)) * Math.Cos(Rad(lat)) * Math.Cos(Rad(c.Lon - lon))).First();
            XElement location = new XElement("location", new XElement("name", near.Name), new XElement("type"),
                new XElement("country", near.Country), new XElement("timezone"),
                new XElement("location", new XAttribute("altitude", 0), new XAttribute("latitude", F(lat, "0.####")),
                    new XAttribute("longitude", F(lon, "0.####")), new XAttribute("geobase", "geonames"), new XAttribute("geobaseid", 0)));
            XElement forecast = new XElement("forecast", Enumerable.Range(0, 40).Select(i => Slot(lat, lon, start.AddHours(3 * i))));
            return new XElement("weatherdata", location, new XElement("meta"), new XElement("sun"), forecast).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Every value is computed from sine waves of time and position rather than forecast, so a
        /// given place and slot always give the same weather. Rain, snow, thunderstorm and fog
        /// follow only from fixed thresholds on temperature, humidity and clouds.
        /// </summary>
        private static XElement Slot(double lat, double lon, DateTime from)
        {
            double hours = from.Ticks / (double)TimeSpan.TicksPerHour;
            double a = 2 * Math.PI * hours / 67 + 0.07 * lon + 0.05 * lat; // passing weather systems
            double b = 2 * Math.PI * hours / 29 + 0.13 * lon - 0.11 * lat;
            double solarHour = ((from.Hour + lon / 15) % 24 + 24) % 24;
            double tropics = Math.Max(0, 1 - Math.Abs(lat) / 25);
            double temp = Temperature(lat, lon, from, a), temp2 = Temperature(lat, lon, from.AddHours(3), a + 2 * Math.PI * 3 / 67);
            int humidity = (int)Math.Round(Math.Clamp(62 + 18 * Math.Sin(a) + 10 * Math.Sin(b) - 12 * Daily(solarHour) + 12 * tropics, 10, 100));
            int clouds = (int)Math.Round(Math.Clamp(50 + 50 * Math.Sin(a + 0.5) + 25 * Math.Sin(1.7 * b), 0, 100));
            double wind = Math.Max(0.2, 4 + 3 * Math.Sin(b + 1) + 1.5 * Math.Cos(a));
            int pressure = (int)Math.Round(1013 - 12 * Math.Sin(a + 0.5) + 4 * Math.Sin(b));
            int windDeg = (int)Math.Round(180 + 179 * Math.Sin(0.5 * a + b)), windSector = (int)Math.Round(windDeg / 22.5) % 16;
            int cloudIndex = clouds <= 10 ? 0 : clouds <= 25 ? 1 : clouds <= 50 ? 2 : clouds <= 84 ? 3 : 4;
            double amount = Math.Round(0.5 * (humidity - 70) + 0.5 * (clouds - 70), 1);
            int band = amount <= 10 ? 0 : amount <= 20 ? 1 : 2;

            int number = 800 + cloudIndex;
            string name = CloudNames[cloudIndex], icon = cloudIndex < 3 ? "0" + (cloudIndex + 1) : "04";
            XElement precipitation = new XElement("precipitation");
            if (temp >= 22 && humidity >= 80 && clouds >= 85)
            {
                number = 211; name = "thunderstorm"; icon = "11";
                precipitation.Add(new XAttribute("unit", "3h"), new XAttribute("value", F(amount, "0.#")), new XAttribute("type", "rain"));
            }
            else if (humidity >= 75 && clouds >= 70)
            {
                bool snow = temp < 0;
                number = (snow ? 600 : 500) + band; name = snow ? SnowNames[band] : RainNames[band]; icon = snow ? "13" : "10";
                precipitation.Add(new XAttribute("unit", "3h"), new XAttribute("value", F(amount, "0.#")), new XAttribute("type", snow ? "snow" : "rain"));
            }
            else if (humidity >= 85 && wind < 3 && temp < 15)
            {
                number = 741; name = "fog"; icon = "50";
            }

            return new XElement("time", new XAttribute("from", from.ToString("yyyy-MM-ddTHH:mm:ss", Inv)), new XAttribute("to", from.AddHours(3).ToString("yyyy-MM-ddTHH:mm:ss", Inv)),
                new XElement("symbol", new XAttribute("number", number), new XAttribute("name", name), new XAttribute("var", icon + (solarHour >= 6 && solarHour < 18 ? "d" : "n"))),
                precipitation,
                new XElement("windDirection", new XAttribute("deg", windDeg), new XAttribute("code", WindCodes[windSector]), new XAttribute("name", WindNames[windSector])),
                new XElement("windSpeed", new XAttribute("mps", F(wind, "0.#")), new XAttribute("name", wind < 0.5 ? "Calm" : wind < 3.4 ? "Light breeze" : wind < 5.5 ? "Gentle Breeze" : wind < 8 ? "Moderate breeze" : "Fresh Breeze")),
                new XElement("temperature", new XAttribute("unit", "celsius"), new XAttribute("value", F(temp, "0.##")),
                    new XAttribute("min", F(Math.Min(temp, temp2), "0.##")), new XAttribute("max", F(Math.Max(temp, temp2), "0.##"))),
                new XElement("pressure", new XAttribute("unit", "hPa"), new XAttribute("value", pressure)),
                new XElement("humidity", new XAttribute("value", humidity), new XAttribute("unit", "%")),
                new XElement("clouds", new XAttribute("value", CloudNames[cloudIndex]), new XAttribute("all", clouds), new XAttribute("unit", "%")));
        }

        // Warmer near the equator, seasonal swing growing with latitude, warmest at 15h solar time, plus passing weather.
        private static double Temperature(double lat, double lon, DateTime t, double a)
        {
            double season = Math.Cos(2 * Math.PI * (t.DayOfYear - 200) / 365.25) * Math.Sign(lat);
            double solarHour = t.Hour + lon / 15;
            return 27 - 0.0068 * lat * lat + 0.2 * Math.Abs(lat) * season + 4 * Daily(solarHour) + 3 * Math.Sin(a - 1);
        }

        // 1 at 15h solar time, -1 at 3h.
        private static double Daily(double solarHour)
        {
            return Math.Cos(2 * Math.PI * (solarHour - 15) / 24);
        }

        private static double Rad(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        private static string F(double value, string format)
        {
            return value.ToString(format, Inv);
        }
    }
}
