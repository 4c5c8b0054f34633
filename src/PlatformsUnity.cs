/*
 * Bridges the game to an Android SDK for login, payment and a floating button. Outgoing requests
 * go through CallAndroidFunction to static methods of one Java class. Results come back as
 * callback methods that take one string and store it in public fields such as loginMsg, txtMessage
 * and paymentStateCode. Awake sets the static Instance and configures and initializes the SDK, so
 * it has to run before any other call. For payment, ResetPaymentStateCode sets a neutral code,
 * callbacks set 0 or -1, and IsPaymentStateCode reports true once the code is 0, -1 or 99.
 * PlayerStat is a field holder for JSON deserialization.
 */
using UnityEngine;

using System;
using JsonFx.Json;
public class PlatformsUnity : MonoBehaviour
{
    private const string SDK_JAVA_CLASS = "cn.uc.gamesdk.unity3d.UCGameSdk";
    public static PlayerStat[] players;

	public string gameNickName = string.Empty;
    public string login_id = string.Empty;
    public int result = -1; // -1 未登陆或退出 0 成功登陆 


    public string txtNumber = string.Empty;

    public string txtMessage = string.Empty;

    public string userName = string.Empty;
    public string game_user_id = string.Empty;

    public string login_passwd = string.Empty;



    public string mID = string.Empty;

    public string token = string.Empty;

    public string authCode = string.Empty;

    public string loginMsg = string.Empty;
    public string logoutMsg = string.Empty;
    /// <summary>
    /// In this class only onLoginSuccess writes it, setting 0.
    /// </summary>
    public int loginResult = -1; // -1 出错 0 成功 1 取消 -2 失败

    public string uID = string.Empty;

    public string nicename = string.Empty;

    public string sessionId = string.Empty;

    public string ticketId = string.Empty;

    public string loginSid = string.Empty;

    public string openid = string.Empty;


    public string pay_token = string.Empty;
    public string pf = string.Empty;

    public string pfkey = string.Empty;

    public string access_token = string.Empty;

    public string TokenUrl = string.Empty;
    public string SessionID = string.Empty;
    public static PlatformsUnity Instance;

    public bool loginDidSuccessful;
    public bool logoutDidSuccessful;
    public string accessToken;
    public string qihooUserId;
    public string notifyPaymentUrl;
    public string paymentStateCode;

    void Awake()
    {

        // Set on every Awake, so the last component to awake is the one reachable here.
        Instance = this;

        // Off Android each of these calls returns without effect, so in the editor the SDK is
        // never set up.
        CallAndroidFunction("setLogLevel", 2);//0：关闭  2：debug模式开启（常用）

        //設定屏幕方向    landscape（横屏） portrait（竖屏）

        CallAndroidFunction("setOrientation", 1);	//0：横屏；1：竖屏    （常用）
        CallAndroidFunction("setLoginUISwitch", 1);//1：显示"游戏账号登录"；0：不显示"游戏账号登录"（有的渠道可以登录的子账号）（常用）

        // Arguments go to the Java initSDK method as an object array in this order.
        CallAndroidFunction("initSDK", false, 2, 0, 0, 0, "金币传奇OL", false, false);//  初始化SDK												//initSDK(boolean debugMode, Integer orientation, Integer cpId, Integer gameId, Integer serverId)
    }

    // Use this for initialization
    void Start()
    {

    }

  
    public void DownjoyInitSDK()
    {
        string appId = "YOUR_APP_ID";
        string cpId = "YOUR_CP_ID";
        string enabledLog = "1";
        string productKey = "YOUR_PRODUCT_KEY";
        string defChannel = "1";
        string enabledDevPay = "7";
        CallAndroidFunction("onInitSDK", appId, cpId, enabledLog, productKey, defChannel, enabledDevPay);
    }
  


   

    public string payFailString;


