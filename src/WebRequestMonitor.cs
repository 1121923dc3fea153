/*
 * Gets the current UTC time from the Date header of an HTTP GET. onStart runs at once, then the
 * coroutine calls onSuccess with the time or calls onFail.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

public class WebRequestMonitor : MonoBehaviour
{
    public void GetGMTUniversalTime(Action onStart, Action<string> onSuccess, Action onFail)
    {
        if (onStart != null)
        {
            onStart();
        }
        StartCoroutine(GainGMTTime(onSuccess, onFail));
    }

    IEnumerator GainGMTTime(Action<string> onSuccess, Action onFail)
    {
        string url = Environment.GetEnvironmentVariable("TIME_SERVER_URL");
        UnityWebRequest request = UnityWebRequest.Get(string.IsNullOrEmpty(url) ? "http://127.0.0.1:8125/" : url);
        yield return request.SendWebRequest();
        DateTime time;
        // A network or HTTP error, or a Date header that is missing or not in RFC 1123 form, sends
        // the call to onFail.
        if (request.isNetworkError || request.isHttpError
            || !DateTime.TryParseExact(request.GetResponseHeader("Date"), "r", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time))
        {
            if (onFail != null)
            {
                onFail();
            }
        }
        else if (onSuccess != null)
        {
            // Fields are not zero-padded and hours run 0 to 23, joined by slashes as
            // year/month/day/hour/minute/second.
            onSuccess(time.ToString("yyyy'/'M'/'d'/'H'/'m'/'s", CultureInfo.InvariantCulture));
        }
    }
}
