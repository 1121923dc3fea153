// Stand-in for UnityEngine.Animator and AnimationCurve (Unity engine): the animator records what it was asked to play; the curve is linear between keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public List<string> asked { get; } = new List<string>();
        /// <summary>
        /// Only records the state name, whereas Unity's Animator switches to that state and
        /// animates it.
        /// </summary>
        public void Play(string stateName) => asked.Add(stateName);
        public void Play(int stateNameHash) => asked.Add(stateNameHash.ToString());
        public void SetTrigger(string name) => asked.Add(name);
        public void StopRecording()
        {
        }
    }

    public class AnimationCurve
    {
        List<Vector2> keys = new List<Vector2>();

        public int AddKey(float time, float value)
        {
            int i = keys.FindIndex(k => k.x > time);
            if (i < 0) i = keys.Count;
            keys.Insert(i, new Vector2(time, value));
            return i;
        }

        public float Evaluate(float time)
        {
            if (keys.Count == 0) return 0;
            if (time <= keys[0].x) return keys[0].y;
            // Draws straight lines between keys, while Unity's curve interpolates using the key
            // tangents.
            for (int i = 1; i < keys.Count; i++)
                if (time <= keys[i].x)
                    return keys[i - 1].y + (keys[i].y - keys[i - 1].y) * (time - keys[i - 1].x) / (keys[i].x - keys[i - 1].x);
            return keys[keys.Count - 1].y;
        }
    }
}
