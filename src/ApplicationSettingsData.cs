/*
 * Application settings asset (Resources/Settings/ApplicationSettings): the sun's and the moon's place on
 * their curves for each time of day.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplicationSettingsData : ScriptableObject
{
    public List<DayTimeRatio> SunRatio;
    public List<DayTimeRatio> MoonRatio;
}
