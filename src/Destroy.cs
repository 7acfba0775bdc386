using UnityEngine;

//Class to destroy the seleted object.
public class Destroy : MonoBehaviour 
{
	//after which time object should get destroyed.
	public float _fDestroyDelay;
	
	// Use this for initialization
	void Start () 
	{
		// Starts a timer that removes the host object after _fDestroyDelay seconds; a delay of
		// zero removes it at the end of the current frame.
		Destroy(gameObject,_fDestroyDelay );
	}//eo Start
}//eo class
