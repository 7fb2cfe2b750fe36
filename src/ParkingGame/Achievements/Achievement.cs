using ParkingGame.Statistics;

namespace ParkingGame.Achievements {
	/// <summary>
	/// One of the game's achievements: its name, the check that measures it against the statistics
	/// and the check's parameter (a count, a distance, a score range...).
	/// </summary>
	public class Achievement {
		/// <summary>
		/// Reports the achievement's progress from the statistics; true when it is completed.
		/// </summary>
		public delegate bool CompletionCheck(Achievement achievement, StatisticsData stats);

		public AchievementName name;
		public object completionConditionParameter;
		public CompletionCheck completionCheck;
		public bool wasAchieved;

		public Achievement(AchievementName name, object completionConditionParameter, CompletionCheck completionCheck) {
			this.name = name;
			this.completionConditionParameter = completionConditionParameter;
			this.completionCheck = completionCheck;
		}

		/// <summary>
		/// The id the platform knows the achievement by.
		/// </summary>
		public string GetAchievementID() {
			return name.ToString();
		}
	}
}
