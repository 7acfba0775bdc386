using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// class provides to manage the PlayArea tiles,It keeps information of which tiles are filled with objects.
/// Method to check to find user matching.
/// Method to settle objects, after user successfull exact match.
/// Method to check, is any block left after any user match
/// Method to check is popup to be displayed or not based upon no of object match.
/// Method to apply power ups after user match.
/// </summary>
public class TileManager : MonoBehaviour 
{
	public enum MotionType
	{
		MoveTowards,
		Lerp
	}
	public MotionType _eType;
	public PlayAudio _scrPlayAudio;
	
	private GameManager mGameManager;
	// Prefab object of Tile prefab.
	public GameObject _oTileObject;
	//this will be shown at the back side of tiles.
	public GameObject _oGamePlayBG;
	
	private GameObject moTileBGParent;
	//Storing the object, which ever tile is filled with any object.
	private GameObject[,] mObjectMatrix;
	
	//No of rows for the PlayArea
	public byte _iNumberOfRow;
	// No of columns for the PlayArea
	public byte _iNumberOfColoumn;
	
	public byte _iObjectVerticalSpeed;
	public byte _iObjectHorizontalSpeed;
	//stores-Which Type of Game play object user has touched
	private byte iTypeTouched;
	//for testing match
	private byte iTypeTemp;
	////stores- No of Objects on Play Area.
	private byte miObjectCount;
	//stores, amount to be shift horizontally to settle objects.
	private byte[] marrHorizontalShift;
	//Storing bool-value, that which Tile is either occupied or free.
	private bool[,] mbTileMatrix;
	//flag -for checking that objects need to be move vertically or not.
	private bool mbSettleObjectsVertical=false;
	//flag -for checking that objects need to be move horizontally or not.
	private bool mbSettleObjectsHorizontal=false;

	//flag -for checking all objects are settled or not.
	private bool mbIsObjectSetelled=true;
	
	//List to store the matching objects.
	private List<GameObject> mlMatchingObjects;
	/// <summary>
	/// Stores the object IDs for Matching Objects
	/// </summary>
	private List<int> mlMachingObjectID;
	/// <summary>
	/// Stores the object IDs for Matching Objects
	/// </summary>
	private List<int> mlPrevMatchingObjectID;
	/// <summary>
	/// Gets the number of rows.
	/// </summary>
	/// <value>The number of rows.</value>
	public byte NumberOfRows
	{
		get
		{
			return _iNumberOfRow;
		}
	}//eo NumberOfRows
	/// <summary>
	/// Gets the number of colounm.
	/// </summary>
	/// <value>The number of colounm.</value>
	public byte NumberOfColoumn
	{
		get
		{
			return _iNumberOfColoumn;
		}
	}//eo NumberOfColoumn
	/// <summary>
	/// Gets or sets a value indicating whether this instance is object setteled.
	/// </summary>
	/// <value><c>true</c> if this instance is object setteled; otherwise, <c>false</c>.</value>
	public bool IsObjectSetteled
	{
		get
		{
			return mbIsObjectSetelled;
		}
		set
		{
			mbIsObjectSetelled=value;
		}
	}//eo IsObjectSetteled
	//method to initialise the variables.
	void Start () 
	{
		moTileBGParent=new GameObject();
		moTileBGParent.name="TileBGParent";
		mGameManager= GameObject.Find("GameManager").GetComponent<GameManager>();
		mlMatchingObjects=new List<GameObject>();
		mlMachingObjectID=new List<int>();
		mlPrevMatchingObjectID=new List<int>();
		
		//initialising the object matrix.
		mObjectMatrix=new GameObject[_iNumberOfRow,_iNumberOfColoumn];
		//initialising the tile matrix.
		mbTileMatrix=new bool[_iNumberOfRow,_iNumberOfColoumn];
		//initialising the horizontal shift matrix.
		marrHorizontalShift=new byte[_iNumberOfColoumn];
		
		miObjectCount=0;
		mbIsObjectSetelled=true;

		GameObject objTilePrefab=null;
		//loop for row
		for(byte i=0;i<_iNumberOfRow;i++)
		{
			//loop for column
			for(byte j=0;j<_iNumberOfColoumn;j++)
			{
				// Tile backgrounds sit at cell centres (column+0.5, row+0.5), so casting an
				// object's x and y to byte yields its column and row; every lookup in this class
				// relies on that layout.
				objTilePrefab=Instantiate(_oTileObject,new Vector3(j+0.5f,i+0.5f,0.5f),Quaternion.identity) as GameObject;
				objTilePrefab.name=_oTileObject.name;
				objTilePrefab.transform.parent=moTileBGParent.transform;
				
				mbTileMatrix[i,j]=false;
				mObjectMatrix[i,j]=null;
			}//eo loop for column
		}
	}//eo Start
	
