/*
 * Serializable weather snapshot for one time of day. Cards are filled from parsed numeric strings,
 * by Randomize, or by Clone. The getters convert stored values to the units chosen in
 * UserSettings. The conversions show the base units: pressure in hectopascals, wind speed in km/h
 * and temperature in whole Celsius degrees.
 */
using System;
using UnityEngine;

    [Serializable]
    public class WeatherCard
    {
        [SerializeField] private string _description = string.Empty;
        [SerializeField] private DateTime _date;
        [SerializeField] private bool _isFog;
        [SerializeField] private bool _isLighting;
        [SerializeField] private CloudType _cloudType = CloudType.NoCloud;
        [SerializeField] private DayTime _dayTime;
        [SerializeField] private float _pressure;
        [SerializeField] private int _humidity;
        [SerializeField] private int _moonSpace;
        [SerializeField] private int _temperature;
        [SerializeField] private string _windDirection;
        [SerializeField] private float _windSpeed;
        [SerializeField] private float _windGusts;
        [SerializeField] private PrecipitationType _precipitationType;
        [SerializeField] private bool _isSunny;

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public bool IsFog
        {
            get { return _isFog; }
            set { _isFog = value; }
        }

        public bool IsLighting
        {
            get { return _isLighting; }
            set { _isLighting = value; }
        }

        public DayTime DayTime
        {
            get { return _dayTime; }
            set { _dayTime = value; }
        }

        public float Pressure
        {
            get { return _pressure; }
            set { _pressure = value; }
        }

        public int Humidity
        {
            get { return _humidity; }
            set { _humidity = value; }
        }

        public int MoonSpace
        {
            get { return _moonSpace; }
            set { _moonSpace = value; }
        }

        public int Temperature
        {
            get { return _temperature; }
            set { _temperature = value; }
        }

        public string WindDirection
        {
            get { return _windDirection; }
            set { _windDirection = value; }
        }

        public float WindSpeed
        {
            get { return _windSpeed; }
            set { _windSpeed = value; }
        }

        public float WindGusts
        {
            get { return _windGusts; }
            set { _windGusts = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public CloudType CloudType
        {
            get { return _cloudType; }
            set { _cloudType = value; }
        }

        public PrecipitationType PrecipitationType
        {
            get { return _precipitationType; }
            set { _precipitationType = value; }
        }

        public bool IsSunny
        {
            get { return _isSunny; }
            set { _isSunny = value; }
        }

        public bool IsDay
        {
            // Morning, Day and Evening all count as day; only Night does not.
            get { return !(DayTime == DayTime.Night); }
        }

        /// <summary>
        /// Int32.Parse throws FormatException on text that is not an integer. IsSunny is reassigned
        /// on every call, but IsLighting and IsFog are only ever set to true here. For example, a
        /// call with 211 followed by one with 800 leaves both IsSunny and IsLighting true.
        /// </summary>
        public void CalculateOpenWeatherCondition(string number)
        {
            var weatherCode = Int32.Parse(number);

            if (weatherCode == 800 || weatherCode == 801 || weatherCode == 802)
                IsSunny = true;
            else
                IsSunny = false;

            if (weatherCode >= 200 && weatherCode <= 232)
                IsLighting = true;

            if (weatherCode == 741)
                IsFog = true;
        }

        /// <summary>
        /// Buckets cover percentages: 0 or less gives NoCloud, 1–30 Light, 31–75 Medium and above
        /// 75 Storm. For example, 50 passes the first two checks but not the third, giving Medium.
        /// </summary>
        public void CalculateCloudsType(string number)
        {
            var cloudValue = Int32.Parse(number);

            var cloudsType = CloudType.NoCloud;

            if (cloudValue > 0)
            {
                cloudsType = CloudType.Light;
            }

            if (cloudValue > 30)
            {
                cloudsType = CloudType.Medium;
            }

            if (cloudValue > 75)
            {
                cloudsType = CloudType.Storm;
            }

            this.CloudType = cloudsType;
        }

        /// <summary>
        /// Only hours 0, 6, 12 and 18 are mapped. Any other hour leaves DayTime unchanged.
        /// </summary>
        public void SetCardTime(int hour)
        {
            switch (hour)
            {
                case 0:
                    DayTime = DayTime.Night;
                    break;
                case 6:
                    DayTime = DayTime.Morning;
                    break;
                case 12:
                    DayTime = DayTime.Day;
                    break;
                case 18:
                    DayTime = DayTime.Evening;
                    break;
            }
        }

        /// <summary>
        /// Copies all fifteen serialized fields. The only reference fields are strings, which are
        /// immutable, so changing the copy never affects the original.
        /// </summary>
        public WeatherCard Clone()
        {
            return new WeatherCard
            {
                _isFog = _isFog,
                _isLighting = _isLighting,
                _isSunny = _isSunny,
                _date = Date,
                _dayTime = DayTime,
                _pressure = Pressure,
                _humidity = Humidity,
                _moonSpace = MoonSpace,
                _windSpeed = WindSpeed,
                _temperature = _temperature,
                _windGusts = _windGusts,
                _description = _description,
                _windDirection = _windDirection,
                _cloudType = _cloudType,
                _precipitationType = _precipitationType
            };
        }

        /// <summary>
        /// Converts from stored hectopascals. For example, 1013 hPa gives "759.81" mmHg, and atm
        /// gives 0.99975…, which "0.###" rounds to "1". The text follows the current culture's
        /// decimal separator. A unit outside the four cases returns an empty string.
        /// </summary>
        public string GetPressure()
        {
            var unit = MonoSingleton<UserSettings>.Instance.GetPressureUnits();
            string value = string.Empty;

            switch (unit)
            {
                case PressureUnit.hPa:
                    value = _pressure.ToString("0.#");
                    break;
                case PressureUnit.mmHg:
                    value = (0.75006375541921*_pressure).ToString("0.##");
                    break;
                case PressureUnit.atm:
                    value = (0.00098692326671601*_pressure).ToString("0.###");
                    break;
                case PressureUnit.psi:
                    value = (0.014503773773022*_pressure).ToString("0.##");
                    break;
            }

            return value;
        }

        /// <summary>
        /// The Fahrenheit cast truncates toward zero. For example, 21 °C gives 69.8, which becomes
        /// 69, and −18 °C gives −0.4, which becomes 0. Kelvin adds 273, not 273.15. A unit outside
        /// the three cases returns 0.
        /// </summary>
        public int GetTemperature()
        {
            var temperatureType = MonoSingleton<UserSettings>.Instance.GetTemperatureUnits();
            int value = 0;

            switch (temperatureType)
            {
                case TemperatureUnit.Celsius:
                    value = _temperature;
                    break;
                case TemperatureUnit.Fahrenheit:
                    value = (int) ((_temperature*1.8f) + 32);
                    break;
                case TemperatureUnit.Kelvin:
                    value = (_temperature + 273);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Converts from stored km/h. For example, 36 km/h becomes "10" in m/s (factor 1/3.6) and
        /// "22.4" in miles per hour. An unmatched unit returns an empty string.
        /// </summary>
        public string GetWind()
        {
            string value = string.Empty;

            switch (MonoSingleton<UserSettings>.Instance.GetSpeedUnits())
            {
                case SpeedUnit.KmH:
                    value = _windSpeed.ToString("0.#");
                    break;
                case SpeedUnit.MeterS:
                    value = (0.27777777777778*_windSpeed).ToString("0.#");
                    break;
                case SpeedUnit.MilesH:
                    value = (0.62137119223733*_windSpeed).ToString("0.#");
                    break;
                case SpeedUnit.FootS:
                    value = (0.91134444444444*_windSpeed).ToString("0.#");
                    break;
            }

            return value;
        }

        /// <summary>
        /// The integer Range excludes its upper bound. Temperature falls in −50…49, pressure in
        /// 950…1049, humidity and MoonSpace in 0…99, and wind speed in whole values 0…29. Date,
        /// DayTime, Description, WindGusts and IsSunny are left unchanged.
        /// </summary>
        public void Randomize()
        {
            _temperature = UnityEngine.Random.Range(-50, 50);
            // Each flag is true with even odds, independently of the other.
            _isFog = UnityEngine.Random.Range(0, 2) == 0;
            _isLighting = UnityEngine.Random.Range(0, 2) == 0;
            _pressure = 950 + UnityEngine.Random.Range(0, 100);
            _humidity = UnityEngine.Random.Range(0, 100);
            _windSpeed = UnityEngine.Random.Range(0, 30);
            _moonSpace = UnityEngine.Random.Range(0, 100);
           
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    _windDirection = "N";
                    break;
                case 1:
                    _windDirection = "E";
                    break;
                case 2:
                    _windDirection = "S";
                    break;
                case 3:
                    _windDirection = "W";
                    break;
            }

            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    _cloudType = CloudType.NoCloud;
                    break;
                case 1:
                    _cloudType = CloudType.Light;
                    break;
                case 2:
                    _cloudType = CloudType.Medium;
                    break;
                case 3:
                    _cloudType = CloudType.Storm;
                    break;
            }

            // Each of the seven precipitation kinds, None included, is equally likely.
            switch (UnityEngine.Random.Range(0, 7))
            {
                case 0:
                    _precipitationType = PrecipitationType.None;
                    break;
                case 1:
                    _precipitationType = PrecipitationType.RainHigh;
                    break;
                case 2:
                    _precipitationType = PrecipitationType.RainLow;
                    break;
                case 3:
                    _precipitationType = PrecipitationType.RainMedium;
                    break;
                case 4:
                    _precipitationType = PrecipitationType.SnowRain;
                    break;
                case 5:
                    _precipitationType = PrecipitationType.SnowHigh;
                    break;
                case 6:
                    _precipitationType = PrecipitationType.SnowLow;
                    break;
            }
         
        }
    }
