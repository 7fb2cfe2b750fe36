// Stand-ins for the plug-in manager's GUI copies of the game's touch collider and animation
// components, which the game's declarations name.
using UnityEngine;

public class ObserverColliderPMGUI : MonoBehaviour
{
}

public class GameObjectAnimationPMGUI : MonoBehaviour
{
}
