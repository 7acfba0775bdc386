using UnityEngine;

/// <summary>
/// Moves its item out to the left when its screen exits: it waits _InitialStartDelay seconds, then
/// slides one screen width over _Duration seconds.
/// </summary>
public class MenuItemExitAnim : MonoBehaviour
{
    public float _InitialStartDelay;
    public float _Duration;

    private bool mbIsExiting;
    private float mfElapsed;
    private Vector3 mv3StartPos;

    /// <summary>
    /// Seconds from the start of the exit until the item is out.
    /// </summary>
    public float ExitTime
    {
        get { return _InitialStartDelay + _Duration; }
    }

    public void StartExit()
    {
        mbIsExiting = true;
        mfElapsed = 0;
        mv3StartPos = transform.position;
    }

    void Update()
    {
        if (!mbIsExiting)
            return;
        mfElapsed += Time.deltaTime;
        float lfProgress = _Duration > 0 ? Mathf.Clamp01((mfElapsed - _InitialStartDelay) / _Duration) : 1;
        transform.position = new Vector3(mv3StartPos.x - lfProgress, mv3StartPos.y, mv3StartPos.z);
    }
}
