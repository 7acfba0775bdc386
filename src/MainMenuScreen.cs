/*
 * Runs the main menu. On start it caches the game manager, buttons and high-score label, greys out
 * Continue when nothing is saved, hides Remove Ads once ads are removed, and switches to the
 * bottom banner. Continue and New Game close the menu at once and start the level after a delay
 * taken from the background's exit animation. Leaderboard and Remove Ads go out as requests to
 * ExternalInterfaceHandler, and Receiver handles the reply. The sound button switches the stored
 * sound setting and the menu music.
 */
using UnityEngine;

public class MainMenuScreen : GUIItemsManager
{
    
    #region Private Variables
    private GameManager mGameManager;
    private GUIToggleButton mscrSoundToggleButton;

    public Texture2D _tContinueDisableButton;
    private GUIText _gtHighScore;
    
    private GameObject mObjContinueButton;
    private GameObject mObjAdsRemoveButton;
    private GameObject moSoundButton;

    /// <summary>
    /// Set by DisableContinueButton; OnSelectedEvent ignores Continue clicks while it is true.
    /// </summary>
    private bool mbIsContinueButtonDisable;
    private float mfExitTime;

    private bool mbIsButtonClicked;
    #endregion

    void Start()  
    {
        Init();

        mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        MenuItemExitAnim lscrMenuItemExit = transform.Find("BackGroundImage").gameObject.GetComponent<MenuItemExitAnim>();
        // This is the delay before the level starts: the exit animation's start delay plus its
        // duration, less 0.27 s. For example, 0.2 + 0.5 gives 0.43 s.
        mfExitTime = lscrMenuItemExit._InitialStartDelay + lscrMenuItemExit._Duration - 0.27f;

        mObjAdsRemoveButton = transform.Find("RemoveAdsButton").gameObject;
        mObjContinueButton = transform.Find("ContinueButton").gameObject;
        _gtHighScore = transform.Find("HighScoreText").guiText;
        moSoundButton = transform.Find("SoundToggleButton").gameObject;
        mscrSoundToggleButton = moSoundButton.GetComponent<GUIToggleButton>();

        UpdateHighScoreText();
        SetSoundButtonStatus();

        // Continue stays usable only when a saved level state exists.
        if (!DataHandler.GetStateSavedStatus())
            DisableContinueButton();

        if (DataHandler.GetIsAdsRemoved())
            DisableAdsButton();

        mGameManager.HideBannerAds();
        mGameManager.ShowBottomBannerAds();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // The back key asks the external interface to quit. No callback is passed, so no reply
            // is handled here.
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit,string.Empty,null);
        }
    }
    
    public override void OnEntryAnimationCompleted()
    {
        // A missing key reads as 0, so the first menu entry shows no ad. After that, an ad shows
        // only while OnLaunch is 1, and OnLaunch is cleared here, so the ad shows once each time
        // that key is set.
        if((PlayerPrefs.GetInt("FirstTimeAd") == 1) && (PlayerPrefs.GetInt("OnLaunch") == 1))
        {
            PlayerPrefs.SetInt("OnLaunch",0);
            mGameManager.ShowFullScreenAds();
        }

        PlayerPrefs.SetInt("FirstTimeAd", 1);
    }
    
    public override void OnSelectedEvent(GUIItem item)
    {
        // Clicks are ignored until the manager has settled. Routing is by object name, and
        // SoundButtonClicked gets the sound button's current name, which SetSoundButtonStatus
        // sets.
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            if(item.name == "ContinueButton")
            {
                if(!mbIsContinueButtonDisable)
                {
                    OnContinueButtonCliked();
                }
            }
            else if(item.name == "LeaderBoardButton")
            {
                OnLeaderBoardButtonClicked();
            }
            else if(item.name == "NewGameButton")
            {
                OnNewGameButtonClicked();
            }
            else if(item.name == "RemoveAdsButton")
            {
                OnRemoveAdsButtonClicked();
            }
            else if (item.name == "SoundOn")
            {
                SoundButtonClicked(item.name);
            }
            else if (item.name == "SoundOff")
            {
                SoundButtonClicked(item.name);
            }


        }
    }

    private void OnContinueButtonCliked()
    {
        // The load is scheduled by method name and runs after mfExitTime, so the menu closes
        // first. Renaming OnContinueButton breaks this without a compile error.
        Invoke("OnContinueButton", mfExitTime);

        if (DataHandler.GetSoundStatus())
            mGameManager.PlayClickSound();

        _screenManager.closeScreenManager();
    }

    private void OnContinueButton()
    {
        // Saved state is loaded before the gameplay screen is created, whereas OnNewGameButton
        // creates the screen first and then loads level 1.
        mGameManager.LoadSavedLevelState();
        mGameManager.InstantiateGamePlayScreenManager();
    }

    private void OnLeaderBoardButtonClicked()
    {
        if (DataHandler.GetSoundStatus())
            mGameManager.PlayClickSound();

        // The reply goes to Receiver, which has no Show_Score branch, so the reply changes
        // nothing.
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Score,string.Empty,new  ExternalInterfaceHandler.ReceivedCallBack(Receiver));
        Debug.Log("LeaderBoardButtonClicked");
    }

    private void OnNewGameButtonClicked() 
    {
        if (DataHandler.GetSoundStatus())
            mGameManager.PlayClickSound();

        Invoke("OnNewGameButton", mfExitTime);
        _screenManager.closeScreenManager();
    }

    private void OnNewGameButton()
    {
        mGameManager.InstantiateGamePlayScreenManager();
        mGameManager.LoadLevel(1);
    }

    private void OnRemoveAdsButtonClicked()
    {
        if (DataHandler.GetSoundStatus())
            mGameManager.PlayClickSound();

        // ID "1" matches the remove-ads case in Receiver, which stores the flag and hides this
        // button on a "true" reply.
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable,"1",new  ExternalInterfaceHandler.ReceivedCallBack(Receiver));
        Debug.Log("RemoveAdsButtonClicked");

    }

    private void SoundButtonClicked(string pstrName)
    {
        Debug.Log("Sound button clicked : " + pstrName);
        // The click sound follows the setting as it was before the change.
        if (DataHandler.GetSoundStatus())
            mGameManager.PlayClickSound();

        // Any name other than "SoundOn" turns sound off.
        if (pstrName == "SoundOn")
        {
            DataHandler.SetSoundStatus(true);
            mGameManager.ResumeMenuSound();
        }
        else
        {
            DataHandler.SetSoundStatus(false);
            mGameManager.PauseMenuSound();
        }
    }

    //This is called after the external system check is complete
    private void Receiver(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        if (receivedStatus == "false")//Check to see whether it has succeed
        {
        }
        else if (receivedStatus == "true")//Check to see whether it has succeed
        {
            switch (reqType)
            {//Switch according to the type of request sent

                case eEXTERNAL_REQ_TYPE.InAppConsumable://When something is bought on InAppConsumable
                    switch (requestedId)
                    {//Switch according to the unique ID of the event (ID is settled in when in app data is passed)
                        default:
                            break;
                    }

                    break;
                case eEXTERNAL_REQ_TYPE.InAppNonConsumable://When something is bought on InAppNonConsumable
                    switch (requestedId)
                    {
                        case "1"://Case 1 : remove ads
                            // The flag is stored through DataHandler, so Start hides the button on
                            // later visits too.
                            DataHandler.SetIsAdsRemoved(true);
                            DisableAdsButton();
                            break;
                    }
                    break;
            }
        }

    }
    
    private void DisableContinueButton ()
    {
        mbIsContinueButtonDisable = true;
        // All four state textures get the disabled image, so the button looks the same in every
        // state.
        mObjContinueButton.guiTexture.texture = _tContinueDisableButton;
        mObjContinueButton.GetComponent<GUIItemButton>()._texDisabledState = _tContinueDisableButton;
        mObjContinueButton.GetComponent<GUIItemButton>()._texHoverState = _tContinueDisableButton;
        mObjContinueButton.GetComponent<GUIItemButton>()._texNormalState = _tContinueDisableButton;
        mObjContinueButton.GetComponent<GUIItemButton>()._texSelectedState = _tContinueDisableButton;
    }

    private void DisableAdsButton()
    {
        mGameManager.AdjustCameraSizeAndPosition ();
        mObjAdsRemoveButton.SetActive(false);

    }
    private void UpdateHighScoreText()
    {
        _gtHighScore.text = string.Empty + DataHandler.GetLevelBestScore();
    }

    private void SetSoundButtonStatus()
    {
        if (DataHandler.GetSoundStatus())
        {
            // Texture 0 means sound on and 1 means off. The object is renamed to match, and
            // OnSelectedEvent routes clicks by that name.
            moSoundButton.GetComponent<GUITexture>().texture = mscrSoundToggleButton._TextureForState[0];
            moSoundButton.name = "SoundOn";
        }
        else
        {
            moSoundButton.GetComponent<GUITexture>().texture = mscrSoundToggleButton._TextureForState[1];
            moSoundButton.name = "SoundOff";
        }
    }
}
