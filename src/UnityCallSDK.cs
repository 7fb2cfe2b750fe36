/*
 * Bridges the game and an Android Java plugin class, which it reaches through AndroidJavaClass
 * static calls. Each outgoing request passes a numeric code string as the function name, plus up
 * to two string arguments. Most ad and reward actions first query availability with
 * U3dCallSDKReturnString, treat a first field of "1" or "3" as the go-ahead, and then send the
 * same code with U3dCallSDK. The plugin answers later through SDKCallU3D with "code|message"
 * strings, which run callbacks stored earlier, so each request method must store its callback
 * before the reply arrives. Update drives the countdown timer, the timed interstitial and the
 * banner refresh.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Text;
using System.Threading;
using System.Net.NetworkInformation;
using Tapjoy;
using Random = UnityEngine.Random;
public class UnityCallSDK : Singleton<UnityCallSDK>
{
    /// <summary>
    /// Countdown shared through static fields: callers set timer to a number of seconds and set
    /// timeStart to true. Update lowers timer by unscaled time and, once it reaches zero or below,
    /// clears timeStart and sets timeDone.
    /// </summary>
    public static bool timeStart;
    public static float timer;
    public static bool timeDone;

    public int coins;
    public delegate void GetStateFunc(Data _message);
    public delegate void GetStateAdsFunc(AdsState _message);
    public string companyName;//商户号


    [HideInInspector]
    public readonly bool isADsOpen = true;
    /// <summary>
    /// Set by KaiPing: true when the test status is "10021" and no splash is requested, false once
    /// the splash code "103" is sent.
    /// </summary>
    public bool isAOrB = true;
    /// <summary>
    /// Update runs the banner refresh only while this is 0, so the default of -1 keeps the refresh
    /// off.
    /// </summary>
    public int stateBanner = -1;
    [HideInInspector]
    public bool loadingDoing = false;
    /// <summary>
    /// Created lazily by whichever static sender runs first, then reused by every later call.
    /// </summary>
    private static AndroidJavaClass U3dPlugin;
    private const String SDK_JAVA_CLASS = "com.obritra.sdk.U3dPlugin";
    /// <summary>
    /// Set by Loading, then invoked either at once or when the plugin sends "113".
    /// </summary>
    private Action loadingSuccess;
    public bool isInitSucced = false;
    public bool startProtection = false;
    public Action InitAndroidAction;
    public Action KaiPingAction;

    /// <summary>
    /// Seconds of scaled game time that StartFifty waits before each interstitial query; it starts
    /// at 50 and is replaced by the interval that Fifty reads from the reply.
    /// </summary>
    private float waiteTime = 50;
    public bool isOpenAudion = true;

    #region fireBase
    [HideInInspector]
    public bool isLoading = false;
    #endregion
    public string stateAds;
    /// <summary>
    /// While this is true, OpenBanner sends no new request and only reapplies updateTime;
    /// CloseBanner sets it back to false.
    /// </summary>
    private bool opened;

    /// <summary>
    /// OpenBanner fills these from fields 1 and 3 of the banner availability reply.
    /// </summary>
    private int updateTime;
    private int closedUpdateTime;

    public bool shangxiaqihuan;

    /// <summary>
    /// Real time of the last banner refresh; TimeManager fires again once updateInterval seconds
    /// have passed since then.
    /// </summary>
    public float lastInterval;
    private float updateInterval;
    public bool fiftyState;
    private Data dataMessage;
    private AdsState adsMessage;

    public bool adsFailly;
    /// <summary>
    /// fiftyTime accumulates frame time toward waiteTime; while startTime is true, accumulation
    /// stops until a "106" message clears it.
    /// </summary>
    public float fiftyTime;
    private bool startTime;
    /// <summary>
    /// The ThreadTime thread counts this down once a second.
    /// </summary>
    public int num;
    //charte>广告刷新间隔时间
    public float cdTime;
    //金钱翻倍
    private Action shuangbeiAction;
    //事件到回
    private Action sjdhAction;
    //免费解锁关卡
    private Action mfjsgqAction;
    //高级
    private Action jsgjAction;
    //高级 --解锁特技
    private Action jstjAction;

    //单独解锁简单模式
    private Action jdmsAction;
    //单独解锁去胃模式
    private Action qwmsAction;
    //单独解锁无底模式
    private Action wdmsAction;
    //单独解锁 永久时间倒回
    private Action yjsjdhAction;
    //单独解锁高级模式
    private Action gjmsAction;
    //解锁全部关卡
    private Action jsqbgqAction;

    
    /// <summary>
    /// Set to true when Fifty shows the interstitial, and to false on plugin messages "105", "114"
    /// and "106".
    /// </summary>
    public bool iss = false;
	private Action _closeUI;
	
	private static Dictionary<string,int> xa;

    public void GetCompanyName(string _companyName)
    {
        companyName = _companyName;
    }

    public void Init()
    {

        Debug.Log("初始化完成");
    }

    /// <summary>
    /// Sends a code to the plugin's U3dCallIOS method without waiting for an answer. When there are
    /// exactly one or two arguments, ToString turns them into arg1 and arg2. With no arguments, or
    /// with three or more, both stay "strNull", although the log line still lists every argument.
    /// For example, U3dCallSDK("51", "a", 2) logs "51:a,2," and passes "a" and "2".
    /// </summary>
    public static void U3dCallSDK(string funcName, params object[] obj)
	{
		Debug.Log(funcName+"         检查");
        try
		{
			// A null element makes ToString throw here; the catch below logs it, and the plugin is
			// not called.
			String xx = String.Empty;
			if(obj != null && obj.Length > 0)
			{
				for(int i = 0; i < obj.Length; i++)
				{
					xx += obj[i].ToString() + ",";
				}
			}
            Debug.Log(funcName + ":" + xx);

            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }
            string arg1 = "strNull";
            string arg2 = "strNull";
            if (obj != null && obj.Length == 1)
            {
                arg1 = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                arg1 = obj[0].ToString();
                arg2 = obj[1].ToString();
            }

            U3dPlugin.CallStatic("U3dCallIOS", funcName, arg1, arg2);
        }
        catch (Exception e)
        {
            Debug.Log("not find func" + e);
        }      
    }

    /// <summary>
    /// 公告
    /// </summary>
    public  void InformationBoard()
	{
		// Shows the notice board only when the plugin reports "1" or "3" for its code; SDKCallU3D
		// calls this on code "151" when PlayerPrefs "djs" is 1.
		String[] states=	U3dCallSDKReturnString(ADsID.InformationBoard);
		String state = states[0];
		if(state=="1" || state=="3"){
			U3dCallSDK(ADsID.InformationBoard);
		}
	}

	private static void test()
	{
		Debug.Log(" 测试");
	}


    /// <summary>
    /// Stores the callback before asking, so that the "113" reply in SDKCallU3D finds it. When the
    /// code is not available, the callback runs immediately instead, so loadingSuccess is reached
    /// on both paths.
    /// </summary>
    public void Loading(Action _loadingSuccess)
    {
        loadingSuccess = _loadingSuccess;
        String[] states = U3dCallSDKReturnString("113");
        String state = states[0];
        if (state == "1"|| state == "3")
        {
            U3dCallSDK("113");
        }
        else
        {
            loadingSuccess();
        }
    }

    /// <summary>
    /// 同上；此方法可返回U3d一个String类型数据
    /// </summary>
    /// <param name="funcName">The name of the function.</param>
    /// <param name="obj">Object.</param>
   
    public static String[] U3dCallSDKReturnString(string funcName, params object[] obj)
    {
        try
        {
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }

            string arg1 = "strNull";
            string arg2 = "strNull";
            if (obj != null && obj.Length == 1)
            {
                arg1 = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                arg1 = obj[0].ToString();
                arg2 = obj[1].ToString();
            }

            String cmd = U3dPlugin.CallStatic<String>("U3dCallIOSBackString", funcName, arg1, arg2);
            return cmd.Split(',');
        }
        catch (Exception e)
        {
            Debug.Log("not find func");
            // Any failure, including a null reply that makes Split throw, yields the single field
            // "0". That value fails every "1"/"3" check, so callers fall back to their no-ad path.
            return "0".Split(',');
        }
    }

    /// <summary>
    /// Sends the init code "800". The plugin answers with "801" or "802" through SDKCallU3D, which
    /// invokes InitAndroidAction, so the action must be set before that answer is handled.
    /// </summary>
    public void InitAndroid(Action _InitAndroid)
    {
        U3dCallSDK(ADsID.initAndroid);
        InitAndroidAction = _InitAndroid;
    }

    /// <summary>
    /// 开屏
    /// </summary>
    public void KaiPing()
	{  
        // Reports the KPCS stage first, with null extra arguments, then reads test status "1009".
        // On "10021" it reports that value and returns without a splash. Otherwise it asks about
        // splash code "103" and sends it on "1" or "3", reporting "10020" only when that was the
        // status. A failed status query returns "0" and takes this second path without any report.
        U3dCallSDKGameProgress(MessageID.KPCS, null, null, null, null);
        String isExit = U3dCallSDKReturnTestStatus("1009", new string[] { });
        if (isExit=="10021")
        {
            U3dTestReport("1009", new String[] { "10021" });
            isAOrB = true;
            Debug.Log("10021");
            return;
        }
        else
        {
            String[] states = U3dCallSDKReturnString("103");
            String state = states[0];
            if (state == "1" || state == "3")
            {
                isAOrB = false;
                U3dCallSDK("103");
                if (isExit == "10020")
                {
                    U3dTestReport("1009", new String[] { "10020" });
                }
                Debug.Log("10020");
            }
            Debug.Log("isAOrB==============="+ isAOrB);
        }

    }

    /// <summary>
    /// Returns the raw reply of U3dCallSDKBackStatus without splitting it, or "0" when the call
    /// throws.
    /// </summary>
    public static String U3dCallSDKReturnTestStatus(string funcName, params object[] obj)
    {
        try
        {
            Debug.Log("abc + 查询 " + funcName);
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }


            string arg1 = "strNull";
            string arg2 = "strNull";
            if (obj != null && obj.Length == 1)
            {
                arg1 = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                arg1 = obj[0].ToString();
                arg2 = obj[1].ToString();
            }
            string cmd = U3dPlugin.CallStatic<String>("U3dCallSDKBackStatus", funcName, arg1, arg2);
            return cmd;
        }
        catch (Exception e)
        {
            Debug.Log("not find func");
            return "0";
        }
    }


    /// <summary>
    /// Follows the same argument rules as U3dCallSDK, but sends to the plugin's TestReport method.
    /// </summary>
    public static void U3dTestReport(string funcName, params object[] obj)
    {
        // Code "113" marks loading as in progress on the singleton before anything is sent, even
        // if the send then fails.
        if(funcName == "113")
		{
			UnityCallSDK.Instance.loadingDoing = true;
		}
		Debug.Log(funcName+"         检查");
        try
        {
            String xx = String.Empty;
            if (obj != null && obj.Length > 0)
            {
                for (int i = 0; i < obj.Length; i++)
                {
                    xx += obj[i].ToString() + ",";
                }
            }
            Debug.Log(funcName + ":" + xx);
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }

            string arg1 = "strNull";
            string arg2 = "strNull";
            if (obj != null && obj.Length == 1)
            {
                arg1 = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                arg1 = obj[0].ToString();
                arg2 = obj[1].ToString();
            }
            U3dPlugin.CallStatic("TestReport", funcName, arg1, arg2);
        }
        catch (Exception e)
        {
            Debug.Log("not find func" + e);
        }
    }

    public  void AOrB()
    {
       
    }

    /// <summary>
    /// 游戏过程传值
    /// </summary>
    public static void U3dCallSDKGameProgress(string funcName, string arg1, string arg2,string arg3,string arg4)
    {

        try
        {
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }

           

            U3dPlugin.CallStatic("getGameProgress", funcName, arg1, arg2,arg3,arg4);
        }
        catch (Exception e)
        {
            Debug.Log("not find func" + e);
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGame()
    {
            // With ads on, quitting is left to the plugin's code "111", and the game does not call
            // Application.Quit itself on that path.
            if (isADsOpen)
            {
                U3dCallSDK(ADsID.QuitGame);
            }
            else
            {
                Application.Quit();
            }
    }

    /// <summary>
    /// banner上下刷新
    /// </summary>
    public void OpenBanner()
    {
        if (!isADsOpen)
            return;
        // shangxiaqihuan picks the top or the bottom banner code. In both cases, a "1" or "3"
        // state sends the open request and refreshes both times, while any other state updates
        // only updateTime.
        if (!opened)
        {
            String[] states = null;
            if (shangxiaqihuan)
            {
                states = U3dCallSDKReturnString(ADsID.OpenBannerTop);
                String state = states[0];
                if (state =="1"|| state == "3")
                {
                    U3dCallSDK(ADsID.OpenBannerTop);
                    // Field 1 is the refresh time and field 3 the closed-refresh time. A reply
                    // with no field 3, such as "1,30", sets closedUpdateTime to 0. A non-numeric
                    // field makes int.Parse throw, and this method does not catch it.
                    updateTime = states.Length > 1 ? int.Parse(states[1]) : 0;
                    closedUpdateTime = states.Length > 3 ? int.Parse(states[3]) : 0;
                }
                else
                {
                    updateTime = states.Length > 1 ? int.Parse(states[1]) : 0;
                }
            }
            else
            {
                states = U3dCallSDKReturnString(ADsID.OpenBannerBottom);
                String state = states[0];
                if (state == "1" || state == "3")
                {
                    U3dCallSDK(ADsID.OpenBannerBottom);
                    updateTime = states.Length > 1 ? int.Parse(states[1]) : 0;
                    closedUpdateTime = states.Length > 3 ? int.Parse(states[3]) : 0;
                }
                else
                {
                    updateTime = states.Length > 1 ? int.Parse(states[1]) : 0;
                }
            }
        }
        // Sets how many seconds TimeManager waits before the next refresh; for example, states
        // "1,30,x,60" give 30, and a reply without the times (the "0" of a failed call) gives 0.
        updateInterval = updateTime;

        Debug.Log("banner固定刷新时间" + updateTime);
        Debug.Log("banner关闭时刷新时间" + closedUpdateTime);
    }

    private void TimeManager()
    {
        // Uses Time.realtimeSinceStartup, so refreshes keep their pace while Time.timeScale is 0.
        // For example, with lastInterval 100 and updateInterval 30, the next OpenBanner runs on
        // the first frame after 130 seconds, and lastInterval moves to that frame's time. An
        // updateInterval of 0 refreshes on every frame whose time has advanced.
        float m_CurTime = Time.realtimeSinceStartup;  //获取时间点

        if (m_CurTime > lastInterval + updateInterval)
        {
            lastInterval = m_CurTime;    //锁定上一次投送发出的时间点
            OpenBanner();
        }

    }
    /// <summary>
    /// banner关闭
    /// </summary>
    public void CloseBanner()
    {
        if (!isADsOpen)
            return;
        // Clearing opened lets the next OpenBanner send a fresh request.
        opened = false;
        Debug.Log("关闭  Banner");
       
        U3dCallSDK(ADsID.CloseBanner);
    }

    /// <summary>
    /// Pending query callbacks keyed by id, with one entry per id, so a second registration for the
    /// same id replaces the first.
    /// </summary>
    private static Dictionary<string, GetStateFunc> listEvent = new Dictionary<string, GetStateFunc>();
    private static Dictionary<string, GetStateAdsFunc> listEventAds = new Dictionary<string, GetStateAdsFunc>();


    /// <summary>
    /// 发送查询状态id
    /// </summary> 
    public static void SendQueryStateID(String _id, GetStateFunc _callBackEvent)
    {
        // The callback is registered before the call, so it stays registered even when sending
        // fails.
        if (listEvent.ContainsKey(_id))
        {
            listEvent[_id] = _callBackEvent;
        }
        else
        {
            listEvent.Add(_id, _callBackEvent);
        }
        try
        {
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }
            // obj always holds two empty strings, so getAndRe receives an empty arg1 and arg2,
            // never "strNull". The return value is ignored, and the answer arrives through
            // ThreadGetState.
            string[] obj = new string[] { string.Empty, string.Empty };
            string arg1 = "strNull";
            string arg2 = "strNull";
            if (obj != null && obj.Length == 1)
            {
                arg1 = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                arg1 = obj[0].ToString();
                arg2 = obj[1].ToString();
            }
            U3dPlugin.CallStatic<String>("getAndRe", _id, arg1, arg2);
        }
        catch (Exception e)
        {
            Debug.LogError("发送查询状态id 出错");
        }
    }

    /// <summary>
    /// 在主线程中获取到数据
    /// </summary>
    /// <param name="message"></param>
    public void ThreadGetState(String message)
    {
        // Parses the JSON reply into Data, runs the callback registered for its id, then removes
        // that entry, so each registration fires at most once. If the callback registers the same
        // id again during the call, that registration is removed right after; an unknown id only
        // logs an error.
        dataMessage = JsonUtility.FromJson<Data>(message);
        if (listEvent.ContainsKey(dataMessage.id))
        {
            GetStateFunc geEvent = listEvent[dataMessage.id];
            geEvent(dataMessage);
            listEvent.Remove(dataMessage.id);
        }
        else
        {
            Debug.LogError("异步查询状态 出错");
        }
    }

    /// <summary>
    /// Registers the callback in listEventAds under the same replace-on-duplicate rule, then sends
    /// the id to ADState.
    /// </summary>
    public static void U3dCallSDKReturnStringAds(String _id, GetStateAdsFunc _adsStateAds)
    {
        if (listEventAds.ContainsKey(_id))
        {
            listEventAds[_id] = _adsStateAds;
        }
        else
        {
            listEventAds.Add(_id, _adsStateAds);
        }
        try
        {
            Debug.Log("ads + 查询 " + _id);
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }

            string[] obj = new string[] { string.Empty, string.Empty };
            string arg1 = "strNull";
            string arg2 = "strNull";
            if (obj != null && obj.Length == 1)
            {
                arg1 = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                arg1 = obj[0].ToString();
                arg2 = obj[1].ToString();
            }
            String cmd = U3dPlugin.CallStatic<String>("ADState", _id, arg1, arg2);
            cmd.Split(',');
        }
        catch (Exception e)
        {
            Debug.Log("not find func");
        }
    }

    public void SendAdsFailyState(String  message)
    {
       adsMessage = JsonUtility.FromJson<AdsState>(message);
    }

    /// <summary>
    /// 失败广告
    /// </summary>
    public void AdsFailly()
    {
        // Queries ad id "52", with AdsFaillyState as the registered callback.
        U3dCallSDKReturnStringAds("52", AdsFaillyState);
      
     
    }
    private void AdsFaillyState(AdsState adsState)
    {
        
        Debug.Log("adsId:" + adsState.id);
        Debug.Log("adsState:" + adsState.state);
        string adsId = adsState.id;
        string adsStateToStr = adsState.state;
        // Only id "52" is handled: state "117" sets adsFailly, and state "116" turns audio back on
        // and restores Time.timeScale to 1. Other ids and states change nothing.
        switch (adsId)
        {
            case "52":
                if (adsStateToStr == "117")
                {
                    adsFailly = true;
				}
				else if(adsStateToStr == "116")
				{	
                    Singleton<UnityCallSDK>.Instance.isOpenAudion = true;
					Time.timeScale=1;
            }
                break;
        }
    }
    /// <summary>
    /// 50秒展示
    /// </summary>
    public void StartFifty()
    {
        // Update calls this each frame while fiftyState is set. It uses scaled Time.deltaTime, so
        // the count pauses when Time.timeScale is 0; at 60 frames a second, 50 seconds is about
        // 3000 frames. On reaching waiteTime it sends the interstitial query, resets the count and
        // sets startTime, which halts counting until SDKCallU3D handles "106".
        if (!startTime)
        {
            fiftyTime += Time.deltaTime;
            if (fiftyTime >= waiteTime)
            {
                SendQueryStateID(ADsID.InsertAD_01, Fifty);
                startTime = true;
                fiftyTime = 0;
                Debug.Log("50s显示一次广告");
            }
        }      
    }
    private void Fifty(Data message)
    {
        String _state = message.state;
        Debug.Log("50秒状态"+_state);
        if (_state == "1" || _state == "3")
        {
            // On "1" or "3", the reply's timeInterval becomes the next wait before the
            // interstitial is shown, so float.Parse must succeed. On any other state, waiteTime is
            // kept and startTime stays true, so counting waits for "106".
            waiteTime =  float.Parse(message.timeInterval);
            Debug.Log("50秒时间" + waiteTime);
            U3dCallSDK(ADsID.InsertAD_01);
            iss = true;
        }
    }

    public void StartGame()
    {
    }

    #region  第二种倒计时开始
    /// <summary>
    /// 倒计时开始
    /// </summary>
    public void StartTime()
    {
        // Each call starts a new background thread that counts num down.
        Thread thread = new Thread(ThreadTime);
        thread.Start();
    }

    private void ThreadTime()
    {
        // Sleeps first and checks afterwards, so a num of 3 ends after about four seconds: three
        // decrements, then a sleep that finds 0. num must not be negative for the loop to end.
        while (true)
        {
            Thread.Sleep(1000);
            if (num == 0)
            {
                Thread.CurrentThread.Abort();
                return;
            }
            num--;
        }

    }
    #endregion

    #region 判断day
    public void RestInit()
    {
        // Expects PlayerPrefs "DataCD" in the form year|month|day; when any part differs from
        // today's local date, "CliclNum" is reset to 0. This method never writes DataCD itself,
        // and a value with fewer than three parts or with non-numeric parts throws.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("DataCD")))
        {
            string datetime = PlayerPrefs.GetString("DataCD");
            string[] aa = datetime.Split('|');
            if (int.Parse(aa[0]) != System.DateTime.Now.Year
                || int.Parse(aa[1]) != System.DateTime.Now.Month
                || int.Parse(aa[2]) != System.DateTime.Now.Day)
            {
                PlayerPrefs.SetInt("CliclNum", 0);
            }
        }
    }
    #endregion

    #region 捕鱼广告
    /// <summary>
    /// 发送数据给firebase
    /// </summary>
    /// <param name="id"></param>
    /// <param name="parameter"></param>
    /// <param name="obj"></param>
    public static void U3dCallFireBase(string id, string parameter, params object[] obj)
    {
        // Sends id, parameter and up to three extra values through the same getGameProgress method
        // that U3dCallSDKGameProgress uses. Exactly one, two or three extras fill arg1 to arg3 in
        // order; none, or more than three, leave all three as "strNull".
        try
        {
            string xx = string.Empty;
            if (obj != null && obj.Length > 0)
            {
                for (int i = 0; i < obj.Length; i++)
                {
                    xx += obj[i].ToString() + ",";
                }
            }
            Debug.Log(id + ":" + xx);
            if (U3dPlugin == null)
            {
                U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            if (U3dPlugin == null)
            {
                Debug.Log("not find java classcom.obritra.sdk.U3dPlugin");
                return;
            }

            string arg1 = "strNull";
            string arg2 = "strNull";
            string arg3 = "strNull";
            if (obj != null && obj.Length == 1)
            {
                arg1 = obj[0].ToString();
            }
            else if (obj != null && obj.Length == 2)
            {
                arg1 = obj[0].ToString();
                arg2 = obj[1].ToString();
            }
            else if (obj != null && obj.Length == 3)
            {
                arg1 = obj[0].ToString();
                arg2 = obj[1].ToString();
                arg3 = obj[2].ToString();
            }

            U3dPlugin.CallStatic("getGameProgress", id, parameter, arg1, arg2, arg3);
        }
        catch (Exception e)
        {
            Debug.Log("not find func" + e);
        }
    }
    /// <summary>
    /// 双倍
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void shaungbei(Action _weaponTwo)
    {
        // The callback is stored before the availability check, so it replaces the previous one
        // even when no ad is shown; the plugin's "51" reply then runs it in SDKCallU3D. sjdh,
        // mfjsgq, jsgj and jstj follow the same pattern with their own codes.
        String[] states = U3dCallSDKReturnString(ADsID.shuangbei);
        String state = states[0];
        shuangbeiAction = _weaponTwo;
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.shuangbei);
        }
        else
        {
            jishiqi.Instance.ShowDialog1("暂无广告");
        }
    }
    /// <summary>
    /// 事件到回
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void sjdh(Action _weaponTwo)
    {
        String[] states = U3dCallSDKReturnString(ADsID.shijiandaohui);
        String state = states[0];
        sjdhAction = _weaponTwo;
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.shijiandaohui);
        }
        else
        {
            jishiqi.Instance.ShowDialog1("暂无广告");
        }

    }

    /// <summary>
    /// 免费解锁关卡
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void mfjsgq(Action _weaponTwo)
    {
        String[] states = U3dCallSDKReturnString(ADsID.mianfeijiesuoguanqia);
        String state = states[0];
        mfjsgqAction = _weaponTwo;
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.mianfeijiesuoguanqia);
        }
        else
        {
            jishiqi.Instance.ShowDialog1("暂无广告");
        }
    }


    /// <summary>
    ///单独解锁高级模式
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void jsgj(Action _weaponTwo)
    {
        String[] states = U3dCallSDKReturnString(ADsID.jiesuogaoji);
        String state = states[0];
        jsgjAction = _weaponTwo;
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.jiesuogaoji);
        }
        else
        {
            jishiqi.Instance.ShowDialog1("暂无广告");
        }
    }


    /// <summary>
    /// 单独解锁特技
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void jstj(Action _weaponTwo)
    {
        String[] states = U3dCallSDKReturnString(ADsID.jiesuoteji);
        String state = states[0];
        jstjAction = _weaponTwo;
        if (state == "1" || state == "3")
        {
            U3dCallSDK(ADsID.jiesuoteji);
        }
        else
        {
            jishiqi.Instance.ShowDialog1("暂无广告");
        }

    
    }


    /// <summary>
    /// 单独解锁简单模式
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void jdms(Action _weaponTwo)
    {
        // Unlike the rewarded methods above, this sends its code whatever the availability reply
        // says. In SDKCallU3D, replies 54 to 58 start store purchases and reply 59 unlocks all
        // levels; qwms, wdms, yjsjdh, gjms and jsqbgq work the same way as this method.
        String[] states = U3dCallSDKReturnString(ADsID.jiandanmoshi);
        String state = states[0];
        jdmsAction = _weaponTwo;
        U3dCallSDK(ADsID.jiandanmoshi);
    }




    /// <summary>
    /// 单独解锁去胃模式
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void qwms(Action _weaponTwo)
    {
        String[] states = U3dCallSDKReturnString(ADsID.quweimoshi);
        String state = states[0];
        qwmsAction = _weaponTwo;
        U3dCallSDK(ADsID.quweimoshi);
    }


    /// <summary>
    ///单独解锁无底模式
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void wdms(Action _weaponTwo)
    {
        String[] states = U3dCallSDKReturnString(ADsID.wudimoshi);
        String state = states[0];
        wdmsAction = _weaponTwo;
        U3dCallSDK(ADsID.wudimoshi);
    }

    /// <summary>
    /// 单独解锁永久时间倒回
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void yjsjdh(Action _weaponTwo)
    {
        String[] states = U3dCallSDKReturnString(ADsID.yongjiushijiandaohui);
        String state = states[0];
        yjsjdhAction = _weaponTwo;
        U3dCallSDK(ADsID.yongjiushijiandaohui);
    }

    /// <summary>
    /// 单独解锁高级模式
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void gjms(Action _weaponTwo)
    {
        String[] states = U3dCallSDKReturnString(ADsID.gaojimoshi);
        String state = states[0];
        gjmsAction = _weaponTwo;
        U3dCallSDK(ADsID.gaojimoshi);
    }

    /// <summary>
    /// 解锁全部关卡
    /// </summary>
    /// <param name="_weaponTwo"></param>
    public void jsqbgq(Action _weaponTwo)
    {
        String[] states = U3dCallSDKReturnString(ADsID.jiesuoquanbuguanqia);
        String state = states[0];
        jsqbgqAction = _weaponTwo;
        U3dCallSDK(ADsID.jiesuoquanbuguanqia);
    }
    #endregion

    void HabilitarDrag(bool p)
    {
    }

    /// <summary>
    /// 解析返回的值
    /// </summary>
    /// <param name="s"></param>
    public  void SDKCallU3D(String s)
    {
        Debug.Log("ABCDE  收到消息：" + s);
        // Handles messages from the plugin in the form "code|message". m_Message is taken only
        // when the split gives exactly two parts, so "51|0" gives code "51" and message "0", while
        // "801" alone or "a|b|c" leave it empty.
        if (!String.IsNullOrEmpty(s))
        {
            String[] strs = s.Split('|');
            string m_Message = string.Empty;
            if (strs.Length == 2)
            {
                m_Message = strs[1];
            }
            else
            {
                m_Message = string.Empty;
            }
            Debug.Log("SDKCallU3D.strs[0]:" + strs[0]);
            switch (strs[0])
            {
                // Codes 51, 52, 53, 60 and 61 invoke the callback stored by the matching request
                // method, so that method must have run first, since invoking a null action throws
                // here.
                case "51":
                    shuangbeiAction();
                    break;
                case "52":
                    sjdhAction();
                    break;
                case "53":
                    mfjsgqAction();
                    break;
                case "54":
                    //跳转简单模式
                    IAP.StoreManager.Instance.TryPurchuase(IAP.IAPItemID.iap_level_Kids, true);
                    break;
                case "55":
                    //跳转去胃模式
                    IAP.StoreManager.Instance.TryPurchuase(IAP.IAPItemID.iap_level_Fun, true);
                    break;
                case "56":
                    //跳转无底模式
                    IAP.StoreManager.Instance.TryPurchuase(IAP.IAPItemID.iap_level_Baby, true);
                    break;
                case "57":
                    //解锁永久时间倒回
                    IAP.StoreManager.Instance.TryPurchuase(IAP.IAPItemID.iap_unlimited_chances, true);
                    break;
                case "58":
                    //跳转到高級模式
                    IAP.StoreManager.Instance.TryPurchuase(IAP.IAPItemID.iap_deluxe, true);
                    break;
                case "59":
                    //免费解锁全部关卡
                    ParkingGame.Scoring.LevelScoreDataManager.Instance.UnlockAllLevels();
                    break;
                case "60":
                    //解锁高级
                    jsgjAction();
                    break;
                case "61":
                    //解锁特技
                    jstjAction();
                    break;
                case "151":
                    if (UnityEngine.PlayerPrefs.GetInt("djs") == 1)
                    {
                        Singleton<UnityCallSDK>.Instance.InformationBoard();
                    }
                    break;
                // 801 and 802 differ only in isInitSucced; both go on to the splash flow and then
                // the init callback.
                case "801":
                    isInitSucced = true;
                    //开屏
                    KaiPing();
                    InitAndroidAction();
                    break;
                case "802":
                    isInitSucced = false;
                    //开屏
                    KaiPing();
                    InitAndroidAction();
                    break;
                // Completes Loading after the plugin has shown its loading step.
                case "113":
                    loadingSuccess();
                    break;
                
                // Codes 105, 114 and 106 all clear iss. 114 and 106 also restore Time.timeScale to
                // 1, and 106 additionally clears startTime so that StartFifty counts again.
                case "105":
					{
						iss = false;
					}
                    break;
				case "114":
					{
						iss = false;
						Time.timeScale = 1;
					}
                    break;
                case "106":
					{
						iss = false;
						Time.timeScale = 1;
						startTime = false;
					}
                    
                    break;
                    
                default:
                
                    break;
            }
        }
    }

    public void U3dCallSDKAction(Action closeUI, String funcName)
    {
        // Stores closeUI, then sends funcName as both the code and the first argument.
        _closeUI = closeUI;
        U3dCallSDK(funcName, funcName);
    }

    //以下为测试代码
    void Update()
    {
        // Unscaled time keeps the countdown running while the game is paused with Time.timeScale
        // 0; for example, a timer of 3 reaches zero about three real seconds after timeStart is
        // set.
        if (timer > 0 && timeStart)
        {
            timer -= Time.unscaledDeltaTime;
            if (timer <= 0)
            {
                timeStart = false;
                timeDone = true;
            }
        }

		// Key presses feed sample messages to SDKCallU3D as if the plugin had sent them. Codes
		// with no case, such as "4", fall to default and do nothing.
		if(Input.GetKeyDown(KeyCode.A))
		{
			SDKCallU3D("113|0"); 
		}
        if(Input.GetKeyDown(KeyCode.Q))
		{
			SDKCallU3D("51|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.W))
		{
			SDKCallU3D("52|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.E))
		{
			SDKCallU3D("53|0"); 
		}
		
		
		if(Input.GetKeyDown(KeyCode.R))
		{
			SDKCallU3D("54|0"); 
		}
		
		
		if(Input.GetKeyDown(KeyCode.T))
		{
			SDKCallU3D("55|0"); 
		}
		
		
		if(Input.GetKeyDown(KeyCode.Y))
		{
			SDKCallU3D("56|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.U))
		{
			SDKCallU3D("4|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.I))
		{
			SDKCallU3D("801|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.O))
		{
			SDKCallU3D("802|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.S))
		{
			SDKCallU3D("5|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.Z))
		{
			SDKCallU3D("6|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.X))
		{
			SDKCallU3D("7|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.C))
		{
			SDKCallU3D("8|0"); 
		}
		
		if(Input.GetKeyDown(KeyCode.V))
		{
			SDKCallU3D("9|0"); 
		}
		// The interstitial every interval, once the loading scene has started it.
		if (fiftyState)
		{
			StartFifty();
		}
		 // The banner refresh runs only when stateBanner is 0 and PlayerPrefs "djs" is 1.
		 if (Singleton<UnityCallSDK>.Instance.stateBanner == 0 && PlayerPrefs.GetInt("djs") == 1)
        {
            TimeManager();
        }
    }

    void FixedUpdate()
    {
        
    }
    /// <summary>
    /// 弹出 年龄验证 Dialog
    /// </summary>
    public void ShowAgeDialog()
    {
        // Both dialog codes are sent with no arguments, so the plugin receives "strNull" for arg1
        // and arg2.
        U3dCallSDK("904");
    }
    /// <summary>
    /// 隐藏 年龄验证 Dialog
    /// </summary>
    public void HideAgeDialog()
    {
        U3dCallSDK("905");
    }
}
