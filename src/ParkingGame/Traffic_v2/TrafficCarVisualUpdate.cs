/*
 * Drives a traffic car's visuals from its TrafficCarBehaviour: each frame it copies wheel-collider
 * poses onto the wheel meshes and switches the turn-signal and stop-light objects. Awake caches
 * the car and its body and turns every light off. Update then works only while the car is
 * initialized, its body (if any) is visible and the recorder is recording. Both blink cycles share
 * one 0.5 s timer, and crash blinking overrides turn blinking.
 */
using System.Collections.Generic;
using UnityEngine;

using ParkingGame.Gameplay;
using ParkingGame.Traffic;

namespace ParkingGame.Traffic_v2
{
    [RequireComponent(typeof(TrafficCarBehaviour))]
    public class TrafficCarVisualUpdate : MonoBehaviour
    {
        public GameObject leftLight;
        public GameObject rightLight;
        public GameObject stopLights;
        public List<Transform> wheelTransforms;

        private TrafficCarBehaviour _car;
        private TrafficCarBody _body;
        private Vector3 _tmpPos;
        private Quaternion _tmpRot;

        /// <summary>
        /// Half-period of both blink cycles, in seconds.
        /// </summary>
        private const float _blinkTime = 0.5f;
        private float _currentBlinkTime = 0;
        private bool _crashBlinkEnabled = false;
        private bool _blinkEnabled = true;
        private float _lastStopTime = 0;
        private bool _stopEnabled = false;

        public float maxVisualWheelAngle = 60f;


        // Use this for initialization
        void Awake()
        {
            _car = GetComponent<TrafficCarBehaviour>();
            _body = this.GetComponentInChildren<TrafficCarBody>();
            if (stopLights != null)
                stopLights.SetActive(false);
            if (leftLight != null)
                leftLight.SetActive(false);
            if (rightLight != null)
                rightLight.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            // Reads as (body present and hidden) or not initialized or not recording, so a car
            // without a body is never skipped for visibility.
            if (_body != null && !_body.visible || !_car.Initialized || GameStateRecorder.Instance.State != GameStateRecorder.RecorderState.Recording)
                return;
            UpdateWheels();
            UpdateCarLights();
        }

        void UpdateWheels()
        {
            // Colliders and wheel meshes are paired by index, so wheelTransforms needs at least as
            // many entries as wheelColliders.
            for (int i = 0; i < _car.wheelColliders.Count; i++)
            {
                _car.wheelColliders[i].GetWorldPose(out _tmpPos, out _tmpRot);
                wheelTransforms[i].position = _tmpPos;
                wheelTransforms[i].rotation = _tmpRot;
            }
        }

        void UpdateCarLights()
        {
            _currentBlinkTime += Time.deltaTime;
            if (_currentBlinkTime >= _blinkTime)
            {
                // Subtracting keeps the leftover time: at 0.52 s, 0.02 s carries into the next
                // period.
                _currentBlinkTime -= _blinkTime;
                // Hazard blinking toggles while the car is crashed or a blink was requested.
                // CarBlink is cleared right after, so a request must be renewed each period to
                // keep it going.
                _crashBlinkEnabled = !_crashBlinkEnabled && (_car.Crashed || _car.CarBlink);
                _car.CarBlink = false;
                _blinkEnabled = !_crashBlinkEnabled && !_blinkEnabled && (_car.CarTurnDirection == Direction.Left || _car.CarTurnDirection == Direction.Right) && !_car.Crashed;
            }

            if (stopLights != null)
            {
                bool stopEnabled = _car.CurrentVelocity > 0.5f && _car.Braking || _car.wheelBraking && _car.CurrentVelocity > 0.5f;
                // A stop-light change is applied at most once per 0.5 s of game time, and a change
                // inside that window waits until it has passed.
                if (_lastStopTime + 0.5f < GameManager.Instance.ElapsedTime && _stopEnabled != stopEnabled)
                {
                    _stopEnabled = stopEnabled;
                    stopLights.SetActive(stopEnabled);
                    _lastStopTime = GameManager.Instance.ElapsedTime;
                }
            }

            if (leftLight != null)
                leftLight.SetActive(_car.CarTurnDirection == Direction.Left && _blinkEnabled || _crashBlinkEnabled);

            if (rightLight != null)
                rightLight.SetActive(_car.CarTurnDirection == Direction.Right && _blinkEnabled || _crashBlinkEnabled);
        }
    }
}
