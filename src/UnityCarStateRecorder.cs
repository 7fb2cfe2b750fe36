/*
 * Records a car's state at intervals for rewind and plays it back. UnityCarStateRecord holds one
 * frame: body pose, per-wheel model pose and spin, rigidbody velocities, engine values and
 * steering. The recorder's base class fills these records through SetRecordValue and later hands
 * two neighbouring records to SetObjectState, which blends pose and steering between them. Gears
 * and target-gear input are kept as change events in separate trackers, added in
 * RecordFrameContinuous and read by time in SetVehicleParamsState. StopRewind trims those trackers
 * to the rewind time so recording can resume from there.
 */
using UnityEngine;
using System;

/// <summary>
/// Vectors and quaternions are stored as separate float components, and per-wheel values as
/// parallel arrays indexed like axles.allWheels.
/// </summary>
[Serializable] public class UnityCarStateRecord : IFrameRecord
{
	public float FrameTime { get; set; }

	public float bodyPositionX, bodyPositionY, bodyPositionZ,
	bodyRotationX, bodyRotationY, bodyRotationZ, bodyRotationW;

	public float[]	wheelsRotationsX, wheelsRotationsY,
		wheelsRotationsZ, wheelsRotationsW, wheelAngularVelocity, wheelsPositionsY, wheelsRotations;
		

	public float velocityX, velocityY, velocityZ,	angularVelocityX, angularVelocityY, angularVelocityZ;

	public float engineAngularVelocity, rpm;
	public float steer;

	/// <summary>
	/// Every per-wheel array gets wheelCount slots, and FrameTime stays -1 until SetRecordValue
	/// sets it.
	/// </summary>
	public UnityCarStateRecord(int wheelCount)
	{
		FrameTime = -1;

		wheelsRotationsX = new float[wheelCount];
		wheelsRotationsY = new float[wheelCount];
		wheelsRotationsZ = new float[wheelCount];
		wheelsRotationsW = new float[wheelCount];

		wheelAngularVelocity = new float[wheelCount];
		wheelsPositionsY = new float[wheelCount];
		wheelsRotations = new float[wheelCount];
	}

	/// <summary>
	/// The chained constructor sizes the arrays from the same axles, so the wheel loop in
	/// SetRecordValue fits them.
	/// </summary>
	public UnityCarStateRecord(float frameTime, Axles axles, Drivetrain drivetrain, TouchScreenCarController controller)
		: this(axles.allWheels.Length)
	{
		SetRecordValue(frameTime, axles, drivetrain, controller);
	}

	/// <summary>
	/// The record's arrays are reused, so the axles passed must have no more wheels than the arrays
	/// were sized for. The body pose is in world space, while wheel rotations and heights are local
	/// to each wheel model's parent.
	/// </summary>
	public void SetRecordValue(float frameTime, Axles axles, Drivetrain drivetrain, TouchScreenCarController controller)
	{
		FrameTime = frameTime;

		GameObject carBody = axles.gameObject;

		bodyPositionX = carBody.transform.position.x;
		bodyPositionY = carBody.transform.position.y;
		bodyPositionZ = carBody.transform.position.z;

		bodyRotationX = carBody.transform.rotation.x;
		bodyRotationY = carBody.transform.rotation.y;
		bodyRotationZ = carBody.transform.rotation.z;
		bodyRotationW = carBody.transform.rotation.w;

		for (int i = 0; i < axles.allWheels.Length; i++)
		{
			wheelsRotationsX[i] = axles.allWheels[i].model.transform.localRotation.x;
			wheelsRotationsY[i] = axles.allWheels[i].model.transform.localRotation.y;
			wheelsRotationsZ[i] = axles.allWheels[i].model.transform.localRotation.z;
			wheelsRotationsW[i] = axles.allWheels[i].model.transform.localRotation.w;

			wheelsPositionsY[i] = axles.allWheels[i].model.transform.localPosition.y;

			wheelAngularVelocity[i] = axles.allWheels[i].angularVelocity;
			wheelsRotations[i] = axles.allWheels[i].rotation;
		}

		velocityX = carBody.GetComponent<Rigidbody>().velocity.x;
		velocityY = carBody.GetComponent<Rigidbody>().velocity.y;
		velocityZ = carBody.GetComponent<Rigidbody>().velocity.z;

		angularVelocityX = carBody.GetComponent<Rigidbody>().angularVelocity.x;
		angularVelocityY = carBody.GetComponent<Rigidbody>().angularVelocity.y;
		angularVelocityZ = carBody.GetComponent<Rigidbody>().angularVelocity.z;

		// With no drivetrain or controller, those fields keep whatever the record held before,
		// since a reused record is not cleared.
		if (drivetrain != null)
		{
			engineAngularVelocity = drivetrain.engineAngularVelo;
			rpm = drivetrain.rpm;
		}

		if (controller != null)
		{
			steer = controller.steering;
		}
	}
}

