/*
 * Tracks a driven vehicle's speed and heading, raises events when it enters or leaves a parking
 * placement zone or hits an obstacle, and turns physics on and off for it and its trailers.
 * FixedUpdate refreshes Velocity and DrivingDirection from the rigidbody on each physics step. The
 * trigger callbacks count overlapping zone colliders, so only the first entry and the last exit
 * raise events. While the vehicle is inside, a coroutine rechecks each second whether it faces
 * within 100 degrees of the zone's forward direction. Other code listens through
 * EndGameTriggerEntered, EndGameTriggerExited and VehicleCollision.
 */
using System;
using System.Collections;
using ParkingGame.Gameplay;
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    private readonly string placementTag = "TruckPlacement";

    private CarProximitySensor[] sensors;
    /// <summary>
    /// Number of placement-tagged triggers currently overlapped, so a zone built from several
    /// colliders gives one entry and one exit.
    /// </summary>
    private int collidersInEndZone;
    /// <summary>
    /// LayerMask.NameToLayer returns -1 when the layer does not exist, and then no collision is
    /// filtered out.
    /// </summary>
    private int ignoreCollisionLayer;

    protected bool canDrive = true;
    private bool manualReverse;
    private float steeringSensitivity;
    private Rigidbody rigidbodyThis;
    private Transform carParkingZoneTransform;

    public virtual bool CanDrive
    {
        get { return canDrive; }
        set { canDrive = value; }
    }

    public virtual bool ManualReverse
    {
        get { return manualReverse; }
        set { manualReverse = value; }
    }

    public CarProximitySensor[] Sensors
    {
        get
        {
            if (sensors == null)
                sensors = GetComponentsInChildren<CarProximitySensor>(true);

            return sensors;
        }
    }

    public virtual float SteeringSensitivity
    {
        get { return steeringSensitivity; }
        set { steeringSensitivity = value; }
    }

    public float DrivingDirection { get; private set; }
    public bool CorrectApproachAngle { get; private set; }
    public float Velocity { get; set; }

    public Rigidbody Rigidbody
    {
        get
        {
            if (rigidbodyThis == null)
                rigidbodyThis = GetComponent<Rigidbody>();

            return rigidbodyThis;
        }
    }

    void Awake()
    {
        ignoreCollisionLayer = LayerMask.NameToLayer("IgnoreVehicleCollisions");
    }

    void Start()
    {
    }

    void FixedUpdate()
    {
        Velocity = Rigidbody.velocity.magnitude;
        // Positive while moving forward, negative while reversing. Its size is speed times the
        // cosine of the angle between heading and motion, so 5 units per second straight backwards
        // gives -5.
        DrivingDirection = Vector3.Dot(transform.forward, Rigidbody.velocity);
    }

    void CheckIfInParkingZone()
    {
        // The coroutine is started and stopped by name so that the string form of StopCoroutine
        // can cancel it. Stopping first keeps only one check running.
        StopCoroutine("CheckAgain");
        StartCoroutine("CheckAgain");
    }

    IEnumerator CheckAgain()
    {
        yield return new WaitForSeconds(1f);
        while (collidersInEndZone > 0)
        {
            yield return new WaitForSeconds(1f);
            // Under 100 degrees counts as a correct approach, so a vehicle turned 90 degrees from
            // the zone still qualifies but one facing backwards does not.
            CorrectApproachAngle = Vector3.Angle(transform.forward, carParkingZoneTransform.forward) < 100f;
        }
    }

    #region Notify GameManager

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == placementTag)
        {
            collidersInEndZone++;
            // Only the change from zero to one overlapping collider records the zone and raises
            // the entered event.
            if (collidersInEndZone == 1)
            {
                carParkingZoneTransform = collider.transform;
                CheckIfInParkingZone();

                CorrectApproachAngle = Vector3.Angle(transform.forward, collider.transform.forward) < 100f;

                OnEndGameTriggerEntered(collider.transform);
            }
        }
    }

    public void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.CompareTag(placementTag))
        {
            collidersInEndZone--;
            // A count of zero means the vehicle has fully left, so the angle flag is cleared and
            // the recheck stopped before the exited event is raised.
            if (collidersInEndZone == 0)
            {
                CorrectApproachAngle = false;
                StopCoroutine("CheckAgain");

                OnEndGameTriggerExited(collider.transform);
            }
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        HandleObstacleCollision(collision);
    }

    public virtual void StopEngine()
    {
        // A kinematic rigidbody is no longer moved by physics; the trailers listed by GameManager
        // are frozen the same way.
        Rigidbody.isKinematic = true;

        //stop trailers also
        if (GameManager.Instance.Trailers != null)
        {
            for (int i = 0; i < GameManager.Instance.Trailers.Length; i++)
            {
                GameManager.Instance.Trailers[i].Rigidbody.isKinematic = true;
            }
        }

    }

    public virtual void StartEngine()
    {
        Rigidbody.isKinematic = false;
        
        //start trailers also
        if (GameManager.Instance.Trailers != null)
        {
            for (int i = 0; i < GameManager.Instance.Trailers.Length; i++)
            {
                GameManager.Instance.Trailers[i].Rigidbody.isKinematic = false;
            }
        }

    }

    private void HandleObstacleCollision(Collision collision)
    {
        if (collision.gameObject.layer != ignoreCollisionLayer)
            OnVehicleCollision(collision);
    }

    #endregion

    #region DELEGATES AND EVENTS

    public event Action<Transform> EndGameTriggerEntered;

    public void OnEndGameTriggerEntered(Transform trigger)
    {
        if (EndGameTriggerEntered != null)
            EndGameTriggerEntered(trigger);
    }

    public event Action<Transform> EndGameTriggerExited;

    public void OnEndGameTriggerExited(Transform trigger)
    {
        if (EndGameTriggerExited != null)
            EndGameTriggerExited(trigger);
    }

    public event Action<Collision> VehicleCollision;

    public virtual void OnVehicleCollision(Collision collision)
    {
        if (VehicleCollision != null)
            VehicleCollision(collision);
    }

    #endregion
}
