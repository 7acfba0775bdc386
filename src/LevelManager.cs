using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections;

/// <summary>
/// Stores level layouts as XML, either as files or as Resources assets depending on _bAssetPath,
/// and keeps one unfinished level in PlayerPrefs.
/// </summary>
public class LevelManager : MonoBehaviour {
	
	//Access to the game mnaager for Instantiation and Destroy functions
	private GameManager mGameManager;
	
	//Tru if loading from the asset path
	public bool _bAssetPath;
	
	//ArrayList of objets
    private ArrayList alObjects;
		
	private void Start ()
	{
		//Cache game manager for initial use during level load.
		mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();				
		//Initialise the ArrayList
		alObjects = new ArrayList();		
	}
	
	/*
	 * Saves the level by adding the position and type to each object to an xml document 
	 */
	public void SaveElement(int iLevel, GameObject[] arrObjects)
	{		
		//Clear arraylist
		alObjects.Clear();
		
		//Add objcts to arraylist
		foreach ( GameObject go in arrObjects )
		{
			alObjects.Add( go );
		}
		
		//Set Arraylist to required size to meet the current entries
		alObjects.TrimToSize();
		
		//New XML document
		XmlDocument doc = new XmlDocument();
		
		//New element
	    XmlElement levelData = doc.CreateElement("Level");
		// Attribute order matters: LoadLevel reads targetScore by position as Attributes[1], so it
		// must stay second.
		levelData.SetAttribute("levelNumber", iLevel.ToString());
		levelData.SetAttribute("targetScore", mGameManager.TargetScore.ToString());
      	
       	XmlElement objects = doc.CreateElement("Objects");
		
		//Loop through saving position and type of each object
		foreach ( GameObject go in alObjects )
		{
			Vector3 v = go.transform.position;
			
			XmlElement objectData = doc.CreateElement("Object");
			// Keep the order type, x, y, z: both loaders read these as Attributes[0] to [3].
			objectData.SetAttribute("type", go.GetComponent<GamePlayObject>().ObjectType.ToString());
			objectData.SetAttribute("xPosition", v.x.ToString());
			objectData.SetAttribute("yPosition", v.y.ToString());
			objectData.SetAttribute("zPosition", v.z.ToString());
		   	objects.AppendChild(objectData);
		}
       	
		levelData.AppendChild(objects);
       	
		//Parent is the document itself
		doc.AppendChild(levelData);
		
		// Level 3 is written as "Level3Data.xml" in the "XML" folder, the same name and folder
		// LoadLevel builds through GetFilePath.
		WriteXMLData( doc.InnerXml, "Level" + iLevel + "Data.xml", "XML" );
	}
	
	/*
	*	Loads level from xml document
	*/
	public bool LoadLevel( byte iLevel )
	{
		bool bSuccess = true;
		byte iObjectType;
		Vector3 v = new Vector3();
		
		// From Resources the name has no extension and no folder, because "XML/" is prefixed
		// before Resources.Load.
		string sFile;
		
		//Check if loading from file path (not asset path)
		if( !_bAssetPath )
		{
			//Get the file path string
			sFile = GetFilePath( "Level" + iLevel + "Data.xml", "XML" );
		}else{
			//Get the asset path string
			sFile = "Level" + iLevel + "Data";
		}
		
        try 
		{
        	//New document
			XmlDocument xDoc;
			
			//Check if file path or asset path
			if( !_bAssetPath )
			{
				//New document
				xDoc = new XmlDocument();
				// A null resolver stops the loader from fetching external resources such as DTDs.
				xDoc.XmlResolver = null;
				//Load document from file
				xDoc.Load(sFile);
				
			}else{
				//New document from xml located in resource folder
				TextAsset textAsset = (TextAsset)UnityEngine.Resources.Load("XML/"+sFile);
				xDoc = new XmlDocument();
				xDoc.XmlResolver = null;
				xDoc.LoadXml(textAsset.text);
			}
			
			//Get document element
			XmlNode element = xDoc.DocumentElement;
			//Set target score
			uint iTargetScore;
			// TryParse leaves 0 when the text is not a number, so a bad value gives a target score
			// of 0 rather than an error.
			uint.TryParse(element.Attributes[1].Value, out iTargetScore );
			mGameManager.TargetScore = iTargetScore;

			//Get list of objects
			XmlNodeList xnList = xDoc.GetElementsByTagName("Object");

			//Check each object node to complete level
			for (int i = 0; (i < xnList.Count); i++)
			{
				//Get ObjectType
				byte.TryParse(  xnList[i].Attributes[0].Value, out iObjectType );
				//Get Vector3 Position
				float.TryParse(  xnList[i].Attributes[1].Value, out v.x );
				// v is reused for every object, but all three parts are overwritten on each pass,
				// so no value carries over.
				float.TryParse(  xnList[i].Attributes[2].Value, out v.y );
				float.TryParse(  xnList[i].Attributes[3].Value, out v.z );
				
				//Instantiate Object
				mGameManager.InstantiateObject( iObjectType, v );
			}
		}
		catch( System.Exception ex )
		{
			// Any failure, such as a missing file or attribute, returns false; objects
			// instantiated before the failure stay in the scene.
			print( ex.Data );
			bSuccess = false;
		}
		
		return bSuccess;
	}
	