public class UnityCarStateRecorder : IntervalFrameRecorder<UnityCarStateRecord>
{
	/// <summary>
	/// This holds the record buffer and the three change trackers, and Records and ObjectState
	/// expose it to the base class.
	/// </summary>
	UnityCarState unityCarState;

	Car car;
	Axles axles;
	Drivetrain drivetrain;
	TouchScreenCarController controller;
	SoundController soundController;
	VehicleEffectsManager vehicleEffects;

	/// <summary>
	/// These hold the value seen at the previous recorded frame, so a tracker entry is added only
	/// when the live value differs.
	/// </summary>
	int lastGearValue;
	int lastControllerTargerGearValue;
	bool lastTargerGearAutomaticValue;

	/// <summary>
	/// These are scratch values refilled on each SetObjectState call; the Next fields hold the
	/// following record for blending.
	/// </summary>
	Quaternion bodyRotation;
	Vector3 bodyPosition;
	Quaternion[] wheelRotations;
	Vector3[] wheelPositions;

	Quaternion bodyRotationNext;
	Vector3 bodyPositionNext;
	Quaternion[] wheelRotationsNext;

	float steer;

	public override IObjectState ObjectState
	{
		get
		{
			return unityCarState;
		}
	}
	public override UnityCarStateRecord[] Records
	{
		get
		{
			return unityCarState.records;
		}
	}

	/// <summary>
	/// Unity's Awake does not run the base setup here. Start calls it after the component lookups,
	/// and only when recording is enabled.
	/// </summary>
	protected override void Awake()
	{
		;//empty overwrite
	}

	protected void Start()
	{
		if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
		{
			drivetrain = GetComponent<Drivetrain>();
			controller = GetComponent<TouchScreenCarController>();
			axles = GetComponent<Axles>();
			car = GetComponent<Car>();
			soundController = GetComponent<SoundController>();
			vehicleEffects = GetComponentInChildren<VehicleEffectsManager>();

			base.Awake();
		}
	}

	public override void InitObject(float bufferLengthSeconds)
	{
		base.InitObject(bufferLengthSeconds);
		// The buffer holds ceil(BufferLengthSeconds / recordInterval) records. For example, 10 s
		// at a 0.3 s interval gives ceil(33.3) = 34.
		unityCarState = new UnityCarState(Mathf.CeilToInt(BufferLengthSeconds / recordInterval), axles.allWheels.Length);


		//Gears

		if (drivetrain != null)
		{
			unityCarState.gearChanges = new ValueChangeTracker<int>(drivetrain.gear);
			lastGearValue = drivetrain.gear;
		}

		if (controller != null)
		{
			lastControllerTargerGearValue = controller.targetForwardValue;
			// The tracker starts at the forward value, not the current input, so playback before
			// any recorded change shows forward; a current reverse input is logged at the first
			// recorded frame.
			unityCarState.targetControllerGearChanges = new ValueChangeTracker<int>(controller.targetForwardValue);

			// Automatic selection is tracked as its own bool, because the int tracker never stores
			// the automatic value.
			lastTargerGearAutomaticValue = controller.inputTargetGear == controller.targetAutomaticValue;
			unityCarState.targetGearAutomaticChanges = new ValueChangeTracker<bool>(lastTargerGearAutomaticValue);
		}

		// These arrays are sized from axles, so this needs Start to have found the Axles
		// component.
		wheelRotations = new Quaternion[axles.allWheels.Length];
		wheelPositions = new Vector3[axles.allWheels.Length];
		wheelRotationsNext = new Quaternion[axles.allWheels.Length];
	}
		

	public override void RecordFrame(float time)
	{
		// With no Axles, both the interval records and the gear trackers are skipped.
		if (axles != null)
		{
			base.RecordFrame(time);
			RecordFrameContinuous(time);
		}
	}

