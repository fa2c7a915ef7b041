/*
 * Swaps an Image's sprite to match the license type that LicenseManager announces, picking from an
 * inspector list of sprite/type pairs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

[Serializable]
public class LicenseImageContainer
{
    public Sprite Image;
    public LicenseType Type;
}

public class LicenseImage : MonoBehaviour, ILicenseObject
{
    public Image Image;
    public LicenseImageContainer[] Sprites;

    protected void Awake()
    {
        MonoSingleton<LicenseManager>.Instance.UpdateLicense += ExecuteLicense;
    }

    #region ILicenseObject Implementation

    public void ExecuteLicense(LicenseType type)
    {
        // First returns the earliest matching entry, so later duplicates are ignored; with no
        // match it throws InvalidOperationException and the sprite stays unchanged.
        Sprite sprite = Sprites.First((obj) =>
        {
            return obj.Type.Equals(type);
        }).Image;
        Image.sprite = sprite;
    }

    #endregion
}
