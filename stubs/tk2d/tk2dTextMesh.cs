// Stand-in for 2D Toolkit's tk2dTextMesh (headless, state only, see README).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;
    public Color color2 = Color.white;
    public Vector3 scale = Vector3.one;
}
