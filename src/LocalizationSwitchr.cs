/*
 * Holds a language name and adds a SwitchLanguage entry to the component's inspector context menu.
 */
using UnityEngine;

public class LocalizationSwitchr : MonoBehaviour
{
    public string LangName;

    [ContextMenu("SwitchLanguage")]
    public void SwitchLanguage()
    {
    }
}
