using System.Linq;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PositionRecord : IFrameRecord
    {
        public float FrameTime { get; set; }
        public Vector3 position;
    }

    /// <summary>
    /// A car's recorder that keeps its position only (the UnityCar recorder waits for the car
    /// controls).
    /// </summary>
    public class PositionRecorder : IntervalFrameRecorder<PositionRecord>
    {
        private PositionRecord[] records;

        public override IObjectState ObjectState { get { return null; } }
        public override PositionRecord[] Records { get { return records; } }

        public override void InitObject(float bufferLengthSeconds)
        {
            base.InitObject(bufferLengthSeconds);
            records = Enumerable.Range(0, Mathf.CeilToInt(bufferLengthSeconds / recordInterval)).Select(i => new PositionRecord { FrameTime = -1 }).ToArray();
        }

        protected override void SetRecordValue(float time, ref PositionRecord record)
        {
            record.FrameTime = time;
            record.position = transform.position;
        }

        protected override void SetObjectState(PositionRecord record, PositionRecord recordNext, float interpolationProgress)
        {
            transform.position = recordNext == null ? record.position : Vector3.Lerp(record.position, recordNext.position, interpolationProgress);
        }
    }

    public class RewindTests : HostTest
    {
        private static readonly Vector3 sliderPosition = new Vector3(1000f, 0f, 0f);

        public override void Dispose()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("empty");
            Host.Frame();
            base.Dispose();
        }

        /// <summary>
        /// Boots and loads the game scene with the recorder, and the rewind slider (10 m wide) in front
        /// of the GUI camera with the DragObserver, far from the level.
        /// </summary>
        private static GameManager LoadRecordedGame()
        {
            BootToMenu();
            Host.Prefabs["Vehicles/Default"] = car =>
            {
                car.AddComponent<Rigidbody>();
                car.AddComponent<Car>();
                car.AddComponent<PositionRecorder>();
            };
            Host.Scenes["game"] = () =>
            {
                new GameObject("GameManager", typeof(GameManager));
                new GameObject("GameStateRecorder", typeof(GameStateRecorder));
                new GameObject("Loading", typeof(MenuWindow));
                GameObject guiCamera = new GameObject("GuiCamera", typeof(Camera), typeof(DragObserver));
                guiCamera.GetComponent<Camera>().orthographic = true;
                guiCamera.transform.position = sliderPosition - new Vector3(0f, 0f, 10f);
                GameObject slider = new GameObject("RewindSlider", typeof(BoxCollider), typeof(ObserverCollider), typeof(DragSlider), typeof(GameRewindSliderBinding));
                slider.transform.position = sliderPosition;
                slider.GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 1f);
            };
            GameSettings.Instance.levelSettings.GameMode = GameMode.Beginner;
            GameSettings.Instance.levelSettings.LevelName = "level01";
            UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
            Assert.True(Host.RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsLevelLoaded && !UnitySceneManager.IsLoading, 100));
            return GameManager.Instance;
        }

        /// <summary>
        /// Drives the car sideways for frames, placed before each step where the path puts it at the
        /// recording time that step records.
        /// </summary>
        private static void Drive(GameManager game, int frames, System.Func<float, float> path)
        {
            for (int i = 0; i < frames; i++)
            {
                game.Vehicle.transform.position = new Vector3(path(GameStateRecorder.Instance.recordingEndTime + Time.fixedDeltaTime), 0f, 0f);
                Host.Frame();
            }
        }

        /// <summary>Touches the rewind slider where it gives the value.</summary>
        private static void Slide(float value)
        {
            Vector2 point = (Vector2)Object.FindObjectOfType<DragObserver>().Cam.WorldToScreenPoint(sliderPosition + new Vector3(10f * (value - 0.5f), 0f, 0f));
            Host.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = point });
            Host.Frame();
            Host.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = point });
            Host.Frame();
            Host.SetTouches();
        }

        [Fact]
        public void RewindPutsTheCarWhereItWasAndPlayResumesFromThere()
        {
            GameManager game = LoadRecordedGame();
            GameStateRecorder recorder = GameStateRecorder.Instance;
            DragSlider slider = Object.FindObjectOfType<DragSlider>();
            System.Func<float, float> forward = t => 1f + 10f * t;

            Drive(game, 100, forward);
            Assert.Equal(GameState.Playing, game.GameState);
            Assert.InRange(recorder.recordingEndTime, 1.95f, 2.05f);
            float end = recorder.recordingEndTime;
            Vector3 present = game.Vehicle.transform.position;

            recorder.StartRewind();
            Assert.Equal(GameStateRecorder.RecorderState.Rewinding, recorder.State);
            Assert.True(game.IsPaused);
            Assert.Equal(1f, slider.Value);
            Assert.Equal(present, game.Vehicle.transform.position);

            // The middle of the slider is the middle of the recording.
            Slide(0.25f);
            Assert.Equal(0.25f, slider.Value, 2);
            float rewindTime = end * slider.Value;
            Assert.Equal(forward(rewindTime), game.Vehicle.transform.position.x, 3);
            Slide(0.5f);
            rewindTime = end * slider.Value;
            Assert.Equal(forward(rewindTime), game.Vehicle.transform.position.x, 3);

            // Play resumes from there, the car now going back: what followed is recorded anew.
            recorder.StopRewind();
            Assert.Equal(GameStateRecorder.RecorderState.Recording, recorder.State);
            Assert.False(game.IsPaused);
            Assert.Equal(rewindTime, recorder.recordingEndTime);
            System.Func<float, float> back = t => t < rewindTime ? forward(t) : forward(rewindTime) - 10f * (t - rewindTime);
            Drive(game, 50, back);
            Assert.InRange(recorder.recordingEndTime, rewindTime + 0.95f, rewindTime + 1.05f);

            recorder.StartRewind();
            foreach (float value in new[] { 0.2f, 0.6f, 0.9f })
            {
                Slide(value);
                Assert.Equal(back(recorder.recordingEndTime * slider.Value), game.Vehicle.transform.position.x, 2);
            }
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ASlowDeviceRecordsAtTheLongerIntervalAndTheBufferKeepsTheLastSeconds()
        {
            Host.DeviceModel = "iPhone4";
            GameManager game = LoadRecordedGame();
            GameStateRecorder recorder = GameStateRecorder.Instance;
            PositionRecorder carRecorder = game.Vehicle.GetComponent<PositionRecorder>();
            System.Func<float, float> forward = t => 1f + 10f * t;

            Drive(game, 750, forward);
            Assert.Equal(34, carRecorder.Records.Length);
            float[] times = carRecorder.Records.Select(record => record.FrameTime).OrderBy(time => time).ToArray();
            Assert.All(times.Skip(1).Zip(times, (later, earlier) => later - earlier), step => Assert.InRange(step, 0.299f, 0.321f));
            Assert.Equal(recorder.recordingEndTime - recorder.bufferLengthSeconds, recorder.recordingStartTime, 3);

            // The start of the slider goes back as far as the buffer keeps: to its oldest record
            // (the rewind's record of the present took the place of the oldest).
            recorder.StartRewind();
            Slide(0f);
            Assert.InRange(times[1] - recorder.recordingStartTime, 0f, 0.321f);
            Assert.Equal(forward(times[1]), game.Vehicle.transform.position.x, 2);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ARestartDropsTheRecordingAndEndsTheRewind()
        {
            GameManager game = LoadRecordedGame();
            GameStateRecorder recorder = GameStateRecorder.Instance;
            Drive(game, 50, t => 1f + t);
            recorder.StartRewind();

            game.RestartLevel();
            Assert.Equal(GameStateRecorder.RecorderState.Recording, recorder.State);
            Assert.False(game.IsPaused);
            Assert.Equal(0f, recorder.recordingEndTime);
            // Nothing is recorded and nothing rewinds until the car drives off again.
            Host.Frames(10);
            recorder.StartRewind();
            Assert.Equal(GameStateRecorder.RecorderState.Recording, recorder.State);
            Assert.Equal(0f, recorder.recordingEndTime);
            Assert.Empty(Host.Exceptions);
        }
    }
}
