/*
 * Scales a sprite from _fStartScale to _fEndScale at _fScaleSpeed per second, then fades it at
 * _fFadeOutSpeed per second and destroys it at zero alpha. Nothing advances unless gameplay is
 * active, so it freezes while the game is paused.
 */
using UnityEngine;

public class PopAnimation : MonoBehaviour 
{
    private GameManager mGameManager;
    public float _fStartScale;
    public float _fEndScale;
    private float mfScale;
    public float _fScaleSpeed = 0;
    public float _fFadeOutSpeed = 0;
    private float mfAlpha;
    private bool mbFade;
    private SpriteRenderer msRenderer;
    private Color mcColor;

    private void Start () 
    {
        mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        msRenderer = gameObject.GetComponent<SpriteRenderer>();
        mcColor = msRenderer.color;
        mfScale = _fStartScale;
        mfAlpha = 1;
        transform.localScale = new Vector2(mfScale,mfScale);
    }
	
	private void Update () 
    {
        if(mGameManager.IsGamePlayActive)
        {
            mfScale = Mathf.MoveTowards(mfScale, _fEndScale, Time.deltaTime * _fScaleSpeed);
            transform.localScale = new Vector2(mfScale,mfScale);
            // MoveTowards lands exactly on its target, so this equality is reached, and the fade
            // starts only after the scale arrives.
            if(!mbFade && mfScale == _fEndScale)
            {
                mbFade = true;
            }
            if(mbFade)
            {
                mfAlpha =Mathf.MoveTowards(mfAlpha, 0, Time.deltaTime * _fFadeOutSpeed);
                msRenderer.color = new Color(mcColor.r,mcColor.g,mcColor.b,mfAlpha);
                if(msRenderer.color.a == 0)
                {
                    Destroy(gameObject);
                }
            }
        }
	}
}
