using UnityEngine;

/// <summary>
/// Marks a tappable GUITexture of a screen; screens compare the item's name.
/// </summary>
public class GUIItem : MonoBehaviour
{
    /// <summary>
    /// Called when the item is tapped, before the screen hears of it.
    /// </summary>
    public virtual void OnTapped()
    {
    }
}
