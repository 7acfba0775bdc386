using UnityEngine;
using System;

public class GameOverScreen : GUIItemsManager
{
	private GameManager mGameManager;
	private TileManager mTileManger;
	
	private GUIText mgtLevelNumber;
	private GUIText mgtBestScore;
	private GUIText mgtScore;
	private GUIText mgtTargetScore;
	/// <summary>Flag where to send the ads request once</summary>
	private bool mbIsButtonClicked;
	/// <summary>
	/// Sets the is button clicked.
	/// </summary>
	/// <value><c>true</c> if is button clicked; otherwise, <c>false</c>.</value>
	public bool IsButtonClicked
	{
		set
		{
			mbIsButtonClicked=value;
		}
	}//eo IsButtonClicked
	/// <summary>
	/// Initialises the Prooperties of this class.
	/// </summary>
	void Start()
	{
		Init();
		
		mGameManager= GameObject.Find("GameManager").GetComponent<GameManager>();
		mTileManger= GameObject.Find("TileManager").GetComponent<TileManager>();
		
		mgtLevelNumber= transform.Find("LevelText").GetComponent<GUIText>();
		mgtBestScore= transform.Find("BestText").GetComponent<GUIText>();
		mgtScore= transform.Find("ScoreText").GetComponent<GUIText>();
		mgtTargetScore= transform.Find("TargetText").GetComponent<GUIText>();
		
		UpdateText();
		// Allows the Escape handler in Update to act.
		GamePlayScreen.Instance.mbIsButtonClicked=true;
	}//eo Start
	/// <summary>
	/// Handler Screen event
	/// </summary>
	public override void OnEntryAnimationCompleted(){
		// Full-screen ads are shown only after the entry animation has finished.
		mGameManager.ShowFullScreenAds();
	}		
	/// <summary>
	///Method to process the user touch
	/// </summary>
	/// <param name="item">Selected Item</param>
	public override void OnSelectedEvent( GUIItem item )
	{
		if( meState == eGUI_ITEMS_MANAGER_STATE.Settled )
		{
			if( item.name == "HomeButton" )
			{
				OnHomeButtonClicked();
			}
			else if(item.name == "RetryButton" )
			{
				OnRetryButtonClicked();
			}
		}//eo if
	}//eo OnSelectedEvent
	void Update()
	{
		// Escape does the same as the Home button, but only while GamePlayScreen's flag is set.
		if( Input.GetKeyDown( KeyCode.Escape ) && GamePlayScreen.Instance.mbIsButtonClicked)
		{
			print ("HomeButtonClicked");
			if(DataHandler.GetSoundStatus())
			{
				mGameManager.PlayClickSound();
			}
			mGameManager.DestroyAllLevelObjects();
			mTileManger.DisableTiles();
			mGameManager.CloseGamePlayScreenManager();
			_screenManager.LoadScreen( "MainMenuScreen" );
		}//eo if
	}//eo Update
	/// <summary>
	/// Processes home close button click event
	/// </summary>
	private void OnHomeButtonClicked()
	{
		print ("HomeButtonClicked");
		if(DataHandler.GetSoundStatus())
		{
			mGameManager.PlayClickSound();
		}
		mGameManager.DestroyAllLevelObjects();
		mTileManger.DisableTiles();
		mGameManager.CloseGamePlayScreenManager();
		_screenManager.LoadScreen( "MainMenuScreen" );
	}//eo OnHomeButtonClicked
	/// <summary>
	/// Processes the retry button click event.
	/// </summary>
	private void OnRetryButtonClicked()
	{
		print ("RetryButtonClicked");
		if(DataHandler.GetSoundStatus())
		{
			mGameManager.PlayClickSound();
		}
		// Unlike the complete screen, retry after game over always restarts from level 1.
		mGameManager.LoadLevel(1);
UnityEngine.Debug.Log ("5555555");
		mGameManager.UpdateScore();
		// Start set the play screen's button flag; as on the pause popup, input is given back.
		mGameManager.EnableGamePlayScreenInput();
		_screenManager.closeScreenManager();
		
	}//eo OnRetryButtonClicked
	/// <summary>
	/// External Request events.
	/// </summary>
	/// <param name="reqType">Request Type.</param>
	/// <param name="requestedId">Requested identifier.</param>
	/// <param name="receivedStatus">String recevied.</param>
	private void Receiver(eEXTERNAL_REQ_TYPE reqType,string requestedId ,string receivedStatus)
	{ 
		if( receivedStatus == "false" )
		{
		} 
		else if( receivedStatus == "true" ) 
		{
			switch( reqType ) 
			{
			case eEXTERNAL_REQ_TYPE.InAppConsumable:
			{
				switch(requestedId)
				{
				default:
						break;
				}
				break;
			}
			
			case eEXTERNAL_REQ_TYPE.InAppNonConsumable: 
			{
				switch( requestedId ) 
				{
				case "1":
				{
					break;
				}
				}
				break;
			}
			}//eo switch
		}//eo else if
	}//eo Receiver
	/// <summary>
	/// Method to update the game over score.
	/// </summary>
	private void UpdateText()
	{
		mgtLevelNumber.text= string.Empty+mGameManager.CurrentLevel;
		mgtBestScore.text= string.Empty+DataHandler.GetLevelBestScore();
		mgtScore.text= string.Empty+mGameManager.LevelScore;
		mgtTargetScore.text= string.Empty+mGameManager.TargetScore;
	}//eo UpdateText
}//eo GameOverScreen
