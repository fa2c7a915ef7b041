/*
 * At Start, shows the localized "version" label followed by Application.version.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionUI_Text : MonoBehaviour
{
    public Text VersionText;

    public void Start()
    {
        VersionText.text = MonoSingleton<LocalizationWeather>.Instance.GetTextByString("version") + " " + Application.version;
    }

}
