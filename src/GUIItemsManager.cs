using UnityEngine;

/// <summary>
/// Base of every screen. The ScreenManager that loaded the screen moves it through its states,
/// settles it and hands it the items that are tapped while its input is enabled.
/// </summary>
public class GUIItemsManager : MonoBehaviour
{
    //state of the screen, from entering to exit complete
    public eGUI_ITEMS_MANAGER_STATE meState;
    //the screen manager that loaded this screen, set by it before the screen starts
    public ScreenManager _screenManager;
    //true once Init has run, so the screen settles only after its own Start
    private bool mbIsInitialised;

    public bool IsInitialised
    {
        get { return mbIsInitialised; }
    }

    /// <summary>
    /// Called first in each screen's Start: the screen enters.
    /// </summary>
    public void Init()
    {
        meState = eGUI_ITEMS_MANAGER_STATE.Enter;
        mbIsInitialised = true;
    }

    /// <summary>
    /// Called when one of the screen's items is tapped while its manager's input is enabled.
    /// </summary>
    public virtual void OnSelectedEvent(GUIItem item)
    {
    }

    /// <summary>
    /// Called once, when the screen settles.
    /// </summary>
    public virtual void OnEntryAnimationCompleted()
    {
    }
}
