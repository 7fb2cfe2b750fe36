using UnityEngine;

/// <summary>
/// The end screen's medals, one a star in order: a medal shows by its animation (played when newly
/// earned, set to its last frame when earned before).
/// </summary>
public class StarsVisualization : MonoBehaviour
{
    public GameObjectAnimation[] medals = new GameObjectAnimation[0];
}