	/// <summary>
	/// The gear and input state are restored for the same time that the base frame lookup uses.
	/// </summary>
	public override void SetFrame(float time)
	{
		base.SetFrame(time);
		SetVehicleParamsState(time);

	}

	/// <summary>
	/// This clears the audio, effects and skidmarks left by playback, then trims each tracker to
	/// the rewind time. The last values are re-read from the live components, so the next
	/// comparison starts from the restored state.
	/// </summary>
	public override void StopRewind(float time)
	{
		if(soundController != null)
		{ 
			soundController.ClearAudio();
		}

		if (vehicleEffects != null)
		{
			vehicleEffects.StopAllEffects();
		}

		if (axles != null)
		{
			for (int i = 0; i < axles.allWheels.Length; i++)
			{

				if(axles.allWheels[i] != null)
				{
					axles.allWheels[i].ResetSkidmarks();
				}
			}
		}


		base.StopRewind(time);

		if (drivetrain != null)
		{
			unityCarState.gearChanges.RemoveToTime(time);
			lastGearValue = drivetrain.gear;
		}

		if (controller != null)
		{
			lastControllerTargerGearValue = controller.inputTargetGear;
			unityCarState.targetControllerGearChanges.RemoveToTime(time);

			lastTargerGearAutomaticValue = controller.inputTargetGear == controller.targetAutomaticValue;
			unityCarState.targetGearAutomaticChanges.RemoveToTime(time);
		}
	}

	/// <summary>
	/// record is the earlier frame and recordNext the later one, which may be null. Position,
	/// rotation, wheel height and steer are blended by interpolationProgress; for example, 0.25
	/// puts the body a quarter of the way toward recordNext. Velocities, wheel spin and engine
	/// values come from record alone.
	/// </summary>
	protected override void SetObjectState(UnityCarStateRecord record, UnityCarStateRecord recordNext, float interpolationProgress)
	{
		bodyRotation.x = record.bodyRotationX;
		bodyRotation.y = record.bodyRotationY;
		bodyRotation.z = record.bodyRotationZ;
		bodyRotation.w = record.bodyRotationW;

		bodyPosition.x = record.bodyPositionX;
		bodyPosition.y = record.bodyPositionY;
		bodyPosition.z = record.bodyPositionZ;

		steer = record.steer;

		for (int i = 0; i < wheelRotations.Length; i++)
		{
			wheelRotations[i].x = record.wheelsRotationsX[i];
			wheelRotations[i].y = record.wheelsRotationsY[i];
			wheelRotations[i].z = record.wheelsRotationsZ[i];
			wheelRotations[i].w = record.wheelsRotationsW[i];

			// Only the wheel's local y is recorded, so x and z keep the model's current values.
			wheelPositions[i] = axles.allWheels[i].model.transform.localPosition;
			wheelPositions[i].y = record.wheelsPositionsY[i];
		}

		if (recordNext != null)
		{
			bodyRotationNext.x = recordNext.bodyRotationX;
			bodyRotationNext.y = recordNext.bodyRotationY;
			bodyRotationNext.z = recordNext.bodyRotationZ;
			bodyRotationNext.w = recordNext.bodyRotationW;

			bodyPositionNext.x = recordNext.bodyPositionX;
			bodyPositionNext.y = recordNext.bodyPositionY;
			bodyPositionNext.z = recordNext.bodyPositionZ;

			for (int i = 0; i < wheelRotations.Length; i++)
			{
					wheelPositions[i].y = Mathf.Lerp(wheelPositions[i].y, recordNext.wheelsPositionsY[i], interpolationProgress);
					wheelRotationsNext[i].x = recordNext.wheelsRotationsX[i];
					wheelRotationsNext[i].y = recordNext.wheelsRotationsY[i];
					wheelRotationsNext[i].z = recordNext.wheelsRotationsZ[i];
					wheelRotationsNext[i].w = recordNext.wheelsRotationsW[i];
			}

			bodyPosition = Vector3.Lerp(bodyPosition, bodyPositionNext, interpolationProgress);
			
			bodyRotation = Quaternion.Lerp(bodyRotation, bodyRotationNext, interpolationProgress);
			steer = Mathf.Lerp(steer, recordNext.steer, interpolationProgress);
		}

		axles.transform.position = bodyPosition;
		axles.transform.rotation = bodyRotation;
		axles.GetComponent<Rigidbody>().velocity = new Vector3(record.velocityX, record.velocityY, record.velocityZ);
		axles.GetComponent<Rigidbody>().angularVelocity = new Vector3(record.angularVelocityX, record.angularVelocityY, record.angularVelocityZ);

		for (int i = 0; i < axles.allWheels.Length; i++)
		{
			axles.allWheels[i].model.transform.localPosition = wheelPositions[i];
			axles.allWheels[i].model.transform.localRotation = wheelRotations[i];
			axles.allWheels[i].angularVelocity = record.wheelAngularVelocity[i];
			axles.allWheels[i].rotation = record.wheelsRotations[i];
		}

		if (drivetrain != null)
		{
			drivetrain.engineAngularVelo = record.engineAngularVelocity;
			drivetrain.rpm = record.rpm;
		}

		if (car != null)
		{
			// Car speed is the magnitude of the velocity just set; for example, (3, 0, 4) gives 5.
			car.Velocity = car.GetComponent<Rigidbody>().velocity.magnitude;
		}

		if (controller != null)
		{
			controller.steering = steer;
		}
	}


