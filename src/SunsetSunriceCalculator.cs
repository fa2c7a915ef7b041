/*
 * Computes sunrise and sunset clock times for a date and position by sampling the sun's altitude
 * across the local day. Calculate turns the date into a Modified Julian Date and shifts it to
 * local midnight. It then walks the day in two-hour windows, where SIN_ALT combines MINI_SUN's
 * solar position with LMST's sidereal time. QUAD fits a parabola to three samples to find horizon
 * crossings, and WHM formats each crossing hour as a clock string.
 */
using UnityEngine;

/// <summary>
/// Right ascension in hours (0 to 24) and declination in degrees, as produced by MINI_SUN.
/// </summary>
public class MINI_SUN_VALUE
{
    public double RA;
    public double DEC;
}

/// <summary>
/// Parabola extremum (XE, YE), its roots, and NZ, the number of roots inside [−1, 1], as produced
/// by QUAD.
/// </summary>
class QUAD_VALUE
{
    public double XE;
    public double YE;
    public double ZERO1;
    public double ZERO2;
    public int NZ;
}

/// <summary>
/// Класс отвечает за вычесления времени восхода и захода солнца для даты и локации исходя из координат
/// </summary>
public class SunsetSunriceCalculator
{
    /// <summary>
    /// Sine of an angle in degrees; the constant is π/180.
    /// </summary>
    private static double SN(double x) { return System.Math.Sin(x * 0.0174532925199433); }
    private static double CS(double x) { return System.Math.Cos(x * 0.0174532925199433); }
    /// <summary>
    /// Truncates toward zero, so TRUNC(−1.5) is −1.
    /// </summary>
    private static double TRUNC(double x) { return (int)x; }

    /// <summary>
    /// Returns the MJD at 0h of the day, ignoring the time of day; the YYYYMMDD key selects the
    /// pre- or post-15821004 branch for B. Example: year 2000, month 1, day 1 becomes 1999 and 13,
    /// giving B = 4 − 19 + 499 = 484, then 50631 + 484 + 428 + 1 = 51544.
    /// </summary>
    private static double MJD(System.DateTime d) /* 2415020 = Astronomic Jul.Day */
    {
        double year = d.Year;
        double month = d.Month;
        double day = d.Day;

        double YY = 10000 * year + 100 * month + day;

        if (month <= 2)
        {
            month += 12;
            year -= 1;
        }
        double B;
        if (YY <= 15821004.1)
            B = -2 + TRUNC((year + 4716) / 4) - 1179;
        else
            B = TRUNC(year / 400) - TRUNC(year / 100) + TRUNC(year / 4);

        YY = 365 * year - 679004;
        return YY + B + TRUNC(30.6001 * (month + 1)) + day;
    }

    /// <summary>
    /// Maps X into [0, 1); for example, −2.3 leaves −0.3, which becomes 0.7.
    /// </summary>
    private static double FRAC(double X)
    {
        X -= TRUNC(X);
        if (X < 0) X++;
        return X;
    }

    /// <summary>
    /// T is Julian centuries from MJD 51544.5. Since atan(XS/XS2) equals asin(XS), 360/F2R turns
    /// DEC into degrees. For RA, the half-angle atan is doubled and converted to hours by the
    /// single factor 48/F2R.
    /// </summary>
    private static MINI_SUN_VALUE MINI_SUN(double T)
    {
        double M2R = 0.39778;
        double F2R = 6.283185307;
        double MES = 0.91748;
        double MMAS = F2R * FRAC(0.993133 + 99.997361 * T);
        double DM = 6893 * System.Math.Sin(MMAS) + 72 * System.Math.Sin(2 * MMAS);
        double SUM = F2R * FRAC(0.7859453 + MMAS / F2R + (6191.2 * T + DM) / 1296000);
        double SU1 = System.Math.Sin(SUM);
        double CU1 = System.Math.Cos(SUM);

        double YS = MES * SU1;
        double XS = M2R * SU1;
        double XS2 = System.Math.Pow((1 - XS * XS), 0.5);

        MINI_SUN_VALUE value = new MINI_SUN_VALUE();
        value.DEC = 360 / F2R * System.Math.Atan(XS / XS2);
        value.RA = 48 / F2R * System.Math.Atan(YS / (CU1 + XS2));
        if (value.RA < 0) value.RA = value.RA + 24;

        return value;
    }

    /// <summary>
    /// Sidereal time in hours, wrapped into 0 to 24. UT is the day's fraction in hours, and
    /// LAMBDA/15 converts degrees to hours before being subtracted.
    /// </summary>
    private static double LMST(double MJD, double LAMBDA)
    {
        double MJD0 = TRUNC(MJD);
        double UT = (MJD - MJD0) * 24;

        double T0 = (MJD0 - 51544.5) / 36525;
        double GMST = 6.697374558 + 1.0027379093 * UT + (8640184.812866 + (0.093104 - 6.2E-6 * T0) * T0) * T0 / 3600;
        return 24 * FRAC((GMST - LAMBDA / 15) / 24);
    }

    /// <summary>
    /// Sine of the sun's altitude HOUR hours after DATE. tau is the hour angle in degrees (15 per
    /// hour), used in sinφ·sinδ + cosφ·cosδ·cos τ.
    /// </summary>
    private static double SIN_ALT(double DATE, double HOUR, double LAMBDA, double CPHI, double SPHI)
    {
        double mjd = DATE + HOUR / 24;
        double t = (mjd - 51544.5) / 36525;
        MINI_SUN_VALUE minsun = MINI_SUN(t);
        double tau = 15 * (LMST(mjd, LAMBDA) - minsun.RA);

        return SPHI * SN(minsun.DEC) + CPHI * CS(minsun.DEC) * CS(tau);
    }

