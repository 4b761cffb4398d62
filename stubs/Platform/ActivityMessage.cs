// Stand-in for the channel's sign-in SDK messenger: no channel here, so every request fails.
using System;
using UnityEngine;

public class ActivityMessage
{
    public static ActivityMessage INSTANCE = new ActivityMessage();

    public void SendClickRequest(string type, object activity, Action<string> onSuccess, Action<string> onFail, Action<string> onCancel)
    {
        Debug.Log("ActivityMessage " + type + ": no sign-in SDK");
        onFail("fail");
    }
}