	/// <summary>
	/// The recorded gear and target gear are applied for this time. The on-screen gear stick is
	/// then stepped once toward reverse or forward to match.
	/// </summary>
	void SetVehicleParamsState(float time)
	{
		if (drivetrain != null)
		{
			drivetrain.changingGear = false;

			drivetrain.gear = unityCarState.gearChanges.GetValue(time);
		}

		if (controller != null)
		{
			controller.inputTargetGear = unityCarState.targetControllerGearChanges.GetValue(time);

			var targetGearStick = SteeringOptionsManager.Instance.CurrentSteeringSetupObject
				.GetComponentInChildren<GearStick>  ();
			
			if ((controller.inputTargetGear == controller.targetReverseValue) && (targetGearStick.State != controller.targetReverseValue))
			{
				targetGearStick.DecreaseState ();
			} 
			else if((controller.inputTargetGear == controller.targetForwardValue) && (targetGearStick.State == controller.targetReverseValue))
			{
				targetGearStick.IncreaseState ();
			} 

			// The automatic flag is applied after the stick sync, so the stick follows the
			// recorded forward or reverse value while the input ends up automatic.
			if (unityCarState.targetGearAutomaticChanges.GetValue(time))
			{
				controller.inputTargetGear = controller.targetAutomaticValue;
			}
		}

		if (drivetrain != null && controller != null)
		{
			// Reverse is set when automatic reverse would engage in a reverse gear; otherwise it is
			// cleared.
			if (drivetrain.gear <= drivetrain.firstReverse && drivetrain.automatic && drivetrain.autoReverse)
			{
				controller.reverse = true;
			} else {
				controller.reverse = false;
			}
		}
	}

	protected override void SetRecordValue(float time, ref UnityCarStateRecord record)
	{
		record.SetRecordValue(time, axles, drivetrain, controller);
	}


	/// <summary>
	/// An integer target gear is logged only when it is not the automatic value; the bool tracker
	/// logs automatic on and off. For example, going from forward to automatic leaves the int
	/// tracker unchanged and adds true to the bool tracker.
	/// </summary>
	void RecordFrameContinuous(float time)
	{
		//Prevent recording the vehicle dropping into neutral gear (both from file and user-input)
		if (drivetrain != null && lastGearValue != drivetrain.gear && drivetrain.gear != drivetrain.neutral)
		{
			unityCarState.gearChanges.AddChange(time, drivetrain.gear);
			lastGearValue = drivetrain.gear;
		}

		if (controller != null)
		{
			if (lastControllerTargerGearValue != controller.inputTargetGear)
			{
				if (controller.inputTargetGear != controller.targetAutomaticValue)
				{
					unityCarState.targetControllerGearChanges.AddChange(time, controller.inputTargetGear);
				}
				lastControllerTargerGearValue = controller.inputTargetGear;
			}

			if (lastTargerGearAutomaticValue != (controller.inputTargetGear == controller.targetAutomaticValue))
			{
				// The flipped flag equals the current comparison, because the two values just
				// tested unequal.
				unityCarState.targetGearAutomaticChanges.AddChange(time, !lastTargerGearAutomaticValue);
				lastTargerGearAutomaticValue = !lastTargerGearAutomaticValue;
			}
		}
	}
}
