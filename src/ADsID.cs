/*
 * Holds the string codes that UnityCallSDK sends as the function name to the Android plugin and
 * matches against the codes the plugin sends back. MessageID holds scene-stage names that are sent
 * through the progress call.
 */
using UnityEngine;
/// <summary>
/// Android层对应的方法名
/// </summary>
class ADsID
{
    public static readonly string kefu = "100";
    public static readonly string InformationBoard = "132";
    /// <summary>
    /// DontOpen is display text, not a plugin code.
    /// </summary>
    public static readonly string DontOpen = "暂不开放";
    public static readonly string QuitGame = "111";
    public static readonly string OpenBannerTop = "104";
    public static readonly string OpenBannerBottom = "126";
    public static readonly string OpenOriginateBannerTop = "128";
    public static readonly string OpenOriginateBannerBottom = "129";
    public static readonly string CloseBanner = "112";
    public static readonly string GetSth = "101";
    public static readonly string InsertAD_01 = "106";
    public static readonly string StartGame = "107";

    /// <summary>
    /// The reward and unlock methods both query and send codes 51 to 61, and
    /// UnityCallSDK.SDKCallU3D matches them as reply codes.
    /// </summary>
    public static readonly string shuangbei = "51";
    public static readonly string shijiandaohui = "52";
    public static readonly string mianfeijiesuoguanqia = "53";
    public static readonly string jiandanmoshi = "54";
    public static readonly string quweimoshi = "55";
    public static readonly string wudimoshi = "56";
    public static readonly string yongjiushijiandaohui = "57";
    public static readonly string gaojimoshi = "58";
    public static readonly string jiesuoquanbuguanqia = "59";
    public static readonly string jiesuogaoji = "60";
    public static readonly string jiesuoteji = "61";
    /// <summary>
    /// Sent by InitAndroid; the plugin answers with 801 or 802.
    /// </summary>
    public static readonly string initAndroid = "800";
}
public class MessageID
{
    /// <summary>
    /// KaiPing sends KPCS as the function name of the progress call.
    /// </summary>
    public const string KPCS = "Scene_Stage_KPCS";
    public const string JKCS = "Scene_Stage_JKCS";
    public const string ZJMCS = "Scene_Stage_ZJMCS";
    public const string SCCS = "Scene_Stage_SCCS";
    public const string PTCS = "Scene_Stage_PTCS";
    public const string GJCS = "Scene_Stage_GJCS";
    public const string TJCS = "Scene_Stage_TJCS";
    public const string LXCS = "Scene_Stage_LXCS";
    public const string WCCS = "Scene_Stage_WCCS";
}
