using UnityEngine;

public enum cubeTpye
{
    Normal,
    Corner
}

/// <summary>
/// A piece of the track. A corner piece turns the ball left or right when it reaches the piece's
/// ConerCube trigger.
/// </summary>
public class CubeBase : MonoBehaviour
{
    public cubeTpye cbTpye;
    public bool isleft;
}
