using System.Collections;
using UnityEngine;

/// <summary>
/// Plays menu and gameplay clips only while sound is switched on in DataHandler.
/// </summary>
public class PlayAudio : MonoBehaviour {
	
	// Audio for menu and game
	public AudioClip _aClick;
	public AudioClip _aGameOver;
	public AudioClip _aLevelCleared;
	public AudioClip _aLevelClearedCracker;
	public AudioClip _aObjectDestroyLow;		//LowScore
	public AudioClip _aObjectDestroyMedium;		//MediumScore	
	public AudioClip _aObjectDestroyHigh;		//HighScore	
	public AudioClip _aPowerUp;					//Audio for Firework
	public AudioClip _aObjectSelection;
	public AudioClip _aFinalBreaking;

	/* Delegate declaration. */
	public delegate void AudioCallback();

	/* Plays a sound clip through a temporary AudioSource added to the GameObject, which is destroyed once the sound has finished. Does not interrupt or overlap/delay other sounds played from the same script instance. */
	public void PlaySound_newStyle(AudioClip clip)
	{
		// With sound off, no AudioSource is created.
		if ( !DataHandler.GetSoundStatus() )
		    return;

		//Create New AudioObject
		AudioSource audioSourceTemp = gameObject.AddComponent<AudioSource>();
		// A new AudioSource for each call lets clips overlap instead of cutting each other off.
		audioSourceTemp.volume = 1;
		audioSourceTemp.PlayOneShot(clip);
        
		// The source is removed only after the clip's full length has passed, so it is not
		// destroyed while playing.
		StartCoroutine(DelayedCallback(clip.length, () => {
			Destroy(audioSourceTemp);
		}));
    }

    /* Coroutine which effectively acts as an asynchronous Invoke in the same script instance which created it. */
    IEnumerator DelayedCallback(float time, AudioCallback callback)
	{
		/* 'yield' tells the program, that it is supposed to come back here
		 * after the time has passed. See documentation for 'yield'. */
		yield return new WaitForSeconds(time);
		callback();
    }
	
	/*
	*	Click Audio
	*/
	public void PlayClickSound()
	{
		PlaySound_newStyle( _aClick );
	}
	
	/*
	* Plays Game Over Audio
	*/
	public void PlayGameOverSound()
	{
		PlaySound_newStyle( _aGameOver );
	}
	
	/*
	*	Plays Level Cleared Audio
	*/
	public void PlayLevelClearedSound()
	{
		PlaySound_newStyle( _aLevelCleared );
	}
	
	/*
	*	Plays Cracker Sound
	*/
	public void PlayLevelClearedCrackerSound()
	{
		PlaySound_newStyle( _aLevelClearedCracker );
	}
	
	/*
	* Play Object Destroy (score dependant)
	*/
	
	public void PlayObjectDestroySoundLow()
	{
		PlaySound_newStyle( _aObjectDestroyLow );
	}
	
	public void PlayObjectDestroySoundMedium()
	{
		PlaySound_newStyle( _aObjectDestroyMedium );	
	}
	
	public void PlayObjectDestroySoundHigh()
	{
		PlaySound_newStyle( _aObjectDestroyHigh );	
	}
	
	/*
	*	powerUp
	*/
	public void PlayPowerupSound()
	{
		PlaySound_newStyle( _aPowerUp );
	}
	
	public void PlayObjectSelectionSound()
	{
		PlaySound_newStyle( _aObjectSelection );
	}
	
	public void PlayFinalBreakingSound()
	{
		PlaySound_newStyle( _aFinalBreaking );
	}

}
