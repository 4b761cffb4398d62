/*
 * Sends one GET with Unity's WWW from a fresh GameObject that hosts the coroutine, logs any error,
 * then passes itself to onFail or onSuccess; either callback may be null.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// One text request to the server on its own object; the object goes away once the answer is in.
/// </summary>
public class WebTextRequest : MonoBehaviour
{
    public string url;
    public string text;
    private System.Action<WebTextRequest> onSuccess;
    private System.Action<WebTextRequest> onFail;

    public static void Request(string url, System.Action<WebTextRequest> onSuccess, System.Action<WebTextRequest> onFail)
    {
        WebTextRequest req = new GameObject("WebTextRequest").AddComponent<WebTextRequest>();
        req.url = url;
        req.onSuccess = onSuccess;
        req.onFail = onFail;
        req.StartCoroutine(req.DoRequest());
    }

    private IEnumerator DoRequest()
    {
        WWW www = new WWW(url);
        yield return www;
        // Unity delays Destroy until the end of the frame, so the callbacks below still run.
        Destroy(gameObject);
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("WebTextRequest failed " + url + " " + www.error);
            if (onFail != null) onFail(this);
        }
        else
        {
            // Set before onSuccess, since callers such as TimeData.RequestTime read req.text.
            text = www.text;
            if (onSuccess != null) onSuccess(this);
        }
    }
}
