/// <summary>
/// Implemented by objects that adjust themselves for a given license type.
/// </summary>
public interface ILicenseObject
{
    void ExecuteLicense(LicenseType type);
}
