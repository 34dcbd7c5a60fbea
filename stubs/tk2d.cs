// Replacement for 2D Toolkit: a sprite's colour and a text mesh's text; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
}
