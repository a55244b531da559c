/*
 * Checks that Module's ad queries go out as AndroidJavaObject calls, recorded as text, and that
 * isRewardLoaded makes no call and answers false on iPhone. It also checks Module's two coin price
 * lookups by index.
 */
using UnityEngine;
using Xunit;

public class BridgeTests : GameTest
{
    [Fact]
    public void ModuleCallsTheJavaAdBusiness()
    {
        // The recorded call list is static and GameTest does not clear it, so calls made by
        // earlier tests would otherwise be compared too.
        AndroidJavaObject.calls.Clear();
        Module.isAdShowFailed();
        Module.isAdShowWin();
        Assert.False(Module.isRewardLoaded("revive"));
        Assert.Equal(new[]
        {
            "com.obledex.zxky.business.AdBusiness.showIAd()",
            "com.obledex.zxky.business.AdBusiness.showBAd()",
            "com.obledex.zxky.business.AdBusiness.isVideoReady(revive)"
        }, AndroidJavaObject.calls);

        // GameTest's constructor sets Android again before the next test, so this switch stays
        // within this test. The count staying at 3 shows that no Java call was made.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.False(Module.isRewardLoaded("revive"));
        Assert.Equal(3, AndroidJavaObject.calls.Count);
    }

    [Fact]
    public void CoinPriceTables()
    {
        Assert.Equal("10000Coins", Module.getCoinPriceStr(0));
        Assert.Equal("200000Coins", Module.getCoinPriceStr(5));
        Assert.Equal("", Module.getCoinPriceStr(6));
        // The int table runs one index behind the text one. Index 1 gives 10000, as text index 0
        // does, and index 6 gives 200000, as text index 5 does, while text index 6 is already
        // empty.
        Assert.Equal(0, Module.getCoinPriceInt(0));
        Assert.Equal(10000, Module.getCoinPriceInt(1));
        Assert.Equal(200000, Module.getCoinPriceInt(6));
    }
}
