/*
 * Tints a UIImageFilter's private material from FilterColorGradient according to a ratio. Drag
 * deltas move the ratio by 0.25 per unit, clamped to the range for the current day time. On
 * weather card or UI updates, UpdateUI picks the target ratio and clamp range for the card's day
 * time and starts a coroutine that eases the ratio toward that target through the same clamped
 * path.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

    public class FilterController : MonoBehaviour, IUIUpdatable
    {
        [SerializeField] private UIImageFilter _uiFilter;
        [SerializeField] private Gradient FilterColorGradient;

        /// <summary>
        /// Serializable pair filled in the inspector list, mapping one day time to the filter ratio
        /// it eases toward.
        /// </summary>
        [Serializable]
        public class DayTimeRatio
        {
            public DayTime DayTime;
            public float Ratio;
        }

        public List<DayTimeRatio> DayTimeRatioList;
        public DayTimeRatio CurrentDayTimeRatio;
        public List<DayTimeClampValue> ClampValues;
        public DayTimeClampValue CurrentClampValue;
        /// <summary>
        /// Starts at 0 and changes only through OnChangeDayTimeRatio, so it always ends up inside
        /// the current clamp range.
        /// </summary>
        private float CurrentRatio;

        protected void Awake()
        {
            MonoSingleton<GlobalEventSystem>.Instance.OnDrag += OnChangeDayTimeRatio;
            MonoSingleton<GlobalEventSystem>.Instance.OnUpdateWeatherCard += UpdateUI;
            MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
        }

        public void OnChangeDayTimeRatio(float dragDelta)
        {
            CurrentRatio += dragDelta * 0.25f;
            CurrentRatio = Mathf.Clamp(CurrentRatio, CurrentClampValue.MinValue, CurrentClampValue.MaxValue);
            ChangeFilterColor();
        }

        public IEnumerator ChangeRatioCoroutine()
        {
            var t = 0f;
            var oldRatio = CurrentRatio;
            do
            {
             // Each frame passes only the gap between the lerped position and the current ratio,
             // so the clamp in OnChangeDayTimeRatio still applies while easing.
             var ratioDelta = Mathf.Lerp(oldRatio, CurrentDayTimeRatio.Ratio, t) - CurrentRatio;
             t += 2f * Time.deltaTime;
             OnChangeDayTimeRatio(ratioDelta);
             yield return new WaitForEndOfFrame();
	        } while (Math.Abs(CurrentRatio - CurrentDayTimeRatio.Ratio) > 0.01f);
            yield return null;
        }

        public void ChangeFilterColor()
        {
            // This writes to the copy that UIImageFilter made in its Awake, so only that filter
            // image changes colour.
            _uiFilter.Material.color = FilterColorGradient.Evaluate(CurrentRatio);
        }

        public void UpdateUI()
        {
            var currentWeatherCard = MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard;
            if (currentWeatherCard == null)
            {
                LogCollector.LogError("CurrentWeatherCard is null, BackgroundParallax");
                return;
            }
            // First throws when no entry exists for the card's day time, so both lists need an
            // entry for every day time in use.
            CurrentDayTimeRatio = DayTimeRatioList.First(c => c.DayTime.Equals(currentWeatherCard.DayTime));
            CurrentClampValue = ClampValues.First(obj => obj.DayTime.Equals(currentWeatherCard.DayTime));
            StartCoroutine(ChangeRatioCoroutine());
        }
    }
