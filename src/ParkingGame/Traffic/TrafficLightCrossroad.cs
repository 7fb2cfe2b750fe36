/*
 * Runs a two-phase traffic light for a crossing. A coroutine alternates activePath between 1 and
 * 2. For each path it holds green for that path's time, waits for the cars inside to leave,
 * optionally gives a protected left-turn phase, then shows orange for switchTime. Helpers at each
 * approach call CanEnterOnCrossroads, which records every car in carOnCrossroadInfo; SwitchState
 * releases refused cars when their phase begins, and RemoveCarInfo drops them as they leave. Lamp
 * colours are written to six shared materials, and in the editor the helper gizmos are recoloured
 * too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParkingGame.Levels;
using ParkingGame.Traffic;
using UnityEngine;

namespace ParkingGame.Traffic
{
	public class TrafficLightCrossroad : NestedLevelElement
	{
		[Serializable]
		public class TrafficLightCarInfo
		{
			public TrafficCarBehaviour car;

			public int pathNo;

			public TrafficCrossroad.DirectionOnCrossroad dir;

			public bool entered;

			public TrafficLightCarInfo(TrafficCarBehaviour _car, int _pathNo, TrafficCrossroad.DirectionOnCrossroad _dir, bool _entered)
			{
				this.car = _car;
				this.pathNo = _pathNo;
				this.dir = _dir;
				this.entered = _entered;
			}
		}

		/// <summary>
		/// Holds one entry per car that has asked to enter; entered marks whether the car has been
		/// let onto the crossing. Phase changes wait until no entry has entered set, so entries
		/// must be removed as cars leave.
		/// </summary>
		public List<TrafficLightCrossroad.TrafficLightCarInfo> carOnCrossroadInfo;

		public TrafficLightCrossroad.LightChangeType type;

		/// <summary>
		/// Seconds of green for path 1. The protected left phase on that path lasts half of this,
		/// so 12 gives 6 seconds.
		/// </summary>
		public float path1time = 12f;

		public float path2time = 12f;

		/// <summary>
		/// Seconds the orange phase lasts before the other path turns green.
		/// </summary>
		public float switchTime = 3f;

		public UnityEngine.Renderer[] path1green;

		public UnityEngine.Renderer[] path1orange;

		public UnityEngine.Renderer[] path1red;

		public UnityEngine.Renderer[] path2green;

		public UnityEngine.Renderer[] path2orange;

		public UnityEngine.Renderer[] path2red;

		[HideInInspector]
		public Material path1greenSceneMaterial;

		[HideInInspector]
		public Material path1orangeSceneMaterial;

		[HideInInspector]
		public Material path1redSceneMaterial;

		[HideInInspector]
		public Material path2greenSceneMaterial;

		[HideInInspector]
		public Material path2orangeSceneMaterial;

		[HideInInspector]
		public Material path2redSceneMaterial;

		/// <summary>
		/// Each transform's position, scale and rotation are saved under the keys colliderTrans_0,
		/// colliderTrans_1 and so on, in array order.
		/// </summary>
		public Transform[] transToSave;

		private Material path1sceneMaterial;

		private Material path2sceneMaterial;

		[HideInInspector]
		public bool is3way;

		/// <summary>
		/// Holds one helper per approach. A length of three marks a three-way crossing, which
		/// changes which helpers the gizmo code touches.
		/// </summary>
		public TrafficLightCrossroadHelper[] crossroadHelpers;

		public int path1counter = 5;

		public int path2counter = 5;

		public float minGreenLightTime = 3f;

		/// <summary>
		/// Is 0 only between Init and the first coroutine step, then 1 or 2; helpers compare their
		/// pathNo with it.
		/// </summary>
		public int activePath;

		[HideInInspector]
		public int numberOfCarsThatPass;

		public int numberOfCarsCurrentlyDrivinOnTheCrossroads;

		public TrafficLightCrossroad.State state;

		public bool DEBUG;

		private Color greenOn = Color.green;

		private Color redOn = Color.red;

		private Color orangeOn = new Color(1f, 0.75f, 0f);

		private Color greenOff = new Color(0f, 0.25f, 0f);

		private Color redOff = new Color(0.25f, 0f, 0f);

		private Color orangeOff = new Color(0.25f, 0.125f, 0f);

		public int carsFromLastGreenCount;

		private string lastDeb = string.Empty;

		private int targetPath;

		private int prevPath;

		protected override void ElementParametersLoaded()
		{
			base.ElementParametersLoaded();
			if (this.elementParameters != null)
			{
				for (int i = 0; i < this.transToSave.Length; i++)
				{
					// Keys and casts must match ElementParametersSaving; a missing key or a value
					// of another boxed type throws here. Position is applied in world space, while
					// scale and rotation are applied locally.
					TransformValue transformValue = (TransformValue)this.elementParameters["colliderTrans_" + i];
					this.transToSave[i].position = transformValue.Position;
					this.transToSave[i].localScale = transformValue.Scale;
					this.transToSave[i].localRotation = Quaternion.Euler(transformValue.Rotation);
				}
				this.type = (TrafficLightCrossroad.LightChangeType)this.elementParameters["type"];
				this.path1time = (float)this.elementParameters["path1time"];
				this.path2time = (float)this.elementParameters["path2time"];
				this.switchTime = (float)this.elementParameters["switchTime"];
				this.path1counter = (int)this.elementParameters["path1counter"];
				this.path2counter = (int)this.elementParameters["path2counter"];
				this.minGreenLightTime = (float)this.elementParameters["minGreenLightTime"];
			}
		}

		protected override void ElementParametersSaving()
		{
			base.ElementParametersSaving();
			if (this.elementParameters == null)
			{
				// A fresh dictionary is made only when none exists, so entries written by the base
				// class's saving are kept.
				this.elementParameters = new Dictionary<object, object>();
			}
			for (int i = 0; i < this.transToSave.Length; i++)
			{
				this.elementParameters["colliderTrans_" + i] = new TransformValue(this.transToSave[i]);
			}
			this.elementParameters["type"] = this.type;
			this.elementParameters["path1time"] = this.path1time;
			this.elementParameters["path2time"] = this.path2time;
			this.elementParameters["switchTime"] = this.switchTime;
			this.elementParameters["path1counter"] = this.path1counter;
			this.elementParameters["path2counter"] = this.path2counter;
			this.elementParameters["minGreenLightTime"] = this.minGreenLightTime;
		}

		public bool IsEmpty
		{
			get
			{
				return this.carOnCrossroadInfo.Count == 0;
			}
		}

		private void Start()
		{
			if (!Application.isPlaying)
			{
				return;
			}
			// The is3way check runs only in play mode; exactly three helpers make a three-way
			// crossing.
			this.is3way = (this.crossroadHelpers.Length == 3);
			base.enabled = false;
			this.Init();
		}

		public override void ResetObjectState()
		{
			this.Init();
		}

		/// <summary>
		/// Puts the crossing back to its start state: clears every car entry, links each helper to
		/// this controller, turns all lamps off and restarts the light cycle. Stopping both
		/// coroutines first keeps a reset from running two cycles at once.
		/// </summary>
		public void Init()
		{
			this.state = TrafficLightCrossroad.State.Normal;
			this.activePath = 0;
			if (this.carOnCrossroadInfo == null)
			{
				this.carOnCrossroadInfo = new List<TrafficLightCrossroad.TrafficLightCarInfo>();
			}
			else
			{
				this.carOnCrossroadInfo.RemoveRange(0, this.carOnCrossroadInfo.Count);
			}
			for (int i = 0; i < this.crossroadHelpers.Length; i++)
			{
				this.crossroadHelpers[i].trafficLights = this;
			}
			// Each lamp group shares one new material, so one colour write updates every renderer
			// in the group. An empty group gets a material that no lamp shows. A reset keeps the
			// materials made by the first Init.
			if (this.path1greenSceneMaterial == null)
			{
				this.InitMaterial(out this.path1greenSceneMaterial, this.path1green);
				this.InitMaterial(out this.path1orangeSceneMaterial, this.path1orange);
				this.InitMaterial(out this.path1redSceneMaterial, this.path1red);
				this.InitMaterial(out this.path2greenSceneMaterial, this.path2green);
				this.InitMaterial(out this.path2orangeSceneMaterial, this.path2orange);
				this.InitMaterial(out this.path2redSceneMaterial, this.path2red);
			}
			this.path1greenSceneMaterial.color = this.greenOff;
			this.path1orangeSceneMaterial.color = this.orangeOff;
			this.path1redSceneMaterial.color = this.redOff;
			this.path2greenSceneMaterial.color = this.greenOff;
			this.path2orangeSceneMaterial.color = this.orangeOff;
			this.path2redSceneMaterial.color = this.redOff;
			base.enabled = true;
			base.StopCoroutine("WaitForEmptyCrossroad");
			base.StopCoroutine("LightSwitching_timer");
			// The coroutine is started by name so StopCoroutine with a string can stop it. It runs
			// to its first yield at once, so when Init returns activePath is already 1 and path-1
			// cars have been released.
			base.StartCoroutine("LightSwitching_timer");
		}

		/// <summary>
		/// Both branches build a material, so the colour writes in Init never meet a null field.
		/// </summary>
		private void InitMaterial(out Material mat, Renderer[] rend)
		{
			if (rend.Length > 0)
			{
				mat = new Material(Shader.Find("2D/UnlitAlpha Opacity"));
				for (int i = 0; i < rend.Length; i++)
				{
					rend[i].material = mat;
				}
			}
			else
			{
				mat = new Material(Shader.Find("2D/UnlitAlpha Opacity"));
			}
		}

		/// <summary>
		/// Loops forever. Example with path1time 12, path2time 12 and switchTime 3: path 1 is green
		/// for 12 s. The light then stays in WaitForEmpty until no entered car remains, which takes
		/// at least 0.4 s. If a path-1 car is waiting to turn left, a 6 s left phase and another
		/// wait follow. Then comes 3 s of orange, and path 2 runs the same steps.
		/// </summary>
		private IEnumerator LightSwitching_timer()
		{
			this.activePath = 0;
			for (;;)
			{
				// Turns 0 or 2 into 1 and 1 into 2, so the first pass starts with path 1.
				if (this.activePath != 1)
				{
					this.activePath = 1;
				}
				else
				{
					this.activePath = 2;
				}
				this.SwitchState(TrafficLightCrossroad.State.Normal);
				if (this.activePath != 1)
				{
					yield return new WaitForSeconds(this.path2time);
				}
				else
				{
					yield return new WaitForSeconds(this.path1time);
				}
				this.SwitchState(TrafficLightCrossroad.State.WaitForEmpty);
				// Yielding a nested coroutine suspends this cycle until the crossing has no
				// entered cars.
				yield return base.StartCoroutine("WaitForEmptyCrossroad");
				// Checked after the crossing clears, so only cars refused during green because
				// they turn left can trigger the left phase.
				if (this.AnyCarOnActivePathTurningLeft())
				{
					this.SwitchState(TrafficLightCrossroad.State.Left);
					if (this.activePath != 1)
					{
						yield return new WaitForSeconds(this.path2time * 0.5f);
					}
					else
					{
						yield return new WaitForSeconds(this.path1time * 0.5f);
					}
					this.SwitchState(TrafficLightCrossroad.State.WaitForLeft);
					yield return base.StartCoroutine("WaitForEmptyCrossroad");
				}
				this.SwitchState(TrafficLightCrossroad.State.Orange);
				yield return new WaitForSeconds(this.switchTime);
			}
			yield break;
		}

		/// <summary>
		/// Polls every 0.2 s. The first wait is unconditional, so the whole wait lasts at least 0.4
		/// s even when the crossing is empty.
		/// </summary>
		private IEnumerator WaitForEmptyCrossroad()
		{
			yield return new WaitForSeconds(0.2f);
			do
			{
				yield return new WaitForSeconds(0.2f);
			}
			while (this.CarsDriveOnCrosroads());
			yield break;
		}

		/// <summary>
		/// True while any recorded car has been let in and not yet removed.
		/// </summary>
		private bool CarsDriveOnCrosroads()
		{
			for (int i = 0; i < this.carOnCrossroadInfo.Count; i++)
			{
				if (this.carOnCrossroadInfo[i].entered)
				{
					return true;
				}
			}
			return false;
		}

		private bool AnyCarOnActivePathTurningLeft()
		{
			for (int i = 0; i < this.carOnCrossroadInfo.Count; i++)
			{
				if (this.DEBUG)
				{
					Debug.Log("i = " + i + ", activePath = " + this.activePath + ", pathNo = " + this.carOnCrossroadInfo[i].pathNo + ", dir = " + this.carOnCrossroadInfo[i].dir + ", entered = " + this.carOnCrossroadInfo[i].entered);
				}
				// Only waiting left-turners on the active path count; ones already entered are
				// ignored.
				if (this.carOnCrossroadInfo[i].pathNo == this.activePath && this.carOnCrossroadInfo[i].dir == TrafficCrossroad.DirectionOnCrossroad.left && !this.carOnCrossroadInfo[i].entered)
				{
					if (this.DEBUG)
					{
						Debug.LogWarning("LEFT: i = " + i + ", activePath = " + this.activePath + ", pathNo = " + this.carOnCrossroadInfo[i].pathNo + ", dir = " + this.carOnCrossroadInfo[i].dir + ", entered = " + this.carOnCrossroadInfo[i].entered);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only Normal and Orange change lamps. WaitForEmpty, Left and WaitForLeft keep the last
		/// Normal colours, so the active path's green stays lit through the left phase.
		/// </summary>
		private void UpdateTrafficLightsOnScene()
		{
			TrafficLightCrossroad.State state = this.state;
			if (state != TrafficLightCrossroad.State.Normal)
			{
				// Orange lights both paths' orange lamps and turns off the active path's green,
				// while the waiting path's red stays on.
				if (state == TrafficLightCrossroad.State.Orange)
				{
					if (this.activePath == 1)
					{
						this.path1greenSceneMaterial.color = this.greenOff;
						this.path1orangeSceneMaterial.color = this.orangeOn;
						this.path2orangeSceneMaterial.color = this.orangeOn;
					}
					else
					{
						this.path1orangeSceneMaterial.color = this.orangeOn;
						this.path2greenSceneMaterial.color = this.greenOff;
						this.path2orangeSceneMaterial.color = this.orangeOn;
					}
				}
			}
			else if (this.activePath == 1)
			{
				this.path1orangeSceneMaterial.color = this.orangeOff;
				this.path1redSceneMaterial.color = this.redOff;
				this.path2orangeSceneMaterial.color = this.orangeOff;
				this.path1greenSceneMaterial.color = this.greenOn;
				this.path2redSceneMaterial.color = this.redOn;
			}
			else
			{
				this.path1orangeSceneMaterial.color = this.orangeOff;
				this.path1redSceneMaterial.color = this.redOn;
				this.path2greenSceneMaterial.color = this.greenOn;
				this.path2orangeSceneMaterial.color = this.orangeOff;
				this.path2redSceneMaterial.color = this.redOff;
			}
			if (Application.isEditor)
			{
				this.UpdateGizmoOnScene();
			}
		}

		/// <summary>
		/// Mirrors the lamps on the helpers' gizmos at one-third alpha in the editor. Helpers 0 and
		/// 2 follow path 1, helpers 1 and 3 follow path 2, and helper 3 is skipped on a three-way
		/// crossing. Each helper object must carry a ColliderMovementHelper.
		/// </summary>
		private void UpdateGizmoOnScene()
		{
			Color color = default(Color);
			TrafficLightCrossroad.State state = this.state;
			if (state != TrafficLightCrossroad.State.Normal)
			{
				if (state == TrafficLightCrossroad.State.Orange)
				{
					color = this.orangeOn;
					color.a = 0.33f;
					if (this.activePath == 1)
					{
						this.crossroadHelpers[0].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
						this.crossroadHelpers[2].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
					}
					else
					{
						this.crossroadHelpers[1].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
						if (!this.is3way)
						{
							this.crossroadHelpers[3].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
						}
					}
				}
			}
			else
			{
				color = this.greenOn;
				color.a = 0.33f;
				if (this.activePath == 1)
				{
					this.crossroadHelpers[0].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
					this.crossroadHelpers[2].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
					color = this.redOn;
					color.a = 0.33f;
					this.crossroadHelpers[1].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
					if (!this.is3way)
					{
						this.crossroadHelpers[3].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
					}
				}
				else
				{
					this.crossroadHelpers[1].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
					if (!this.is3way)
					{
						this.crossroadHelpers[3].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
					}
					color = this.redOn;
					color.a = 0.33f;
					this.crossroadHelpers[0].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
					this.crossroadHelpers[2].GetComponent<ColliderMovementHelper>().gizmoColorBase = color;
				}
			}
		}

		/// <summary>
		/// Sets the state and updates the lamps, then releases waiting cars on the active path
		/// whose move the new phase allows. Normal releases cars going straight or right, and Left
		/// releases left-turners. Released cars are marked entered, so later empty checks wait for
		/// them.
		/// </summary>
		private void SwitchState(TrafficLightCrossroad.State newState)
		{
			if (this.DEBUG)
			{
				Debug.Log("SwitchState: state = " + this.state + ", newState = " + newState + "activePath = " + this.activePath);
			}
			this.state = newState;
			this.UpdateTrafficLightsOnScene();
			switch (this.state)
			{
			case TrafficLightCrossroad.State.Normal:
			{
				for (int i = 0; i < this.carOnCrossroadInfo.Count; i++)
				{
					if (!this.carOnCrossroadInfo[i].entered && this.carOnCrossroadInfo[i].pathNo == this.activePath && this.carOnCrossroadInfo[i].dir != TrafficCrossroad.DirectionOnCrossroad.left)
					{
						this.carOnCrossroadInfo[i].entered = true;
						this.carOnCrossroadInfo[i].car.EnterOnCrossway();
					}
				}
				break;
			}
			case TrafficLightCrossroad.State.Left:
			{
				for (int i = 0; i < this.carOnCrossroadInfo.Count; i++)
				{
					if (!this.carOnCrossroadInfo[i].entered && this.carOnCrossroadInfo[i].pathNo == this.activePath && this.carOnCrossroadInfo[i].dir == TrafficCrossroad.DirectionOnCrossroad.left)
					{
						this.carOnCrossroadInfo[i].entered = true;
						this.carOnCrossroadInfo[i].car.EnterOnCrossway();
					}
				}
				break;
			}
			}
		}

		/// <summary>
		/// Logs only when the text differs from the previous message, so a message repeated every
		/// frame is logged once.
		/// </summary>
		private void DisplayDebug(string deb)
		{
			if (this.lastDeb != deb)
			{
				Debug.Log(deb);
				this.lastDeb = deb;
			}
		}

		/// <summary>
		/// Removes only the first entry for the car; a car with no entry leaves the list unchanged.
		/// </summary>
		public void RemoveCarInfo(TrafficCarBehaviour car)
		{
			for (int i = 0; i < this.carOnCrossroadInfo.Count; i++)
			{
				if (this.carOnCrossroadInfo[i].car.Equals(car))
				{
					this.carOnCrossroadInfo.Remove(this.carOnCrossroadInfo[i]);
					break;
				}
			}
		}

		public enum LightChangeType
		{
			timer,
			timer2,
			counter,
			allCarsFromGreen
		}

		/// <summary>
		/// The cycle runs Normal, WaitForEmpty, then Left and WaitForLeft only when a left-turner
		/// waits, then Orange.
		/// </summary>
		public enum State
		{
			Normal,
			WaitForEmpty,
			Left,
			WaitForLeft,
			Orange
		}
	}
}
