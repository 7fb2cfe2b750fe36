/*
 * Makes the required BoxCollider a trigger at start and activates either the low or the high
 * quality water object based on device performance class. The wave frequency, motion and drag
 * fields are public settings.
 */
using UnityEngine;
using Performance;

[RequireComponent(typeof(BoxCollider))]
public class WaterSurface : MonoBehaviour {
	public float waveFreq1;
	public float waveXMotion1 = 0.08f;
	public float waveYMotion1 = 0.015f;
	
	public GameObject lowWater;
	public GameObject hqWater;
	
	public float waveFreq2 = 1.3f;
	public float waveXMotion2 = 0.025f;
	public float waveYMotion2 = 0.1f;
	
	public float waveFreq3 = 0.3f;
	public float waveXMotion3 = 0.125f;
	public float waveYMotion3 = 0.03f;
	
	public int waterDragFactor = 8;
	
	void Start()
	{
		UpdateQuality();
	}
	
	private void UpdateQuality() {
		GetComponent<Collider>().isTrigger = true;
		// Exactly one of the two water objects ends up active, with the low one chosen for
		// Medium_Slow or slower devices.
		if(IsSlowDevice()) {
			lowWater.SetActive(true);
			hqWater.SetActive(false);
		}
		else {
			hqWater.SetActive(true);
			lowWater.SetActive(false);
		}
	}
	
	private bool IsSlowDevice()
	{
		return DevicePerformance.Instance.ClassSlowerEqual(DevicePerformanceClass.Medium_Slow);
	}

	private void OnDestroy() {
	}
}
