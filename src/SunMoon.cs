/*
 * Places the sun and moon on their curves for the current card's time of day, using ratio entries
 * from ApplicationSettings. Global drag events move both bodies by the drag offset, and the start
 * of a drag stops any running position change. Card and UI updates snap both bodies back to the
 * configured ratios.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SunMoon : MonoBehaviour,IUIUpdatable
{
    public HeaventlyBodiesMover SunCurveMover;
    public HeaventlyBodiesMover MoonCurveMover;

    protected void Awake()
    {
        MonoSingleton<GlobalEventSystem>.Instance.OnDrag += SunCurveMover.MovePositionByOffset;
        MonoSingleton<GlobalEventSystem>.Instance.OnDrag += MoonCurveMover.MovePositionByOffset;
        MonoSingleton<GlobalEventSystem>.Instance.OnStartDrag += SunCurveMover.StopPlayChangePosition;
        MonoSingleton<GlobalEventSystem>.Instance.OnStartDrag += MoonCurveMover.StopPlayChangePosition;
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateWeatherCard += UpdateUI;
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
    }

    public void UpdateUI()
    {
        var currentCard = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard;

        if(currentCard == null)
        {
            return;
        }

        // First throws unless both the SunRatio and MoonRatio lists have an entry for the card's
        // DayTime.
        var sun = ApplicationSettings.Settings.SunRatio.First(c => c.DayTime.Equals(currentCard.DayTime));
        var moon = ApplicationSettings.Settings.MoonRatio.First(c => c.DayTime.Equals(currentCard.DayTime));

        SunCurveMover.SetObjectPosition(sun.RatioValue, sun.DayTime);
        MoonCurveMover.SetObjectPosition(moon.RatioValue, moon.DayTime);
    }
}
