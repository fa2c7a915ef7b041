/*
 * On start, restores saved weather first and then hides the preloader screen.
 */
using UnityEngine;

public class Preloader : MonoBehaviour {
    void Start()
    {
        MonoSingleton<WeatherManager>.Instance.LoadSavedWeatherData();
        MonoSingleton<UIManager>.Instance.HidePreloader();
    }
}
