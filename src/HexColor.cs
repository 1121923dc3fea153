/*
 * Parses an eight-digit RRGGBBAA hex string into a colour, scaling each pair by 255.
 */
using System;
using UnityEngine;

public class HexColor
{
    public static Color HexToColor(string hex)
    {
        // A leading # is not handled. "FF800080" gives (1, 0.502, 0, 0.502), and fewer than eight
        // characters makes Substring throw.
        float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
        float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
        float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
        float a = Convert.ToInt32(hex.Substring(6, 2), 16) / 255f;
        return new Color(r, g, b, a);
    }
}
