/*
 * Sets a Text to the string paired with the license type that LicenseManager announces, taken from
 * an inspector list of text/type pairs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LicenseTextContainer
{
    public string Text;
    public LicenseType Type;
}

public class LicenseText : MonoBehaviour, ILicenseObject
{
    public Text Text;
    public LicenseTextContainer[] Texts;

    protected void Awake()
    {
        MonoSingleton<LicenseManager>.Instance.UpdateLicense += ExecuteLicense;
    }

    #region ILicenseObject Implementation

    public void ExecuteLicense(LicenseType type)
    {
        // The earliest entry for the type wins; if none matches, First throws
        // InvalidOperationException and the text stays as it was.
        Text.text = Texts.First((obj) =>
        {
            return obj.Type.Equals(type);
        }).Text;
    }

    #endregion
}
