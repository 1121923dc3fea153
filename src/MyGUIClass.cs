/*
 * Holds a font and a material reference, with no behaviour.
 */
using UnityEngine;

namespace CProj
{
    public class MyGUIClass : MonoBehaviour
    {
        public Font font;
        public Material FontMater;
    }
}