	public void WriteXMLData (string data, string filename, string GameName)
	{
		// Create xml document in the app's Documents folder
		
		//Apps data save path
		string path = Application.persistentDataPath;		
		path += "/";				//as directoryPath is null and the only way to add a deeper directory is to add "/"
		
		//App data save path with App Path in string to learn deeper folders path
		string originalPath = Application.persistentDataPath.Substring(0, (Application.persistentDataPath.Length));
		
		//Cut of document folder
		originalPath = originalPath.Substring(0,originalPath.LastIndexOf('/'));
		
		//Edit the path to Document folder.
		if( !_bAssetPath )
		{
			// originalPath is the parent of persistentDataPath, e.g. ".../App/Documents" becomes
			// ".../App", so files go to ".../App/Documents/GameXmlDocuments/XML".
			path = originalPath + "/Documents/GameXmlDocuments/" + GameName;
		}else{
			path = originalPath + "/Assets/Resources/" + GameName;	
		}
		
		// CreateDirectory also creates any missing parent folders.
		if (Directory.Exists(path) == false)
	       	Directory.CreateDirectory(path);
		
		if( !_bAssetPath )
		{
			path = originalPath + "/Documents/GameXmlDocuments/" + GameName + "/";
		}else{
			path = originalPath + "/Assets/Resources/" + GameName + "/";
		}
		// This path must match GetFilePath, or LoadLevel will not find the file.
		File.WriteAllBytes (path + filename, System.Text.Encoding.ASCII.GetBytes(data));
	}
	
	/*
	 * Returns filepath for a file
	 */
	public string GetFilePath( string filename, string GameName )
	{
		string path = Application.persistentDataPath;		
		path += "/";	
		
		//App data save path with App Path in string to learn deeper folders path
		string originalPath = Application.persistentDataPath.Substring(0, (Application.persistentDataPath.Length));
		
		//Cut of document folder
		originalPath = originalPath.Substring(0,originalPath.LastIndexOf('/'));
		
		if( !_bAssetPath )
		{
			path = originalPath + "/Documents/GameXmlDocuments/" + GameName + "/";
		}else{
			path = originalPath + "/Assets/Resources/" + GameName + "/";
		}
		
		return (path + filename); 
	}
	
	/*
	* Destroys any saved level state
	*/
	public void CleanLevel( byte iLevel )
	{
        // Scene objects are removed even when no saved file exists.
        mGameManager.DestroyAllLevelObjects();

		string path = Application.persistentDataPath;		
		path += "/";				//as directoryPath is null and the only way to add a deeper directory is to add "/"
		
		//App data save path with App Path in string to learn deeper folders path
		string originalPath = Application.persistentDataPath.Substring(0, (Application.persistentDataPath.Length));
		
		originalPath = originalPath.Substring(0,originalPath.LastIndexOf('/'));
		
		if( !_bAssetPath )
		{
			path = originalPath + "/Documents/GameXmlDocuments/XML";
		}else{
			path = originalPath + "/Assets/Resources/XML";	
		}
		
		if (Directory.Exists(path))
		{
			if( !_bAssetPath )
			{
				path = originalPath + "/Documents/GameXmlDocuments/XML/Level" + iLevel + "Data.xml";
			}else{
				path = originalPath + "/Assets/Resources/XML/Level" + iLevel + "Data.xml";
			}
			
			// File.Delete does not throw when the file itself is missing.
			File.Delete( path );
		}
	}
	
