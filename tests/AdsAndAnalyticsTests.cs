// Tests of the ads and analytics and the rules under them.
using System.IO;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Output gives back the text produced while its lambda runs, and the ad assertions search that
/// text. Get finds a component on a named object.
/// </summary>
public class AdsAndAnalyticsTests : GameTest
{
    /// <summary>
    /// Reads the whole analytics log. Each event there is one tab-separated line of the name,
    /// user=id and key=value pairs, so the tests match on substrings.
    /// </summary>
    string AnalyticsLog { get { return File.ReadAllText(Path.Combine(DataPath, "analytics.log")); } }

    [Fact]
    public void TheFirstLaunchSendsThePlatformAndEveryLaunchTheUserId()
    {
        Start();
        Start();
        string id = PlayerPrefs.GetString("UserID");
        string log = AnalyticsLog;
        // Of the two launches, only the first sends the platform events, while the UserID event
        // below must appear twice, once per launch. The size line carries an empty user=, so it is
        // logged before any user id is set.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Platform - OS\t"));
        Assert.Contains("Platform - Size\tuser=\t1920x1080=1\tdata=1920x1080\tTablet=False", log);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, "UserID\tuser=" + id + "\tdata=" + id).Count);
    }

    [Fact]
    public void StageAndNumberEventsCarryTheirBuckets()
    {
        Start();
        AnalyticsManager.SendStageEventData("StageFault", 18, 0x1800L, "1.00");
        AnalyticsManager.SendStageEventData("StageFault", 15, 0x10L | 0x200000L, "2.00");
        AnalyticsManager.SendStageEventData("StageFault", 15, 0L, "3.00");
        AnalyticsManager.SendStageEventData("StageClear - First", 15, 0x10L, "4.00");
        AnalyticsManager.SendEventDataNumber("AdInterstitial", "category", 15);
        AnalyticsManager.SendEventDataNumber("AdInterstitial", "category", 10);
        string log = AnalyticsLog;
        // Each expected key, such as stage18:2 or category2, is the bucket the game picks from the
        // stage number or flags sent above. The values after = are the strings passed in.
        Assert.Contains("StageFault\tuser=" + PlayerPrefs.GetString("UserID") + "\tstage18:2=1.00", log);
        Assert.Contains("\tstage15:2=2.00", log);
        Assert.Contains("\tstage15:0=3.00", log);
        Assert.Contains("StageClear - First\tuser=" + PlayerPrefs.GetString("UserID") + "\tstage15=4.00", log);
        Assert.Contains("\tcategory2=No.15", log);
        Assert.Contains("\tcategory1=No.10", log);
    }

    static int LiveBanners(string output)
    {
        // Loads minus destroys of the banner ad unit in the captured text: two loads and one
        // destroy give 1 live banner.
        return System.Text.RegularExpressions.Regex.Matches(output, "LoadAd YOUR_INMOBI_BANNER").Count - System.Text.RegularExpressions.Regex.Matches(output, "DestroyAd YOUR_INMOBI_BANNER").Count;
    }

    [Fact]
    public void OneBannerShowsAtLaunchAndNoneIsLeftOnStage8()
    {
        Seed("ShowOpeningl", 1);
        Seed("ClearStage", 7);
        string output = Output(() => Start());
        // After launch, exactly one banner must be loaded and not yet destroyed.
        Assert.Equal(1, LiveBanners(output));

        output += Output(() =>
        {
            Host.Tap("GameObject3");
            Host.Tap("GameObject33");
            Host.Click("StageButton(Clone)#3");
            Host.Click("StageDialog(Clone)/Buttons/Start");
        });
        Assert.Equal(8, StageDataManager.SelectedStageNum);
        // Once stage 8 is selected, every banner loaded since launch has been destroyed, so the
        // count is 0.
        Assert.Equal(0, LiveBanners(output));
    }

    [Fact]
    public void TheInterstitialNetworkIsDrawnByTheRemoteWeights()
    {
        Start();
        AdManager ads = Get<AdManager>("DontDestroyObject");
        // With no settings file present, the interstitial goes to Maio.
        Assert.Contains("[Maio] Show", Output(() => ads.ShowInterstitial()));

        File.WriteAllText(Path.Combine(DataPath, "RemoteSettings.json"), "{\"AdRateUnityAdsInt\": 100, \"AdRateTGSDK\": 0, \"AdIntFrequency\": 5}");
        Start();
        // All 100 of the weight sits in the second slot, so the next interstitial can only be
        // drawn for Unity Ads.
        Assert.Equal(new[] { 0, 100, 0, 0 }, AdManager.AdRateInterstitial);
        Assert.Equal(5, AdManager.AdFrequencyInterstitial);
        Assert.Equal("China", Utility.LOCATION);
        ads = Get<AdManager>("DontDestroyObject");
        string shown = Output(() => ads.ShowInterstitial());
        Assert.Contains("[UnityAds] Show video", shown);
        Assert.DoesNotContain("[Maio] Show", shown);
        // The ad counts as showing until a short wait lets it finish.
        Assert.True(ads.IsShowing);
        Host.Wait(0.1f);
        Assert.False(ads.IsShowing);
    }

    [Fact]
    public void AdMobRewardLoadsAreRetriedElevenTimesThenReported()
    {
        Start();
        AdManager ads = Get<AdManager>("DontDestroyObject");
        string retries = Output(() =>
        {
            // Twelve failures in a row: eleven of them trigger a reload, and the failure message
            // is then reported as an AdFailed - Reward event.
            for (int i = 0; i < 12; i++) ads.OnFailedAdMobReward(null, new GoogleMobileAds.Api.AdFailedToLoadEventArgs { Message = "no fill" });
        });
        Assert.Equal(11, System.Text.RegularExpressions.Regex.Matches(retries, "RewardVideo LoadAd").Count);
        Assert.Contains("AdFailed - Reward\tuser=" + PlayerPrefs.GetString("UserID") + "\tAdMob=no fill", AnalyticsLog);
    }

    [Fact]
    public void TheDailyReportShowsAnInterstitialEveryThirdReport()
    {
        // Counter is private and static, so it survives across tests in one process. It is reset
        // to 0 by reflection so that the third report here is the one that shows an ad.
        typeof(DailyReportController).GetField("Counter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        for (int report = 1; report <= 3; report++)
        {
            StageDataManager.SetStageNum(2);
            DailyReportController.NextStageNum = 3;
            DailyReportController.NextSceneName = "MainStage";
            string output = Output(() =>
            {
                // Each round starts the daily report from stage 2. Host.Wait(12) lets it run until
                // it moves on to MainStage with stage 3 selected.
                Start("DailyReport");
                Host.Wait(12);
            });
            // Only the third report shows the Maio interstitial; reports 1 and 2 must not show it.
            Assert.Equal(report == 3, output.Contains("[Maio] Show"));
            Assert.Equal("MainStage", Scene);
            Assert.Equal(3, StageDataManager.SelectedStageNum);
        }
    }
}
