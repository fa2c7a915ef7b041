/*
 * Holds the build's licence type, set in the inspector (Free here), and tells ILicenseObject listeners at
 * Start. ProVersionURL is the store address of the pro version.
 */
using UnityEngine;
using UnityEngine.Events;

public class LicenseManager : MonoSingleton<LicenseManager>
{
    public string ProVersionURL = "market://details?id=YOUR_PRO_VERSION_PACKAGE";

    [SerializeField]
    private LicenseType _licenseType = LicenseType.Free;

    public UnityAction<LicenseType> UpdateLicense;

    public LicenseType LicenseType
    {
        get { return _licenseType; }
    }

    public bool IsPro
    {
        get { return _licenseType == LicenseType.Pro; }
    }

    protected void Start()
    {
        if (UpdateLicense != null) UpdateLicense(_licenseType);
    }
}
