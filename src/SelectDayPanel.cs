/*
 * A row of day buttons filled from the current forecast each time GlobalEventSystem raises
 * OnUpdateUI. Without a Pro license the fourth button is locked instead of filled. The highlight
 * image then moves under the selected day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectDayPanel : MonoBehaviour, IUIUpdatable
{
    public List<SelectDay_Button> selectDayButtonList;

    public MovingImage_Image SelectDayTime_Image;

    protected void Awake()
    {
        GlobalEventSystem.Instance.OnUpdateUI += UpdateUI;
    }

    public void UpdateUI()
    {
        // The method does nothing until forecast data exists.
        if (WeatherManager.Instance.CurrentWeatherData == null) return;
        List<WeatherDay> lst = WeatherManager.Instance.CurrentWeatherData.WeatherDaysList;
        // Each button reads the day at its own index, so the list needs at least as many days as
        // there are buttons, apart from the locked slot.
        for (int i = 0; i < selectDayButtonList.Count; i++)
        {
            if (!LicenseManager.Instance.IsPro && i == 3)
            {
                selectDayButtonList[i].LockButton();
            }
            else
            {
                selectDayButtonList[i].UpdateButton(lst[i]);
            }
        }

        
        int dayIndex = 1;
        // Maps day indices 0 to 3 to the 1-based highlight slots 1 to 4. Any other index, such as
        // -1 when the day is not in the list, keeps slot 1.
        switch (WeatherManager.Instance.CurrentWeatherData.WeatherDaysList.IndexOf(WeatherManager.Instance.CurrentWeatherDay))
        {
            case 0:
                dayIndex = 1;
                break;
            case 1:
                dayIndex = 2;
                break;
            case 2:
                dayIndex = 3;
                break;
            case 3:
                dayIndex = 4;
                break;
        }
        SelectDayTime_Image.UpdatePosition(dayIndex);
    }
}
