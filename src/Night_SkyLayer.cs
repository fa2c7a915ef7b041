/*
 * Night sky layer that tints its background and a stars image from DayTimeGradient by a ratio
 * clamped to 0–1. On each update it reads the cloud type of the current day's Night card. It fades
 * the stars' alpha toward 1 when that cloud type is NoCloud or Light and the current card is
 * Night, and toward 0 otherwise. It also enables the stars image and eases the ratio toward the
 * mapped target.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

    public class Night_SkyLayer : BackgroundSkyLayer
    {
        [SerializeField] protected RawImage NightStarsSprite;
        protected CloudType NightWeatherDayCloud;

        protected bool IsStarNight
        {
            get
            {
                // Cloud cover comes from the day's Night card, but the day-time condition uses the
                // current card. A Morning card therefore never shows stars, even on a clear night.
                return (NightWeatherDayCloud.Equals(CloudType.NoCloud) || NightWeatherDayCloud.Equals(CloudType.Light)) &&
                       DayTime.Equals(global::DayTime.Night);
            }
        }

        public override void UpdateBackground()
        {
            base.UpdateBackground();
            // When the day has no Night card, NightWeatherDayCloud keeps its previous value and no
            // fade starts.
            if (MonoSingleton<WeatherManager>.Instance.CurrentWeatherDay.GetWeatherCard(DayTime.Night) != null)
            {
                NightWeatherDayCloud =
                    MonoSingleton<WeatherManager>.Instance.CurrentWeatherDay.GetWeatherCard(global::DayTime.Night).
                    CloudType;

                FadeStarsBackground();
            }
            NightStarsSprite.enabled = IsStarNight;
            // base.UpdateBackground has already stopped earlier coroutines, so this one and the
            // star fade run alone.
            StartCoroutine(LerpDayTimeRatio());
        }

        public void FadeStarsBackground()
        {
            StartCoroutine(LerpStarBackground());
        }

        private IEnumerator LerpStarBackground()
        {
            var oldColorAlphaValue = NightStarsSprite.color.a;
            var newColorAlphaValue = IsStarNight ? 1 : 0;
            var t = 0f;

            do
            {
                // t grows by deltaTime alone, so the fade takes about one second, half the speed
                // of the ratio easing.
                t += Time.deltaTime;
                var color = NightStarsSprite.color;
                color.a = Mathf.Lerp(oldColorAlphaValue, newColorAlphaValue, t);
                NightStarsSprite.color = color;
                yield return new WaitForEndOfFrame();
            } while (Math.Abs(NightStarsSprite.color.a - newColorAlphaValue) > 0.01f);
        }

        private IEnumerator LerpDayTimeRatio()
        {
            DayTimeRatio = GetDayTimeRatio(DayTime);
            var oldDayTimeRatio = CurrentDayTimeRatio;
            var t = 0f;

            do
            {
                var ratioDelta = Mathf.Lerp(oldDayTimeRatio, DayTimeRatio, t) - CurrentDayTimeRatio;
                t += 2f*Time.deltaTime;
                OnDayRatioChange(ratioDelta);
                yield return new WaitForEndOfFrame();
            } while (Math.Abs(CurrentDayTimeRatio - DayTimeRatio) > 0.001f);
        }

        public override void OnDayRatioChange(float delta)
        {
            CurrentDayTimeRatio += 0.25f * delta;
            // Clamping here means a target outside 0–1 can never be reached.
            CurrentDayTimeRatio = Mathf.Clamp(CurrentDayTimeRatio, 0, 1);
            _spriteRenderer.color = DayTimeGradient.Evaluate(CurrentDayTimeRatio);
            // Assigning the whole gradient colour also replaces the stars' alpha with the
            // gradient's alpha at this ratio.
            NightStarsSprite.color = DayTimeGradient.Evaluate(CurrentDayTimeRatio);
        }
    }
