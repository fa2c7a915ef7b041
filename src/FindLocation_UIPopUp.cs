/*
 * A popup that picks a weather location, either by a typed city search or by device geolocation. A
 * search is checked for length and character set and then sent to ProviderManager.
 * OnLocationListUpdate handles the result and builds one cloned button per location. Pressing one
 * of those buttons refreshes the forecast, saves the location and closes the popup. The
 * geolocation path goes through LocationService and OnGeolocationCallback instead. On both paths
 * the input field and GPS button stay disabled while a request runs, and a loading spinner is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class FindLocation_UIPopUp : BaseUIPopUp
{
    public Button CityListButtonTemplate;

    public FindLocation_InputField FindLocation_InputField;

    public RectTransform cityListButtonsContainer;
    public LoadingIcon_Animate LoadingIcon;
    public UIText_Animated FindLocationResultText;

    /// <summary>
    /// Holds the city buttons cloned by UpdateCityList so that ClearCityButtonsList can destroy
    /// them.
    /// </summary>
    private List<GameObject> cityButtonsList;
    
    public Button GPSButton;

    private Func<bool, List<LocationData>> OnFindLocationResultAction;

    /// <summary>
    /// Sets the popup to zero scale so that OnShowPopup can grow it, and submitting the input field
    /// runs the search.
    /// </summary>
    public void Awake()
    {
        cityButtonsList = new List<GameObject>();
        FindLocation_InputField.AddListenedOnDoneEdit(OnFindCityButtonPress);
        transform.localScale = Vector3.zero;
    }

    public void OnFindCityButtonPress()
    {
        string cityFilter = FindLocation_InputField.GetInputText();
        // Fewer than three characters shows a localized prompt and sends no request. For example,
        // "Ro" is rejected and "Rom" goes on.
        if (cityFilter.Length < 3)
        {
            string text = I2.Loc.ScriptLocalization.Get("Message/WriteSomething");
            FindLocationResultText.SetText(text);
            FindLocationResultText.StartAnimation();
            return;
        }

        //check english only text
        if (!Regex.IsMatch(cityFilter, @"^[a-zA-Z0-9 ,]*$"))
        {
            string text = I2.Loc.ScriptLocalization.Get("Message/OnlyEnglishText");
            FindLocationResultText.SetText(text);
            FindLocationResultText.StartAnimation();
            return;
        }

        // Old results are cleared before the request, so a new search never shows buttons from an
        // earlier one.
        ClearCityButtonsList();
        LogCollector.LogMessage("FindLocaiotn " + cityFilter);
        ProviderManager.Instance.GetCityList(cityFilter, OnLocationListUpdate);
        ShowLoadingSpinner();
        RotationLoadingSpinnger();
        // Input and GPS are locked until OnLocationListUpdate runs and turns them back on.
        SwitchButtons(false);
    }

    public void OnAutolocationButtonPress()
    {
        SwitchButtons(false);
        ShowLoadingSpinner();
        RotationLoadingSpinnger();
        LocationService.Instance.TryUpdateLocation(OnGeolocationCallback);
    }

    public void OnGeolocationCallback(string result)
    {
        // Controls are re-enabled before the switch, so every result string, known or not, unlocks
        // them.
        SwitchButtons(true);
        switch (result)
        {
            case "LOCATION_FOUND":
                // On success the coordinates come from Unity's last location reading, not from the
                // callback argument.
                float latitude = Input.location.lastData.latitude;
                float longitude = Input.location.lastData.longitude;
                ProviderManager.Instance.GetWeatherForecastByCoordinates(latitude, longitude, WeatherManager.Instance.CallbackToUpdateWeatherData);
                HideLoadingSpinner();
                UIManager.Instance.HideActivePopUp();
                break;
            case "LOCATION_NOTFOUND":
                FindLocationResultText.SetText(I2.Loc.ScriptLocalization.Get("Message/LocationNotFound"));
                FindLocationResultText.StartAnimation();
                HideLoadingSpinner();
                break;
            case "SERVICE_TIMEOUT":
                FindLocationResultText.SetText(I2.Loc.ScriptLocalization.Get("Message/ServiceTimeout"));
                FindLocationResultText.StartAnimation();
                HideLoadingSpinner();
                break;
            case "SERVICE_DISABLED":
                FindLocationResultText.SetText(I2.Loc.ScriptLocalization.Get("Message/ServiceDisabled"));
                FindLocationResultText.StartAnimation();
                HideLoadingSpinner();
                break;
            default: break;
        }
    }

    /// <summary>
    /// Callback for ProviderManager.GetCityList. When result is false, a server-problem message is
    /// shown and no buttons are built. When it is true, the message gives the count, and 2
    /// locations gives "Found 2 locations". An empty list gives "Location not found". In both cases
    /// the spinner hides and the controls unlock.
    /// </summary>
    public void OnLocationListUpdate(bool result, List<LocationData> resultLocationList)
    {
        LoadingIcon.StopAnimation();
        if (!result)
        {
            FindLocationResultText.SetText(LocalizationWeather.Instance.GetTextByString("server_problem_text"));
        }
        if (result)
        {
            string locationFoundText = (resultLocationList.Count > 0) ? "Found " + resultLocationList.Count+ " locations" : "Location not found";
            FindLocationResultText.SetText(locationFoundText);
            UpdateCityList(resultLocationList);
        }

        FindLocationResultText.StartAnimation();
        HideLoadingSpinner();
        SwitchButtons(true);
    }

    public void UpdateCityList(List<LocationData> list)
    {
        // An empty list only logs an error, so no buttons are created.
        if (list.Count == 0)
        {
            LogCollector.LogError("CityList count = 0");
            return;
        }
        foreach (LocationData cityInfo in list)
        {
            GameObject newButton = Instantiate(CityListButtonTemplate.gameObject);
            Button btn = newButton.GetComponent<Button>();
            // Passing false keeps the clone's local layout values when it joins the container.
            newButton.transform.SetParent(cityListButtonsContainer, false);
            FillButton(btn, cityInfo);
            // The clone is activated explicitly, so it shows even when the template object is
            // inactive.
            newButton.SetActive(true);

            // Each loop pass gets its own cityInfo variable in C# 5 and later, so each button
            // passes its own location.
            btn.onClick.AddListener(() => OnSelectCityButtonPress(cityInfo));
            cityButtonsList.Add(newButton);
        }
    }

    public void SwitchButtons(bool switchParam)
    {
        FindLocation_InputField.InputField.interactable = switchParam;
        GPSButton.interactable = switchParam;
    }

    /// <summary>
    /// The forecast refresh starts before the buttons are cleared and the popup closes. The
    /// location is saved last.
    /// </summary>
    public void OnSelectCityButtonPress(LocationData locationData)
    {
        WeatherManager.Instance.RefreshCurrentWeatherForecast(locationData);
        ClearCityButtonsList();
        UIManager.Instance.HideActivePopUp();
        UserSettings.Instance.SaveCurrentLocation(locationData);
    }

    public void ClearCityButtonsList()
    {
        foreach (GameObject go in cityButtonsList)
        {
            Destroy(go);
        }
    }

    public void FillButton(Button button, LocationData locationData)
    {
        // Text children are matched by GameObject name: "Location_Text" gets the name and
        // "Region_Text" gets the country. Texts with other names are left unchanged.
        Text[] textArray = button.GetComponentsInChildren<Text>();

        foreach (var text in textArray)
        {
            if (text.gameObject.name == "Location_Text")
            {
                text.text = locationData.Name;
            }
            if (text.gameObject.name == "Region_Text")
            {
                text.text = locationData.Country;
            }
        }
    }

    public override void OnShowPopup()
    {
        base.OnShowPopup();
        BackButton.gameObject.SetActive(true);

        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f),
            "time", 0.3f));
    }

    /// <summary>
    /// Shrinks to zero over 0.3 s without deactivating the GameObject. It also hides the back
    /// button, clears the search text and takes focus off the field.
    /// </summary>
    public override void OnHidePopup()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f),
            "time", 0.3f));        
        BackButton.gameObject.SetActive(false);
        FindLocation_InputField.ClearText();
        FindLocation_InputField.InputField.DeactivateInputField();
    }

    public void ShowLoadingSpinner()
    {
        // Grows the spinner to full size over one second.
        iTween.ScaleTo(LoadingIcon.gameObject, new Vector3(1f, 1f, 1f), 1f);
    }

    public void RotationLoadingSpinnger()
    {
        // Spins the icon -5000 degrees on the z axis over 20 s at a constant rate.
        iTween.RotateAdd(LoadingIcon.gameObject, iTween.Hash("amount",
            new Vector3(0f, 0f, -5000f), "time", 20, "easetype", iTween.EaseType.linear));
    }
    public void HideLoadingSpinner()
    {
        // Waits one second and then shrinks the spinner to zero over 0.5 s.
        iTween.ScaleTo(LoadingIcon.gameObject,
            iTween.Hash("scale", new Vector3(0f, 0f, 0f),
            "time", 0.5f, "delay", 1f));
    }
}
