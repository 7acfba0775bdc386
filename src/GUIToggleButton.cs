using UnityEngine;

/// <summary>
/// A two-state button. Index 0 of _TextureForState is the "on" image and index 1 the "off" image;
/// the item's name ends in "On" or "Off" to match, so a screen reads the new state from the name.
/// </summary>
public class GUIToggleButton : GUIItem
{
    public Texture2D[] _TextureForState;

    /// <summary>
    /// A tap moves the toggle to its other state, texture and name, before the screen hears of it.
    /// </summary>
    public override void OnTapped()
    {
        bool lbWasOn = name.EndsWith("On");
        guiTexture.texture = _TextureForState[lbWasOn ? 1 : 0];
        name = name.Substring(0, name.Length - (lbWasOn ? 2 : 3)) + (lbWasOn ? "Off" : "On");
    }
}
