// Stand-in for the analytics SDK: an event is only written to the log.
using UnityEngine;

public static class RecordUtil
{
    public static void recordEvent(string eventName)
    {
        Debug.Log("RecordUtil.recordEvent: " + eventName);
    }
}
