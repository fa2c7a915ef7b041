/*
 * Shows the current weather card's description in a ticker text, translated through
 * LocalizationWeather, and plays its "Show" animation whenever the global weather-card or UI
 * update events fire.
 */
using UnityEngine;
using UnityEngine.UI;

public class InformationTicker : MonoBehaviour, IUIUpdatable
{
    public Animator TextAnimator;
    public Text DescriptionText;

	public void Awake () 
    {
        DescriptionText.text = string.Empty;
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateWeatherCard += UpdateUI;
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
	}

    #region IUIUpdatable Implementation

    public void UpdateUI()
    {
        // Any exception while fetching or translating, such as a missing current card, shows the
        // localized "server_not_responding" text instead, still plays the animation, and logs the
        // exception.
        try
        {
            string description = MonoSingleton<LocalizationWeather>.Instance
                .GetTextByString(MonoSingleton<WeatherManager>.Instance.CurrentWeatherCard.Description);
            DescriptionText.text = description;
            StartAnimation();
        }
        catch (System.Exception e)
        {
            DescriptionText.text = MonoSingleton<LocalizationWeather>.Instance
                .GetTextByString("server_not_responding");
            StartAnimation();
            LogCollector.LogException(e);
        }
    }

    #endregion

    /// <summary>
    /// Shows the given string as it is, with no translation.
    /// </summary>
    public void PlayString(string info)
    {
        DescriptionText.text = info;
        StartAnimation();
    }

    public void StartAnimation()
    {
        TextAnimator.SetTrigger("Show");
    }
}
