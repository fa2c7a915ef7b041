/*
 * Deletes every PlayerPrefs key and value when RemovePrefs is called.
 */
using UnityEngine;

public class RemovePlayerPrefs : MonoBehaviour
{
    public void RemovePrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
