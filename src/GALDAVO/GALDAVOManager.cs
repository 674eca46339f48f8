/*
 * Lets game code request banner, native, interstitial, full-screen, splash and rewarded ads from
 * an Android wrapper, and receives that wrapper's events back as JSON. Outgoing requests go
 * through four small helpers that call a static Java method by name on either the main wrapper
 * class or the helper class, with or without a return value. Incoming events reach
 * AndroidCallUnityADCallBack, which maps the JSON "function" name to a handler. Most handlers only
 * log, a few show a "no ad" tip, and the video-complete event runs the reward callback that
 * ShowRewardedVideoAd stored. The manager is a lazily created singleton whose GameObject carries
 * the name in SDK_CALLBACK_OBJ_NAME.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace GALDAVO
{
    /// <summary>
    /// Unity-side bridge to the Android ad wrapper. Before InitGALDAVO runs on Android, every call
    /// into Java only logs and returns (default value for typed calls), so ad requests made too
    /// early are dropped silently.
    /// </summary>
    public class GALDAVOManager : MonoBehaviour
    {
        /// <summary>
        /// 单例对象
        /// </summary>
        private static GALDAVOManager _instance;
        /// <summary>
        /// sdk的包名
        /// </summary>
        private const string SDK_PACKAGE_NAME = "com.changwansk.sdkwrapper.SDKWrapper";
        /// <summary>
        /// 助手包的类路径
        /// </summary>
        private const string SDK_PACKAGE_NAME_Helper = "com.changwan.game.Helper";
        /// <summary>
        /// sdk回调对象名称
        /// </summary>
        private const string SDK_CALLBACK_OBJ_NAME = "AD";
        /// <summary>
        /// 与安卓交互用的对象
        /// </summary>
        private AndroidJavaClass GALDAVO_ANDROID_JAVA_CLASS;
        /// <summary>
        /// 助手安卓交互对象
        /// </summary>
        private AndroidJavaClass GALDAVO_ANDROID_JAVA_CLASS_Helper;
        /// <summary>
        /// 激励视频回调
        /// </summary>
        private Action rewardedVideoCallBack;
        /// <summary>
        /// 激励视频后是否展示开屏广告
        /// </summary>
        private bool isShowSplashAfterRewardVideo;
        /// <summary>
        /// 当前激励视频广告类型的枚举
        /// </summary>
        public Enum currentRewardedVideoType;
        /// <summary>
        /// _instance is only ever assigned here, so the first read of Instance creates the one
        /// manager that holds the Java handles and the pending reward callback.
        /// </summary>
        public static GALDAVOManager Instance
        {
            get
            {
                // Unity's overloaded == also treats a destroyed component as null, so a destroyed
                // manager would be replaced by a fresh one with no Java classes until InitGALDAVO
                // runs again.
                if (_instance == null)
                {
                    GameObject parentObj = new GameObject(SDK_CALLBACK_OBJ_NAME);
                    _instance = parentObj.AddComponent<GALDAVOManager>();
                    // The object survives scene loads, so a reward callback stored before a scene
                    // change can still be run by a later completion event.
                    DontDestroyOnLoad(parentObj);
                }
                return _instance;
            }
        }
        /// <summary>
        /// 是否打开Log输出
        /// </summary>
        private bool isShowSDKLog = false;
        /// <summary>
        /// 是否显示宝箱倒计时（后台控制显示）
        /// </summary>
        public bool isShowTreasureChest = false;
        /// <summary>
        /// 是否直接奖励
        /// </summary>
        private bool isGetRewardDirectly = false;
        /// <summary>
        /// SDK初始化
        /// </summary>
        public void InitGALDAVO(int directGetRewardPSW = 0, int openSDKLogPSW = 0, int treatureChestPSW = 0)
        {
            // Each flag is only ever switched on, and only by an exact match with the compared
            // value, so a later call with default arguments keeps earlier settings. On other
            // platforms the Java classes stay null.
            Debug.Log("Init GALDAVO!");

            if (openSDKLogPSW == 123456)
            {
                isShowSDKLog = true;
            }
            // On Android the value set here is overwritten a few lines below by the Java side's
            // answer.
            if (treatureChestPSW == 654321)
            {
                isShowTreasureChest = true;
            }
            // When this is set, ShowRewardedVideoAd pays out at once, before the ad is shown.
            if (directGetRewardPSW == 654321)
            {
                isGetRewardDirectly = true;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                GALDAVO_ANDROID_JAVA_CLASS = new AndroidJavaClass(SDK_PACKAGE_NAME);
                GALDAVO_ANDROID_JAVA_CLASS_Helper = new AndroidJavaClass(SDK_PACKAGE_NAME_Helper);
                // This typed call works only because the main class was created two lines above;
                // if it ran earlier it would return false.
                isShowTreasureChest = IsShowBanner();
                // This is logged only if the log flag was switched on above, so the order of the
                // checks matters.
                DebugSDKLog("sdk unity call android Check whether the treasure chest can be opened: " + isShowTreasureChest);
            }
        }
        /// <summary>
        /// log输出
        /// </summary>
        /// <param name="content"></param>
        private void DebugSDKLog(string content)
        {
            if (isShowSDKLog)
            {
                Debug.Log(content);
            }
        }
        /// <summary>
        /// Reads the main class's isShowBanner; before initialisation the typed helper returns
        /// false.
        /// </summary>
        private bool IsShowBanner()
        {
            return CallAndroidStaticFunc<bool>("isShowBanner");
        }

        /// <summary>
        /// 请求和显示广告
        /// </summary>
        /// <param name="adFuncName"></param>
        private void CallAndroidStaticFunc(string adFuncName)
        {
            // The name is logged before the null check, so with logging on, an early call prints
            // both this line and the not-initialised message.
            DebugSDKLog("sdk unity call android : " + adFuncName);
            //请求广告
            if (GALDAVO_ANDROID_JAVA_CLASS == null)
            {
                Debug.Log("GALDAVOManager is't init!");
                return;
            }
            // Calls a static void Java method with no arguments on the main wrapper class; every
            // ad request takes one of these four routes.
            GALDAVO_ANDROID_JAVA_CLASS.CallStatic(adFuncName);
        }

        #region GALDAVO 调用 Android功能
        /// <summary>
        /// 安卓带返回值的方法
        /// </summary>
        private T CallAndroidStaticFunc<T>(string adFuncName)
        {
            // For bool results, as used here, the uninitialised default is false, which callers
            // read as "not ready" or "not shown".
            DebugSDKLog("sdk unity call android : " + adFuncName);
            if (GALDAVO_ANDROID_JAVA_CLASS == null)
            {
                Debug.Log("GALDAVOManager is't init!");
                return default(T);
            }
            return GALDAVO_ANDROID_JAVA_CLASS.CallStatic<T>(adFuncName);
        }

        /// <summary>
        /// 安卓助手带返回值的方法
        /// </summary>
        private T CallAndroidHelperStaticFunc<T>(string adFuncName)
        {
            // Same as the typed main-class call, but aimed at the helper class; it has no callers
            // in this class.
            DebugSDKLog("sdk unity call android : " + adFuncName);
            if (GALDAVO_ANDROID_JAVA_CLASS_Helper == null)
            {
                Debug.Log("GALDAVOManager is't init!");
                return default(T);
            }
            return GALDAVO_ANDROID_JAVA_CLASS_Helper.CallStatic<T>(adFuncName);
        }
        /// <summary>
        /// 安卓助手无返回值的方法
        /// </summary>
        private void CallAndroidHelperStaticFunc(string adFuncName)
        {
            // Banner, banner view, native ads, native interstitials, the next full-screen ad and
            // the shown rewarded ad all go through this helper-class route.
            DebugSDKLog("sdk unity call android : " + adFuncName);
            if (GALDAVO_ANDROID_JAVA_CLASS_Helper == null)
            {
                Debug.Log("GALDAVOManager is't init!");
                return;
            }
            GALDAVO_ANDROID_JAVA_CLASS_Helper.CallStatic(adFuncName);
        }
        /// <summary>
        /// 安卓回调给Unity的接口
        /// </summary>
        /// <param name="msg"></param>
        public void AndroidCallUnityADCallBack(string msg)
        {
            // LitJson fills Message by field name, e.g. {"function":"onRewardedAdVideoComplete"}
            // sets function and leads to the reward payout below.
            Message message = JsonMapper.ToObject<Message>(msg);
            DebugSDKLog("sdk android call unity callback: " + msg);
            // A JSON object without a "function" key leaves function null and is rejected here.
            if (message == null || message.function == null)
            {
                Debug.LogError("sdk error : android callback message is null !");
                return;
            }
            // Names must match exactly, including case and the spelling sent by the Java side.
            switch (message.function)
            {
                case "onBannerAdLoaded":
                    OnBannerAdLoaded();
                    break;
                case "onBannerAdShow":
                    OnBannerAdShow();
                    break;
                case "onBannerAdDissmiss":
                    OnBannerAdDissmiss();
                    break;
                case "onRewardedAdShow":
                    OnRewardedAdShow();
                    break;
                case "onRewardedVideoClick":
                    OnRewardedVideoClick();
                    break;
                case "onRewardedAdClose":
                    OnRewardedAdClose();
                    break;
                // Only this event pays out the reward, unless it was paid directly; close, skip and
                // error events do not.
                case "onRewardedAdVideoComplete":
                    RewardVideoCallBack();
                    break;
                case "onRewardedAdVideoError":
                    OnRewardedAdVideoError();
                    break;
                case "onFetchNoData":
                    OnFetchNoData();
                    break;
                case "onFetchFailed":
                    OnFetchFailed();
                    break;
                case "onFetchSuccess":
                    OnFetchSuccess();
                    break;
                case "onRewardedAdNoAd":
                    OnRewardedAdNoAd();
                    break;
                case "onRewardedAdSkippedVideo":
                    OnRewardedAdSkippedVideo();
                    break;
                case "onVideoShowFail":
                    OnVideoShowFail();
                    break;
                // Any non-null name not listed above lands here and is only logged; null names
                // were already rejected.
                default:
                    Debug.Log("sdk error : message function is null");
                    break;
            }
        }

        /// <summary>
        /// The handlers from here down only log, apart from the three that also show a tip; none of
        /// them clears the stored reward callback, which stays until the next ShowRewardedVideoAd
        /// replaces it.
        /// </summary>
        private void OnBannerAdLoaded()
        {
            DebugSDKLog("android call unity: onBannerAdLoaded");
        }

        private void OnBannerAdShow()
        {
            DebugSDKLog("android call unity: onBannerAdShow");
        }
        private void OnBannerAdDissmiss()
        {
            DebugSDKLog("android call unity: onBannerAdDissmiss");
        }
        private void OnRewardedAdShow()
        {
            DebugSDKLog("android call unity: onRewardedAdShow");
        }
        private void OnRewardedVideoClick()
        {
            DebugSDKLog("android call unity: onRewardedVideoClick");
        }
        private void OnRewardedAdClose()
        {
            DebugSDKLog("android call unity: onRewardedAdClose");
        }
        private void OnRewardedAdVideoError()
        {
            DebugSDKLog("android call unity: onRewardedAdVideoError");
            // Shows the same "no ad" tip as OnFetchNoData, OnRewardedAdNoAd and the readiness
            // checks.
            GameTools.ShowTip("暂无广告!");
        }
        private void OnFetchNoData()
        {
            DebugSDKLog("android call unity: onFetchNoData");
            GameTools.ShowTip("暂无广告!");
        }
        private void OnFetchFailed()
        {
            DebugSDKLog("android call unity: onFetchFailed");
        }
        private void OnFetchSuccess()
        {
            DebugSDKLog("android call unity: onFetchSuccess");
        }
        private void OnRewardedAdNoAd()
        {
            DebugSDKLog("android call unity: onRewardedAdNoAd");
            GameTools.ShowTip("暂无广告!");
        }
        private void OnRewardedAdSkippedVideo()
        {
            DebugSDKLog("android call unity: onRewardedAdSkippedVideo");
        }
        private void OnVideoShowFail()
        {
            DebugSDKLog("android call unity: onVideoShowFail");
        }
        #endregion

        #region  展示广告 SDK
        /// <summary>
        /// 展示banner广告
        /// </summary>
        public void ShowBanner()
        {
            // Banner show and hide both go to the helper class, unlike ShowNativeBannerAd.
            CallAndroidHelperStaticFunc("showBannerAd");
        }

        /// <summary>
        /// 展示banner广告,需要先设置一个显示banner广告的父元素
        /// </summary>
        public void ShowBannerView()
        {
            // Nothing in this class sets the parent element that the existing summary says must be
            // set first.
            CallAndroidHelperStaticFunc("showBannerAdView");
        }
        /// <summary>
        /// 隐藏banner广告
        /// </summary>
        public void HideBanner()
        {
            CallAndroidHelperStaticFunc("hideBanner");
        }

        /// <summary>
        /// 展示本地消息流半屏广告
        /// </summary>
        public void ShowNativeBannerAd()
        {
            // Unlike ShowNativeAd, this goes to the main wrapper class.
            CallAndroidStaticFunc("showNativeBannerAd");
        }

        /// <summary>
        /// 展示本地消息流半广告
        /// </summary>
        public void ShowNativeAd()
        {
            CallAndroidHelperStaticFunc("showNativeAd");
        }

        /// <summary>
        /// 隐藏本地消息流半广告
        /// </summary>
        public void HideNativeAd()
        {
            CallAndroidHelperStaticFunc("hideNativeAd");
        }

        /// <summary>
        /// 展示插屏广告
        /// </summary>
        public void ShowInterstitial()
        {
            // Main-class interstitial; the two Helper variants below request native interstitials
            // from the helper class instead.
            CallAndroidStaticFunc("showInterstitialAd");
        }
        /// <summary>
        /// 展示插屏广告
        /// </summary>
        public void ShowHelperInterstitial()
        {
            Debug.Log("展示信息流插屏");
            CallAndroidHelperStaticFunc("showNativeInterstitialAd");
        }
        /// <summary>
        /// 展示插屏广告
        /// </summary>
        public void ShowHelperInterstitialone()
        {
            Debug.Log("展示信息流插屏1");
            CallAndroidHelperStaticFunc("showNativeInterstitialAdone");
        }

        /// <summary>
        /// 展示全屏视频广告
        /// </summary>
        public void ShowFullScreenVideoAd(bool isShowInterstitialAfterFullScreenVideo = false)
        {
            // Both requests are sent back to back without waiting for the full-screen ad to end;
            // the order in which they appear is left to the Java side.
            CallAndroidStaticFunc("showFullscreenAd");
            if (isShowInterstitialAfterFullScreenVideo)
            {
                ShowInterstitial();
            }
        }
        /// <summary>
        /// 展示全屏视频广告
        /// </summary>
        public void ShowHelperFullScreenVideoAd()
        {
            // Sends the full-screen request to the helper class under a different method name from
            // ShowFullScreenVideoAd.
            CallAndroidHelperStaticFunc("showFullscreenAdNext");
        }

        /// <summary>
        /// 展示开屏广告
        /// </summary>
        public void ShowSpalshAd(string str = null)
        {
            // Also used by RewardVideoCallBack when a splash was asked for after a reward.
            CallAndroidStaticFunc("showSplashAd");
        }

        /// <summary>
        /// 展示激励视频广告
        /// </summary>
        /// <param name="rewardedVideoAdType"></param>
        public void ShowRewardedVideoAd(Enum rewardedVideoAdType, Action rewardedVideoCallBack = null, bool isShowSplashAfterRewardVideo = false)
        {
            // The Enum parameter accepts values of any enum type; it is stored and checked only
            // for null.
            Debug.Log("设置激励视频回调" + rewardedVideoAdType);
            // Clearing first means a call without a callback cannot pay out an earlier request's
            // reward. Example: GetCoin with callback A, then SkipLevel with null, then completion
            // gives only the error log.
            this.rewardedVideoCallBack = null;
            currentRewardedVideoType = rewardedVideoAdType;
            if (rewardedVideoCallBack != null)
            {
                this.rewardedVideoCallBack = rewardedVideoCallBack;
                // With direct reward, the callback runs synchronously here, before the ad is even
                // requested. It stays stored, and RewardVideoCallBack then skips it.
                if (isGetRewardDirectly)//是否直接奖励
                {
                    this.rewardedVideoCallBack();
                }
            }
            // Stored for RewardVideoCallBack, which reads it when the completion event arrives.
            this.isShowSplashAfterRewardVideo = isShowSplashAfterRewardVideo;
            // If the type is null, the callback stays stored but no ad is requested.
            ShowRewardedAd(rewardedVideoAdType);
        }
        /// <summary>
        /// 展示助手激励
        /// </summary>
        private void ShowHelperRewardAd()
        {
            // The readiness check asks the main class, but the show request goes to the helper
            // class; the check only decides whether the tip appears, and the request is sent
            // either way.
            if (!CallAndroidStaticFunc<bool>("isRewardedVideoAdReady"))
                GameTools.ShowTip("暂无广告!");
            Debug.Log("展示激励视频");
            CallAndroidHelperStaticFunc("showRewardedAd");
        }
        private void ShowReward()
        {
            // Same pattern as ShowHelperRewardAd, but both the check and the show request use the
            // main class.
            if (!CallAndroidStaticFunc<bool>("isRewardedVideoAdReady"))
                GameTools.ShowTip("暂无广告!");
            CallAndroidStaticFunc("showRewardedAd");
        }


        /// <summary>
        /// 激励视频奖励回调
        /// </summary>
        private void RewardVideoCallBack()
        {
            // Reached only through the completion event; without a stored callback nothing is paid
            // and no splash is shown.
            if (rewardedVideoCallBack == null)
            {
                Debug.LogError("reward video call back is null");
                return;
            }
            Debug.Log("执行激励视频回调: " + currentRewardedVideoType);
            // With direct reward it was paid when the video was asked for.
            if (!isGetRewardDirectly)
                rewardedVideoCallBack();
            // Only the type is cleared; the callback itself stays stored.
            currentRewardedVideoType = null;
            // The splash is requested only after a completion event, never after a close, skip or
            // error.
            if (isShowSplashAfterRewardVideo)
            {
                ShowSpalshAd();// 设置开屏
            }
        }
        #endregion

        #region 广告类型细分
        #region 激励视频广告类型

        /// <summary>
        /// 显示激励视频广告
        /// </summary>
        private void ShowRewardedAd(Enum rewardedVideoAdType)
        {
            // Repeats the assignment made in ShowRewardedVideoAd, so the stored type is the one
            // passed here.
            currentRewardedVideoType = rewardedVideoAdType;
            if (currentRewardedVideoType != null)
            {
                ShowHelperRewardAd();
            }
        }
        #endregion


        #endregion

        /// <summary>
        /// Holds the fields of a callback's JSON; only function is read when choosing a handler.
        /// </summary>
        public class Message
        {
            public string function;
            public string message;
            public string position;
        }
    }
}