	/// <summary>
	/// Only one saved state exists: each call overwrites the "SavedLevel" key.
	/// </summary>
	public void SaveCurrentLevelState( int piCurrentLevel, int piTargetScore, int piCurrentScore, GameObject[] arrObjects )
	{
		//Clear arraylist
		alObjects.Clear();
		
		//Add objcts to arraylist
		foreach ( GameObject go in arrObjects )
		{	
			alObjects.Add( go );
		}
		
		//Set Arraylist to required size to meet the current entries
		alObjects.TrimToSize();
		
		//New XML document
		XmlDocument doc = new XmlDocument();
		
		//New element
	    XmlElement levelData = doc.CreateElement("Level");
		levelData.SetAttribute("levelNumber", piCurrentLevel.ToString());
		levelData.SetAttribute("targetScore", mGameManager.TargetScore.ToString());
		// currentScore must stay third; LoadSavedLevelState reads it as Attributes[2].
		levelData.SetAttribute("currentScore", mGameManager.LevelScore.ToString());
      	
       	XmlElement objects = doc.CreateElement("Objects");
		
		//Loop through saving position and type of each object
		foreach ( GameObject go in alObjects )
		{
			Vector3 v = go.transform.position;
			
			XmlElement objectData = doc.CreateElement("Object");
			objectData.SetAttribute("type", go.GetComponent<GamePlayObject>().ObjectType.ToString());
			objectData.SetAttribute("xPosition", v.x.ToString());
			objectData.SetAttribute("yPosition", v.y.ToString());
			objectData.SetAttribute("zPosition", v.z.ToString());
		   	objects.AppendChild(objectData);
		}
       	
		levelData.AppendChild(objects);
       	
		//Parent is the document itself
		doc.AppendChild(levelData);
		
		PlayerPrefs.SetString( "SavedLevel", doc.InnerXml.ToString() );
	}
	
	/*
	*	Loads level from xml document
	*/
	public bool LoadSavedLevelState()
	{
		bool bSuccess = true;
		byte iObjectType;
		Vector3 v = new Vector3();
		
        try 
		{
        	//New document
			XmlDocument xDoc;
			
			xDoc = new XmlDocument();
			xDoc.XmlResolver = null;
			// If nothing was saved under the key, LoadXml throws and the method returns false.
			xDoc.LoadXml( PlayerPrefs.GetString( "SavedLevel" ) );
			
			//Get document element
			XmlNode element = xDoc.DocumentElement;
			//Set target score
			uint iSavedLevel = 0, iTargetScore = 0, iCurrentScore = 0;
			uint.TryParse(element.Attributes[0].Value, out iSavedLevel );
			uint.TryParse(element.Attributes[1].Value, out iTargetScore );
			uint.TryParse(element.Attributes[2].Value, out iCurrentScore );
			
			// The cast keeps only the low byte, so a saved level of 300 becomes 44.
			mGameManager.CurrentLevel = ( byte )iSavedLevel;
			mGameManager.TargetScore = iTargetScore;
			mGameManager.LevelScore = iCurrentScore;
			
			//Get list of objects
			XmlNodeList xnList = xDoc.GetElementsByTagName("Object");

			//Check each object node to complete level
			for (int i = 0; (i < xnList.Count); i++)
			{
				//Get ObjectType
				byte.TryParse(  xnList[i].Attributes[0].Value, out iObjectType );
				//Get Vector3 Position
				float.TryParse(  xnList[i].Attributes[1].Value, out v.x );
				float.TryParse(  xnList[i].Attributes[2].Value, out v.y );
				float.TryParse(  xnList[i].Attributes[3].Value, out v.z );
				
				//Instantiate Object
				mGameManager.InstantiateObject( iObjectType, v );
			}
		}
		catch( System.Exception )
		{
			bSuccess = false;
		}
		
		return bSuccess;
	}
}
