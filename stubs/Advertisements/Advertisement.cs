// Stand-in for the Unity Ads network (UnityEngine.Advertisements): a rewarded video is always ready and finishes at the next frame; interstitials and banners only log.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public static class Advertisement
    {
        static Action<ShowResult> showing;
        static int shownFrame;

        static Advertisement()
        {
            Host.OnFrame += () =>
            {
                if (showing == null || Time.frameCount <= shownFrame) return;
                Action<ShowResult> finished = showing;
                showing = null;
                finished(ShowResult.Finished);
            };
            Host.OnReset += () => showing = null;
        }

        public static bool isShowing { get { return showing != null; } }

        public static bool IsReady(string placementId)
        {
            // Always true in this stub, while Unity Ads reports true only for a placement that has
            // loaded.
            return true;
        }

        public static void Show(string placementId, Action<ShowResult> resultCallback)
        {
            Debug.Log("Ads: video " + placementId);
            if (showing != null) { resultCallback(ShowResult.Failed); return; }
            showing = resultCallback;
            shownFrame = Time.frameCount;
        }

        public static void Show(string placementId)
        {
            // Only logs, whereas the real call shows an ad and sets isShowing.
            Debug.Log("Ads: interstitial " + placementId);
        }

        public static class Banner
        {
            public static void Show(string placementId)
            {
                Debug.Log("Ads: banner " + placementId);
            }

            public static void Hide()
            {
                Debug.Log("Ads: banner hidden");
            }
        }
    }
}
