/*
 * Drives the gameplay HUD. It caches the game manager and labels, shows a fading hint on the first
 * gameplay screen of a run, and opens the pause popup from the pause button or the back key. The
 * game code calls its public methods to refresh the level, best, score and target text and to show
 * or hide the blocks-and-points line. Pausing sets mbIsButtonClicked and disables this manager's
 * input.
 */
using UnityEngine;
using System.Collections;

public class GamePlayScreen : GUIItemsManager
{
    #region Private Variables

    private GameManager mGameManager;
    private GameObject moBlockText;
    
    private GUIText mgtLevelNumber;
    private GUIText mgtBestScore;
    private GUIText mgtScore;
    private GUIText mgtTargetScore;
    private GUIText mgtBlockText;

    public GameObject _goHintDisplay;

    private bool mb_FadeText;
    public float mfFadeValue;

    #endregion
    /// <summary>
    /// Blocks a second pause while one is open. It is set in OnPauseButtonClicked and cleared from
    /// outside through IsButtonClicked or this public field.
    /// </summary>
    public bool mbIsButtonClicked;
    /// <summary>
    /// Set in Start, so it is null until a gameplay screen has started and then refers to the
    /// latest one.
    /// </summary>
    public static GamePlayScreen Instance;
    public bool IsButtonClicked
    {
        set { mbIsButtonClicked = value; }
    }
    
    // Use this for initialization
    void Start () 
    {
        //Initialization from GUIItemManager
        Init();
        Instance = this;
        mGameManager    = GameObject.Find("GameManager").GetComponent<GameManager>();
        moBlockText = transform.Find("BlocksText").gameObject;
        mgtLevelNumber  = transform.Find("LevelText").GetComponent<GUIText>();
        mgtBestScore    = transform.Find("BestText").GetComponent<GUIText>();
        mgtScore        = transform.Find("ScoreText").GetComponent<GUIText>();
        mgtTargetScore  = transform.Find("TargetText").GetComponent<GUIText>();
        mgtBlockText    = transform.Find("BlocksText").GetComponent<GUIText>();

        // _iHintTiming is static, so once it is set to 1 the hint stays hidden on later gameplay
        // screens in the same run.
        if(GameManager._iHintTiming == 0)//to make hints for matching and swapping visible only once
        {
            _goHintDisplay.SetActive(true);
            GameManager._iHintTiming = 1;
            StartCoroutine(DisplayHint());
        }
        else
        {
            _goHintDisplay.SetActive(false);
        }
    }
    void Update()
    {
        #region Platform  Selection
        
        //For Android Platform Key Control
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("GamePlay Back Button");
            if(!mbIsButtonClicked)
            {
                OnPauseButtonClicked();
            }

        }
        #endregion
        
        if(mb_FadeText)//Fading Text
        {
            // PingPong over 0.5 plus 0.5 keeps the alpha between 0.5 and 1 on a one-second cycle.
            // For example, Time.time 0.75 gives 0.25 + 0.5 = 0.75.
            mfFadeValue = Mathf.PingPong(Time.time, 0.5f) + 0.5f;
            _goHintDisplay.guiText.color = new Color(0, 0, 0, mfFadeValue);
        }
    }
    public override void OnSelectedEvent(GUIItem item)
    {
        // Clicks count only once the manager state is Settled and no pause is already open.
        if(meState == eGUI_ITEMS_MANAGER_STATE.Settled && item.name == "PauseButton" && !mbIsButtonClicked)
            OnPauseButtonClicked();
        
    }

    private IEnumerator DisplayHint()
    {
        mb_FadeText =true;
        // The hint pulses for three seconds. Clearing the flag then stops the fade in Update, and
        // the object is hidden.
        yield return new WaitForSeconds(3.0f);
        mb_FadeText =false;
        _goHintDisplay.SetActive(false);
    }

    private void OnPauseButtonClicked ()
    {
        if (DataHandler.GetSoundStatus())
            mGameManager.PlayClickSound();

        mGameManager.InstantiatePausePopUp();
        mbIsButtonClicked =true;
        // Input on this screen stays off while the popup is up; the popup's Play and Retry call
        // EnableGamePlayScreenInput.
        _screenManager.DisableInput();
    }
    
    //This is called after the external system check is complete
    private void Receiver(eEXTERNAL_REQ_TYPE reqType,string requestedId,string receivedStatus)
    {
        if(receivedStatus == "false")//Check to see whether it has succeed
        {
        }
        else if(receivedStatus == "true")//Check to see whether it has succeed
        {
            switch(reqType)
            {//Switch according to the type of request sent

                case eEXTERNAL_REQ_TYPE.InAppConsumable://When something is bought on InAppConsumable
                    switch(requestedId)
                    {//Switch according to the unique ID of the event (ID is settled in when in app data is passed)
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

    public void UpdateText()
    {
        // Each reference is looked up if it is missing, so this works even when called before
        // Start has cached them.
        if(!mgtLevelNumber)
            mgtLevelNumber = transform.Find("LevelText").GetComponent<GUIText>();

        if(!mgtBestScore)
            mgtBestScore = transform.Find("BestText").GetComponent<GUIText>();

        if(!mgtScore)
            mgtScore = transform.Find("ScoreText").GetComponent<GUIText>();

        if(!mgtTargetScore)
            mgtTargetScore = transform.Find("TargetText").GetComponent<GUIText>();

       if(!mGameManager)
            mGameManager    = GameObject.Find("GameManager").GetComponent<GameManager>();

        mgtLevelNumber.text = string.Empty + mGameManager.CurrentLevel;
        
        mgtBestScore.text = string.Empty + DataHandler.GetLevelBestScore();
        mgtScore.text = string.Empty + mGameManager.LevelScore;
        mgtTargetScore.text = string.Empty + mGameManager.TargetScore;
    }

    public void UpdateScore ()
    {
        // Skipped until the label is cached; unlike UpdateText, this method does not look the
        // label up.
        if(mgtScore)
            mgtScore.text = string.Empty + mGameManager.LevelScore;
    }

    public void ShowBlockTextScore(int piBlocks)
    {
        moBlockText.SetActive(true);
        // Points shown are blocks squared times 5, so 4 blocks gives "4 blocks 80 points".
        mgtBlockText.text = piBlocks + " blocks "+ (piBlocks*piBlocks*5) +" points";        
    }

    public void HideBlockTextScore()
    {
        // moBlockText and mgtBlockText are the same child, so this hides the text set above.
        moBlockText.SetActive(false);
    }
}
