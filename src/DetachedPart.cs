using UnityEngine;

/// <summary>
/// Once its rigidbody sleeps, the part stops colliding and falling, so it costs no more physics.
/// </summary>
public class DetachedPart : MonoBehaviour
{
    private Rigidbody body;
    private bool isPaused;

    void Start()
    {
        body = GetComponent<Rigidbody>();
    }

    void Update()
    {
        // After this runs the part stays inert; waking it later does not turn collisions or
        // gravity back on. The sleep of a pause is not the part's own, so it is left alone.
        if (!isPaused && body.IsSleeping())
        {
            body.detectCollisions = false;
            GetComponent<Collider>().enabled = false;
            body.useGravity = false;
        }
    }

    /// <summary>
    /// Kinematic plus Sleep freezes the part; resuming clears kinematic and wakes it so it falls
    /// again.
    /// </summary>
    public void Pause(bool isPaused)
    {
        this.isPaused = isPaused;
        if (isPaused)
        {
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Rigidbody>().Sleep();
        }
        else
        {
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().WakeUp();
        }
    }
}