    public void ResetPaymentStateCode()
    {
        // -1000 is none of the codes IsPaymentStateCode accepts, so it reads as no result until a
        // callback arrives.
        this.paymentStateCode = "-1000";
    }
    public bool IsPaymentStateCode()
    {
        // In the editor the code is forced to -1 first, so the check is always true there.
        if (UnityEngine.Application.isEditor)
        {
            paymentStateCode = "-1";
        }
        if (this.paymentStateCode == "0" || this.paymentStateCode == "-1" || this.paymentStateCode == "99")
        {
            return true;
        }
        return false;
    }


    public string orderNumer;

    public void CheckOut(params object[] args)
    {
        // args[3] is parsed as an integer amount and sent with orderNumer, which has to be set
        // beforehand; with fewer than four arguments this throws.
        SendJavaPaymentMsgUC(Convert.ToInt32(args[3].ToString()), this.orderNumer);
    }

    public void SendJavaLoginMsgUC(bool enableGameAccount, string gameAccountTitle)
    {
        CallAndroidFunction("onSendLogin", enableGameAccount, gameAccountTitle);
    }
    public void SendJavaLoginMsgWDJ()
    {

        CallAndroidFunction("onLogin");
    }
    public void SendJavaLoginMsgTENCENT()
    {
        CallAndroidFunction("onLogin", "all");
    }

    //3366专用
    public void SendJavaLoginMsg()
    {

        CallAndroidFunction("onSendLogin");
    }

    private void SendJavaLogoutMsg()
    {
        this.txtMessage = this.txtNumber + "SendJavaLogoutMsg";
        CallAndroidFunction("onSendLogout");
    }


    //json数组转对象数组
    public static T[] JsonToClasses<T>(string json)
    where T : class
    {

        // Expects a top-level JSON array.
        return JsonReader.Deserialize<T[]>(json);
    }

    public void onLoginSuccess(string msg)
    {
       this. loginDidSuccessful = true;
        this.loginResult = 0;
        string sid_key = "sid=";
        // Takes everything after the first sid=; if sid= is absent, IndexOf gives -1, the start
        // becomes 3 and the first three characters are dropped.
        int sid_start = msg.IndexOf(sid_key) + sid_key.Length;
        int len = msg.Length - sid_start;
        string sid = msg.Substring(sid_start, len);
        this.loginSid = sid;
        //登录成功
        TitleManager.Instance().StartPlatformsLogin();
    }
    #region
    public void onPaymentSuccess(string msg)
    {
        this.paymentStateCode = "0";
        this.txtMessage = msg;
    }
    public void SendJavaPaymentMsgUC(float money,string orderNumer)
    {
        bool notifyPaymentResult = false; //不切换屏幕显示充值界面
        int actTitleId = 2449;//菜单窗口标题
        string account = string.Empty;//帐号
        string charactorName = string.Empty;//角色名
        string accountId = string.Empty;//空字符串
        // The order number travels in the comment argument as ordernum= followed by the number;
        // arguments reach the Java side in this order.
        string comment = "ordernum=" + orderNumer; //自定义文本消息（支付完成后会异步返回给游戏）
        CallAndroidFunction("onPayment", notifyPaymentResult, money, actTitleId, account, charactorName, accountId, comment);

    }

    #endregion

    public void OnInitResult(string msg)
    {
        // The button is created before the flag is set, because createUCFloatButton only calls the
        // SDK while the flag is false.
        if (msg == "0")
        {
            //游戏浮动按钮
            createUCFloatButton();
            
            isUCFloatingBtnInitialsed = true;
        
        } else {
            
            isUCFloatingBtnInitialsed = false;
            
        }
        

    }
    bool isUCFloatingBtnInitialsed = false;
    //游戏中动态创建游戏悬浮按钮
    public void createUCFloatButton()
    {
        if(!isUCFloatingBtnInitialsed){
            CallAndroidFunction("createFloatButton");
        }
    }

