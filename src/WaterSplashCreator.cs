/*
 * Spawns the water splash prefab as a child at this object's position and hands its transform to
 * BoatController's engineSpume.
 */
using UnityEngine;

public class WaterSplashCreator : MonoBehaviour
{

	void Start()
	{
		GameObject splash = Instantiate(Resources.Load("Prefabs/ParticleAnimations/Water Surface Splash")) as GameObject;

		splash.transform.parent = gameObject.transform;
		splash.transform.position = gameObject.transform.position;

		BoatController.Instance.engineSpume = splash.transform;
	}
}
