// Stand-in for UnityEngine.Material (Unity engine): a colour; shader keywords change nothing.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public void EnableKeyword(string keyword)
        {
        }
        public void DisableKeyword(string keyword)
        {
        }
    }
}
