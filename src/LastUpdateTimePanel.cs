/*
 * Shows how long ago the current weather data was updated: under a minute, in whole minutes or in
 * whole hours. The label refreshes 2 seconds after Awake and then every 60 seconds. It also
 * refreshes on the UI-update event and when the app is paused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class LastUpdateTimePanel : MonoBehaviour,IUIUpdatable
{
    public Text LastUpdateDate;
    public void Awake()
    {
        LastUpdateDate.text = string.Empty;
        // InvokeRepeating finds UpdateText by its string name, so renaming the method stops the
        // timer without any compile error.
        InvokeRepeating("UpdateText", 2f, 60f);

        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI += UpdateUI;
    }

    protected void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            UpdateText();
    }

    public void UpdateUI()
    {
        LastUpdateDate.text = GetLastUpdateDate();
    }

    public void UpdateText()
    {
        LastUpdateDate.text = GetLastUpdateDate();
    }
    [ContextMenu("GetLastUpdateDate")]
    public string GetLastUpdateDate()
    {
        string result = string.Empty;

        var CurrentData = MonoSingleton<WeatherManager>.Instance.CurrentWeatherData;

        if (CurrentData == null)
        {
            LogCollector.LogError("CurrentWeatherData is null, LastUpdateTime_Panel");
            return result;
        }

        var updateTime = CurrentData.UpdateTime;

        // Measured against the local DateTime.Now, so UpdateTime is compared in local clock time.
        double secondsSinceUpdate = (DateTime.Now - updateTime).TotalSeconds;

        if (secondsSinceUpdate < 60)
        {
            result = "less minute";
        }
        else
        {
            // Examples: 200 s gives "3 min", 3590 s rounds to "60 min" and 7000 s gives "2 hr".
            if (secondsSinceUpdate/60 < 60)
            {
                result = Mathf.RoundToInt((float)(secondsSinceUpdate / 60)) + " min";
            }
            else
            {
                result = Mathf.RoundToInt((float)(secondsSinceUpdate / (60 * 60))) + " hr";
            }
        }



        return result;
    }
}
