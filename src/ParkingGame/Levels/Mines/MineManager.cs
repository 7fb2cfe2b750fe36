using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Levels.Mines
{
    /// <summary>
    /// Sets the mines off: the blast throws the vehicle and counts as a crash.
    /// </summary>
    public class MineManager : MonoBehaviour
    {
        private static MineManager instance;

        /// <summary>
        /// The scene's MineManager; one is made in the scene when there is none.
        /// </summary>
        public static MineManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<MineManager>();
                    if (instance == null)
                    {
                        instance = new GameObject("MineManager").AddComponent<MineManager>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Shown where a mine goes off, if set.
        /// </summary>
        public ParticleSystem explosionEffect;

        /// <summary>
        /// Seconds between the blast and the end of the level.
        /// </summary>
        public float waitTimeAfterExplosion = 1.5f;

        /// <summary>
        /// The blast changes the body's speed by forceMultiplier at its centre, less further out, and
        /// lifts it by upwardsModifier.
        /// </summary>
        public void Explode(Vector3 position, Rigidbody target, float forceMultiplier, float radius, float upwardsModifier)
        {
            target.AddExplosionForce(forceMultiplier, position, radius, upwardsModifier, ForceMode.VelocityChange);

            if (explosionEffect != null)
            {
                explosionEffect.transform.position = position;
                explosionEffect.Play();
            }

            GameManager.Instance.StartCrashHandlingProcess(CrashHandling.CrashContext.MineCrash, waitTimeAfterExplosion);
        }
    }
}
