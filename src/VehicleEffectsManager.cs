/*
 * Plays collision particle effects for a vehicle, taking particle systems in turn from a fixed
 * pool. Each collision the vehicle reports is checked against a short log of recent effects.
 * Accepted collisions play one frame later at the first contact point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleEffectsManager : MonoBehaviour
{
    private class CollisionLog
    {
        public float time;
        public Vector3 position;
    }

    /// <summary>
    /// Pool cycled by currentFree; with three systems, effects go to 0, 1, 2 and then 0 again,
    /// restarting one that may still be playing.
    /// </summary>
    public ParticleSystem[] collisionEffect;
    List<CollisionLog> collisions = new List<CollisionLog>();
    private float minDistance = 0.4f;
    private float minTime = 0.2f;
    private int currentFree = 0;
    public Vehicle vehicle;

    void Awake()
    {
        if (vehicle != null)
            vehicle.VehicleCollision += HandleVehicleCollision;
    }

    void OnDestroy()
    {
        if (vehicle != null)
            vehicle.VehicleCollision -= HandleVehicleCollision;
    }

    private void HandleVehicleCollision(Collision obj)
    {
        if (IsCollisionValid(obj))
            StartCoroutine(WaitAndPlay(obj));
    }

    public void StopAllEffects()
    {
        if (collisionEffect.Length > 0)
        {
            for (int i = 0; i < collisionEffect.Length; i++)
            {
                collisionEffect[i].Stop();
            }
        }
    }

    IEnumerator WaitAndPlay(Collision obj)
    {
        // A collision is logged only when its effect plays, so two collisions in the same frame
        // both pass the duplicate check.
        yield return null;
        PlayCollision(obj);
    }

    void PlayCollision(Collision obj)
    {
        if (collisionEffect.Length > 0)
        {
            ParticleSystem ps = collisionEffect[currentFree];
            currentFree = (currentFree + 1) % collisionEffect.Length;
            // The effect is placed one unit above the contact point.
            ps.transform.position = obj.contacts[0].point + Vector3.up;
            ps.Play();
            collisions.Add(new CollisionLog()
            {
                time = Time.time,
                position = obj.contacts[0].point
            });
        }
    }

    bool IsCollisionValid(Collision collision)
    {
        // Rejects a collision within 0.4 units of an effect logged less than 0.2 seconds ago.
        // Older entries are pruned during the scan, which runs backwards so that RemoveAt does not
        // skip the next entry.
        for (int i = collisions.Count - 1; i >= 0; i--)
        {
            if (Time.time - collisions[i].time < minTime)
            {
                if (Vector3.Distance(collisions[i].position, collision.contacts[0].point) < minDistance)
                {
                    return false;
                }
            }
            else
            {
                collisions.RemoveAt(i);
            }
        }

        return true;
    }
}
