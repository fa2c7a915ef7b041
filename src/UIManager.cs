/*
 * Keeps a stack of open popups, each taken from popUpList by exact type, and controls the
 * preloader and the top and bottom draggable panels. Opening a popup hides the current one and
 * pushes the new one on top. Escape, routed through InputManager, pops the top popup and reshows
 * the one below it. With no popup open, Escape opens the quit popup.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;

public class UIManager : MonoSingleton<UIManager>
{
    public List<IUIUpdatable> updatableUIElements;
    public List<BaseUIPopUp> popUpList;
    public BaseDraggablePanel TopPanel;
    public BaseDraggablePanel DownPanel;

    #region privateFields
    private BaseUIPopUp activePopUp;
    /// <summary>
    /// Popups in the order they were opened; the last entry is the visible one.
    /// </summary>
    private List<BaseUIPopUp> _activePopUps;
    #endregion

    [SerializeField]
    private GameObject
        UI_Preloader;

    #region public Fields
    public InformationTicker InformationTicker;
    #endregion

    #region MonoBehaviour Callbacks
    public void Awake()
    {
        _activePopUps = new List<BaseUIPopUp>();
        MonoSingleton<InputManager>.Instance.AddListener(KeyCode.Escape, HideActivePopUp);
    }
    #endregion

    #region PopUp
    private void SetNewPopUp(BaseUIPopUp newPopUp)
    {
        // The previous popup is only hidden, not removed, so HideActivePopUp can reshow it later.
        if (activePopUp)
        {
            activePopUp.OnHidePopup();
        }
        activePopUp = newPopUp;
        activePopUp.OnShowPopup();
        _activePopUps.Add(activePopUp);
    }

    public void HideActivePopUp()
    {
        // With an empty stack, Escape opens Quit_UIPopUp, which is pushed like any other popup, so
        // a second Escape closes it.
        if (_activePopUps.Any())
        {
            _activePopUps.Last().OnHidePopup();
            _activePopUps.RemoveAt(_activePopUps.Count - 1);

            if (_activePopUps.Any())
            {
                activePopUp = _activePopUps.Last();
                activePopUp.OnShowPopup();
            }
            else
            {
                activePopUp = null;
            }
        }
        else
        {
            ActivatePopUp<Quit_UIPopUp>();
        }
    }

    public void ActivatePopUp<T>() where T : BaseUIPopUp
    {
        // Compares the exact runtime type, so subclasses don't match, and First throws if
        // popUpList holds none. Opening the same popup twice pushes it twice.
        BaseUIPopUp newPopUp = (from c in popUpList where c.GetType() == typeof(T) select c).First();
        LogCollector.LogMessage("Activate PopUp" + typeof(T));
        SetNewPopUp(newPopUp);
    }
    #endregion

    #region Preloader
    public void HidePreloader()
    {
        UI_Preloader.gameObject.SetActive(false);
    }
    #endregion

    public void HideUIPanels()
    {
        TopPanel.HidePanel();
        DownPanel.HidePanel();
    }
}
