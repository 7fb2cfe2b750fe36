using System.Linq;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RewindTests : HostTest
    {
        /// <summary>
        /// Far from the level at x = 1000, so touches aimed at the slider hit nothing of the level;
        /// the GUI camera and every Slide point are placed relative to it.
        /// </summary>
        private static readonly Vector3 sliderPosition = new Vector3(1000f, 0f, 0f);

        public override void Dispose()
        {
            // Unity's LoadScene only switches scenes on the following frame, so the frame below is
            // needed for this test's objects to be gone before the base class tears the host down.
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
            // The factory runs on every spawned default car, so its components exist before the
            // level's GameManager picks the car up as its Vehicle.
            Host.Prefabs["Vehicles/Default"] = car =>
            {
                car.AddComponent<Rigidbody>();
                car.AddComponent<Car>();
                // The rewind test reads this starting gear back from the recording, so gear 2 is
                // the value expected before its switch to gear 3.
                car.AddComponent<Drivetrain>().gear = 2;
                car.AddComponent<TouchScreenCarController>();
                // Two wheels, at x = -1 and x = +1, each with a child model, 0.4 up and 1.5
                // forward of the car.
                car.AddComponent<Axles>().allWheels = new[] { -1f, 1f }.Select(side =>
                {
                    GameObject wheel = new GameObject("Wheel", typeof(Wheel));
                    wheel.transform.SetParent(car.transform, false);
                    wheel.GetComponent<Wheel>().model = new GameObject("Model");
                    wheel.GetComponent<Wheel>().model.transform.SetParent(wheel.transform, false);
                    wheel.transform.localPosition = new Vector3(side, 0.4f, 1.5f);
                    return wheel.GetComponent<Wheel>();
                }).ToArray();
                car.AddComponent<UnityCarStateRecorder>();
            };
            // The scene builder runs when the game scene loads and stands in for its content. Both
            // the recorder and the slider binding are in it, so the slider is only wired to a
            // recorder inside this scene.
            Host.Scenes["game"] = () =>
            {
                new GameObject("GameManager", typeof(GameManager));
                new GameObject("GameStateRecorder", typeof(GameStateRecorder));
                new GameObject("Loading", typeof(MenuWindow));
                GameObject steeringSetup = new GameObject("ButtonsSetup");
                // The gear stick sits under the only steering setup handed to
                // SteeringOptionsManager.
                new GameObject("GearStick", typeof(BoxCollider), typeof(ObserverCollider), typeof(Button), typeof(GearStick)).transform.SetParent(steeringSetup.transform, false);
                new GameObject("SteeringOptions").AddComponent<SteeringOptionsManager>().steeringSetups = new[] { steeringSetup };
                GameObject guiCamera = new GameObject("GuiCamera", typeof(Camera), typeof(DragObserver));
                guiCamera.GetComponent<Camera>().orthographic = true;
                // Ten units behind the slider on z, so the orthographic camera looks straight at
                // it.
                guiCamera.transform.position = sliderPosition - new Vector3(0f, 0f, 10f);
                GameObject slider = new GameObject("RewindSlider", typeof(BoxCollider), typeof(ObserverCollider), typeof(DragSlider), typeof(GameRewindSliderBinding));
                slider.transform.position = sliderPosition;
                // Ten units wide on x, so slider value 0 sits at x = 995 and value 1 at x = 1005,
                // matching the mapping in Slide.
                slider.GetComponent<BoxCollider>().size = new Vector3(10f, 1f, 1f);
            };
            GameSettings.Instance.levelSettings.GameMode = GameMode.Beginner;
            GameSettings.Instance.levelSettings.LevelName = "level01";
            UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
            // Fails the test if the level is not loaded, with no scene load still pending, within
            // 100 frames.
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
                // The position is set for the time the coming step will record, which is the
                // current end plus one fixed step. That way each record holds exactly path(its own
                // time).
                game.Vehicle.transform.position = new Vector3(path(GameStateRecorder.Instance.recordingEndTime + Time.fixedDeltaTime), 0f, 0f);
                Host.Frame();
            }
        }

        /// <summary>Touches the rewind slider where it gives the value.</summary>
        private static void Slide(float value)
        {
            // Maps the value onto the 10 m slider around its centre. For value 0.25 the offset is
            // 10 × (0.25 − 0.5) = −2.5, so x = 997.5, which is then projected to screen space
            // through the DragObserver's camera.
            Vector2 point = (Vector2)Object.FindObjectOfType<DragObserver>().Cam.WorldToScreenPoint(sliderPosition + new Vector3(10f * (value - 0.5f), 0f, 0f));
            Host.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = point });
            Host.Frame();
            Host.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = point });
            Host.Frame();
            // Called with no touches, this clears the touch list so the finger does not linger
            // into later frames.
            Host.SetTouches();
        }

        [Fact]
        public void RewindPutsTheCarWhereItWasAndPlayResumesFromThere()
        {
            GameManager game = LoadRecordedGame();
            GameStateRecorder recorder = GameStateRecorder.Instance;
            DragSlider slider = Object.FindObjectOfType<DragSlider>();
            // At 10 m per second of recording time, t = 0.5 gives x = 6.
            System.Func<float, float> forward = t => 1f + 10f * t;

            Drivetrain drivetrain = game.Vehicle.GetComponent<Drivetrain>();
            // The first 75 frames are recorded in gear 2 and the last 25 in gear 3. At about 0.02
            // s a frame, which is what the 1.95 to 2.05 s range below implies for 100 frames, the
            // switch falls near 1.5 s.
            Drive(game, 75, forward);
            drivetrain.gear = 3;
            Drive(game, 25, forward);
            Assert.Equal(GameState.Playing, game.GameState);
            Assert.InRange(recorder.recordingEndTime, 1.95f, 2.05f);
            float end = recorder.recordingEndTime;
            Vector3 present = game.Vehicle.transform.position;

            recorder.StartRewind();
            Assert.Equal(GameStateRecorder.RecorderState.Rewinding, recorder.State);
            Assert.True(game.IsPaused);
            Assert.Equal(1f, slider.Value);
            // Starting a rewind moves nothing: the slider starts at its end, which is the present.
            Assert.Equal(present, game.Vehicle.transform.position);

            // A quarter of the slider is a quarter of the recording: the position is interpolated
            // between the records, the gear is the one it had then.
            Slide(0.25f);
            Assert.Equal(0.25f, slider.Value, 2);
            // Traced: end ≈ 2.0 and value 0.25 give 0.5 s, so x is forward(0.5) = 6 and the gear
            // is 2. Value 0.9 gives 1.8 s, after the switch, so gear 3. Value 0.5 gives 1.0 s,
            // gear 2 again.
            float rewindTime = end * slider.Value;
            Assert.Equal(forward(rewindTime), game.Vehicle.transform.position.x, 3);
            Assert.Equal(2, drivetrain.gear);
            Slide(0.9f);
            Assert.Equal(3, drivetrain.gear);
            Slide(0.5f);
            rewindTime = end * slider.Value;
            Assert.Equal(forward(rewindTime), game.Vehicle.transform.position.x, 3);
            Assert.Equal(2, drivetrain.gear);

            // Play resumes from there, the car now going back: what followed is recorded anew.
            recorder.StopRewind();
            Assert.Equal(GameStateRecorder.RecorderState.Recording, recorder.State);
            Assert.False(game.IsPaused);
            // After stopping, the recording is cut at the rewind point, so its end is exactly the
            // chosen time.
            Assert.Equal(rewindTime, recorder.recordingEndTime);
            // Before rewindTime, back matches the old path. After it, the car drives back at 10
            // m/s from where the rewind left it.
            System.Func<float, float> back = t => t < rewindTime ? forward(t) : forward(rewindTime) - 10f * (t - rewindTime);
            Drive(game, 50, back);
            // 50 more frames add about one second after the cut.
            Assert.InRange(recorder.recordingEndTime, rewindTime + 0.95f, rewindTime + 1.05f);

            recorder.StartRewind();
            foreach (float value in new[] { 0.2f, 0.6f, 0.9f })
            {
                Slide(value);
                // The second rewind spans the new recording of about 2 s, so the values 0.2, 0.6
                // and 0.9 land near 0.4, 1.2 and 1.8 s. The gear-3 records after the cut were
                // dropped, which is why 1.8 s now gives gear 2.
                Assert.Equal(back(recorder.recordingEndTime * slider.Value), game.Vehicle.transform.position.x, 2);
                Assert.Equal(2, drivetrain.gear);
            }
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void RewindInReverseGearKeepsTheCarReversing()
        {
            GameManager game = LoadRecordedGame();
            game.Vehicle.GetComponent<Drivetrain>().gear = 0;
            // Gear 0 with a path that moves the car backward. Thirty frames record about 0.6 s, so
            // both times set below fall inside the recording.
            Drive(game, 30, t => 1f - t);
            GameStateRecorder.Instance.StartRewind();
            foreach (float time in new[] { 0.3f, 0.4f })
            {
                // SetTime positions the rewind at the given recording time directly, without going
                // through the slider.
                GameStateRecorder.Instance.SetTime(time);
                Assert.True(game.Vehicle.GetComponent<TouchScreenCarController>().reverse);
            }
        }

        [Fact]
        public void ASlowDeviceRecordsAtTheLongerIntervalAndTheBufferKeepsTheLastSeconds()
        {
            // With this device model the recorder records every 0.3 s or so, as the step check
            // below requires, instead of once per frame.
            Host.DeviceModel = "iPhone4";
            GameManager game = LoadRecordedGame();
            GameStateRecorder recorder = GameStateRecorder.Instance;
            UnityCarStateRecorder carRecorder = game.Vehicle.GetComponent<UnityCarStateRecorder>();
            System.Func<float, float> forward = t => 1f + 10f * t;

            // 750 frames is far longer than the buffer holds, so older records have been
            // overwritten. The buffer still holds exactly 34 records.
            Drive(game, 750, forward);
            Assert.Equal(34, carRecorder.Records.Length);
            float[] times = carRecorder.Records.Select(record => record.FrameTime).OrderBy(time => time).ToArray();
            // Sorting by FrameTime undoes the ring-buffer order. Every gap between neighbouring
            // records must then fall between 0.299 and 0.321 s.
            Assert.All(times.Skip(1).Zip(times, (later, earlier) => later - earlier), step => Assert.InRange(step, 0.299f, 0.321f));
            Assert.Equal(recorder.recordingEndTime - recorder.bufferLengthSeconds, recorder.recordingStartTime, 3);

            // The start of the slider goes back as far as the buffer keeps: to its oldest record
            // (the rewind's record of the present took the place of the oldest).
            recorder.StartRewind();
            Slide(0f);
            // The slider's start is within one record interval of recordingStartTime, and the car
            // lands on the path at times[1].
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
            // The restart empties the recording, so its end time is back at zero.
            Assert.Equal(0f, recorder.recordingEndTime);
            // Nothing is recorded and nothing rewinds until the car drives off again.
            Host.Frames(10);
            // With nothing recorded, StartRewind leaves the recorder in Recording.
            recorder.StartRewind();
            Assert.Equal(GameStateRecorder.RecorderState.Recording, recorder.State);
            Assert.Equal(0f, recorder.recordingEndTime);

            // A rewind started in the second after a crash takes the crash back: the run goes on.
            Drive(game, 50, t => 1f + t);
            // The collision is delivered by SendMessage with a new wall collider and one contact
            // at the origin. It stands in for the physics callback.
            game.Vehicle.SendMessage("OnCollisionEnter", new Collision(new GameObject("Wall", typeof(BoxCollider)).GetComponent<BoxCollider>(), new ContactPoint(Vector3.zero)));
            Host.Frames(10);
            recorder.StartRewind();
            // Half a second back lies before the crash, which came after about one second of
            // driving.
            recorder.SetTime(0.5f);
            recorder.StopRewind();
            // A hundred frames later the game is still Playing: the crash did not end the run.
            Host.Frames(100);
            Assert.Equal(GameState.Playing, game.GameState);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheCrashVideoOfferRunsItsButtonOnlyOnceTheRewardedVideoIsWatched()
        {
            BootToMenu();
            GameObject button = null;
            Host.Build(() =>
            {
                foreach (string name in new[] { "CrashVideoAdMenu", "Rewind" })
                    new GameObject(name, typeof(MenuWindow)).transform.SetParent(MenuManager.Instance.transform, false);
                button = new GameObject("WatchVideo", typeof(BoxCollider), typeof(ObserverCollider), typeof(Button), typeof(WatchVideoAdCondition));
                button.AddComponent<OpenMenuCommand>().menuName = "Rewind";
            });
            MenuManager.Instance.OpenMenu("CrashVideoAdMenu", false);
            // The condition only reports fulfilled once the video has been reported watched.
            // Before that, the press below cannot run OpenMenuCommand.
            Assert.False(button.GetComponent<WatchVideoAdCondition>().IsFullfiled());

            // No video is available: the offer stays and the button's command waits.
            button.GetComponent<Button>().OnButtonDown();
            button.GetComponent<Button>().OnButtonUp();
            Host.Frames(20);
            // Twenty frames after the press, the offer menu is still the current one.
            Assert.Equal("CrashVideoAdMenu", MenuManager.Instance.CurrentMenu.name);

            // The SDK's reply that the video was watched closes the offer and runs the command.
            UnityCallSDK.Instance.SDKCallU3D("52");
            Host.Frames(20);
            Assert.Equal("Rewind", MenuManager.Instance.CurrentMenu.name);
            Assert.Empty(Host.Exceptions);
        }
    }
}
