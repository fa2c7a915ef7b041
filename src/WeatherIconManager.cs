/*
 * Picks a weather sprite from the icons array, checking lightning first, then precipitation, then
 * cloud cover. Most cases choose a day or night variant from the card's IsDay flag. iconNA stands
 * in when there is no card. The array must hold at least 16 sprites in the index order GetIcon
 * uses.
 */
using UnityEngine;

public class WeatherIconManager : MonoSingleton<WeatherIconManager>
{
    public Sprite[] icons;
    public Sprite iconNA;
    public Sprite iconKey;

    public Sprite GetDayIcon(WeatherDay day)
    {
        Sprite icon = iconNA;

        // Falls back to the first non-null card when the day has no Day-time card.
        WeatherCard card = day == null ? null : day.GetWeatherCard(DayTime.Day) ?? day.GetFirstNotNullableCard();

        if (day != null && card != null)
        {
            icon = GetIcon(card);
        }

        return icon;
    }


    public Sprite GetWeatherDayTimeIcon(WeatherCard weatherCard)
    {
        return weatherCard == null ? iconNA : GetIcon(weatherCard);
    }

    public Sprite GetIcon(WeatherCard data)
    {
        if(data.IsLighting)
        {
            return data.IsDay ? icons[10] : icons[11];
        }

        // Precipitation None is not matched here and falls through to the cloud switch; RainLow
        // and RainMedium share icons 6 and 7.
        switch(data.PrecipitationType)
        {

            case PrecipitationType.RainLow:

            case PrecipitationType.RainMedium:

                return data.IsDay ? icons[6] : icons[7];
            
            case PrecipitationType.RainHigh:

                return icons[12];
            
            case PrecipitationType.SnowRain:

                return icons[14];

            case PrecipitationType.SnowLow:

                return data.IsDay ? icons[8] : icons[9];
            
            case PrecipitationType.SnowHigh:

                return icons[13];
        }

        // CloudType None and NoCloud both reach the default clear-sky icons 0 and 1.
        switch (data.CloudType)
        {
            case CloudType.Light:

                return data.IsDay ? icons[2] : icons[3];

            case CloudType.Medium:

                return data.IsDay ? icons[4] : icons[5];

            case CloudType.Storm:

                return icons[15];

            default:

                return data.IsDay ? icons[0] : icons[1];
        }
    }

    public Sprite GetEmptyIcon()
    {
        return iconNA;
    }

    public Sprite GetKeyIcon()
    {
        return iconKey;
    }
}
