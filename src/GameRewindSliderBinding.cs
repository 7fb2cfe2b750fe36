/*
 * Binds a DragSlider to the GameStateRecorder singleton so that, while rewinding, the slider
 * scrubs through the recorded time span. The binding is set up in Awake only when a recorder
 * exists, and is removed in OnDestroy.
 */
using UnityEngine;

public class GameRewindSliderBinding : MonoBehaviour
{
	public DragSlider slider;

	void Awake () {
		if(GameStateRecorder.Instance != null) {
			if (slider == null) slider = GetComponent<DragSlider>();
			slider.defaultValue = 1f;
			slider.ValueChanged += HandleValueChanged;
			GameStateRecorder.Instance.StateChanged += HandleStateChanged;
		}
	}

	void OnDestroy () {
		if(GameStateRecorder.Instance != null)
			GameStateRecorder.Instance.StateChanged -= HandleStateChanged;
		if (slider != null) slider.ValueChanged -= HandleValueChanged;
	}

	private void HandleStateChanged (GameStateRecorder.RecorderState state) {
		if(state == GameStateRecorder.RecorderState.Rewinding) {
			// A new rewind starts the slider at 1, the end of the recording.
			slider.SetValue(1f);
		}
	}

	private void HandleValueChanged (float sliderValue) {
		if(GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Rewinding) {
			// Maps the slider value linearly onto the recording: start 10, end 30 and value 0.5
			// give SetTime(20).
			var startTime = GameStateRecorder.Instance.recordingStartTime;
			var duration = GameStateRecorder.Instance.recordingEndTime - GameStateRecorder.Instance.recordingStartTime;
			GameStateRecorder.Instance.SetTime(startTime + duration*sliderValue);
		}
	}
}
