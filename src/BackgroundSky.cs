/*
 * Forwards drag and drag-start events to the day and night sky layers and refreshes both layers
 * when the weather card or UI is updated.
 */
using UnityEngine;

    public class BackgroundSky : MonoBehaviour, IUIUpdatable
    {
        public BackgroundSkyLayer DayBackground;
        public BackgroundSkyLayer NightBackground;

        public void Awake()
        {
            // Both layers subscribe to the same drag event, so they advance together by the same
            // delta.
            MonoSingleton<GlobalEventSystem>.Instance.OnDrag += DayBackground.OnDayRatioChange;
            MonoSingleton<GlobalEventSystem>.Instance.OnDrag += NightBackground.OnDayRatioChange;
            MonoSingleton<GlobalEventSystem>.Instance.OnStartDrag += NightBackground.OnStartDrag;
            MonoSingleton<GlobalEventSystem>.Instance.OnStartDrag += DayBackground.OnStartDrag;
            MonoSingleton<GlobalEventSystem>.Instance.OnUpdateWeatherCard += UpdateUI;
            MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
        }

        public void UpdateUI()
        {
            var weatherCard = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard;
            // This check guards the layers, because UpdateBackground reads DayTime and CloudType
            // from the card without checking for null.
            if (weatherCard == null)
            {
                LogCollector.LogError("Current Weather Card is null, BackgroundSky");
                return;
            }

            NightBackground.UpdateBackground();
            DayBackground.UpdateBackground();
        }
    }
