using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the splash image, then loads the main scene.
/// </summary>
public class StartingObject : MonoBehaviour {
	
	/*
	 *Splash image
	 */ 
	public Texture2D _tSplash;
	
	/// <summary>
	/// Seconds the splash stays on screen before "Scene" loads.
	/// </summary>
	public float _fDelay;	
		
	/*
	 * Initialisation
	 */
	void Start()
	{
		StartCoroutine( LoadGameScene() );
	}
	
	IEnumerator LoadGameScene()
	{

		/*
		 * Starts after initial launch, set in prefs to overcome the issue of reloading the splash
		 * screen scene each time the player goes to the main menu from the game.
		 */
		PlayerPrefs.SetInt("OnLaunch", 1);
		
		
		yield return new WaitForSeconds( _fDelay );
		
		// The scene named "Scene" must be included in the build.
		Application.LoadLevel("Scene");
	}
	
	/*
	 * Render the sploash image on screen
	 */
	void OnGUI()
	{
		// Called every frame until the scene changes; the image is stretched to the full screen.
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), _tSplash );
	}
}
