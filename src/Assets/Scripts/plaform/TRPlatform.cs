/*
 * Bridges the game to an Android Java class. Nearly every static method first checks
 * isPhonePlatform, then builds an AndroidJavaClass for JAVA_CLASS and calls a static Java method;
 * off device it returns a fixed fallback value instead. Many methods are also gated by
 * FrameworkInit.instance.isGoogleVersion: either they return early for one build flavor, or they
 * choose between a no-argument Java overload and one that takes an event type. Results that arrive
 * later come in through the public instance methods that take a string; these parse the string and
 * raise the static events. A handler has to be subscribed by the time its callback arrives, and
 * onFinishWatchVideo drops all its handlers after firing. Statistics helpers build Dictionary
 * payloads, which dicToMap turns into a java.util.HashMap for StatisticsCustomEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour so that an instance of it can receive the string callbacks below; every other
/// member is static and works without any instance.
/// </summary>
public class TRPlatform : MonoBehaviour
{
	/// <summary>
	/// Handler shape for PurchaseItemComplete: the integer and the text parsed from the first two
	/// comma-separated parts of the purchase callback string.
	/// </summary>
	public delegate void _FuncWithIntString (int i, string s);
	/// <summary>
	/// Static, so it is shared by every TRPlatform instance and keeps its handlers across scene
	/// loads until they unsubscribe.
	/// </summary>
	public static event _FuncWithIntString PurchaseItemComplete;

	public delegate void _FuncWithInt (int i);
	/// <summary>
	/// Raised by onFinishOffer with the integer parsed from its whole callback string.
	/// </summary>
	public static event _FuncWithInt FinishOffer;

	public delegate void _FuncWithNoArgs ();
	/// <summary>
	/// FinishWatchVideo is cleared right after each raise, so its handlers fire at most once;
	/// FinishWatchGift keeps its handlers until cleanFinishWatchGift runs.
	/// </summary>
	public static event _FuncWithNoArgs FinishWatchVideo;
	public static event _FuncWithNoArgs FinishWatchGift;

	/// <summary>
	/// Fully qualified Java class name used by every AndroidJavaClass here; it must match the class
	/// on the Java side, or the class cannot be found when a call is made.
	/// </summary>
	private static readonly string JAVA_CLASS = "tr.common.TRPlatform";

	/// <summary>
	/// True only when a FrameworkInit instance exists (Unity's bool conversion also rejects a
	/// destroyed one), its isUseSdk flag is set, and the app is not running in the Windows or macOS
	/// editor. Any other runtime platform passes, and every Java call in this class sits behind
	/// this check.
	/// </summary>
	public static bool isPhonePlatform ()
	{
		return FrameworkInit.instance && FrameworkInit.instance.isUseSdk && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor;
	}

	public static void CopyImageToPhotoForder (string sourcePath)
	{
		if (isPhonePlatform ()) {
			// A fresh AndroidJavaClass is built on every call in this class; nothing is cached
			// between calls.
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			jc.CallStatic ("CopyImageToPhotoForder", sourcePath);
		}
	}
	/*设备相关*/
	public static string GetIMEI ()
	{
		// Fallback returned off device, for example in the editor; on device the Java result
		// replaces it.
		string str = "021345678120";

		if (isPhonePlatform ()) {
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			str = jc.CallStatic<string> ("GetIMEI");
		}
		return str;
	}
	
	public static int GetVersionCode ()
	{
		// Off device GetVersionCode returns 100 and GetVersionName returns 1.0.0, so version
		// checks in the editor always see those fixed values.
		int code = 100;
		if (isPhonePlatform ()) {
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			code = jc.CallStatic<int> ("GetVersionCode");
		}
		return code;
	}

	public static string GetVersionName ()
	{
		string str = "1.0.0";
		if (isPhonePlatform ()) {
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			str = jc.CallStatic<string> ("GetVersionName");
		}
		return str;
	}
	
	public static string GetChannel ()
	{
		// Off device the channel is an empty string.
		string str = "";
		if (isPhonePlatform ()) {
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			str = jc.CallStatic<string> ("GetChannel");
		}
		return str;
	}

	public static string GetPackageName ()
	{
		string str = "com.my.unitygame";
		if (isPhonePlatform ()) {
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			str = jc.CallStatic<string> ("GetPackageName");
		}
		return str;
	}

	public static bool IsOpenNetWork ()
	{
		// Off device the network is reported as open.
		bool _isOpenNetWork = true;
		if (isPhonePlatform ()) {
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			_isOpenNetWork = jc.CallStatic<bool> ("IsOpenNetWork");
		}
		return _isOpenNetWork;
	}

    public static void PlayVibrator()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("PlayVibrator");
        }
    }
    public static void ShowParentsMail()
    {
        // This reads FrameworkInit.instance directly, so it requires the instance to be set,
        // unlike isPhonePlatform; the same holds for every isGoogleVersion check in this class.
        // Here the Java call is made only in the isGoogleVersion build.
        if (!FrameworkInit.instance.isGoogleVersion)
            return;

        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("ShowParentsMail");
        }
    }

    /*设置相关*/
    /*原生设置*/
    public static void ShowShare ()
	{
		if (isPhonePlatform ()) {
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			jc.CallStatic ("ShowShare");
		}
	}
	public static void ContactUs ()
	{
		if (isPhonePlatform ()) {
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			jc.CallStatic ("ContactUs");
		}
	}

	public static void SendEmail (string filePath)
	{
		if (isPhonePlatform ()) {
			AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
			jc.CallStatic ("SendEmail", filePath);
		}
	}

	public static void ShowRate ()
	{
        // Like ShowParentsMail, rating is offered only when isGoogleVersion is set.
        if (!FrameworkInit.instance.isGoogleVersion)
            return;
        if (isPhonePlatform ()) {
            AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS);
            jc.CallStatic ("ShowRate");
        }
    }

    public static void StatisticsCustomEvent(string eventId)
    {
        if (isPhonePlatform())
        {
            // Any exception from the JNI call is caught and logged through print, so a missing
            // Java method does not reach the caller; the other try-wrapped calls below behave the
            // same way.
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("StatisticsCustomEvent", eventId);
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }

    //用来统计自定义事件发生的次数，比如：按钮的点击次数、item的购买情况。（自定义事件）
    public static void StatisticsCustomEvent(string eventId, Dictionary<string, string> dictionary)
    {
        // The dictionary overloads send nothing in the isGoogleVersion build and nothing for a
        // null dictionary, while the single-argument overload has neither gate.
        if (FrameworkInit.instance.isGoogleVersion)
            return;
        if (dictionary == null) return;
        if (isPhonePlatform())
        {
            try
            {
                // Converted to a java.util.HashMap so the Java method receives a Map rather than a
                // C# object.
                AndroidJavaObject _mp = dicToMap(dictionary);
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("StatisticsCustomEvent", eventId, _mp);
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }

    public static void StatisticsCustomEvent(string eventId, Dictionary<string, string> dictionary, int value)
    {
        if (FrameworkInit.instance.isGoogleVersion)
            return;
        if (dictionary == null) return;
        if (isPhonePlatform())
        {
            try
            {
                AndroidJavaObject _mp = dicToMap(dictionary);
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                // The third argument is passed as a Java int; the Custom* helpers below always
                // pass 0.
                jc.CallStatic("StatisticsCustomEvent", eventId, _mp, value);
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }

    /// <summary>
    /// Start, finish and fail level reports are sent in every build, unlike onPlayerlevel, which is
    /// skipped in the isGoogleVersion build.
    /// </summary>
    public static void StatisticsStartLevel(string level)
    {
        if (isPhonePlatform())
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("StatisticsStartLevel", level);
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }

    public static void StatisticsFinishLevel(string level)
    {
        if (isPhonePlatform())
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("StatisticsFinishLevel", level);
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }

    public static void StatisticsFailLevel(string level)
    {
        if (isPhonePlatform())
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("StatisticsFailLevel", level);
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }

    public static void onPlayerlevel(int level)
    {
        if (FrameworkInit.instance.isGoogleVersion)
            return;
        if (isPhonePlatform())
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("onPlayerlevel", level);
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }
    public static void SetHomeInsterstitial(bool bHomeShow)
    {
        // The gate here is the reverse of onPlayerlevel: only the isGoogleVersion build forwards
        // the home interstitial flag.
        if (!FrameworkInit.instance.isGoogleVersion)
            return;

        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("SetHomeInsterstitial", bHomeShow);
        }
    }
    /*广告相关*/
    /*插屏广告*/
    public static bool HasInterstitial(string eventType)
    {
        // Reports false off device.
        bool isHas = false;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            // The isGoogleVersion build calls the no-argument Java overload and ignores eventType;
            // other builds pass eventType along. HasVideo, ShowVideo, ShowInterstitialVideoAd and
            // HasNative choose the same way.
            if(FrameworkInit.instance.isGoogleVersion)
            {
                isHas = jc.CallStatic<bool>("HasInterstitial");
            }
            else
            {
                isHas = jc.CallStatic<bool>("HasInterstitial", eventType);
            }
            
        }
        return isHas;
    }
    public static void ShowInterstitial(string eventType, bool isAwardeAd = false)
    {
        // An isAdState of 1 suppresses interstitials before the platform check;
        // ShowInterstitialVideoAd shares this gate, but ShowVideo does not.
        if (GameBean.isAdState == 1)
        {
            return;
        }
        if (isPhonePlatform())
        {
            AdjustTrackEvent(ADPlatform.Adjust_InsAds_Event, ADPlatform.FireBase_InsAds_Event);
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            if(FrameworkInit.instance.isGoogleVersion)
            {
                jc.CallStatic("ShowInterstitial");
            }
            else
            {
                // isAwardeAd defaults to false here and to true in ShowVideo, and it is passed
                // only in the non-isGoogleVersion branch.
                jc.CallStatic("ShowInterstitial", eventType, isAwardeAd);
            }
            
        }
    }

    /*开屏广告*/
    public static void ShowOpenInterstitial()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("ShowOpenInterstitial");
        }
    }

    /*横幅Banner广告*/
    public static bool HasBanner()
    {
        // Unlike HasInterstitial, a banner is reported as available off device.
        bool isHas = true;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            isHas = jc.CallStatic<bool>("HasBanner");
        }
        return isHas;
    }
    public static void ShowBannerAtTop()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("ShowBannerAtTop");
        }
    }
    public static void ShowBannerAtBottom()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("ShowBannerAtBottom");
        }
    }
    public static void HideBanner()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("HideBanner");
        }
    }

    /*奖励视频*/
    public static bool HasVideo(string eventType)
    {
        bool isHas = false;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            if(FrameworkInit.instance.isGoogleVersion)
            {
                isHas = jc.CallStatic<bool>("HasVideo");
            }
            else
            {
                isHas = jc.CallStatic<bool>("HasVideo", eventType);
            }
            
        }
        else if (!FrameworkInit.instance.isUseSdk)
        {
            isHas = true;
        }
        return isHas;
    }
    public static void ShowVideo(string eventType, bool isAwardeAd = true)
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            if(FrameworkInit.instance.isGoogleVersion)
            {
                jc.CallStatic("ShowVideo");
            }  
            else
            { 
                jc.CallStatic("ShowVideo", eventType, isAwardeAd);
            }
            
        }
    }
    public static void ShowInterstitialVideoAd(string eventType)
    {
        if (GameBean.isAdState == 1)
        {
            return;
        }
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            if(FrameworkInit.instance.isGoogleVersion)
            {
                jc.CallStatic("ShowInterstitialVideoAd");
            }
            else
            {
                jc.CallStatic("ShowInterstitialVideoAd", eventType);
            }
            
        }
    }

    /*互动广告*/
    public static bool HasOffer()
    {
        // Offer, More, Icon and Gift queries return false in every build without isGoogleVersion,
        // and true off device in that build.
        if (!FrameworkInit.instance.isGoogleVersion)
            return false;
        bool isHas = true;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            isHas = jc.CallStatic<bool>("HasOffer");
        }
        return isHas;
    }

    public static void ShowOffer()
    {
        if (!FrameworkInit.instance.isGoogleVersion)
            return;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("ShowOffer");
        }
    }


    /*MoreGame广告*/
    public static bool HasMore()
    {
        if (!FrameworkInit.instance.isGoogleVersion)
            return false;

        bool isHas = true;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            isHas = jc.CallStatic<bool>("HasMore");
        }
        return isHas;
    }

    public static void ShowMore()
    {
        if (!FrameworkInit.instance.isGoogleVersion)
            return;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("ShowMore");
        }
    }

    /*广告图标*/
    public static bool HasIcon()
    {
        if (!FrameworkInit.instance.isGoogleVersion)
            return false;

        bool isHas = true;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            isHas = jc.CallStatic<bool>("HasIcon");
        }
        return isHas;
    }
    public static void ShowIcon(int width, int height, int x, int y)
    {
        if (!FrameworkInit.instance.isGoogleVersion)
            return;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            // ShowIcon passes width, height, x and y in its own parameter order.
            jc.CallStatic("ShowIcon", width, height, x, y);
        }
    }
    public static void HideIcon()
    {
        if (!FrameworkInit.instance.isGoogleVersion)
            return;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("HideIcon");
        }
    }
    /*游戏推荐广告*/
    public static bool HasGift()
    {
        if (!FrameworkInit.instance.isGoogleVersion)
            return false;

        bool isHas = true;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            isHas = jc.CallStatic<bool>("HasGift");
        }
        return isHas;
    }

    public static void ShowGift()
    {
        if (!FrameworkInit.instance.isGoogleVersion)
            return;

        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("ShowGift");
        }
    }

    public static bool HasNative(string eventType)
    {
        // Native ads default to available off device.
        bool isHas = true;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            if(FrameworkInit.instance.isGoogleVersion)
            {
                isHas = jc.CallStatic<bool>("HasNative");
            }
            else
            {
                isHas = jc.CallStatic<bool>("HasNative", eventType);
            }
            
        }
        return isHas;
    }

    /*原生广告*/
    public static void ShowNative(string eventType, int width, int height, int x, int y)
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            // The Java call receives x and y before width and height, the reverse of this method's
            // parameter order, so the Java signature must take eventType, x, y, width, height.
            jc.CallStatic("ShowNative", eventType, x, y, width, height);
        }
    }

    /*原生广告*/
    public static void HideNative()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("HideNative");
        }
    }

    /*自定义原生广告*/
    public static void StartCustomNativeAd()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("StartCustomNativeAd");
        }
    }

    /*开关相关*/
    public static bool isShowVideoEnter()
    {
        // Both switch checks look up fixed keys through getSwichState, so both return true in the
        // isGoogleVersion build and off device.
        return getSwichState("incentive_ad_2");
    }
    public static bool isShowLittleGame()
    {
        return getSwichState("littlegame");
    }
    public static void ShowExitDialog()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("ShowExitDialog");
        }
    }
    /*支付相关*/
    public static void useCDKey(string cdkey)
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            // Forwards to the Java method named useRedemoTionCode, not useCDKey.
            jc.CallStatic("useRedemoTionCode", cdkey);
        }
    }
    /*购买Sku物品*/
    public static void PurchaseItem(string sku)
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("PurchaseItem", sku);
        }
    }
    /*恢复未消耗的购买*/
    public static void PurchaseRestore()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("PurchaseRestore");
        }
    }

    /*初始化支付*/
    public static void PurchaseInit(string skus)
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            // All skus are passed to Java as a single string.
            jc.CallStatic("PurchaseInit", skus);
        }
    }

    /*跳转客服QQ*/
    public static void skipQQChat()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("skipQQChat", "100000001");
        }
    }
    /*打客服电话*/
    public static void callTel()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("callTel");
        }
    }
    /*发送客服邮件*/
    public static void sendEmailTo()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("sendEmailTo");
        }
    }

    public static bool getSwichState(string swichType)
    {
        // Switches default to on: the isGoogleVersion build and any off-device run return true
        // without asking Java. Only a device running another build reads the value from Java.
        if (FrameworkInit.instance.isGoogleVersion)
            return true;
        if (!isPhonePlatform()) return true;
        AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
        return jc.CallStatic<bool>("getSwichState", swichType);
    }

    public static bool showAdTip()
    {
        // Same defaults as getSwichState.
        if (FrameworkInit.instance.isGoogleVersion)
            return true;
        if (!isPhonePlatform()) return true;
        AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
        return jc.CallStatic<bool>("showAdTip");
    }

    //支付回调
    public void onPurchaseItemComplete(String info)
    {
        // info must have the form number,text. For example 3,ok gives dot 3 and txt ok, and 3,a,b
        // keeps only a. With no comma the [1] access throws, and a non-integer first part makes
        // int.Parse throw before any handler runs.
        int dot = int.Parse(info.Split(',')[0]);
        string txt = info.Split(',')[1];

        if (PurchaseItemComplete != null)
        {
            PurchaseItemComplete(dot, txt);
        }
    }

    //视频回调
    public void onFinishWatchVideo(String info)
    {
        if (FinishWatchVideo != null)
        {
            FinishWatchVideo();
        }
        // Because the event is cleared after each raise, a handler runs once per finished video
        // and has to subscribe again for the next one.
        cleanFinishWatchVideo();
    }
    public static void cleanFinishWatchVideo()
    {
        FinishWatchVideo = null;
    }
    public void onFinishWatchGift(String info)
    {
        // Unlike the video callback, this keeps its handlers, so they fire on every gift callback
        // until cleanFinishWatchGift is called.
        if (FinishWatchGift != null)
        {
            FinishWatchGift();
        }
    }
    public static void cleanFinishWatchGift()
    {
        FinishWatchGift = null;
    }
    //互动广告回调
    public void onFinishOffer(String info)
    {
        // The whole string is the reward count: 50 raises FinishOffer(50). Non-numeric text makes
        // int.Parse throw before any handler runs.
        int rewards = int.Parse(info);
        if (FinishOffer != null)
        {
            FinishOffer(rewards);
        }
    }
    public static void GotoMarket()
    {
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("GotoMarket");
        }
    }
    public static void CheckPay()
    {
        // CheckPay and ShowCannotPay do nothing in the isGoogleVersion build.
        if (FrameworkInit.instance.isGoogleVersion)
            return;
        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("checkPay");
        }
    }
    public static void ShowCannotPay()
    {
        if (FrameworkInit.instance.isGoogleVersion)
            return;

        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("ShowCannotPay");
        }
    }
    public static void ShowStartCustomNativeAd()
    {
        // Reaches the same Java StartCustomNativeAd as StartCustomNativeAd, but only outside the
        // isGoogleVersion build.
        if (FrameworkInit.instance.isGoogleVersion)
            return;

        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("StartCustomNativeAd");
        }
    }

    //Dictionary类型转map类型
    public static AndroidJavaObject dicToMap(Dictionary<string, string> dictionary)
    {
        // Returns null off device or for a null dictionary; both StatisticsCustomEvent overloads
        // that call it have already returned early in those cases.
        if (isPhonePlatform())
        {
            if (dictionary == null) return null;
            AndroidJavaObject _mp = new AndroidJavaObject("java.util.HashMap");

            foreach (KeyValuePair<string, string> kvp in dictionary)
            {
                // HashMap.put returns the previous value for the key, read here as a string;
                // Dictionary keys are unique, so each put adds a new entry.
                _mp.Call<string>("put", kvp.Key, kvp.Value);
            }
            return _mp;
        }
        else return null;
    }

    /*自定义统计*/
    public static void CustomEventLevelSuccess(string levelName, int star, int lastMan, int complete)
    {
        // Checked here as well, so the payload is not even built in the isGoogleVersion build,
        // where StatisticsCustomEvent would drop it anyway.
        if (FrameworkInit.instance.isGoogleVersion)
            return;

        Dictionary<string, string> data = new Dictionary<string, string>();

        // For levelName L3, star 2, lastMan 5 and complete 1, the three values are
        // L3_star_2_complete_1, L3_man_5 and L3_complete_1.
        data.Add("level_star", levelName + "_star_" + star + "_complete_" + complete);
        data.Add("level_man", levelName + "_man_" + lastMan);
        data.Add("level_completetimes", levelName + "_complete_" + complete);
        TRPlatform.StatisticsCustomEvent("level_success", data, 0);
    }

    public static void CustomEventLevelFail(string levelName, int lastMan, int percent)
    {
        if (FrameworkInit.instance.isGoogleVersion)
            return;

        string comPer = "";
        // Buckets include their upper bound: 20 gives 0_20, 21 gives 21_40, and any negative value
        // also lands in 0_20.
        if (percent <= 20)
        {
            comPer = "0_20";
        }
        else if (percent <= 40)
        {
            comPer = "21_40";
        }
        else if (percent <= 60)
        {
            comPer = "41_60";
        }
        else if (percent <= 80)
        {
            comPer = "61_80";
        }
        else if (percent <= 100)
        {
            comPer = "81_100";
        }
        Dictionary<string, string> data = new Dictionary<string, string>();

        data.Add("level_man", levelName + "_man_" + lastMan);
        // The bucket goes into the key and the exact percent into the value: percent 55 for L3
        // gives the key level_complete_41_60 with the value L3_complete_55. Above 100, comPer
        // stays empty, which gives the key level_complete_.
        data.Add("level_complete_" + comPer, levelName + "_complete_" + percent);

        TRPlatform.StatisticsCustomEvent("level_fail", data, 0);
    }
    public static void CustomEventPopup(EventId id, EventKey key)
    {
        if (FrameworkInit.instance.isGoogleVersion)
            return;

        Dictionary<string, string> data = new Dictionary<string, string>();

        // The string forms of id and key become a single map entry sent under the popup_game
        // event.
        data.Add(id.ToString(), key.ToString());
        TRPlatform.StatisticsCustomEvent("popup_game", data, 0);
    }

    public static void AdjustTrackEvent(string eventKey, string firebaseKey)
    {
    }
    public static void AdjustTrackPurchaseEvent(float value, string eventKey, string firebaseKey)
    {
    }
    public static void FirebaseTrackEvent(string eventKey)
    {
    }
    public static void FirebaseTrackLevelEvent(string eventKey, string levelID)
    {
    }
    public static void FirebaseTrackResEvent(string eventKey, string valus)
    {
    }
    public static void FirebaseResSink(float value, string itemType, string itemId)
    {
    }
    public static void FirebaseResSource(float value, string itemType, string itemId)
    {
    }

    public static void cloudSave(string value)
    {
        if (isPhonePlatform())
        {
            // cloudSave, cloudLoad and the leaderboard calls catch and log JNI failures like the
            // statistics calls do; cloudLoad returns nothing to its caller.
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("cloudSave", value);
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }

    public static void cloudLoad()
    {
        if (isPhonePlatform())
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("cloudLoad");
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }

    public static void uploadLeaderboardsScore(int value)
    {
        if (isPhonePlatform())
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("uploadLeaderboardsScore", value);
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }

    public static void showLeaderboards()
    {
        if (isPhonePlatform())
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
                jc.CallStatic("showLeaderboards");
            }
            catch (Exception e)
            {
                print("e " + e);
            }
        }
    }
    public static void SendGamingInfoWeek(int type, string value)
    {
        // The weekly and the plain gaming-info reports are sent only outside the isGoogleVersion
        // build, to Java methods whose names start in lowercase.
        if (FrameworkInit.instance.isGoogleVersion)
            return;

        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("sendGamingInfoWeek", type, value);
        }
    }
    public static void SendGamingInfo(int type, string value)
    {
        if (FrameworkInit.instance.isGoogleVersion)
            return;

        if (isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("sendGamingInfo", type, value);
        }
    }
}
