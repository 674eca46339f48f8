/*
 * Shows a long Android toast with the given text by calling the Java Toast API through Unity's
 * bridge; on every other platform ShowTip does nothing.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 对于平台进行一些必要的包装，目前应该只会使用到android平台，所以此方法只有android平台用
/// </summary>
public class GameTools 
{
    /// <summary>
	/// 根据平台显示toast提示框
	/// </summary>
	/// <param name="text">提示框内容</param>
    public static void ShowTip(string text)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass jsc = new AndroidJavaClass("android.widget.Toast");
            var objectContext=jo.Call<AndroidJavaObject>("getApplicationContext");
            // A toast must be built and shown on the Android UI thread, so the call is wrapped in
            // a runnable passed to runOnUiThread.
            jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                jsc.CallStatic<AndroidJavaObject>("makeText", objectContext, text, jsc.GetStatic<int>("LENGTH_LONG")).Call("show");
            }));

        }
    }

    

}
