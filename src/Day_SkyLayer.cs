/*
 * Day sky layer that tints its image from DayTimeGradient, or from RainDayTimeGradient when the
 * current card has precipitation. UpdateBackground restarts a coroutine that eases
 * CurrentDayTimeRatio toward the mapped ratio of the card's day time.
 */
using System;
using System.Collections;
using UnityEngine;

    public class Day_SkyLayer : BackgroundSkyLayer
    {
        public override void UpdateBackground()
        {
            base.UpdateBackground();
            StopAllCoroutines();
            StartCoroutine(ChangeBackgroundCoroutine());
        }

        public override void OnDayRatioChange(float delta)
        {
            // Unlike the night layer, this layer does not clamp the ratio after a drag.
            CurrentDayTimeRatio += 0.25f * delta;

            // Any precipitation value ordered above None, rain or snow, selects the rain gradient.
            var weather = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard.PrecipitationType > PrecipitationType.None;

            var gradient = weather ? RainDayTimeGradient : DayTimeGradient;

            _spriteRenderer.color = gradient.Evaluate(CurrentDayTimeRatio);
        }

        private IEnumerator ChangeBackgroundCoroutine()
        {
            DayTimeRatio = GetDayTimeRatio(DayTime);
            var oldDayTimeRatio = CurrentDayTimeRatio;
            var t = 0f;

            do
            {
                // The same difference-feeding scheme as the night layer. The loop ends once the
                // ratio is within 0.001 of the target.
                var ratioDelta = Mathf.Lerp(oldDayTimeRatio, DayTimeRatio, t) - CurrentDayTimeRatio;
                t += 2f*Time.deltaTime;
                OnDayRatioChange(ratioDelta);
                yield return new WaitForEndOfFrame();
            } while (Math.Abs(CurrentDayTimeRatio - DayTimeRatio) > 0.001f);
        }
    }
