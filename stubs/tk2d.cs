// Small working replacement for the 2D Toolkit (tk2d) classes that src/ uses: tk2d is a paid asset
// that no registry serves. Called members only; the host prints what they hold.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = string.Empty;

    // tk2d rebuilds its mesh from text here; with no mesh, the text shows as it stands.
    public void Commit()
    {
    }
}

public class tk2dUIProgressBar : MonoBehaviour
{
    private float value;

    // Held between 0 and 1.
    public float Value
    {
        get { return value; }
        set { this.value = System.Math.Clamp(value, 0f, 1f); }
    }
}

public class tk2dSlicedSprite : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}
