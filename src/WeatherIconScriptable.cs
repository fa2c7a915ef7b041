/*
 * Asset pairing an icon sprite with the day times, lightning flag, precipitation type and cloud
 * types it covers.
 */
using UnityEngine;

public class WeatherIcon : ScriptableObject
{
    public WeatherIconData Data;
    public Sprite IconSprite;
}

[System.Serializable]
public class WeatherIconData
{
    public DayTime[] DayTime;
    public bool IsLighting;
    public PrecipitationType PrecipitationType;
    public CloudType[] CloudType;
}
