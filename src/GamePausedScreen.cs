/*
 * Runs the pause popup shown over gameplay. On start it caches the game and tile managers and four
 * labels, then fills them once with the level, best score, level score and target score.
 * Selections are routed by object name to home, resume or retry handlers, and the back key also
 * resumes. Each handler plays the click sound when sound is on, sets mbIsButtonClicked, and hands
 * control back through the game manager and _screenManager.
 */
using UnityEngine;

public class GamePausedScreen : GUIItemsManager
{
    #region Private Variables
    private GameManager mGameManager;
    private TileManager mTileManger;
    private GUIText mgtLevelNumber;
    private GUIText mgtBestScore;
    private GUIText mgtScore;
    private GUIText mgtTargetScore;
  
    /// <summary>
    /// Set by every button handler; only the back-key path reads it, so another back press after a
    /// choice does nothing.
    /// </summary>
    private bool mbIsButtonClicked;
    #endregion

    void Start()  
    {
        // Base setup runs before the lookups below. The objects and children are found by name, so
        // renaming them in the scene breaks these lines.
        Init();
        
        mGameManager    = GameObject.Find("GameManager").GetComponent<GameManager>();
        mTileManger     = GameObject.Find("TileManager").GetComponent<TileManager>();
        mgtLevelNumber  = transform.Find("LevelText").GetComponent<GUIText>();
        mgtBestScore    = transform.Find("BestText").GetComponent<GUIText>();
        mgtScore        = transform.Find("ScoreText").GetComponent<GUIText>();
        mgtTargetScore  = transform.Find("TargetText").GetComponent<GUIText>();
        UpdateText();
    }

    void Update () 
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("GamePause Back Button");
            if(!mbIsButtonClicked)
            {                
                OnPlayButtonClicked();
            }
        }
    }
    
    public override void OnEntryAnimationCompleted()
    {
        // A full-screen ad is requested each time the popup finishes its entry animation.
        mGameManager.ShowFullScreenAds();
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        if(item.name == "HomeButton")
        {
            Debug.Log("Home button pressed");
            OnHomeButtonClikcked();
        }
        else if(item.name == "PlayButton")
        {
            OnPlayButtonClicked();
        }
        else if(item.name == "RetryButton")
        {
            OnRetryButtonClicked();
        }
    }

    private void OnHomeButtonClikcked()
    {
        if (DataHandler.GetSoundStatus())
            mGameManager.PlayClickSound();

        // The level is saved before its objects are destroyed, so the saved state still holds
        // them; the main menu is loaded last.
        mGameManager.SaveCurrentLevelState();
        mGameManager.DestroyAllLevelObjects();
        mTileManger.DisableTiles();
        mbIsButtonClicked = true;
        mGameManager.CloseGamePlayScreenManager();
        _screenManager.LoadScreen("MainMenuScreen");
    }

    private void OnPlayButtonClicked ()
    {
        if (DataHandler.GetSoundStatus())
            mGameManager.PlayClickSound();

        // Gameplay input is turned back on before this popup closes itself.
        mGameManager.EnableGamePlayScreenInput();
        mbIsButtonClicked =true;
        _screenManager.closeScreenManager();
    }

    private void OnRetryButtonClicked() 
    {
        if (DataHandler.GetSoundStatus())
            mGameManager.PlayClickSound();
        // Retry restarts from level 1, not from the current level, and then refreshes the score
        // display.
        mGameManager.LoadLevel(1);
        mGameManager.UpdateScore();
        mGameManager.EnableGamePlayScreenInput();
        mbIsButtonClicked =true;
        _screenManager.closeScreenManager();
    }

    //This is called after the external system check is complete
    private void Receiver(eEXTERNAL_REQ_TYPE reqType,string requestedId,string receivedStatus)
    {
        // The status arrives as text; values other than "true" and "false" fall through, and
        // neither branch changes anything here yet.
        if(receivedStatus == "false")//Check to see whether it has succeed
        {
        }
        else if(receivedStatus == "true")//Check to see whether it has succeed
        {
            switch(reqType)
            {
             //Switch according to the type of request sent
                case eEXTERNAL_REQ_TYPE.InAppConsumable://When something is bought on InAppConsumable
                switch(requestedId)
                {
                //Switch according to the unique ID of the event (ID is settled in when in app data is passed)
                    default:
                    break;
                }
                break;
                case eEXTERNAL_REQ_TYPE.InAppNonConsumable://When something is bought on InAppNonConsumable
                switch(requestedId)
                {
                    case "1"://Case 1 : remove ads
                    break;
                }
                break;
            }


        }

    }

    private void UpdateText ()
    {
        // Values are read once, e.g. level 3 shows "3", so the labels stay the same while the
        // popup is open.
        mgtLevelNumber.text =  string.Empty + mGameManager.CurrentLevel;

        mgtBestScore.text = string.Empty + DataHandler.GetLevelBestScore();
        mgtScore.text = string.Empty + mGameManager.LevelScore;
        mgtTargetScore.text = string.Empty + mGameManager.TargetScore;
    }
}
