// Stand-in for the phone platform behind ExternalInterfaceHandler (ads, store, leaderboard,
// rating, quit): prints what the phone would do and answers. A purchase answers "false" (unpaid)
// unless a test's own call has set PurchasePays.
using System;
using UnityEngine;

public static class PhonePlatform
{
    /// <summary>Only a test sets this; the start never does.</summary>
    public static bool PurchasePays;

    /// <summary>Takes the number of an eEXTERNAL_REQ_TYPE and the request's id.</summary>
    public static string Request(int reqType, string id)
    {
        string answer = "true";
        string what;
        switch (reqType)
        {
            case 2: case 3:
                answer = PurchasePays ? "true" : "false";
                what = "purchase " + id + (PurchasePays ? " paid" : " not paid");
                break;
            case 4: what = "banner shown at top"; break;
            case 5: what = "banner shown at bottom"; break;
            case 6: what = "full-screen ad shown"; break;
            case 7: what = "banner hidden"; break;
            case 8: what = "full-screen ad hidden"; break;
            case 9: what = "score " + id + " posted"; break;
            case 12: what = "leaderboard shown"; break;
            case 14: what = "rating asked"; break;
            case 19: what = "quit"; break;
            default: what = "request " + reqType + " " + id; break;
        }
        Console.WriteLine("[phone] " + what);
        if (reqType == 19) Application.Quit();
        return answer;
    }
}
