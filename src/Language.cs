/*
 * Pairs a Unity SystemLanguage with an XML text asset, both assigned in the inspector.
 */
using UnityEngine;

public class Language : MonoBehaviour
{
    public SystemLanguage langName;

    public TextAsset xmlAsset;

}
