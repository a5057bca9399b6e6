/*
 * Two serializable classes with only public fields, one per glyph and one per kerning pair, and no
 * logic.
 */
using UnityEngine;

/// <summary>
/// Serializable lets Unity store these fields inside the objects that hold them.
/// </summary>
[System.Serializable]
public class tk2dFontChar
{
    public Vector3 p0;
    public Vector3 p1;
    public Vector3 uv0;
    public Vector3 uv1;
    public bool flipped;
    public Vector2[] gradientUv;
    public float advance;
    public int channel;
}

[System.Serializable]
public class tk2dFontKerning
{
    public int c0;
    public int c1;
    public float amount;
}
