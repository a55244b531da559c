/*
 * Connects the game to the Android ad layer. The static helpers call static Java methods through
 * JNI, ask whether a rewarded video is ready, and forward reward tags to the AndroidCustomAPI
 * instance. InitAndroidCustomAPI must run before isAdShow, because isAdShow reads
 * AndroidCustomAPI.instance, which is only set when that component's Awake runs. Two lookups map a
 * pack index to a coin amount, one as text and one as a number.
 */
using UnityEngine;

internal class Module {
    public static void isAdShow(string adtype)
    {
        // This throws if InitAndroidCustomAPI has not yet created the component.
        AndroidCustomAPI.instance.OnRewardCall(adtype);
    }

    public static void isAdShowFailed()
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.obledex.zxky.business.AdBusiness");
        jo.CallStatic("showIAd");
    }

    //初始化Android回调
    public static void InitAndroidCustomAPI()
    {

        // Awake renames this object to the component's type name.
        GameObject go = new GameObject("AndroidCustomAPI");
        go.AddComponent<AndroidCustomAPI>();
        //场景切换时不销毁
        Object.DontDestroyOnLoad(go);
    }

    public static void isAdShowWin()
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.obledex.zxky.business.AdBusiness");
        jo.CallStatic("showBAd");
    }

    /// <summary>
    /// Indices 0 to 5 are valid, and any other index returns an empty string. For example, index 2
    /// gives "40000Coins", with no space.
    /// </summary>
    public static string getCoinPriceStr(int index)
    {

        string coinStr = "";
        switch (index)
        {
            case 0:
                coinStr = 10000 + "Coins";
                break;
            case 1:
                coinStr = 20000 + "Coins";
                break;
            case 2:
                coinStr = 40000 + "Coins";
                break;
            case 3:
                coinStr = 60000 + "Coins";
                break;
            case 4:
                coinStr = 100000 + "Coins";
                break;
            case 5:
                coinStr = 200000 + "Coins";
                break;
        }
        return coinStr;
    }

    /// <summary>
    /// Indices 1 to 6 are valid here, so index 2 gives 20000, not 40000. Any other index returns 0.
    /// </summary>
    public static int getCoinPriceInt(int index)
    {
        int coinnum = 0;

        switch (index)
        {
            case 1:
                coinnum = 10000;
                break;
            case 2:
                coinnum = 20000;
                break;
            case 3:
                coinnum = 40000;
                break;
            case 4:
                coinnum = 60000;
                break;
            case 5:
                coinnum = 100000;
                break;
            case 6:
                coinnum = 200000;
                break;
        }
        return coinnum;
    }

    public static bool isRewardLoaded(string tag)
    {
        Debug.Log("xxz, isAvailable");
        // Off Android, the method returns false without touching JNI.
        if (Application.platform != RuntimePlatform.Android) return false;

        AndroidJNIHelper.debug = false;
        // The using block releases the Java class reference once the boolean is read.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.obledex.zxky.business.AdBusiness"))
        {
            return jc.CallStatic<bool>("isVideoReady", tag);
        }
    }
}
