/*
 * Builds a difficulty-specific copy of a level's settings through one lazily created shared
 * instance. ModifySettings first sets the mode multiplier with InitMultiplier. It then copies the
 * name, parameters and target time, and scales the time. When the more-time item or its
 * dependencies are owned, it also applies GetIAPTimeMultiplier.
 */
using System.Collections.Generic;
using ParkingGame.Levels;
using IAP;
using UnityEngine;

public class LevelSettingsModifierManager
{
  /// <summary>
  /// Set by InitMultiplier on each ModifySettings call; any mode other than Baby, Kids or Fun keeps
  /// the previous value, or 0 before any call.
  /// </summary>
  private float modeTimeMultiplier;
  private static LevelSettingsModifierManager instance;
  private string iapMoreTimeName = "iap_more_time";
  public float kidsTimeMultiplier = 2f;
  public float funTimeMultiplier = 1.25f;
  public float babyTimeMultiplier = -4f;

  private LevelSettingsModifierManager()
  {
  }

  public static LevelSettingsModifierManager Instance
  {
    get
    {
      if (instance == null)
        instance = new LevelSettingsModifierManager();
      return instance;
    }
  }

  public LevelSettings ModifySettings(LevelSettings settings, GameDifficulty mode)
  {
    InitMultiplier(mode);
    LevelSettings levelSettings = new LevelSettings();
    levelSettings.LevelName = settings.LevelName;
    if (settings.LevelParameters != null)
      levelSettings.LevelParameters =
        new Dictionary<object, object>(settings.LevelParameters);
    levelSettings.TargetTime = settings.TargetTime;
    if (levelSettings.LevelParameters == null)
      levelSettings.LevelParameters = new Dictionary<object, object>();
    // The stored limit rounds the scaled time up, while TargetTime below truncates it first; a
    // target of 30 in Fun mode gives a limit of 38.
    levelSettings.LevelParameters[
      LevelSettingsParameters.DefaultTimeLimit.ToString()] = Mathf.Abs(Mathf.Ceil(levelSettings.TargetTime * this.modeTimeMultiplier));
    float iapTimeMultiplier = 1f;
    if (StoreManager.Instance.ItemOrDependenciesPurchaseCheck(iapMoreTimeName))
      iapTimeMultiplier = GetIAPTimeMultiplier();
    // Example: 30 × 1.25 = 37.5, cast to 37, times 1.5 = 55.5, rounded up to 56; without the
    // purchase the result stays 37.
    levelSettings.TargetTime = Mathf.Ceil((int) (levelSettings.TargetTime * this.modeTimeMultiplier) * iapTimeMultiplier);
    return levelSettings;
  }

  public float GetIAPTimeMultiplier()
  {
    return 1f + PluginManagerUtil.GetRemoteParameterFloat(RemoteParamName.MORE_TIME_IAP_INCREASE, 0.5f);
  }

  private void InitMultiplier(GameDifficulty mode)
  {
    switch (mode)
    {
      case GameDifficulty.Baby:
        modeTimeMultiplier = 1f;
        break;
      case GameDifficulty.Kids:
        modeTimeMultiplier = this.kidsTimeMultiplier;
        break;
      case GameDifficulty.Fun:
        modeTimeMultiplier = this.funTimeMultiplier;
        break;
    }
  }
}