	// Update is called once per frame
	void Update ()
	{
		if(mbSettleObjectsVertical)
		{
			int fTemp=0;
			int fObjectCnt=0;
			for(byte j=0;j<_iNumberOfColoumn;j++)
			{
				for(byte i=0;i<_iNumberOfRow;i++)
				{
					// Rows are scanned bottom-up within each column, so fTemp counts the objects
					// already met and is the row each one falls to. Example: objects at rows 0, 2
					// and 5 of a column fall to rows 0, 1 and 2.
					if(mObjectMatrix[i,j])
					{
						if(_eType==MotionType.MoveTowards)
						{
							mObjectMatrix[i,j].transform.position=Vector2.MoveTowards(mObjectMatrix[i,j].transform.position,
							                                                      new Vector2(j+0.5f,fTemp+0.5f),Time.deltaTime*_iObjectVerticalSpeed);
						}
						else if(_eType==MotionType.Lerp)
						{
							mObjectMatrix[i,j].transform.position=Vector2.Lerp(mObjectMatrix[i,j].transform.position,
							                                                     new Vector2(j+0.5f,fTemp+0.5f),Time.deltaTime*_iObjectVerticalSpeed);
						
							// Lerp only approaches the target without reaching it exactly, so the
							// position snaps to it once it is approximately there; otherwise the
							// exact comparison below would never hold.
							if(Mathf.Approximately(mObjectMatrix[i,j].transform.position.y,fTemp+0.5f))
							{
								mObjectMatrix[i,j].transform.position=new Vector2(j+0.5f,fTemp+0.5f);
							}
						}
						// The exact float comparison works only because MoveTowards lands exactly
						// on the target and Lerp is snapped above.
						if(mObjectMatrix[i,j].transform.position.y==fTemp+0.5f)
						{
							fObjectCnt++;
							// Settling ends only when every counted object is in place during the
							// same frame; miObjectCount must equal the number of non-null matrix
							// cells, or this phase never finishes.
							if(fObjectCnt==miObjectCount)
							{
								// The matrix still holds objects at their old cells, so it is
								// rebuilt from the actual positions before the column shifts are
								// computed from row 0.
								RefreshTileMatrixAndObjectMatrix();
								mbSettleObjectsVertical=false;
								mbSettleObjectsHorizontal=true;
								CalculateHorizontalShift();
							}
						}
						// fTemp advances whether or not this object has arrived, so the target row
						// depends only on the order of objects within the column.
						fTemp++;
					}//eo if
				}//eo for loop
				// The target row restarts at the bottom for each column.
				fTemp=0;
			}//eo for loop
		}//eo if
		else if(mbSettleObjectsHorizontal)
		{
			int fObjectCnt=0;
			
			// Objects shift right by marrHorizontalShift of their column; rows stay the same
			// because the vertical phase already packed them down.
			for(int j=_iNumberOfColoumn-1;j>=0;j--)
			{
				for(int i=0;i<_iNumberOfRow;i++)
				{
					if(mObjectMatrix[i,j])
					{
						if(_eType==MotionType.MoveTowards)
						{
							mObjectMatrix[i,j].transform.position=Vector2.MoveTowards(mObjectMatrix[i,j].transform.position,
							                                                      new Vector2(j+0.5f+marrHorizontalShift[j],i+0.5f),Time.deltaTime*_iObjectHorizontalSpeed);
						}
						else if(_eType==MotionType.Lerp)
						{
							mObjectMatrix[i,j].transform.position=Vector2.Lerp(mObjectMatrix[i,j].transform.position,
							                                         new Vector2(j+0.5f+marrHorizontalShift[j],i+0.5f),Time.deltaTime*_iObjectHorizontalSpeed);

							if(Mathf.Approximately(mObjectMatrix[i,j].transform.position.x,j+0.5f+marrHorizontalShift[j]))
							{
								mObjectMatrix[i, j].transform.position=new Vector2(j+0.5f+marrHorizontalShift[j],i+0.5f);
							}
						}
						if(mObjectMatrix[i,j].transform.position.x==j+0.5f+marrHorizontalShift[j])
						{
							fObjectCnt++;
							if(fObjectCnt==miObjectCount)
							{
								// The matrix is rebuilt once every object has arrived, and only
								// then are remaining moves checked, so the check sees the final
								// layout.
								RefreshTileMatrixAndObjectMatrix();
								mbSettleObjectsHorizontal=false;
								mbIsObjectSetelled=true;
								CheckMatchPossibleOrNot();
							}
						}
					}//eo if
				}//eo for loop
			}//eo for loop
		}//eo else if
	}//eo Update
	/// <summary>
	/// Gets the status for specified tile
	/// </summary>
	/// <returns>true : Tile is filled with object.
	/// false : Tile is not filled with object.
	/// </returns>
	/// <param name="pfX">Position in X-Axsis</param>
	/// <param name="pfY">Position in Y-Axsis</param>
	public bool GetTileStatus(float pfX,float pfY)
	{
		// The array is indexed [row, column], so y comes first; the byte cast floors a cell-centre
		// coordinate to its index.
		return mbTileMatrix[(byte)pfY,(byte)pfX];
	}
	/// <summary>
	/// Sets the tiles status.
	/// </summary>
	/// <param name="pfX">Position in X-Axsis</param>
	/// <param name="pfY">Position in Y-Axsis</param>
	/// <param name="pbStatus">True : if tile is filled with object. false :if tile is not filled with object.</param>
	/// <param name="pobj">Object on the specified tile, if any</param>
	public void SetTileStatus(float pfX,float pfY,bool pbStatus,GameObject pobj)
	{
		byte iX=(byte)pfX;
		byte iY=(byte)pfY;
		
		mbTileMatrix[iY,iX]=pbStatus;
		mObjectMatrix[iY,iX]=pobj;
	}//eo SetTileStatus
	/// <summary>
	/// Resets the tiles and object matrix. Technically this method set the Playarea blank.
	/// </summary>
	public void ResetTilesStatus()
	{
		for(byte i=0;i<_iNumberOfRow;i++)
		{
			for(byte j=0;j<_iNumberOfColoumn;j++)
			{
				mbTileMatrix[i,j]=false;
				mObjectMatrix[i,j]=null;
			}//eo loop for column
		}
	}//eo ResetTilesStatus
	/// <summary>
	/// Raises the object touched at position event, and Method to 
	/// process user touch and match the objects.
	/// </summary>
	/// <param name="pPos">Position where is user has touched</param>
	public void OnObjectTouchedAtPosition(Vector2 pPos)
	{
		//Type cast to byte,the position
		byte iX=(byte)pPos.x;
		byte iY=(byte)pPos.y;
		
		//Get the GamePlayobject Component from the game object.
		GamePlayObject scrGamePlayObject= mObjectMatrix[iY,iX].GetComponent<GamePlayObject>();
		//store the object type of touched game object.
		iTypeTouched=scrGamePlayObject.ObjectType;
		
		//if object type is powerup then apply powerup.
		if(iTypeTouched==(byte)ObjectType.PowerUp)
		{
			// A power-up skips match searching, so touching a single power-up always acts.
			PowerUpObjectClicked(pPos);
		}
		else
		{
			//add to the list for checking the match.
			mlMachingObjectID.Add(scrGamePlayObject.ObjectID);
			mlMatchingObjects.Add(mObjectMatrix[iY,iX]);
			
			// The touched object is added before the search, so it counts toward the minimum of
			// two and cannot be added again by the ID check.
			SearchPattern(iY,iX);
			//if the list have at least 2 objects then its a match, and thn calculate destroy.
			if(mlMatchingObjects.Count>=2)
			{
				// A lone block (count 1) is neither destroyed nor scored; the lists are cleared
				// either way.
				DestroyMatchingObjects();
			}
			//clear the list
			mlMatchingObjects.Clear();
			mlMachingObjectID.Clear();
		}
	}//eo OnObjectTouchedAtPosition
	/// <summary>
	/// checking is there any more match possible on play area.
	/// </summary>
	private void CheckMatchPossibleOrNot()
	{
		//Get all the objects.
		GameObject[] oObjects=GameObject.FindGameObjectsWithTag("Object");
		// With zero or one object left no pair can exist, so the result is declared straight away.
		if(oObjects.Length>1)
		{
			bool fMatchPossible=false;
			foreach (GameObject obj in oObjects)
			{
				// IsMatchExist compares against iTypeTemp, so the type has to be stored in this
				// field before each call.
				iTypeTemp=obj.GetComponent<GamePlayObject>().ObjectType;
				
				//matching the objects.
				if(IsMatchExist((Vector2)obj.transform.position))
				{
					fMatchPossible=true;
					break;
				}
			}
			// Any power-up on the board counts as a possible move, because touching it always
			// acts.
			foreach (GameObject obj in oObjects)
			{
				if(obj.GetComponent<GamePlayObject>()._eType==ObjectType.PowerUp)
				{
					fMatchPossible=true;
					break;
				}
			}
			if(!fMatchPossible)
			{
				mGameManager.DeclareResult();
			}
		}
		else mGameManager.DeclareResult();
	}//eo CheckMatchPossibleOrNot
	/// <summary>
	/// process user touch on powerup.
	/// </summary>
	/// <param name="pPos">Position of power up/game play specilal object's position</param>
	private void PowerUpObjectClicked(Vector2 pPos)
	{
		if(DataHandler.GetSoundStatus())
		{
			_scrPlayAudio.PlayPowerupSound();
		}
		//Send the row and col value.
		byte iRow=(byte)pPos.y;
		byte iCol=(byte)pPos.x;
		//Random no for bomb/powerup type.
		byte iType=(byte)UnityEngine.Random.Range(0, 5);
		
		//Apply for Power Up on player touched position.
		ApplyPowerUp(iRow,iCol,iType);
		
		//apply a power at neighbour tiles.
		//left object
		if((iRow>=0 && iRow<=_iNumberOfRow-1)
		   &&((byte)(iCol-1)>=0 && (byte)(iCol-1)<=_iNumberOfColoumn-1))
		{
			if(mObjectMatrix[iRow,iCol-1])
			{
				ApplyPowerUp(iRow,(byte)(iCol-1),(byte)iType);
			}
		}
		//left up
		if((byte)(iRow-1)>=0 && (byte)(iRow-1)<=_iNumberOfRow-1
		   &&(byte)(iCol-1)>=0 && (byte)(iCol-1)<=_iNumberOfColoumn-1)
		{
			if(mObjectMatrix[iRow-1,iCol-1])
			{
				ApplyPowerUp((byte)(iRow-1),(byte)(iCol-1),(byte)iType);
			}
		}
		//up object
		if((byte)(iRow-1)>=0 && (byte)(iRow-1)<=_iNumberOfRow-1
		   &&(iCol)>=0 && (iCol)<=_iNumberOfColoumn-1)
		{
			if(mObjectMatrix[iRow-1,iCol])
			{
				ApplyPowerUp((byte)(iRow-1),(byte)(iCol),(byte)iType);
			}
		}
		//right up
		if((byte)(iRow-1)>=0 && (byte)(iRow-1)<=_iNumberOfRow-1
		   &&(byte)(iCol+1)>=0 && (byte)(iCol+1)<=_iNumberOfColoumn-1)
		{
			if(mObjectMatrix[iRow-1,iCol+1])
			{
				ApplyPowerUp((byte)(iRow-1),(byte)(iCol+1),(byte)iType);
			}
		}
		//right object
		if((iRow)>=0 && (iRow)<=_iNumberOfRow-1
		   &&(byte)(iCol+1)>=0 && (byte)(iCol+1)<=_iNumberOfColoumn-1)
		{
			if(mObjectMatrix[iRow,iCol+1])
			{
				ApplyPowerUp((byte)(iRow),(byte)(iCol+1),(byte)iType);
			}
		}
		//right down
		if((byte)(iRow+1)>=0 && (byte)(iRow+1)<=_iNumberOfRow-1
		   &&(byte)(iCol+1)>=0 && (byte)(iCol+1)<=_iNumberOfColoumn-1)
		{
			if(mObjectMatrix[iRow+1,iCol+1])
			{
				ApplyPowerUp((byte)(iRow+1),(byte)(iCol+1),(byte)iType);
			}
		}
		//down object
		if((byte)(iRow+1)>=0 && (byte)(iRow+1)<=_iNumberOfRow-1
		   &&(iCol)>=0 && (iCol)<=_iNumberOfColoumn-1)
		{
			if(mObjectMatrix[iRow+1,iCol])
			{
				ApplyPowerUp((byte)(iRow+1),(iCol),(byte)iType);
			}
		}
		//left down
		if((byte)(iRow+1)>=0 && (byte)(iRow+1)<=_iNumberOfRow-1
		   &&(byte)(iCol-1)>=0 && (byte)(iCol-1)<=_iNumberOfColoumn-1)
		{
			if(mObjectMatrix[iRow+1,iCol-1])
			{
				ApplyPowerUp((byte)(iRow+1),(byte)(iCol-1),(byte)iType);
			}
		}
		// As after a match, settling ends in the check for a remaining move, which declares the
		// result when the new colours leave none.
		ArrangeObjectsVertical();
	}//eo PowerUpObjectClicked
	/// <summary>
	/// Destroys the specified game object on tile and settle to new power up object.
	/// </summary>
	/// <param name="piRow">Row number for the tile</param>
	/// <param name="piCol">Column number for the tile</param>
	/// <param name="piType">Type of power up object</param>
	private void ApplyPowerUp(byte piRow, byte piCol,byte piType)
	{
		Vector2 currPos=Vector2.zero;
		// The new object takes over the old one's world position, which is still a cell centre.
		currPos=mObjectMatrix[piRow,piCol].transform.position;
		Destroy(mObjectMatrix[piRow,piCol]);
		// The matrix cell is emptied here; the replacement object is not recorded in it.
		mObjectMatrix[piRow,piCol]=null;
		//Instantiates power up object
		mGameManager.InstantiateObject(piType,currPos);
	}//eo ApplyPowerUp
	/// <summary>
	/// Searches and add the object in the list for match based on position and object type
	/// </summary>
	/// <param name="piRow">Row number for the tile</param>
	/// <param name="piCol">Column number for the tile</param>
	private void SearchPattern(byte piRow,byte piCol)
	{
        // Each direction is entered only when that neighbour is inside the board. An object is
        // added only when its ID is not yet in the list, which stops the flood fill from
        // revisiting cells and recursing without end.
        if (piRow > 0 && piRow <= _iNumberOfRow - 1
           && (byte)(piCol) >= 0 && (byte)(piCol) <= _iNumberOfColoumn - 1)
		{
            if ((mObjectMatrix[piRow - 1, piCol]) && mObjectMatrix[piRow - 1, piCol].GetComponent<GamePlayObject>().ObjectType == iTypeTouched)
			{
                GamePlayObject scrGamePlayObject = mObjectMatrix[piRow - 1, piCol].GetComponent<GamePlayObject>();
				if(!mlMachingObjectID.Exists(element => element==scrGamePlayObject.ObjectID))
                {
                    mlMatchingObjects.Add(mObjectMatrix[piRow - 1, piCol]);
					mlMachingObjectID.Add(scrGamePlayObject.ObjectID);
                    SearchPattern((byte)(piRow - 1), piCol);
				}
			}
		}
        if (piRow >= 0 && piRow < _iNumberOfRow - 1
           && (byte)(piCol) >= 0 && (byte)(piCol) <= _iNumberOfColoumn - 1)
		{
            if ((mObjectMatrix[piRow + 1, piCol]) && mObjectMatrix[piRow + 1, piCol].GetComponent<GamePlayObject>().ObjectType == iTypeTouched)
			{
                GamePlayObject scrGamePlayObject = mObjectMatrix[piRow + 1, piCol].GetComponent<GamePlayObject>();
				if(!mlMachingObjectID.Exists(element => element==scrGamePlayObject.ObjectID))
				{
                    mlMatchingObjects.Add(mObjectMatrix[piRow + 1, piCol]);
					mlMachingObjectID.Add(scrGamePlayObject.ObjectID);
                    SearchPattern((byte)(piRow + 1), piCol);
				}
			}
		}
        if (piCol > 0 && piCol <= _iNumberOfColoumn - 1
           && (byte)(piRow) >= 0 && (byte)(piRow) <= _iNumberOfRow - 1)
		{
            if ((mObjectMatrix[piRow, piCol - 1]) && mObjectMatrix[piRow, piCol - 1].GetComponent<GamePlayObject>().ObjectType
		        == iTypeTouched)
			{
                GamePlayObject scrGamePlayObject = mObjectMatrix[piRow, piCol - 1].GetComponent<GamePlayObject>();
				if(!mlMachingObjectID.Exists(element => element==scrGamePlayObject.ObjectID))
				{
                    mlMatchingObjects.Add(mObjectMatrix[piRow, piCol - 1]);
					mlMachingObjectID.Add(scrGamePlayObject.ObjectID);
                    SearchPattern((byte)(piRow), (byte)(piCol - 1));
				}
			}
		}
        if (piCol >= 0 && piCol < _iNumberOfColoumn - 1
           && (byte)(piRow) >= 0 && (byte)(piRow) <= _iNumberOfRow - 1)
		{
            if ((mObjectMatrix[piRow, piCol + 1]) && mObjectMatrix[piRow, piCol + 1].GetComponent<GamePlayObject>().ObjectType
		        == iTypeTouched)
			{
                GamePlayObject scrGamePlayObject = mObjectMatrix[piRow, piCol + 1].GetComponent<GamePlayObject>();
				if(!mlMachingObjectID.Exists(element => element==scrGamePlayObject.ObjectID))
				{
                    mlMatchingObjects.Add(mObjectMatrix[piRow, piCol + 1]);
					mlMachingObjectID.Add(scrGamePlayObject.ObjectID);
                    SearchPattern((byte)(piRow), (byte)(piCol + 1));
				}
			}
		}
	}//eo SearchPattern
	/// <summary>
	/// Method to check, the match exist with neighbour objects, by comparing object type.
	/// </summary>
	/// <returns><c>true</c>, if match exist <c>false</c> if match does not exist.</returns>
	/// <param name="pPos">Position of the game object.</param>
	private bool IsMatchExist(Vector2 pPos)
	{
		byte iX=(byte)pPos.x;
		byte iY=(byte)pPos.y;
		bool fExist=false;
		
		// Returns true for the first same-type neighbour among below, above, left and right;
		// diagonal cells do not count.
		if(iY>0 && iY<=_iNumberOfRow-1
		   &&(byte)(iX)>=0 && (byte)(iX)<=_iNumberOfColoumn-1
		   &&mObjectMatrix[iY-1,iX]
		   &&mObjectMatrix[iY-1,iX].GetComponent<GamePlayObject>().ObjectType==iTypeTemp)
		{
			fExist=true;
		}		
		else if((byte)(iY)>=0 && (byte)(iY)<_iNumberOfRow-1
		        &&(byte)(iX)>=0 && (byte)(iX)<=_iNumberOfColoumn-1
		        &&mObjectMatrix[iY+1,iX]
		        &&mObjectMatrix[iY+1,iX].GetComponent<GamePlayObject>().ObjectType==iTypeTemp)
		{
			fExist=true;
		}
		else if(iX>0 && iX<=_iNumberOfColoumn-1
				&&(byte)(iY)>=0 && (byte)(iY)<=_iNumberOfRow-1
		    	&&mObjectMatrix[iY,iX-1]
		    	&&mObjectMatrix[iY,iX-1].GetComponent<GamePlayObject>().ObjectType==iTypeTemp)
		{
			fExist=true;
		}
		else if((byte)(iX)>=0 && (byte)(iX)<_iNumberOfColoumn-1
		        &&(byte)(iY)>=0 && (byte)(iY)<=_iNumberOfRow-1
		    	&&mObjectMatrix[iY,iX+1]
		    	&&mObjectMatrix[iY,iX+1].GetComponent<GamePlayObject>().ObjectType==iTypeTemp)
		{
			fExist=true;
		}

		return fExist;
	}//eo IsMatchExist
	/// <summary>
	/// Method to process and destroy the matchng objects and settle other objects.
	/// It also instantiate the particle, when object gets destroyed.
	///
	/// It also calculate the matching objects, based on which it instantiates praise popups.
	/// </summary>
	private void DestroyMatchingObjects()
	{
		mGameManager.HideBlockScoreText();
		
		uint iObjectCount=(uint)mlMatchingObjects.Count;
		// The score grows with the square of the group size: 3 blocks give 3*3*5 = 45 and 6 give
		// 180.
		mGameManager.AddScore((uint)(iObjectCount*iObjectCount)*5);
		Vector2 popPos=Vector2.zero;
		
		foreach (GameObject obj in mlMatchingObjects)
		{
			//to instantiate the score
			Vector2 objPos=(Vector2)obj.transform.position;
			// Positions are summed so the score popup appears at the average of the cleared
			// blocks.
			popPos.x+=objPos.x;
			popPos.y+=objPos.y;
			
			//Instantiate destory object with effect.
			mGameManager.InstantiateObjectDestroyEffect((ObjectType)iTypeTouched,objPos);
			
			//removing from the tile matrix
			SetTileStatus(objPos.x,objPos.y,false,null);
			
			//Destroy the object
			Destroy(obj);
		}
		// iObjectCount is at least 2 here, so the division is never by zero.
		popPos.x/=(float)iObjectCount;
		popPos.y/=(float)iObjectCount;
		
		//instantiate score
		mGameManager.InstantiateScore((int)(iObjectCount*iObjectCount)*5,popPos);
		
		if(iObjectCount>=4)
		{
			//setting bound to maximum popups.
			if(iObjectCount>19)
				iObjectCount=19;
			//Instantiate the proper popup, according to matching objects.
			mGameManager.InstantiatePraisePopup((int)(iObjectCount-4));
		}
		//Playing various sound for blocks vanishing.
		if(DataHandler.GetSoundStatus())
		{
			// Any count clamped to 19 above is still at least 10 and plays the high sound.
			if(iObjectCount>=2&&iObjectCount<5)
			{
				_scrPlayAudio.PlayObjectDestroySoundLow();
			}
			else if(iObjectCount>=5 && iObjectCount<10)
			{
				_scrPlayAudio.PlayObjectDestroySoundMedium();
			}
			else 
			{
				_scrPlayAudio.PlayObjectDestroySoundHigh();
			}
		}
		//Clear the previous matching objects.
		mlPrevMatchingObjectID.Clear();
		ArrangeObjectsVertical();
	}//eo DestroyMatchingObjects
	/// <summary>
	/// Method to highlight the matching objects, and play sound on object selection.
	/// </summary>
	private void HighLightMatchingObjects()
	{
		//Get all the objects.
		GameObject[] oObjects=GameObject.FindGameObjectsWithTag("Object");
		//setting all highlights blank.
		foreach (GameObject obj in oObjects)
		{
			obj.transform.Find("Highlight").gameObject.SetActive(false);
		}
		//Show the score text.
		mGameManager.ShowBlockScoreText(mlMatchingObjects.Count);
		
		foreach (GameObject obj in mlMatchingObjects)
		{
			obj.transform.Find("Highlight").gameObject.SetActive(true);
		}
		//sound
		if(DataHandler.GetSoundStatus())
		{
			_scrPlayAudio.PlayObjectSelectionSound();
		}
	}//eo HighLightMatchingObjects
	/// <summary>
	/// Method to call for, after objects has destroyed, to settle the objects.
	/// </summary>
	public void ArrangeObjectsVertical()
	{
		CalculateObjectCount();
		// An empty board ends the level at once, with no settling phase.
		if(miObjectCount==0)
		{
			mGameManager.DeclareResult();
		}
		else
		{
			mbSettleObjectsVertical=true;
			mbIsObjectSetelled=false;
		}
	}//eo ArrangeObjectsVertical
	/// <summary>
	/// Refreshs Tile and object matrix based on current Play Area's
	/// condition.
	/// </summary>
	private void RefreshTileMatrixAndObjectMatrix()
	{
		// The matrices are rebuilt from scratch using every object tagged "Object", so an object
		// without that tag is dropped from the board.
		ResetTilesStatus();
		//Get all the game objects.
		GameObject[] oObjects=GameObject.FindGameObjectsWithTag("Object");
		foreach (GameObject obj in oObjects)
		{
			Vector2 objPos=(Vector2)obj.transform.position;
			SetTileStatus(objPos.x,objPos.y,true,obj);
		}
	}//eo RefreshTileMatrixAndObjectMatrix
	/// <summary>
	/// Calculates the objects count on the Play Area.
	/// </summary>
	private void CalculateObjectCount()
	{
		miObjectCount=0;
		for(byte i=0;i<_iNumberOfRow;i++)
		{
			for(byte j=0;j<_iNumberOfColoumn;j++)
			{
				if(mObjectMatrix[i,j])
				{
					miObjectCount++;
				}
			}//eo loop for column
		}
	}//eo CalculateObjectCount
	/// <summary>
	/// Calculates the amount of tiles to be shift horizontally to settle the objects.
	/// </summary>
	private void CalculateHorizontalShift()
	{
		//setting all the shifts to 0
		for(byte i=0;i<marrHorizontalShift.Length;i++)
		{
			marrHorizontalShift[i]=0;
		}
		// Column 0 is never tested because nothing lies to its left. For each column whose bottom
		// cell is empty, every column to its left shifts one step right. Example: on a 4-column
		// board with columns 1 and 3 empty, column 0 shifts 2 and column 2 shifts 1.
		for(int j=_iNumberOfColoumn-1;j>=1;j--)
		{
			if(!mObjectMatrix[0,j])
			{
				for(int k=j-1;k>=0;k--)
				{
					marrHorizontalShift[k]++;
				}
			}
		}//eo loop for column
	}//eo CalculateHorizontalShift
	/// <summary>
	/// Method to state, game has ended and disable no. of objects on Play Area.
	/// </summary>
	public void DisableTiles()
	{
		_oGamePlayBG.SetActive(false);
		moTileBGParent.SetActive(false);
	}
	/// <summary>
	/// Method to state, game has started and enable no. of tiles on Play Area.
	/// </summary>
	public void EnableTiles()
	{
		_oGamePlayBG.SetActive(true);
		moTileBGParent.SetActive(true);
	}
	/// <summary>
	/// Method to set the initial variable values for game play.
	/// </summary>
	public void SetDefaultParameters()
	{
		// Stops any settling still under way, so Update moves nothing until the next match starts
		// it again.
		mbSettleObjectsVertical = false;
		mbSettleObjectsHorizontal = false;
		mbIsObjectSetelled = true;
		mlPrevMatchingObjectID.Clear();
	}
}//eo class
