// Stand-in for UnityEngine.Time (Unity engine): the frame clock of Host, 60 frames a second, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; } = 1 / 60f;
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime => 1 / 60f;
        public static int frameCount { get; internal set; }
    }
}
