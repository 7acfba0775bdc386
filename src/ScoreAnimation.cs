/*
 * Moves a TextMesh toward _fDy above where it started while fading it at _fFadeOutSpeed per
 * second, then destroys it at zero alpha. It runs during play, level complete and game over.
 */
using UnityEngine;

public class ScoreAnimation : MonoBehaviour 
{
    private GameManager mGameManager;
    public float _fDy;
    public float _fMoveSpeed = 0;
    public float _fFadeOutSpeed = 0;
    private float mfAlpha;
    private Vector3 mv3Pos;
    private TextMesh mtMesh;
    private Color mcColor;

    private void Start () 
    {
        mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        mv3Pos = transform.position;
        mtMesh = gameObject.GetComponent<TextMesh>();
        mcColor = mtMesh.color;
        mfAlpha = 1;
    }
	
	private void Update () 
    {
        if(mGameManager.IsGamePlayActive || mGameManager.IslevelComplete || mGameManager.IsGameOver)
        {
            // The target comes from the start position, so the text stops at that height even if
            // the fade continues.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(mv3Pos.x,mv3Pos.y +_fDy,mv3Pos.z), Time.deltaTime * _fMoveSpeed);
            mfAlpha =Mathf.MoveTowards(mfAlpha, 0, Time.deltaTime * _fFadeOutSpeed);
            mtMesh.color = new Color(mcColor.r,mcColor.g,mcColor.b,mfAlpha);
            if(mfAlpha ==0)
            {
                Destroy(gameObject);
            }
        }
    }

}