    /// <summary>
    /// Fits y = a·x² + b·x + c through samples at x = −1, 0 and +1. Example: 1, −1, 1 gives a = 2,
    /// b = 0, c = −1 and d = 8, so the roots are ±0.707 and NZ is 2. A ZERO1 below −1 is replaced
    /// by ZERO2, so the single in-window root is always in ZERO1.
    /// </summary>
    private static QUAD_VALUE QUAD(double Y_MINUS, double Y_0, double Y_PLUS)
    {
        double a, b, c, d, dx;
        QUAD_VALUE qv = new QUAD_VALUE();
        qv.NZ = 0;

        a = 0.5 * (Y_MINUS + Y_PLUS) - Y_0;
        b = 0.5 * (Y_PLUS - Y_MINUS);
        c = Y_0;
        qv.XE = -b / (2 * a);
        qv.YE = (a * qv.XE + b) * qv.XE + c;

        d = b * b - 4 * a * c;

        if (d >= 0)
        {
            dx = 0.5 * System.Math.Pow(d, 0.5) / System.Math.Abs(a);
            qv.ZERO1 = qv.XE - dx;
            qv.ZERO2 = qv.XE + dx;
            if (System.Math.Abs(qv.ZERO1) <= 1) qv.NZ = qv.NZ + 1;
            if (System.Math.Abs(qv.ZERO2) <= 1) qv.NZ = qv.NZ + 1;
            if (qv.ZERO1 < -1)
                qv.ZERO1 = qv.ZERO2;
        }
        return qv;
    }
    /// <summary>
    /// Formats fractional hours as HH:MM:SS, carrying seconds and minutes upward. For example, 6.5
    /// gives 06:30:00, and any hour of 24 or more wraps to 00.
    /// </summary>
    private static string WHM(double UT)
    {
        int h = (int)TRUNC(UT);
        UT -= h;
        int m = (int)TRUNC(60 * UT);
        UT -= 1.0 * m / 60;
        int s = (int)TRUNC(3600 * UT);
        if (s >= 60) { s = 0; m++; };
        if (m >= 60) { m = 0; h++; };
        if (h >= 24) { h = 0; };

        return (h > 9 ? string.Empty : "0") + h + ':' + (m > 9 ? string.Empty : "0") + m + ':' + (s > 9 ? string.Empty : "0") + s;
    }

    //-------- utc - UTC offset in hours; lam - West longitude (callers pass minus the east longitude); phi - North latitude
    public static SunsetValue Calculate(System.DateTime d, double longitude, double latitude, double UTC)
    {
        var mjd = SunsetSunriceCalculator.MJD(d);
        // A crossing is counted when the sun's altitude passes 50 arcminutes below zero.
        var sinho = SunsetSunriceCalculator.SN(-50.0 / 60.0);
        var lam = longitude;
        var phi = latitude;
        // The UTC offset in days moves the start to local midnight; for example, UTC 3 gives date
        // = mjd − 0.125.
        var utc = 1.0 * UTC  / 24;
        var date = mjd - utc;
        double sphi = SunsetSunriceCalculator.SN(phi);
        double cphi = SunsetSunriceCalculator.CS(phi);

        // jd counts hours from local midnight. Each pass samples jd−1, jd and jd+1, stepping 2
        // hours up to the window centred on hour 23, or stopping early once both events are found.
        double jd = 1;
        double y0 = SIN_ALT(date, jd - 1, lam, cphi, sphi) - sinho;
        // Altitude at midnight decides between always visible and always invisible when no
        // crossing is found.
        bool vis = y0 > 0;
        bool rises = false;
        bool sets = false;
        double rise = 0;
        double set = 0;
        do
        {
            double jd1 = jd;
            double jd2 = jd + 1;

            double y1 = SIN_ALT(date, jd1, lam, cphi, sphi) - sinho;
            double y2 = SIN_ALT(date, jd2, lam, cphi, sphi) - sinho;

            QUAD_VALUE qv = QUAD(y0, y1, y2);
            // With one crossing, a negative start means the sun is rising, otherwise setting. With
            // two, a minimum below the threshold (YE < 0) means the later root is the rise.
            switch (qv.NZ)
            {
                case 1: if (y0 < 0) { rise = jd + qv.ZERO1; rises = true; } else { set = jd + qv.ZERO1; sets = true; } break;
                case 2: if (qv.YE < 0) { rise = jd + qv.ZERO2; set = jd + qv.ZERO1; }
                    else { rise = jd + qv.ZERO1; set = jd + qv.ZERO2; };
                    rises = true; sets = true; break;
            }
            // The right sample becomes the next window's left one, so each hour is evaluated once.
            y0 = y2;
            jd += 2;
        } while (jd < 25 && (!rises || !sets));


        SunsetValue value = new SunsetValue();

        if (rises || sets)
        {
            value.sunrise = rises ? WHM(rise) : "----- ";
            value.sunset = sets ? WHM(set) : "----- ";
        }
        else
            if (vis) value.sunrise = value.sunset = "   always visible "; else value.sunrise = value.sunset = "  always invisible";

        // Removes Length − 5 characters from index 5, keeping HH:MM; the six-character "----- "
        // becomes "-----". The always visible/invisible texts are kept whole.
        if (rises || sets)
        {
            value.sunrise = value.sunrise.Remove(5, value.sunrise.Length + 1 - 6);
            value.sunset = value.sunset.Remove(5, value.sunset.Length + 1 - 6);
        }

        return value;
    }
}

/// <summary>
/// Holds sunrise and sunset as formatted strings.
/// </summary>
public class SunsetValue
{
    public string sunrise;
    public string sunset;
}
