/*
 * Serializable description of a place: names, link, coordinates and UTC offset, with flags for
 * auto-located and demo entries. RedefineLocation overwrites the coordinates with the device's
 * last location reading.
 */
using UnityEngine;

[System.Serializable]
public class LocationData
{
	public string Name = string.Empty;
	public string AdvancedInfo = string.Empty;
	public string RegionName = string.Empty;
	public string Country = string.Empty;
	public string Link = string.Empty;
	public float Latitude;
	public float Longitude;
    public float UTC;

    public bool isAutolocation;
    public bool isDemo;

	public void RedefineLocation()
	{
		Latitude = Input.location.lastData.latitude;
		Longitude = Input.location.lastData.longitude;
	}
    public string getCityName()
    {
        return Name;
    }

    public string getLink()
    {
        return Link;
    }
}
