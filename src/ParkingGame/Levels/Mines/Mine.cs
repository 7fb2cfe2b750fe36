/*
 * Trigger mine that explodes when a collider on the "Vehicle" layer enters it, but only while the
 * game is unpaused and the difficulty is not Baby. It passes its own position, the vehicle's
 * rigidbody and its force settings to MineManager.Explode. A flag keeps it from firing again until
 * a coroutine re-arms it four seconds later through ResetObjectState, which also runs the base
 * LevelElement reset.
 */
using System.Collections;
using ParkingGame.Gameplay;
using Settings;
using UnityEngine;

namespace ParkingGame.Levels.Mines
{
    public class Mine : LevelElement
    {
        private bool _canApplyForce = true;

        public float explosionForceMultiplier = 6f;
        public float explosionRadius = 5f;
        public float upwardsModifier = 3f;

        public bool CanApplyForce
        {
            get { return _canApplyForce; }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!GameManager.Instance.IsPaused && GameSettings.Instance.levelSettings.GameDifficulty != GameDifficulty.Baby && other.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
            {
                // The rigidbody is looked for two parents above the collider first, and on the
                // collider itself only when that lookup finds none.
                Rigidbody otherRigitBody = other.transform.parent.transform.parent.GetComponent<Rigidbody>();

                if (otherRigitBody == null)
                {
                   otherRigitBody = other.GetComponent<Rigidbody>();
                }
                
                if (otherRigitBody != null)
                {
                    if (_canApplyForce)
                    {
                        // The flag is cleared before exploding, so any further trigger entries
                        // during the four-second wait are ignored.
                        _canApplyForce = false;
                        MineManager.Instance.Explode(transform.position, otherRigitBody , explosionForceMultiplier, explosionRadius, upwardsModifier);
           
                        // The coroutine is started by its name as a string, so that string must
                        // match the ResetMe method name.
                        StartCoroutine("ResetMe");
                    }
                }
                else
                {
                    Debug.Log("Did not find rigidbody");
                }
            }
        }

        public IEnumerator ResetMe()
        {
            yield return new WaitForSeconds(4);
            ResetObjectState();
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            // Re-arms the mine, whether the reset comes from the timer or from a direct call.
            _canApplyForce = true;
        }
    }
}
