/*
 * Start is empty, so this component does nothing at runtime.
 */
using UnityEngine;

public class DestroyOnNotDebug : MonoBehaviour {
    void Start () {
    }
}
