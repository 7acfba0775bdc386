using UnityEngine;

/// <summary>
/// Passes each request to the phone platform by the number of its eEXTERNAL_REQ_TYPE, and hands
/// the answer to the caller's callback, when there is one, with the same type and id.
/// </summary>
public class ExternalInterfaceHandler : MonoBehaviour
{
    public delegate void ReceivedCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus);

    public static ExternalInterfaceHandler Instance;

    void Awake()
    {
        Instance = this;
    }

    public void SendRequest(eEXTERNAL_REQ_TYPE reqType, string requestedId)
    {
        SendRequest(reqType, requestedId, null);
    }

    public void SendRequest(eEXTERNAL_REQ_TYPE reqType, string requestedId, ReceivedCallBack callBack)
    {
        string lstrStatus = PhonePlatform.Request((int)reqType, requestedId);
        if (callBack != null)
            callBack(reqType, requestedId, lstrStatus);
    }
}
