/*
 * Base class for sky layers that tint a RawImage by a day-time ratio. It keeps a fixed map from
 * each DayTime to a target ratio (Night 0, Morning 0.25, Day 0.5, Evening 0.75) and caches the
 * current card's day time and cloud type. Subclasses supply OnDayRatioChange and usually restart
 * an easing coroutine after UpdateBackground.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public abstract class BackgroundSkyLayer : MonoBehaviour
    {
        public Gradient DayTimeGradient;
        public Gradient RainDayTimeGradient;
        public float CurrentDayTimeRatio;

        [SerializeField]
        protected RawImage _spriteRenderer;

        protected DayTime DayTime;
        protected CloudType CloudType;
        protected float DayTimeRatio;
        protected Dictionary<DayTime, float> DayTimeRatioValues;

        protected BackgroundSkyLayer()
        {
            var list = new Dictionary<DayTime, float>();
            list.Add(DayTime.Night, 0f);
            list.Add(DayTime.Morning, 0.25f);
            list.Add(DayTime.Day, 0.5f);
            list.Add(DayTime.Evening, 0.75f);
            DayTimeRatioValues = list;
        }

        protected float GetDayTimeRatio(DayTime dayTime)
        {
            float ratio;
            // For a day time missing from the dictionary, TryGetValue leaves ratio at 0, so that
            // day time gets the same target as Night.
            DayTimeRatioValues.TryGetValue(dayTime, out ratio);
            return ratio;
        }

        public abstract void OnDayRatioChange(float delta);

        public void OnStartDrag()
        {
            StopAllCoroutines();
        }

        public virtual void UpdateBackground()
        {
            DayTime = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard.DayTime;
            CloudType = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard.CloudType;
            // Stops earlier coroutines first, so a subclass that starts a new one afterwards does
            // not leave the old one running.
            StopAllCoroutines();
        }
    }
