/// <summary>
/// The sounds AudioManager plays. Star1 to AllStars are consecutive: the end screen plays the
/// star sound by adding the number of stars already played to Star1.
/// </summary>
public enum Sound
{
    Fail,
    Highscore,
    Lowscore,
    Star1,
    Star2,
    Star3,
    AllStars
}
