/*
 * Sends AnimationStart to AnimObject when a Vehicle-layer collider enters this trigger and
 * AnimationBack when it leaves; colliders on other layers are ignored.
 */
using UnityEngine;

public class UniversalTrigger : MonoBehaviour {

	public GameObject AnimObject;

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.gameObject.layer != LayerMask.NameToLayer("Vehicle"))
        {
            return;
        }

        AnimObject.SendMessage("AnimationStart");
    }

    private void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider.gameObject.layer != LayerMask.NameToLayer("Vehicle"))
        {
            return;
        }
        AnimObject.SendMessage("AnimationBack");
    }
}
