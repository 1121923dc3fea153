// Stand-in for UnityEngine.Application, RuntimePlatform, QualitySettings and Screen (Unity engine): an Android-like player on a 1080x1920 screen.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => Host.Quit();
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
