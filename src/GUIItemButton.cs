using UnityEngine;

/// <summary>
/// A button that shows its selected image while a finger is on it and its normal image otherwise.
/// </summary>
public class GUIItemButton : GUIItem
{
    public Texture2D _texNormalState;
    public Texture2D _texHoverState;
    public Texture2D _texSelectedState;
    public Texture2D _texDisabledState;

    void Update()
    {
        if (Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition))
            guiTexture.texture = _texSelectedState;
        else
            guiTexture.texture = _texNormalState;
    }
}
