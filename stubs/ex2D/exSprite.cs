// Stand-in for ex2D's exSprite (the 2D sprite component of the ex2D library): it holds its colour
// and draws nothing.
using UnityEngine;

public class exSprite : MonoBehaviour
{
    public Color color = Color.white;
}
