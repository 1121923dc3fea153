// Stand-in for the Umeng analytics SDK (Umeng.Analytics): events are logged.
namespace Umeng
{
    public class Analytics
    {
        public static void Event(string eventId)
        {
            UnityEngine.Debug.Log("Umeng: " + eventId);
        }
    }
}
