/*
 * A refresh button that spins until the next weather-load event arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefreshWeatherButton : LoadingIcon_Animate
{
	public void OnRefreshButtonPress()
	{
		StartAnimation();
		// The handler is subscribed before the request, so a load event raised during the call is
		// still caught.
		WeatherManager.Instance.OnWeatherDataLoadAction += StopPlayCallback;
		WeatherManager.Instance.RefreshCurrentWeatherForecast();
	}

	public void StopPlayCallback(bool result, WeatherData data)
	{
		// The handler unsubscribes itself, so each press stops on exactly one load event.
		WeatherManager.Instance.OnWeatherDataLoadAction -= StopPlayCallback;
		StopAnimation();
	}
}
