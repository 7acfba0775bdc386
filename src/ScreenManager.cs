using UnityEngine;

/// <summary>
/// Loads one screen at a time from the screen prefabs it is given, as a child named as the screen.
/// A screen that is replaced or closed exits first: its exit animations run, then it is gone.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    //screen loaded at Start
    public string defaultScreen;
    //screen prefabs this manager can load, found by name
    public GameObject[] _Screens;

    private GUIItemsManager mCurrentScreen;
    private string mstrNextScreen;
    private bool mbIsClosing;
    private bool mbIsInputEnabled = true;
    private float mfExitEndTime;

    void Start()
    {
        LoadScreen(defaultScreen);
    }

    /// <summary>
    /// The current screen exits, then the named screen comes up.
    /// </summary>
    public void LoadScreen(string pstrScreen)
    {
        mstrNextScreen = pstrScreen;
        if (mCurrentScreen)
            ExitCurrentScreen();
        else
            ShowNextScreen();
    }

    /// <summary>
    /// The current screen exits, then the manager and its screen are gone.
    /// </summary>
    public void closeScreenManager()
    {
        mbIsClosing = true;
        if (mCurrentScreen)
            ExitCurrentScreen();
        else
            Destroy(gameObject);
    }

    public void EnableInput()
    {
        mbIsInputEnabled = true;
    }

    public void DisableInput()
    {
        mbIsInputEnabled = false;
    }

    void Update()
    {
        if (!mCurrentScreen)
            return;

        if (mCurrentScreen.meState == eGUI_ITEMS_MANAGER_STATE.Exiting)
        {
            if (Time.time >= mfExitEndTime)
            {
                mCurrentScreen.meState = eGUI_ITEMS_MANAGER_STATE.ExitComplete;
                Destroy(mCurrentScreen.gameObject);
                mCurrentScreen = null;
                if (mbIsClosing)
                    Destroy(gameObject);
                else
                    ShowNextScreen();
            }
            return;
        }

        if (mCurrentScreen.meState == eGUI_ITEMS_MANAGER_STATE.Enter && mCurrentScreen.IsInitialised)
        {
            mCurrentScreen.meState = eGUI_ITEMS_MANAGER_STATE.Settled;
            mCurrentScreen.OnEntryAnimationCompleted();
        }

        if (!mbIsInputEnabled)
            return;
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase != TouchPhase.Began)
                continue;
            foreach (GUIItem item in mCurrentScreen.gameObject.GetComponentsInChildren<GUIItem>())
            {
                if (item.guiTexture.HitTest(touch.position))
                {
                    item.OnTapped();
                    mCurrentScreen.OnSelectedEvent(item);
                    break;
                }
            }
        }
    }

    private void ExitCurrentScreen()
    {
        mCurrentScreen.meState = eGUI_ITEMS_MANAGER_STATE.Exiting;
        mfExitEndTime = Time.time;
        foreach (MenuItemExitAnim anim in mCurrentScreen.gameObject.GetComponentsInChildren<MenuItemExitAnim>())
        {
            anim.StartExit();
            mfExitEndTime = Mathf.Max(mfExitEndTime, Time.time + anim.ExitTime);
        }
    }

    private void ShowNextScreen()
    {
        foreach (GameObject screen in _Screens)
        {
            if (screen.name == mstrNextScreen)
            {
                GameObject obj = (GameObject)Instantiate(screen, Vector3.zero, Quaternion.identity);
                obj.name = mstrNextScreen;
                obj.transform.parent = transform;
                mCurrentScreen = obj.GetComponent<GUIItemsManager>();
                mCurrentScreen._screenManager = this;
            }
        }
    }
}
