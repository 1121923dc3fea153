// Stand-in for UnityEngine.Sprite, Font and AudioClip (Unity engine): blank art assets known by name only.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }
}
