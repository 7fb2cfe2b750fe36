/*
 * Switches one or two mesh renderers to materialWanted on ChangeMaterial, and puts back the
 * starting material whenever the game restarts.
 */
using UnityEngine;
using ParkingGame.Gameplay;

public class WaypointColorChange : MonoBehaviour {

	public Material materialWanted;
	public MeshRenderer meshRen1;
	public MeshRenderer meshRen2;

	private Material materialDefault;

	void OnDestroy(){
		if(GameManager.Instance != null){
			GameManager.Instance.GameRestart -= HandleGameRestart;
		}
	}

	/// <summary>
	/// The default material comes from the first non-null renderer. If both are null, Start returns
	/// before subscribing, so restarts are not handled.
	/// </summary>
	void Start(){
		if(meshRen1 != null){
			materialDefault = meshRen1.sharedMaterial;
		}else if(meshRen2 != null){
			materialDefault = meshRen2.sharedMaterial;
		}else{
			return;
		}

		GameManager.Instance.GameRestart += HandleGameRestart;
	}

	void HandleGameRestart (){
		if(meshRen1 != null){
			meshRen1.sharedMaterial = materialDefault;
		}
		if(meshRen2 != null){
			meshRen2.sharedMaterial = materialDefault;
		}
	}

	public void ChangeMaterial(){
		if(meshRen1 != null){
			meshRen1.sharedMaterial = materialWanted;
		}
		if(meshRen2 != null){
			meshRen2.sharedMaterial = materialWanted;
		}
	}
}
