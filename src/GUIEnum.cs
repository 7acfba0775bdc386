/// <summary>
/// Named states for the GUI layer: fade modes, item kinds, the life stages of a GUI items manager,
/// alignment, and the direction and motion states of scrolling.
/// </summary>
public enum eFadeConditions
{
    NoFade,
    FadeInOnly,
    FadeOutOnly,
    FadeInAndOut
}
public enum eGUI_ITEM_TYPE
{
    Item,
    Image,
    Text,
    Button,
    AnimatingImage,
};
public enum eGUI_ITEMS_MANAGER_STATE 
{
    Enter, 
    Settled,
    Exiting,
    ExitComplete
};
public enum eGUIAlignment 
{
    Align_None, 
    Align_Center, 
    Align_Up,
    Align_Down
}
public enum eScrollType
{
    ScorllNone, 
    ScorllVertical, 
    ScorllHorizontal,
    ScorllAll
}
public enum eScrollState
{
    Scorll_Selected, 
    Scorll_Moved,
    Scorll_Thrown,
    Scorll_HitBound,
    Scorll_Settled
}
