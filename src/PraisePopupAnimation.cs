/*
 * Moves a sprite toward _fDy above its start while fading it at _fFadeOutSpeed per second, then
 * destroys it; a speed of 2 fades it in half a second. It runs during play, level complete and
 * game over, and stops otherwise.
 */
using UnityEngine;

public class PraisePopupAnimation : MonoBehaviour 
{
    private GameManager mGameManager;
    public float _fDy;
    public float _fMoveSpeed = 0;
    public float _fFadeOutSpeed = 0;
    private float mfAlpha;
    private Vector3 mv3Pos;
    private SpriteRenderer mtRenderer;
    private Color mcColor;

    private void Start () 
    {
        mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        mv3Pos = transform.position;
        mtRenderer = gameObject.GetComponent<SpriteRenderer>();
        mcColor = mtRenderer.color;
        mfAlpha = 1;
    }
	
	private void Update () 
    {
        if(mGameManager.IsGamePlayActive || mGameManager.IslevelComplete || mGameManager.IsGameOver)
        {
            // The target is fixed from the start position, so the sprite stops at that height if
            // the fade lasts longer.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(mv3Pos.x,mv3Pos.y +_fDy,mv3Pos.z), Time.deltaTime * _fMoveSpeed);
            mfAlpha =Mathf.MoveTowards(mfAlpha, 0, Time.deltaTime * _fFadeOutSpeed);
            mtRenderer.color = new Color(mcColor.r,mcColor.g,mcColor.b,mfAlpha);
            // Exact zero is reached because MoveTowards stops on its target.
            if(mfAlpha ==0)
            {
                Destroy(gameObject);
            }
        }
	}
}
