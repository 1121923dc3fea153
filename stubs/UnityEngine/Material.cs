// Stand-in for UnityEngine.Material (Unity engine): a colour and the shader keywords switched on.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        HashSet<string> keywords = new HashSet<string>();
        public Color color = Color.white;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }
}
