/*
 * Drives the parallax background's shader values and horizontal offset from one day-time ratio.
 * The ratio moves in two ways: drag deltas, scaled by 0.25 and clamped to the current day time's
 * range, or a coroutine that eases it toward the target ratio of the current weather card's day
 * time. Both paths go through OnChangeDayTimeRatio, so the clamp always applies. Starting a drag
 * stops the easing coroutine so user input takes over. UpdateUI must run before any drag, because
 * it selects the CurrentDayTimeData and CurrentClampValue entries that both paths read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

    public class BackgroundParallax : MonoBehaviour, IUIUpdatable
    {
        public ParallaxBackground ParallaxBackground;
        public List<DayTimeData> DayTimeData;
        public DayTimeData CurrentDayTimeData;
        public float CurrentDayTimeRatio;
        public Gradient DayTimeColorGradient;
        public AnimationCurve ColorPower;
        public AnimationCurve LightPower;
        public AnimationCurve ParallaxPointPosition;
        public List<DayTimeClampValue> ClampValues;
        public DayTimeClampValue CurrentClampValue;
        public void Awake()
        {
            MonoSingleton<GlobalEventSystem>.Instance.OnDrag += OnChangeDayTimeRatio;
            MonoSingleton<GlobalEventSystem>.Instance.OnStartDrag += OnStartDrag;
            MonoSingleton<GlobalEventSystem>.Instance.OnUpdateWeatherCard += UpdateUI;
            MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
        }

        public void UpdateUI()
        {
            var currentWeatherCard = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard;
            if (currentWeatherCard == null)
            {
                LogCollector.LogError("CurrentWeatherCard is null, BackgroundParallax");
                return;
            }

            // First throws InvalidOperationException when no list entry matches the card's day
            // time, so DayTimeData and ClampValues need one entry per day time.
            CurrentDayTimeData =
                DayTimeData.First(c => c.DayTime.Equals(currentWeatherCard.DayTime));

            CurrentClampValue =
                ClampValues.First(obj => obj.DayTime.Equals(CurrentDayTimeData.DayTime));

            // Stops any running easing coroutine so that two coroutines do not push the ratio
            // toward different targets at once.
            StopAllCoroutines();
            StartCoroutine(ChangeMaterialByDayTime(currentWeatherCard.DayTime));
        }

        public void OnChangeDayTimeRatio(float delta)
        {
            // A drag delta of 1 moves the ratio by 0.25. For example, 0.4 with delta 0.2 becomes
            // 0.45 before clamping.
            CurrentDayTimeRatio += delta * 0.25f;
            CurrentDayTimeRatio = Mathf.Clamp(CurrentDayTimeRatio, CurrentClampValue.MinValue, CurrentClampValue.MaxValue);
            ChangeMaterialByDayTime();
        }
        
        public void OnStartDrag()
        {
            StopAllCoroutines();
        }

        public IEnumerator ChangeMaterialByDayTime(DayTime dayTime)
        {
            var t = 0f;
            // t is advanced once before the loop, so the first frame already moves part of the
            // way.
            t += 2f * Time.deltaTime;
            var oldDayTimeRatio = CurrentDayTimeRatio;

            do
            {
                // Computes the lerped position for this t and feeds only the difference from the
                // current ratio through OnChangeDayTimeRatio. At 60 fps, t grows by about 0.033
                // per frame and reaches 1 in about half a second.
                var ratioDelta = Mathf.Lerp(oldDayTimeRatio, CurrentDayTimeData.DayTimeRatio, t) - CurrentDayTimeRatio;
                t += 2f * Time.deltaTime;
                OnChangeDayTimeRatio(ratioDelta);
                yield return new WaitForEndOfFrame();
            } while (Math.Abs(CurrentDayTimeRatio - CurrentDayTimeData.DayTimeRatio) > 0.01f);
        }

        public void ChangeMaterialByDayTime()
        {
            // Both curves are sampled at the same ratio, and the ratio itself is passed on as each
            // layer's horizontal offset.
            var lightPower = LightPower.Evaluate(CurrentDayTimeRatio);
            var colorPower = ColorPower.Evaluate(CurrentDayTimeRatio);

            ParallaxBackground.OnChangeDayTimeRatio(CurrentDayTimeRatio,colorPower,lightPower);
        }
    }