    //显示游戏悬浮按钮
    public void showUCFloatButton(float x, float y, bool visible)
    {
       
        // If init did not succeed, the button is created and shown but the flag stays false, so
        // each later call creates it again.
        if(isUCFloatingBtnInitialsed){
            CallAndroidFunction("showFloatButton", x, y, visible);
            
        
        } else if(!isUCFloatingBtnInitialsed) {
            CallAndroidFunction("createFloatButton");
            CallAndroidFunction("showFloatButton", x, y, visible);
        }

    }
    //删除游戏悬浮按钮
    public void destroyFloatButton()
    {
        // Only acts when init reported success.
        if (isUCFloatingBtnInitialsed)
        {
            CallAndroidFunction("destroyFloatButton");
            
        }

    }

    //退出UC平台
    public void exitUCSDK()
    {
        //关闭悬浮窗
        destroyFloatButton();
        // The floating button is removed before the SDK exit call.
        CallAndroidFunction("exitSDK");
        

    }

    /**登录失败**/


    public void onLoginFail(string msg)
    {
        this.loginDidSuccessful = false;
        this.loginMsg = msg;
    }

    /**登录取消**/

    public void onLoginCancel(string msg)
    {
		this.loginDidSuccessful = false;
        this.loginMsg = msg;
    }

    public void onEnterShop(string msg)
    {
        this.txtMessage = msg;
    }

    //退出商店时..
    public void onExitShop(string msg)
    {
        this.txtMessage = msg;
    }

    //登录异常
    public void onLoginError(string msg)
    {

        this.loginMsg = msg;
    }

    //退出账号失败
    public void onLogoutError(string msg)
    {
		// Logout results share loginMsg with the login callbacks.
		this.logoutDidSuccessful = false;
        this.loginMsg = msg;

    }

    //退出账号成功
    public void onLogoutSuccess(string msg)
    {
		this.logoutDidSuccessful = true;
        this.loginMsg = msg;
    }

    //callback

    public void onPaymentError(string msg)
    {
        // Error, failure, cancel and close callbacks all set -1, so only txtMessage tells them
        // apart.
        this.paymentStateCode = "-1";
        this.txtMessage = msg;
    }

    public void onPaymentFail(string msg)
    {
        this.paymentStateCode = "-1";
        this.txtMessage = msg;
    }

    public void onPaymentCancel(string msg)
    {
        this.paymentStateCode = "-1";
        this.txtMessage = msg;
    }


    private void SendJavaGetUserInfoMsg()
    {

        CallAndroidFunction("onGetUserInfo");
    }



    public void onPaymentFailed(string msg)
    {
        this.paymentStateCode = "-1";
        this.txtMessage = msg;
    }

    public void onPaymentCanceled(string msg)
    {
        this.paymentStateCode = "-1";
        this.txtMessage = msg;
    }

    public void onPaymentClosed(string msg)
    {
        this.paymentStateCode = "-1";
        this.txtMessage = msg;
    }

    public void onPaymentRequest(string msg)
    {
        // This callback also sets -1, which IsPaymentStateCode counts as a result.
        this.paymentStateCode = "-1";
        this.txtMessage = msg;
    }


    private void CallAndroidFunction(string strFunctionName, params object[] args)
    {
        // Off Android every SDK call returns without effect.
        if (Application.platform != RuntimePlatform.Android)
            return;

        // A new AndroidJavaClass is made for each call and disposed by the using block; args
        // become the static method's parameters.
        using (var jc = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            jc.CallStatic(strFunctionName, args);
        }
    }

    public void onTyGameExit(string msg)
    {
        this.txtMessage = msg;
        // The message is stored before control is handed to TitleManager.
        TitleManager.Instance()._ND91QuitCallBack();
    }
}

/// <summary>
/// JsonReader fills these by matching public field names to JSON keys, for example through
/// JsonToClasses&lt;PlayerStat&gt;.
/// </summary>
public class PlayerStat
{


	public string auth_time = string.Empty;
	
	public string ret = string.Empty;
	
	public string pay_token = string.Empty;
	
	public string pf = string.Empty;
	
	public string sendinstall = string.Empty;
	
	public string page_type = string.Empty;
	
	public string openid = string.Empty;
	
	public string expires_in = string.Empty;
	
	public string pfkey = string.Empty;
	
	public string access_token = string.Empty;
	
	
	
}
