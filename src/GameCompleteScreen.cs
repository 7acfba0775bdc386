using UnityEngine;
using System;

/// <summary>
/// class and method to manage the Game complete screen
/// </summary>
public class GameCompleteScreen : GUIItemsManager
{
	private GameManager mGameManager;
	private TileManager mTileManger;
	
	private GUIText mgtLevelNumber;
	private GUIText mgtBestScore;
	private GUIText mgtScore;
	private GUIText mgtTargetScore;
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
	}//eo Start
	
	/// <summary>
	///Method to process the user touch
	/// </summary>
	/// <param name="item">Selected Item</param>
	public override void OnSelectedEvent( GUIItem item )
	{
		// Touches count only when the screen is settled, so a tap made during an animation does
		// nothing.
		if( meState == eGUI_ITEMS_MANAGER_STATE.Settled )
		{
			if( item.name == "HomeButton" )
			{
				OnHomeButtonClicked();
			}
			if(item.name == "RetryButton" )
			{
				OnRetryButtonClicked();
			}
		}//eo if
	}//eo OnSelectedEvent
	/// <summary>
	/// Processes home close button click event
	/// </summary>
	private void OnHomeButtonClicked()
	{
		print ("HomeButtonClicked");
		// Level objects are destroyed and tiles disabled before the menu loads, so no block stays
		// visible behind it.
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
		// Retry here reloads the level just played.
		mGameManager.LoadLevel(mGameManager.CurrentLevel);
UnityEngine.Debug.Log ("44444444");
		mGameManager.UpdateScore();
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
		// Any status other than "true" or "false" is ignored.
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
	/// Method to update the game complete score.
	/// </summary>
	private void UpdateText()
	{
		// Text is filled in once at Start, so values that change later are not reflected until the
		// screen is created again.
		mgtLevelNumber.text= string.Empty+mGameManager.CurrentLevel;
		mgtBestScore.text= string.Empty+DataHandler.GetLevelBestScore();
		mgtScore.text= string.Empty+mGameManager.LevelScore;
		mgtTargetScore.text= string.Empty+mGameManager.TargetScore;
	}//eo UpdateText
}//eo GameComplteScreen
