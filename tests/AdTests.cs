/*
 * Checks the ad bridge and the Android tip through the Play driver: each test starts a fresh
 * session, captures console output while calling the manager or feeding typed lines, and asserts
 * on the logged Java calls. An Android start turns ad calls into logged "Android:" lines, while a
 * default start leaves the manager uninitialised, so the same calls only log a warning. Reward
 * events arrive as "android" lines carrying JSON with a function field, and the tests depend on
 * their order relative to scene loads and re-initialisation.
 */
using GALDAVO;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 16 and 17: the ad bridge and the Android tip.
/// </summary>
public class AdTests
{
    [Fact]
    public void OnAndroidTheStartInitialisesTheBridgeAndAdCallsReachTheirClass()
    {
        // An Android start initialises the manager, so each ad call is logged as a static Java
        // call.
        Play.Start(android: true);
        GALDAVOManager ads = GALDAVOManager.Instance;
        // The two calls together must log three distinct Java calls and leave the treasure-chest
        // flag false.
        string log = Play.Logged(() =>
        {
            ads.ShowHelperInterstitial();
            ads.ShowFullScreenVideoAd(true);
        });
        Assert.Contains("Android: com.changwan.game.Helper.showNativeInterstitialAd()", log);
        Assert.Contains("Android: com.changwansk.sdkwrapper.SDKWrapper.showFullscreenAd()", log);
        Assert.Contains("Android: com.changwansk.sdkwrapper.SDKWrapper.showInterstitialAd()", log);
        Assert.False(ads.isShowTreasureChest);

        // A default start is non-Android, so the same call may only log the uninitialised warning
        // and reach no Java class.
        Play.Start();
        log = Play.Logged(() => GALDAVOManager.Instance.ShowHelperInterstitial());
        Assert.Contains("GALDAVOManager is't init!", log);
        Assert.DoesNotContain("Android:", log);
    }

    [Fact]
    public void TheRewardIsPaidOnTheCompleteEventOnlyAndKeptAcrossASceneLoad()
    {
        Play.Start(android: true);
        GALDAVOManager ads = GALDAVOManager.Instance;
        int paid = 0;
        // With no rewarded ad ready, the manager is expected to log the readiness check, the
        // quoted toast text and a fallback showRewardedAd call, holding the reward callback
        // instead of running it.
        string log = Play.Logged(() => ads.ShowRewardedVideoAd(RewardVideoADType.GetCoin, () => paid++, true));
        Assert.Contains("SDKWrapper.isRewardedVideoAdReady()", log);
        Assert.Contains("\"暂无广告!\"", log);
        Assert.Contains("Helper.showRewardedAd()", log);
        // Close and skip events must not pay; only the complete event counts.
        Play.Run("android {\"function\":\"onRewardedAdClose\"}", "android {\"function\":\"onRewardedAdSkippedVideo\"}");
        Assert.Equal(0, paid);

        // Loading scene 3 before the complete event checks that the manager instance and its
        // pending callback survive the scene change, and the load logs a splash ad call.
        SceneManager.LoadScene(3);
        // The short wait lets the scene load finish before the callback line is fed.
        log = Play.Run("wait 0.1", "android {\"function\":\"onRewardedAdVideoComplete\"}");
        Assert.Same(ads, GALDAVOManager.Instance);
        Assert.Equal(1, paid);
        Assert.Contains("SDKWrapper.showSplashAd()", log);

        // Called without the trailing true argument, the reward runs at once, moving paid from 1
        // to 2, and a later complete event must not pay it again.
        ads.InitGALDAVO(654321);
        ads.ShowRewardedVideoAd(RewardVideoADType.SkipLevel, () => paid++);
        Assert.Equal(2, paid);
        Play.Run("android {\"function\":\"onRewardedAdVideoComplete\"}");
        Assert.Equal(2, paid);
    }

    [Fact]
    public void ACallbackMessageWithoutAFunctionIsAnError()
    {
        // A JSON message without a function field is logged as an ERROR, while an unknown function
        // name is logged without the ERROR prefix.
        Play.Start();
        string log = Play.Run("android {\"message\":\"no ad\"}");
        Assert.Contains("ERROR: sdk error : android callback message is null !", log);
        log = Play.Run("android {\"function\":\"somethingElse\"}");
        Assert.Contains("sdk error : message function is null", log);
        Assert.DoesNotContain("ERROR", log);
    }

    [Fact]
    public void TheTipIsAToastShownFromTheUiThreadOnAndroidOnly()
    {
        Play.Start(android: true);
        // On Android the tip is a Java Toast built from the current activity's application context
        // with duration 0 and posted through runOnUiThread, and show() must be the last logged
        // call.
        string log = Play.Logged(() => GameTools.ShowTip("hello"));
        Assert.Contains("runOnUiThread(runnable)", log);
        Assert.Contains("android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity.getApplicationContext(), \"hello\", 0)", log);
        Assert.EndsWith(".show()", log.Trim());

        // Off Android the tip prints nothing at all.
        Play.Start();
        Assert.Equal("", Play.Logged(() => GameTools.ShowTip("hello")));
    }
}
