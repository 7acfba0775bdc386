/*
 * Runs a tile-grid puzzle level from setup to result. Start fits the camera, writes default saved
 * data on first run, and then opens either the level editor on level 1 or the main menu; Update
 * then sends each frame's input to an edit-mode or a play-mode handler. LoadLevel clears the
 * board, resets the TileManager and per-level flags, and asks LevelManager to place the level's
 * objects. AddScore adds points and shows the level-cleared popup once the target is reached, and
 * DeclareResult then runs either a coroutine that clears the board and moves on, or one that wipes
 * saved progress and shows the game-over screens. Progress, sound and ad settings are read and
 * written through DataHandler, and ad, rating and score requests go out through
 * ExternalInterfaceHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {


	public PlayAudio _scrPlayAudio;

	/// <summary>
	/// Both managers are looked up by scene object name in Start, so objects named "TileManager"
	/// and "LevelManager" must exist by then, or GetComponent is called on null.
	/// </summary>
	TileManager mTileManger;
	LevelManager mLevelManager;
	/// <summary>
	/// Stays null until FindGamePlayScreenReference runs after the gameplay screen manager is
	/// spawned, which is why several callers check it before use.
	/// </summary>
	GamePlayScreen mscrGamePlayScreen;

	public GameObject _oBackGround;

	/// <summary>
	/// Indexed by piece type: the edit-mode switches map 0 Blue, 1 Green, 2 Red, 3 Yellow, 4 Purple
	/// and 5 PowerUp, and InstantiateObject uses its piType argument directly as the index.
	/// </summary>
	public GameObject[] _oObjects;

	/// <summary>
	/// Editor palette pieces; each needs a child named "Highlight", and their order must match
	/// _oObjects so the highlighted entry matches the piece that gets placed.
	/// </summary>
	public GameObject[] _oTempObjects;

	public GameObject _oScreenManager;
	public GameObject _oGamePlayScreenManager;
	/// <summary>
	/// Instance created by InstantiateGamePlayScreenManager; EnableGamePlayScreenInput and
	/// CloseGamePlayScreenManager dereference it without a check.
	/// </summary>
	GameObject moGamePLayScreenManager;

	/// <summary>
	/// Per-colour effects used by InstantiateObjectDestroyEffect; there is no power-up entry in
	/// this set.
	/// </summary>
	public GameObject _oEffectBlue;
	public GameObject _oEffectGreen;
	public GameObject _oEffectRed;
	public GameObject _oEffectYellow;
	public GameObject _oEffectPurple;

	/// <summary>
	/// Per-type effects used only while the board is cleared at level end, including one for the
	/// power-up piece.
	/// </summary>
	public GameObject _oDestroyBlue;
	public GameObject _oDestroyGreen;
	public GameObject _oDestroyRed;
	public GameObject _oDestroyYellow;
	public GameObject _oDestroyPurple;
	public GameObject _oDestroyPowerUp;

	public GameObject _oEffectCracker;

	public GameObject _oGameOverPopUp;
	public GameObject _oLevelCompleteUp;

	public GameObject _oScore;

	/// <summary>
	/// Praise popups, picked by the index passed to InstantiatePraisePopup.
	/// </summary>
	public GameObject[] _oarrPopup;

	/// <summary>
	/// Piece currently being dragged by the touch editor; null when nothing is held.
	/// </summary>
	GameObject moSelectedObject;
	/// <summary>
	/// Set in Start, while Instance is set earlier in Awake; both point to the same component once
	/// Start has run.
	/// </summary>
	public static GameManager instance;

	public static GameManager Instance = null;

	public bool IsGamePlayActive { 
		get {
			return mbIsGamePlayActive;
		} 
		set {
			mbIsGamePlayActive = value;
		} 
	}

	/// <summary>
	/// Static counter bumped by UpdateString once per LoadLevel; on reaching 5 a rate request is
	/// sent and it goes back to 0, so every fifth level load asks for a rating.
	/// </summary>
	public static int _miRateApplication;

	/// <summary>
	/// Chooses the input handler in Update; the editor's Play/Edit button flips it.
	/// </summary>
	bool mbEditMode;

	public bool _bIsLevelEditor;

	bool mbIsGamePlayActive;

	public static int _iHintTiming;

	bool mbIsLevelComplete;

	bool mbIsGameOver;

	/// <summary>
	/// Keeps AddScore from spawning the level-cleared popup more than once per level; ResetValues
	/// clears it.
	/// </summary>
	bool mbLevelClearedPopUpDisplayed;

	public bool IslevelComplete {
		get {
			return mbIsLevelComplete;
		}
		set {
			mbIsLevelComplete = value;
		}
	}
	
	public bool IsGameOver {
		get {
			return mbIsGameOver;
		}
		set {
			mbIsGameOver = value;
		}
	}

	/// <summary>
	/// Highest level number: it bounds the loops that reset per-level scores for levels 1 to this
	/// value, and OnLevelComplete treats this level as the last.
	/// </summary>
	public byte _iNumberOfLevels;

	byte miCurrentLevel;
	/// <summary>
	/// -1 means no palette piece is chosen, so mouse clicks on empty cells place nothing; otherwise
	/// it holds 0 to 5.
	/// </summary>
	int miSelectedIndex;
	/// <summary>
	/// Bumped before each spawn and reset to 0 by ResetValues, so object IDs restart at 1 on every
	/// level.
	/// </summary>
	int miObjectID;
	uint miTargetScore;
	public uint miLevelScore;

	public float _fFullScreenAdsDelay;



	public byte CurrentLevel {
		get {
			return miCurrentLevel;
		}
		set {
			miCurrentLevel = value;
		}
	}

	public uint TargetScore {
		get {
			return miTargetScore;
		}
		set {
			miTargetScore = value;
			// Refreshes the editor's target field; ResetValues writes miTargetScore directly and
			// skips this, and UpdateString refreshes the field later.
			mstrTargetScore = string.Empty + miTargetScore;
		}
	}

	public uint LevelScore {
		get {
			return miLevelScore;
		}
		set {
			miLevelScore = value;
			// LoadLevel assigns miLevelScore directly, so this label text only changes when the
			// property is used, as in AddScore.
			mstrLevelScore = string.Empty + miLevelScore;
		}
	}

	/// <summary>
	/// Offset between the touch point and the grabbed piece, so dragging keeps the same grip; a
	/// touch at (3.7, 2.2) on a piece at (3.5, 2.5) gives shifts 0.2 and -0.3.
	/// </summary>
	float mfShiftX;

	float mfShiftY;
	
	public float _fObjectDestroyDelayOnLevelCOmplete;

	string mstrPlayEditButtonText;

	string mstrCurrentLevel;
	string mstrTargetScore;
	string mstrLevelScore;

	/// <summary>
	/// Bottom centre of the camera view, where the three level-clear cracker effects appear.
	/// </summary>
	Vector3 mv3posCrackerEffect;

	/// <summary>
	/// Camera centre, where the level-complete, game-over and praise popups are placed.
	/// </summary>
	Vector2 mv2posCamera;



	void Awake(){
		// Set in Awake so other components' Start methods can already reach the manager.
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		instance = this;
		// On the first run, ResetAllPlayerPrefs writes the defaults and sets the played-once flag,
		// so later runs skip this.
		if (!DataHandler.GetGamePlayedOnceStatus ()) {
			ResetAllPlayerPrefs();
		}
		// Done before anything is spawned, because popup and cracker positions are cached from the
		// camera here.
		AdjustCameraSizeAndPosition ();
		Application.targetFrameRate = 60;
		Input.multiTouchEnabled = true;

		mTileManger = GameObject.Find ("TileManager").GetComponent<TileManager>();
		mLevelManager = GameObject.Find ("LevelManager").GetComponent<LevelManager>();
		

		miCurrentLevel = 1;
			
		miLevelScore = 0;

		miSelectedIndex = -1;
		
		// ResetValues touches mTileManger, so it must follow the lookup above.
		ResetValues ();

		mstrPlayEditButtonText ="PlayMode";

		if (DataHandler.GetSoundStatus ())
			this.audio.Play ();

		// In the editor, play input is not read until the Play/Edit button is pressed; in the
		// game, the palette is hidden and the main menu screen manager is spawned.
		if (_bIsLevelEditor) {
			
			mbEditMode = true;
			LoadLevel(1);

		}else{

			mbEditMode = false;
			DisableTempObject();
			InstantiateMainMenuScreenManager();

		}
	}

	public void AdjustCameraSizeAndPosition(){
		// setting the camera size to fit within the screen resolution
		float ratio = Camera.main.aspect;	
		// Dividing by the aspect keeps the visible width fixed: width is 2 × size × aspect = 10.35
		// units on any screen, just wider than the 10-column board centred at x = 5.
		float orthographicSize = 5.175f;
		Camera.main.orthographicSize = orthographicSize / ratio;

		// adjust camera position
		float newYPosition;
		// The view's bottom edge ends up at y = -newYPosition, the margin below the board's first
		// row. At aspect 0.75 it is 0.9 units, which makes room for the bottom banner, or 0 when
		// ads are removed.
		if (Mathf.Approximately (ratio, 0.75f)) {
			if(	!DataHandler.GetIsAdsRemoved()){
				newYPosition = 0.9f;
			}else {
				newYPosition = 0.0f;
			}
			
		} else if (Mathf.Approximately (ratio, 0.6666667f)) {
			newYPosition = 1.3f;
			Debug.Log("ggggg");
		} else {
			newYPosition = 2.50f;
			Debug.Log("hhhh");
		}
		// Example for aspect 0.5625: size is 9.2, so the camera sits at y = 9.2 - 2.5 = 6.7 and
		// the bottom edge is at -2.5.
		Camera.main.transform.position = new Vector3 (5f, Camera.main.orthographicSize - newYPosition, -10f);

		// adjust background position
		Vector2 pos = Camera.main.transform.position;
		_oBackGround.transform.position = new Vector3 (pos.x, pos.y, _oBackGround.transform.position.z);
		Vector2 backScale = _oBackGround.transform.localScale;
		// Scales the background height with the view; a size of 9.2 multiplies the scale by 9.2 /
		// 6.91, about 1.33.
		_oBackGround.transform.localScale = new Vector2 (backScale.x, Camera.main.orthographicSize * backScale.y / 6.91f);

		mv2posCamera = Camera.main.transform.position;


		mv3posCrackerEffect = new Vector3 (pos.x, pos.y - Camera.main.orthographicSize, 0f);
	}
	// Update is called once per frame
	void Update () {
		
		// Edit mode wins over play; play input is read only while mbIsGamePlayActive, which
		// ResetValues sets and DeclareResult and the pause and game-over paths clear.
		if(mbEditMode){

			MouseAndTouchHandleInEditModeNew();

		}else if(mbIsGamePlayActive){

			MouseAndTouchHandleInPlayMode();
		}
	
	}



	/// <summary>
	/// The level editor's panel above the palette: the play/edit switch, level number and target
	/// fields, the level score, and Load, Save and Clean for the level in the number field.
	/// </summary>
	void OnGUI(){
		if(!_bIsLevelEditor)
			return;

		if(GUI.Button(new Rect(5, 5, 110, 30), mstrPlayEditButtonText)){
			mbEditMode = !mbEditMode;
			if(mbEditMode){
				mstrPlayEditButtonText = "PlayMode";
				EnableTempObject();
			}else{
				mstrPlayEditButtonText = "EditMode";
				DisableTempObject();
			}
		}
		mstrCurrentLevel = GUI.TextField(new Rect(120, 5, 80, 30), mstrCurrentLevel);
		mstrTargetScore = GUI.TextField(new Rect(205, 5, 100, 30), mstrTargetScore);
		GUI.Label(new Rect(310, 5, 100, 30), mstrLevelScore);

		if(GUI.Button(new Rect(5, 40, 110, 30), "Load")){
			// byte.Parse throws on text that is not a number from 0 to 255, and the rest of that
			// click handler is skipped.
			LoadLevel(byte.Parse(mstrCurrentLevel));
		}
		if(GUI.Button(new Rect(120, 40, 110, 30), "Save")){
			// The typed target is stored before the layout is saved; the pieces saved are all
			// objects tagged "Object".
			TargetScore = uint.Parse(mstrTargetScore);
			mLevelManager.SaveElement(int.Parse(mstrCurrentLevel), GameObject.FindGameObjectsWithTag("Object"));
		}
		if(GUI.Button(new Rect(235, 40, 110, 30), "Clean")){
			mLevelManager.CleanLevel(byte.Parse(mstrCurrentLevel));
		}
	}

	void ResetValues(){
		mbIsLevelComplete = false;
		mbIsGameOver = false;
		// Marking the board settled lets the first play touch through, since the play handler
		// ignores touches while it is false.
		mTileManger.IsObjectSetteled = true;
		mbLevelClearedPopUpDisplayed = false;
		mbIsGamePlayActive = true;
		miTargetScore = 0;
		miObjectID = 0;
		mfShiftX = 0f;
		mfShiftY = 0f;
	}

	void UpdateString(){
		mstrCurrentLevel = string.Empty + miCurrentLevel;
		mstrTargetScore = string.Empty + miTargetScore;
		// Runs once per LoadLevel, so this counts level loads.
		_miRateApplication++;
		if(_miRateApplication == 5){
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.RateApplication,string.Empty);
			_miRateApplication = 0;
		}

	}

	void ResetAllPlayerPrefs(){
		DataHandler.SetGamePlayedOnceStatus(true);
		DataHandler.SetSoundStatus(true);
		DataHandler.SetLevelCompleted(0);
		DataHandler.SetIsAdsRemoved(false);
		DataHandler.SetLevelBestScore(0);
		DataHandler.SetIsGameOver (false);
		DataHandler.SetStateSavedStatus (false);
		// Clears the stored scores of levels 1 to _iNumberOfLevels; the byte loop counter limits
		// this to 255 levels.
		for(byte i = 0 ; i < _iNumberOfLevels ; i++){
			DataHandler.SetLevelAchievedScore((byte)(i+1), 0);
		}

	}
	
	/// <summary>
	/// Touch editor: touching a placed piece frees its tile and picks it up, and touching a palette
	/// piece clones a new one from _oObjects. Dragging moves the held piece; on release it snaps
	/// into a free cell inside the grid and is destroyed otherwise.
	/// </summary>
	void MouseAndTouchHandleInEditMode(){
		
		if(Input.touchCount >= 1){

			foreach(var touch in Input.touches){
				
				if(touch.phase == TouchPhase.Began){
					
				
					Vector2 pos = Camera.main.ScreenToWorldPoint(touch.position);
					
					Ray objectSelectRay = Camera.main.ScreenPointToRay (touch.position);
					
					Collider2D collider = null;
					
					collider = Physics2D.GetRayIntersection(objectSelectRay,100f).collider;
					
					if(collider){
						
						switch(collider.gameObject.tag){
							
						case "Object":
							
							switch(collider.gameObject.name){
								
							case "Blue":
								
								moSelectedObject = collider.gameObject;
								mTileManger.SetTileStatus(moSelectedObject.transform.position.x, 
										                  moSelectedObject.transform.position.y, false, null);
								break;
							case "Green":
								
								moSelectedObject = collider.gameObject;
								mTileManger.SetTileStatus(moSelectedObject.transform.position.x, 
								                          moSelectedObject.transform.position.y, false, null);
								break;
							case "Red":
								
								moSelectedObject = collider.gameObject;
								mTileManger.SetTileStatus(moSelectedObject.transform.position.x, 
								                          moSelectedObject.transform.position.y, false, null);
								break;
							case "Yellow":
								
								moSelectedObject = collider.gameObject;
								mTileManger.SetTileStatus(moSelectedObject.transform.position.x, 
								                          moSelectedObject.transform.position.y, false, null);
								break;
							case "Purple":
								
								moSelectedObject = collider.gameObject;
								mTileManger.SetTileStatus(moSelectedObject.transform.position.x, 
								                          moSelectedObject.transform.position.y, false, null);
								break;

							case "PowerUp":
								
								moSelectedObject = collider.gameObject;
								mTileManger.SetTileStatus(moSelectedObject.transform.position.x, 
								                          moSelectedObject.transform.position.y, false, null);
								break;
								
							default :
								break;
								
							}
							break;
							
						case "TempObject":
							switch(collider.gameObject.name){
								
							case "Blue":

								moSelectedObject = (GameObject)Instantiate(_oObjects[0],_oObjects[0].transform.position
								               				 ,Quaternion.identity);	
								moSelectedObject.name = "Blue";
								break;
							case "Green":
								
								moSelectedObject = (GameObject)Instantiate(_oObjects[1],_oObjects[1].transform.position
								                			 ,Quaternion.identity);
								moSelectedObject.name = "Green";
								break;
							case "Red":
								
								moSelectedObject = (GameObject)Instantiate(_oObjects[2],_oObjects[2].transform.position
								                			 ,Quaternion.identity);
								moSelectedObject.name = "Red";
								break;
							case "Yellow":
								
								moSelectedObject = (GameObject)Instantiate(_oObjects[3],_oObjects[3].transform.position
								                			 ,Quaternion.identity);
								moSelectedObject.name = "Yellow";
								break;
							case "Purple":
								
								moSelectedObject = (GameObject)Instantiate(_oObjects[4],_oObjects[4].transform.position
								                			 ,Quaternion.identity);
								moSelectedObject.name = "Purple";
								break;
							case "PowerUp":
								
								moSelectedObject = (GameObject)Instantiate(_oObjects[5],_oObjects[5].transform.position
								                			 ,Quaternion.identity);
								moSelectedObject.name = "PowerUp";
								break;
							default :
								break;
								
							}
							break;
							
						default :
							break;
						}
						
						if(moSelectedObject){
							mfShiftX = pos.x - moSelectedObject.transform.position.x;
							mfShiftY = pos.y - moSelectedObject.transform.position.y;
						}
					}
					
				}else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary){
					
					if(moSelectedObject){
						
						
						
						Vector3 p = Camera.main.ScreenToWorldPoint(touch.position);
						
						// z of -0.1 draws the held piece in front of placed pieces.
						moSelectedObject.transform.position = new Vector3(p.x- mfShiftX , p.y - mfShiftY , -0.1f);
						
					}
					
				}else if(touch.phase == TouchPhase.Ended){
					
					if(moSelectedObject){
						
						Vector2 pos = moSelectedObject.transform.position;
						
						// The bounds include the upper edges, so x equal to NumberOfColoumn still
						// counts as inside.
						if(pos.x >= 0 && pos.y >= 0 &&
						   pos.x <= mTileManger.NumberOfColoumn &&
						   pos.y <= mTileManger.NumberOfRows){
							
							if(!mTileManger.GetTileStatus(pos.x , pos.y)){
								
								
								
								// The byte cast truncates to the cell's corner, so (3.7, 2.2)
								// snaps to the centre (3.5, 2.5).
								moSelectedObject.transform.position = new Vector3((byte)pos.x + 0.5f , (byte)pos.y + 0.5f,0f);
								
								mTileManger.SetTileStatus(pos.x , pos.y , true, moSelectedObject);
								
								
								moSelectedObject = null;
							}else{
								
								Destroy(moSelectedObject);
								
								moSelectedObject = null;
							}
							
						}else{
							
							Destroy(moSelectedObject);
							
							moSelectedObject = null;
						}
					}
					
				}
			}
		}
		
	}


	/// <summary>
	/// Mouse editor: clicking a placed piece clears the tile under the click and destroys the
	/// piece. Clicking a palette piece selects it and moves the highlight, and clicking empty space
	/// inside the 10 × 10 grid places the selected piece.
	/// </summary>
	void MouseAndTouchHandleInEditModeNew(){

		if(Input.GetMouseButtonDown(0)){

			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			Ray objectSelectRay = Camera.main.ScreenPointToRay (Input.mousePosition);

			Collider2D collider = null;

			collider = Physics2D.GetRayIntersection(objectSelectRay,100f).collider;

			if(collider){
				if(collider.tag == "Object"){
					
					GameObject obj;
					
					obj = collider.gameObject;

					print(obj.name);
					mTileManger.SetTileStatus(pos.x, pos.y , false, null);
					Destroy(obj);


				}else if(collider.tag == "TempObject"){

					foreach(GameObject obj in _oTempObjects)
						obj.transform.Find("Highlight").gameObject.SetActive(false);

					switch(collider.gameObject.name){
						
					case "Blue":
						miSelectedIndex = 0;
						break;
					case "Green":
						miSelectedIndex = 1;
						break;
					case "Red":
						miSelectedIndex = 2;
						break;
					case "Yellow":
						miSelectedIndex = 3;
						break;
					case "Purple":
						miSelectedIndex = 4;
						break;
					case "PowerUp":
						miSelectedIndex = 5;
						break;
						
					default :
						break;
						
					}

					// A palette name outside the cases leaves miSelectedIndex at its previous
					// value.
					_oTempObjects[miSelectedIndex].transform.Find("Highlight").gameObject.SetActive(true);
				}		

			}else{
				if(miSelectedIndex != -1){
					if(pos.x >=0 && pos.x < 10 && pos.y >=0 && pos.y < 10){
						// The int cast truncates to the cell, so a click at (4.3, 7.9) places the
						// piece at (4.5, 7.5).
						GameObject obj = (GameObject)Instantiate(_oObjects[miSelectedIndex], new Vector3((int)pos.x + 0.5f, (int)pos.y + 0.5f , 0f), Quaternion.identity);
						obj.name = _oObjects[miSelectedIndex].name;
						// Pre-increment, so the first piece placed after ResetValues gets ID 1.
						obj.GetComponent<GamePlayObject>().ObjectID = ++miObjectID;
						
						mTileManger.SetTileStatus(pos.x, pos.y , true, obj);
					}
				}
			}

		}else if(Input.GetMouseButton(0)){

		

		}else if(Input.GetMouseButtonUp(0)){



		}



	}

	/// <summary>
	/// Only TouchPhase.Began is acted on. The ray just confirms that some collider was hit, and
	/// TileManager then receives the world position, not the collider.
	/// </summary>
	void MouseAndTouchHandleInPlayMode(){
		
		if(Input.touchCount >= 1){
			
			foreach(var touch in Input.touches){
				
				if(touch.phase == TouchPhase.Began){
					
					if(mTileManger.IsObjectSetteled){
						
						Vector2 pos = Camera.main.ScreenToWorldPoint(touch.position);
						
						Ray objectSelectRay = Camera.main.ScreenPointToRay (touch.position);
						
						Collider2D collider = null;
						
						
						
						collider = Physics2D.GetRayIntersection(objectSelectRay,100f).collider;
						
						if(collider){
							
							mTileManger.OnObjectTouchedAtPosition(pos);
							
						}
					}
					
				}else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary){
					
					
					
				}else if(touch.phase == TouchPhase.Ended){
					
					
					
				}
			}
		}
	}

	public void LoadLevel(byte piLevel){
		
		// The banner is hidden before the bottom banner is requested, so only one banner is shown.
		HideBannerAds ();
		ShowBottomBannerAds ();
		DestroyAllLevelObjects();

		mTileManger.EnableTiles();
		mTileManger.SetDefaultParameters();
		ResetValues ();

		miLevelScore = 0;

		if(piLevel > 1){
			// The score carries over: loading level 4 starts from the score stored for level 3.
			miLevelScore = DataHandler.GetLevelAchievedScore((byte)(piLevel-1));
		}

		miCurrentLevel = piLevel;
		// Levels past 25 reuse a random layout; Random.Range's int upper bound is exclusive,
		// giving 1 to 25, while miCurrentLevel keeps the real number.
		if(piLevel > 25){
			piLevel = (byte)UnityEngine.Random.Range(1,26);
		}
		bool loaded = mLevelManager.LoadLevel(piLevel);
		if(!loaded){
			
			// A missing level is only logged; the rest of the setup still runs.
			print("Level doesn't exist : "  + piLevel);
			
		}
		if(miCurrentLevel > 25){
			// Set after the layout load; for example, level 28 gets 80000 + 3500 × 3 = 90500.
			TargetScore = (uint)(80000 + 3500 * (miCurrentLevel - 25));
		}
		if (mscrGamePlayScreen) {
			mscrGamePlayScreen.UpdateScore();

		}
		UpdateString();


	}
	public void ShowBottomBannerAds(){
		// Each ad method sends its request only while ads have not been removed.
		if (DataHandler.GetIsAdsRemoved()) {
			
		} else {
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Bottom_Ads,string.Empty);
		}
	}

	public void ShowTopBannerAds(){
		if (DataHandler.GetIsAdsRemoved()) {
			
		} else {
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Top_Ads,string.Empty);
		}
	}

	public void InvokeFullScreenAds(){
		// Invoke calls by method name, so renaming ShowFullScreenAds breaks this delay.
		Invoke("ShowFullScreenAds" , _fFullScreenAdsDelay);
	}

	public void ShowFullScreenAds(){
		if (DataHandler.GetIsAdsRemoved()) {

		} else {
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads,string.Empty);
		}
	}

	public void HideBannerAds(){
		if (DataHandler.GetIsAdsRemoved()) {
			
		} else {
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads,string.Empty);
		}
	}

	public void HideFullScreenAds(){
		if (DataHandler.GetIsAdsRemoved()) {
			
		} else {
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_FullScreen_Ads,string.Empty);
		}
	}

	public void DestroyAllLevelObjects(){
		
		GameObject[] objects =  GameObject.FindGameObjectsWithTag("Object");
		
		foreach(GameObject obj in objects){
			Destroy(obj);
		}

		// Popups from the last level are removed along with the pieces.
		objects =  GameObject.FindGameObjectsWithTag("Popup");

		foreach(GameObject obj in objects){
			Destroy(obj);
		}

		HideBlockScoreText();
		mTileManger.ResetTilesStatus();
	}

	void EnableTempObject(){
		foreach(GameObject obj in _oTempObjects){
			obj.SetActive(true);
		}
	}

	void DisableTempObject(){
		foreach(GameObject obj in _oTempObjects){
			obj.SetActive(false);
		}
	}

	public void InstantiateObject(byte piType, Vector3 pv3Pos){
		// The ID is bumped before spawning, and the new piece is registered on the tile at pv3Pos.
		miObjectID ++;

		GameObject obj = null;

		obj = (GameObject)Instantiate(_oObjects[piType], pv3Pos, Quaternion.identity);
		obj.name = _oObjects[piType].name;
		obj.GetComponent<GamePlayObject>().ObjectID = miObjectID;

		mTileManger.SetTileStatus(pv3Pos.x , pv3Pos.y , true, obj);

	}

	public void AddScore(uint piScore){
		LevelScore += piScore;

		// Example: target 5000, score 4800, add 300 gives 5100, so the popup appears once; later
		// additions skip it because the flag is set.
		if (!mbLevelClearedPopUpDisplayed && LevelScore >= TargetScore) {
				
			InstantiateLevelCompletePopup();
			mbLevelClearedPopUpDisplayed = true;
		}
		UpdateScore ();
	}

	public void UpdateScore(){
		
		if (mscrGamePlayScreen) {
			mscrGamePlayScreen.UpdateText();

		}
	}

	public void ShowBlockScoreText(int piCount){
		// No null check, so this needs FindGamePlayScreenReference to have run first.
		mscrGamePlayScreen.ShowBlockTextScore(piCount);
	}

	public void HideBlockScoreText(){
		if(mscrGamePlayScreen){
			mscrGamePlayScreen.HideBlockTextScore();
		}
	}

	public void OnLevelComplete(){

		// The score is stored as int, although LevelScore is a uint.
		DataHandler.SetLevelAchievedScore(miCurrentLevel, (int)LevelScore);

		if(LevelScore > DataHandler.GetLevelBestScore()){

			DataHandler.SetLevelBestScore((int)LevelScore);

			// Only a new best score is submitted, with Receiver as the callback.
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Score,string.Empty + LevelScore,Receiver);
		
		}
		// Keeps the highest level completed, so replaying a lower level does not lower it.
		if(DataHandler.GetLevelCompleted() < miCurrentLevel){
			DataHandler.SetLevelCompleted(miCurrentLevel);
		}

		if(miCurrentLevel == 1){
			DataHandler.SetIsGameOver (false);
		}

		// The last level does not auto-advance: it opens the Game Complete screen instead.
		if(miCurrentLevel < _iNumberOfLevels){
			Invoke("LoadLevelAfterDelay",1.5f);

		}else{
			GameObject obj = (GameObject)Instantiate(_oScreenManager, Vector3.zero, Quaternion.identity);
			obj.GetComponent<ScreenManager>().defaultScreen = "GameCompleteScreen";
		}
	}

	void Receiver(eEXTERNAL_REQ_TYPE reqType , string requestedId , string receivedStatus){
		// The status arrives as the strings "true" or "false".
		if(receivedStatus == "false"){
			
		}else if(receivedStatus == "true"){
			
			
			
			switch(reqType){
				
			case eEXTERNAL_REQ_TYPE.InAppConsumable:
				
				switch(requestedId){
						
				
					
				}
				
				break;
				
			case eEXTERNAL_REQ_TYPE.InAppNonConsumable:
				switch(requestedId){
						
					case "1":
						
					break;
				}
				break;
				
			}
			
		}

	}

	void LoadLevelAfterDelay(){
		// Reached through Invoke by name from OnLevelComplete, 1.5 seconds after a level that is
		// not the last.
		LoadLevel ((byte)(miCurrentLevel + 1));
		UpdateScore ();
	}

	/// <summary>
	/// Failing any level wipes progress: the completed level goes to 0, the saved-state flag is
	/// cleared, and every level's stored score is zeroed, so the next run starts from level 1 with
	/// no carried-over score.
	/// </summary>
	IEnumerator OnLevelFailed(){
		DataHandler.SetIsGameOver (true);
		DataHandler.SetLevelCompleted (0);
		DataHandler.SetStateSavedStatus (false);
		for (byte i = 0; i < _iNumberOfLevels; i++) {
			DataHandler.SetLevelAchievedScore ((byte)(i + 1), 0);
		}
		InstantiateGameOverPopupNew ();
		// The small popup shows at once, and the full game-over screen follows one second later.
		yield return new WaitForSeconds (1f);
		InstantiateGameOverPopUp ();
	}


	public void DeclareResult(){

		if (LevelScore >= TargetScore) {

			mbIsLevelComplete = true;
			StartCoroutine(DestroyObjectsOneByOneOnLevelComplete());
		
		} else {
		
			mbIsGameOver = true;
			StartCoroutine(OnLevelFailed());
		}
		// Stops play input while the end-of-level coroutines run.
		mbIsGamePlayActive = false;
	}

	IEnumerator DestroyObjectsOneByOneOnLevelComplete(){
		
		// Found once up front; the if skips entries destroyed since then, which Unity compares as
		// null. Clearing takes about piece count × _fObjectDestroyDelayOnLevelCOmplete.
		GameObject[] arrObj = GameObject.FindGameObjectsWithTag ("Object");
		foreach (GameObject obj in arrObj) {
			if(obj){
				
				Vector2 pos = obj.transform.position;
				InstantiateObjectDestroyEffectOnLevelComplete((ObjectType)obj.GetComponent<GamePlayObject>().ObjectType, pos);
				_scrPlayAudio.PlayFinalBreakingSound();
				Destroy(obj);
				yield return new WaitForSeconds(_fObjectDestroyDelayOnLevelCOmplete);
			}
		}

		// The crackers run alongside OnLevelComplete, which starts right away.
		StartCoroutine(InstantiateLevelCompleteCracker());
		OnLevelComplete ();
	}

	public void InstantiateMainMenuScreenManager(){

		DestroyAllLevelObjects();
		// Tiles are switched off while menus are shown.
		mTileManger.DisableTiles();
		GameObject obj = (GameObject)Instantiate(_oScreenManager, Vector3.zero, Quaternion.identity);
		obj.GetComponent<ScreenManager>().defaultScreen = "MainMenuScreen";
	}

	public void InstantiateGamePlayScreenManager(){
		
		moGamePLayScreenManager = (GameObject)Instantiate (_oGamePlayScreenManager, Vector3.zero, Quaternion.identity);

		// Waits briefly before finding "GamePlayScreen" by name, which the spawned manager must
		// have created by then.
		Invoke ("FindGamePlayScreenReference", 0.00175f);
	}

	void FindGamePlayScreenReference(){
		mscrGamePlayScreen = GameObject.Find("GamePlayScreen").GetComponent<GamePlayScreen>();
		UpdateScore();
	}

	public void EnableGamePlayScreenInput(){
		// Needs both the screen manager instance and the gameplay screen reference to be set.
		IsGamePlayActive = true;
		moGamePLayScreenManager.GetComponent<ScreenManager> ().EnableInput();
		mscrGamePlayScreen.IsButtonClicked = false;
	}

	public void CloseGamePlayScreenManager(){
		moGamePLayScreenManager.GetComponent<ScreenManager> ().closeScreenManager();
	}

	public void InstantiatePausePopUp(){
		InvokeFullScreenAds ();
		// Play input stops while the pause screen is open.
		IsGamePlayActive = false;
		GameObject obj = (GameObject)Instantiate(_oScreenManager, Vector3.zero, Quaternion.identity);
		obj.GetComponent<ScreenManager>().defaultScreen = "GamePausedScreen";
	}
	
	public void InstantiateGameOverPopUp(){
		if (DataHandler.GetSoundStatus ()) {
			_scrPlayAudio.PlayGameOverSound();
			
		}
		InvokeFullScreenAds ();
		IsGamePlayActive = false;
		GameObject obj = (GameObject)Instantiate(_oScreenManager, Vector3.zero, Quaternion.identity);
		obj.GetComponent<ScreenManager>().defaultScreen = "GameOverScreen";
	}

	public void PlayClickSound(){
		_scrPlayAudio.PlayClickSound ();
	}

	public void PauseMenuSound(){
		audio.Pause ();
	}

	public void ResumeMenuSound(){
		audio.Play ();
	}

	public void InstantiateObjectDestroyEffect(ObjectType pObjectType, Vector2 pPos){
		 
		GameObject obj = null;
		// Only the five colour types have an effect prefab in this method.
		switch(pObjectType){
			
		case ObjectType.Blue:
			obj = _oEffectBlue;
			break;
		case ObjectType.Green:
			obj = _oEffectGreen;
			break;
		case ObjectType.Yellow:
			obj = _oEffectYellow;
			break;
		case ObjectType.Red:
			obj = _oEffectRed;
			break;
		case ObjectType.Purple:
			obj = _oEffectPurple;
			break;
		default:
			break;
		}
		
		Instantiate(obj , new Vector3(pPos.x , pPos.y , -2f) , Quaternion.AngleAxis(270, Vector3.right));

	}

	public void InstantiateObjectDestroyEffectOnLevelComplete(ObjectType pObjectType, Vector2 pPos){
		
		GameObject obj = null;
		switch(pObjectType){
			
		case ObjectType.Blue:
			obj = _oDestroyBlue;
			break;
		case ObjectType.Green:
			obj = _oDestroyGreen;
			break;
		case ObjectType.Yellow:
			obj = _oDestroyYellow;
			break;
		case ObjectType.Red:
			obj = _oDestroyRed;
			break;
		case ObjectType.Purple:
			obj = _oDestroyPurple;
			break;
		case ObjectType.PowerUp:
			obj = _oDestroyPowerUp;
			break;
		default:
			break;
		}

		Instantiate(obj , new Vector3(pPos.x , pPos.y , -0f) , Quaternion.identity);
	}

	IEnumerator InstantiateLevelCompleteCracker(){
		// Three bursts 0.4 s apart, so the level-cleared sound plays about 1.2 s after the first
		// burst.
		for(int i = 0 ; i < 3 ; i++){
			if(DataHandler.GetSoundStatus()){
				_scrPlayAudio.PlayLevelClearedCrackerSound();
			}
			Instantiate(_oEffectCracker,mv3posCrackerEffect, Quaternion.AngleAxis(270, Vector3.right));
			yield return new WaitForSeconds(0.4f);
		}
		
		if(DataHandler.GetSoundStatus()){
			_scrPlayAudio.PlayLevelClearedSound();
		}
	}

	void InstantiateLevelCompletePopup(){
		Instantiate(_oLevelCompleteUp, new Vector3(mv2posCamera.x, mv2posCamera.y, -1f),Quaternion.identity);
	}

	void InstantiateGameOverPopupNew(){
		Instantiate(_oGameOverPopUp, new Vector3(mv2posCamera.x, mv2posCamera.y, -1f),Quaternion.identity);
	}
	

	public void InstantiateScore(int piScore, Vector2 pPos){
		GameObject obj = null;
		obj = (GameObject)Instantiate(_oScore, new Vector3(pPos.x, pPos.y, -1f),Quaternion.identity);
		obj.GetComponent<TextMesh>().text = string.Empty + piScore;
	}

	public void InstantiatePraisePopup(int piIndex){
		Instantiate(_oarrPopup[piIndex], new Vector3(mv2posCamera.x, mv2posCamera.y, -1f),Quaternion.identity);
	}

	public void SaveCurrentLevelState(){
		// The saved flag is set before the pieces, target and score are handed to LevelManager.
		DataHandler.SetStateSavedStatus (true);
		GameObject[] objects =  GameObject.FindGameObjectsWithTag("Object");
		mLevelManager.SaveCurrentLevelState(CurrentLevel, (int)TargetScore, (int)LevelScore, objects);
	}

	public void LoadSavedLevelState(){
		
		// Repeats LoadLevel's ad, tile and flag setup, but leaves rebuilding the layout to
		// LevelManager.LoadSavedLevelState instead of clearing the board and loading a level.
		HideBannerAds ();
		ShowBottomBannerAds ();
		mTileManger.EnableTiles();
		mTileManger.SetDefaultParameters();
		ResetValues ();
		mLevelManager.LoadSavedLevelState ();
	}

}
