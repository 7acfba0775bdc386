/// <summary>
/// Explicit values are kept so stored or compared numbers stay stable.
/// </summary>
public enum ActionState
{
    ActionNotRunning = 0,
    ActionRun = 1,
    ActionPause = 2,
    ActionComplete = 3
}

public enum EaseActionType
{
    EaseNone = 0,
    EaseNormal = 1,
    EaseCubic = 2,
    EaseExponential = 3,
    EaseElastic = 4
}

public enum EaseType
{
    EaseIn = 0,
    EaseOut = 1,
    EaseInOut = 2
}
/// <summary>
/// The five colors come first and PowerUp last at 5, so code that uses values 0 to 4 for plain
/// colors must keep this order.
/// </summary>
public enum ObjectType 
{
    Blue =0, 
    Green= 1,
    Red = 2,
    Yellow =3,
    Purple = 4,
    PowerUp =5,
};
public enum eADS_DISPLAY_INTERVAL_TYPE //Determines the interval type
{
    TimeDelay = 0,
    Counter = 1
};

/// <summary>
/// The numeric values are part of the contract with the external interface. Do not renumber them;
/// add new entries at the end.
/// </summary>
public enum eEXTERNAL_REQ_TYPE//Request type sent to the external interface
{
    Initialize = 0,                     //Calls when the external interface is initialized
    GetInAppData = 1,                 //Calls when the in app data needs to be given to the external interface
    InAppConsumable = 2,              //Calls when the external system confirms it bought something
    InAppNonConsumable = 3,           //Calls when the external system conforms it bought something
    Show_Banner_Top_Ads = 4,            //Calls when it needs to show the external ads
    Show_Banner_Bottom_Ads = 5,            //Calls when it needs to show the banner ads
    Show_FullScreen_Ads = 6,          //Calls when external ads needs to be shown
    Hide_Banner_Ads = 7,                //Calls when ads needs to be hidden
    Hide_FullScreen_Ads = 8,          //Calls when the externall systems need to hide their ads
    Send_Score = 9,                   //Calls when the score needs to be passed to the external systems
    Send_Achievement = 10,            //Calls when the achievement for the external systems needs to be shown
    Send_Flurry = 11,                 //Calls when the external flurry data needs to be passed
    Show_Score = 12,                  //Calls when it needs to show the score form the external system
    Show_Achievement = 13,            //Calls when the external achievement system needs to be shown
    RateApplication = 14,             //Calls when the external rating is needed
	ShowPopup = 15,                   //Calls when it needs to show the rating + ads popup
	/// <summary>
	/// Entries 16 to 23 have no fixed meaning here beyond their names and numbers.
	/// </summary>
	Facebook = 16,
	Twitter = 17,
	MoreGames = 18,
	ApplicationQuit = 19,
	StartLoadingScreen = 20,
	StopLoadingScreen = 21,
	GoogleAnalyticsScreen = 22,  //Calls to view screen Action
	GoogleAnalyticsEvent = 23  //Calls to view Event Action

};
