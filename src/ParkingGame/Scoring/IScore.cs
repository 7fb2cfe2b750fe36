namespace ParkingGame.Scoring
{
    /// <summary>
    /// The score of one run of a level, worked out when the level ends: LevelScore for timed runs,
    /// DriftLevelScore for drift points, ComfortScore for comfort points.
    /// </summary>
    public interface IScore
    {
        int finalScore { get; set; }
        bool isFirst { get; set; }
        bool isHighscore { get; set; }
        bool AllStars { get; }
        int StarCount { get; set; }
        float ScoredTime { get; }

        void CalculatePoints();
        int CalculateStarsCount();
        float CalculateStarsLimit();
        int CalculateTimeScore();
    }
}
