/*
 * Base class for popups: showing activates the GameObject and hiding deactivates it; most
 * subclasses override both to scale with iTween.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class BaseUIPopUp : MonoBehaviour
{
    public Button BackButton;

    public virtual void OnShowPopup()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnHidePopup()
    {
        gameObject.SetActive(false);
    }
}
