/*
 * Cycles one unit setting (speed, temperature or pressure) through an inspector-supplied list of
 * enum member names each time the attached Button is clicked. Start reads the current value from
 * UserSettings into _currentText and shows its localized label. OnPressButton takes the next name
 * from GetNextElement, parses it into the enum named by EnumName and stores it in UserSettings. It
 * then refreshes the label and raises the global UI-update event so other panels reformat their
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingsButton : MonoBehaviour
{
    /// <summary>
    /// Ordered enum member names, spelled exactly as the enum's ToString output; the last entry
    /// wraps to the first. If the stored unit is missing here, GetNextElement returns null.
    /// </summary>
    public List<string> SettingsParam;
    public Text Text;
    public string EnumName;

    /// <summary>
    /// Name of the unit currently shown, used as the lookup key for the next step in SettingsParam.
    /// </summary>
    private string _currentText;
    private Button button;

    public void Start()
    {
        // An EnumName other than these three leaves _currentText null and the label empty.
        switch (EnumName)
        {
            case "SpeedUnit":
                _currentText = MonoSingleton<UserSettings>.Instance.GetSpeedUnits().ToString();
                break;
            case "TemperatureUnit":
                _currentText = MonoSingleton<UserSettings>.Instance.GetTemperatureUnits().ToString();
                break;
            case "PressureUnit":
                _currentText = MonoSingleton<UserSettings>.Instance.GetPressureUnits().ToString();
                break;
        }

        var textValue = string.Empty;

        switch (EnumName)
        {
            case "SpeedUnit":
                textValue = MonoSingleton<LocalizationWeather>.Instance.GetSpeedUnits(MonoSingleton<UserSettings>.Instance.GetSpeedUnits());
                break;
            case "TemperatureUnit":
                textValue = MonoSingleton<LocalizationWeather>.Instance.GetTempteratureUnit(MonoSingleton<UserSettings>.Instance.GetTemperatureUnits());
                break;
            case "PressureUnit":
                textValue = MonoSingleton<LocalizationWeather>.Instance.GetPressureUnits(MonoSingleton<UserSettings>.Instance.GetPressureUnits());
                break;
        }

        Text.text = textValue;

        button = GetComponent<Button>();
        button.onClick.AddListener(() => OnPressButton());
    }

    public void OnPressButton()
    {
        // Advances before parsing: with {KmH, MeterS, MilesH} and MilesH current, the new value is
        // KmH.
        var newValue = GetNextElement(_currentText);
        _currentText = newValue;
        // Type.GetType is given the bare type name, which matches because the unit enums are
        // declared outside any namespace.
        var enumType = System.Type.GetType(EnumName);
        var textValue = string.Empty;

        switch (EnumName)
        {
            case "SpeedUnit":
                MonoSingleton<UserSettings>.Instance.SetSpeedUnits((SpeedUnit)System.Enum.Parse(enumType,newValue));
                textValue = MonoSingleton<LocalizationWeather>.Instance.GetSpeedUnits(MonoSingleton<UserSettings>.Instance.GetSpeedUnits());
                break;
            case "TemperatureUnit":
                 MonoSingleton<UserSettings>.Instance.SetTemperatureUnits((TemperatureUnit)System.Enum.Parse(enumType, newValue));
                textValue = MonoSingleton<LocalizationWeather>.Instance.GetTempteratureUnit(MonoSingleton<UserSettings>.Instance.GetTemperatureUnits());
                break;
            case "PressureUnit":
                MonoSingleton<UserSettings>.Instance.SetPreassureUnits((PressureUnit)System.Enum.Parse(enumType, newValue));
                textValue = MonoSingleton<LocalizationWeather>.Instance.GetPressureUnits(MonoSingleton<UserSettings>.Instance.GetPressureUnits());
                break;
        }

        Text.text = textValue;

        // Raised after saving so every panel that formats values in these units redraws with the
        // new one.
        MonoSingleton<GlobalEventSystem>.Instance.OnUpdateUI_Call();
    }

    /// <summary>
    /// Returns the entry after str, wrapping from last to first, or logs and returns null when str
    /// is absent; with duplicate entries IndexOf uses the first occurrence.
    /// </summary>
    public string GetNextElement(string str)
    {
        string newElement = string.Empty;
        if (SettingsParam.Contains(str) == false)
        {
            LogCollector.LogError("SettingsList not contains string" + str);
            return null;
        }

        var index = SettingsParam.IndexOf(str);

        // Wrap example: with three entries, index 2 matches Last() and maps to element 0, so index
        // + 1 never goes past the end.
        newElement = str == SettingsParam.Last() ? SettingsParam.First() : SettingsParam[index + 1];
        return newElement;
    }
}
