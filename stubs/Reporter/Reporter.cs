/*
 * Stand-in for the in-game log viewer (Reporter). It only draws its window, and there is nothing to
 * draw where there is no renderer; the app's log is still kept by LogCollector.
 */
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
