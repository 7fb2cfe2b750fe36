/// <summary>
/// 视频广告类型
/// </summary>
public enum CPVideoType
{
    /// <summary>
    /// 插屏
    /// </summary>
    interstitial,
    /// <summary>
    /// 视频广告
    /// </summary>
    video
}
