/*
 * Keeps a label showing a Chinese name for the current game mode. Start subscribes to the level
 * settings' mode-change event and shows the current mode at once; OnDestroy unsubscribes. Each
 * mode is first looked up in displayNames, and the result is mapped to one of three fixed texts.
 */
using UnityEngine;
using System;
using System.Linq;

public class SetGameModeName : MonoBehaviour
{
	[Serializable]
	public class GameModeDisplay
	{
		public GameMode gameMode;
		public string displayName;
	}

	public Label label;
	public GameModeDisplay[] displayNames;

	/// <summary>
	/// Falls back to a Label on the same GameObject when none was assigned, and caches it in the
	/// field.
	/// </summary>
	private Label Label
	{
		get
		{
			if (label == null)
			{
				label = GetComponent<Label>();
			}
			return label;
		}
	}

	void Start()
	{
		Settings.GameSettings.Instance.levelSettings.GameModeChanged += HandleGameModeChanged;
		HandleGameModeChanged(Settings.GameSettings.Instance.levelSettings.GameMode);
	}

	void OnDestroy()
	{
		Settings.GameSettings.Instance.levelSettings.GameModeChanged -= HandleGameModeChanged;
	}

	void HandleGameModeChanged(GameMode gameMode)
	{
		// displayNames must be non-null here, or FirstOrDefault throws.
		var match = displayNames.FirstOrDefault(x => x.gameMode == gameMode);
		if (match == null)
		{
			// With no matching entry, the enum member's own name picks the text.
			switch (gameMode.ToString())
			{
			case "Beginner":
			Label.Text = "初级";
				break;
			
				case "Advanced":
				Label.Text = "高级";
				break;

				case "Extreme":
				Label.Text = "特级";
				break;
				// Unrecognized names leave the label text unchanged.
				default:
				break;
			}
		}
		else
		switch (match.displayName)
		{
			case "Beginner":
			Label.Text = "初级";
			break;
			
			case "Advanced":
			Label.Text = "高级";
			break;
			
			case "Extreme":
			Label.Text = "特级";
			break;
			default:
			break;
		}

	}
}
