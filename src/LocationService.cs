/*
 * Asks the device's location service for a position and answers the callback with LOCATION_FOUND,
 * LOCATION_NOTFOUND, SERVICE_TIMEOUT or SERVICE_DISABLED. The position itself is then read from
 * Input.location.lastData.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class LocationService : MonoSingleton<LocationService>
{
    public int MaxWaitSeconds = 20;

    public void TryUpdateLocation(UnityAction<string> callback)
    {
        StartCoroutine(UpdateLocation(callback));
    }

    private IEnumerator UpdateLocation(UnityAction<string> callback)
    {
        if (!Input.location.isEnabledByUser)
        {
            callback("SERVICE_DISABLED");
            yield break;
        }

        Input.location.Start();
        int wait = MaxWaitSeconds;
        while (Input.location.status == LocationServiceStatus.Initializing && wait > 0)
        {
            yield return new WaitForSeconds(1);
            wait--;
        }

        if (Input.location.status == LocationServiceStatus.Initializing)
            callback("SERVICE_TIMEOUT");
        else if (Input.location.status == LocationServiceStatus.Failed)
            callback("LOCATION_NOTFOUND");
        else
            callback("LOCATION_FOUND");
    }
}
