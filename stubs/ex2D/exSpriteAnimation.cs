// Stand-in for ex2D's exSpriteAnimation (frame-by-frame sprite animation of the ex2D library) and
// its clip asset: it remembers the clip and frame it was set to and draws nothing.
using UnityEngine;

public class exSpriteAnimClip : Object
{
}

public class exSpriteAnimation : MonoBehaviour
{
    public exSpriteAnimClip defaultAnimation;

    public string CurrentClipName { get; private set; }
    public int CurrentFrame { get; private set; }

    /// <summary>
    /// Shows the given frame of the named clip.
    /// </summary>
    public void SetFrame(string name, int frame)
    {
        CurrentClipName = name;
        CurrentFrame = frame;
    }
}
