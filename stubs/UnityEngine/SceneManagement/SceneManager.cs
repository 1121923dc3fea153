// Stand-in for UnityEngine.SceneManagement (Unity engine): imported by the scripts, nothing in it is used; one scene only.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
