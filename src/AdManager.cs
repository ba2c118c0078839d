/*
 * Shows banner, rectangle, interstitial and rewarded video ads for the game by driving several ad
 * SDKs from one persistent object. Awake builds a canvas of ad frames kept across scenes. Start
 * initializes the SDKs, preloads the AdMob ads and subscribes to scene loads, and each scene load
 * then decides again whether the InMobi banner or a local promo panel is shown and whether the
 * rectangle stays up. Interstitial requests walk a weighted random ranking of platforms until one
 * reports it can show, while rewarded requests currently try only TGSDK. SDK completion callbacks
 * go either to OnFinishedAd, which passes a skipped flag to the HintController stored by the last
 * ShowRewardedAd call, or to OnFinishedInterstitialAd, which clears IsShowing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using InMobiAds.Api;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Member values double as indexes into AdRateRewarded and AdRateInterstitial, and member names
    /// form the remote setting keys, so reordering or renaming members changes which rate and which
    /// key belong to which SDK.
    /// </summary>
    private enum AD_PLATFORM
    {
        Maio,
        UnityAds,
        AdMob,
        TGSDK,
    }

    /// <summary>
    /// Null whenever no InMobi banner exists; HideBanner returns early on null and ShowBanner
    /// creates a banner only on null.
    /// </summary>
    private InMobiAds.Api.BannerAd bannerView;
    /// <summary>
    /// Set by ShowRectangle and cleared by HideRectangle, which reads its Showing state before
    /// destroying it.
    /// </summary>
    private InMobiAds.Api.BannerAd rectangleView;
    private const string TGSDK_SceneId = "YOUR_TGSDK_SCENE_ID";
    private InterstitialAd AdMobInterstitialAd;
    /// <summary>
    /// Shared rewarded video instance from the AdMob plugin; its handlers are added in Start and it
    /// is reloaded after each close.
    /// </summary>
    private RewardBasedVideoAd AdMobRewardVideo;
    private AdRequest AdMobrequestB;
    /// <summary>
    /// Request reused for every interstitial load, including the new InterstitialAd built after
    /// each close.
    /// </summary>
    private AdRequest AdMobrequestI;
    private AdRequest AdMobrequestR;
    private GameObject AdFrameRectangle;
    private GameObject AdFrameBanner;
    /// <summary>
    /// Carries the skip state of the current rewarded video from the show call to the SDK's close
    /// callback: set true when a Maio or AdMob rewarded video starts, changed by the finish or
    /// reward callback, then read on close.
    /// </summary>
    private bool HasSkipped;

    /// <summary>
    /// Weights per AD_PLATFORM index. With these defaults only TGSDK has weight, so draws put TGSDK
    /// first and append the rest in enum order. Remote settings can replace each entry.
    /// </summary>
    public static int[] AdRateRewarded = new int[] { 0, 0, 0, 100 };
    public static int[] AdRateInterstitial = new int[] { 0, 0, 0, 100 };
    /// <summary>
    /// Replaced from the AdIntFrequency remote setting whenever remote settings update.
    /// </summary>
    public static int AdFrequencyInterstitial = 3;

    private const string MaioMediaId = "YOUR_MAIO_MEDIA_ID";
    private const string MaioZoneIdRewarded = "YOUR_MAIO_ZONE_ID_REWARDED";
    private const string MaioZoneIdAllowSkip = "YOUR_MAIO_ZONE_ID_ALLOW_SKIP";
    private const string UnityAdsId = "YOUR_UNITY_ADS_GAME_ID";
    private const string AdMobAppId = "YOUR_ADMOB_APP_ID";
    private const string AdMobBannerId = "YOUR_ADMOB_BANNER_UNIT_ID";
    private const string AdMobRectangleId = "YOUR_ADMOB_RECTANGLE_UNIT_ID";
    private const string AdMobIntId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    private const string AdMobReward = "YOUR_ADMOB_REWARDED_UNIT_ID";
    private const string UnityAdsRewardTag = "rewardedVideo";
    private const string UnityAdsIntTag = "video";
    private const string MaioRewardTag = "Reward";
    private const string MaioIntTag = "Interstitial";

    private HintController hint;
    /// <summary>
    /// Set to the result of ShowInterstitial and cleared when an interstitial completion callback
    /// runs OnFinishedInterstitialAd.
    /// </summary>
    public bool IsShowing;

    /// <summary>
    /// Counts consecutive AdMob rewarded load failures; reset to zero on a successful load.
    /// </summary>
    private int AdMobRetryCount;

    /// <summary>
    /// Keys are built as prefix plus platform name, with the suffix added for interstitial rates,
    /// for example AdRateUnityAds and AdRateUnityAdsInt.
    /// </summary>
    public const string REMOTE_KEY_AD_RATE_PREFIX = "AdRate";
    public const string REMOTE_KEY_AD_RATE_SKIP_SUFFIX = "Int";
    public const string REMOTE_KEY_AD_FREQUENCY_INT = "AdIntFrequency";

    //==============================================================
    //================================================ バナー初期化
    private void Awake()
    {
        // The AdCanvas prefab must contain children named AdRectangle and AdBanner, or the Find
        // calls below yield null and the .gameObject access fails.
        GameObject adObj = Instantiate(Resources.Load<GameObject>("Prefabs/AdCanvas"));
        AdFrameRectangle = adObj.transform.Find("AdRectangle").gameObject;
        AdFrameBanner = adObj.transform.Find("AdBanner").gameObject;
        // The frames must exist before Start runs, since AdjustToScene there reads AdFrameBanner.
        ResizeAdFrame();
        // Keeps the frames alive across scene loads; OnDestroy destroys the frame objects
        // explicitly.
        DontDestroyOnLoad(adObj);
        RemoteSettings.Updated += RemoteSettingsUpdated;
    }

    /// <summary>
    /// Sizes the rectangle frame to the rectangle ad plus an 8 dp margin, scaled by the dpi factor.
    /// Sizes the banner frame from the banner height and places it using the gap above the game
    /// screen. Both frames are activated first, and the rectangle frame is left hidden afterwards.
    /// </summary>
    private void ResizeAdFrame()
    {
        AdFrameRectangle.SetActive(true);
        AdFrameBanner.SetActive(true);
        float dpi = Utility.GetScalingDpi();
        AdFrameRectangle.GetComponent<RectTransform>().sizeDelta = new Vector2((GetRectangleSize().Width + 8) * dpi, (GetRectangleSize().Height + 8) * dpi);

        int adBannerHeightDp = GetAdbannerHeightDp();
        // Half of the screen height that the game screen does not use. Example: Screen.height 2000
        // and a game screen height of 1600 give 200.
        int gameScreenTop = (int)((Screen.height - Mathf.CeilToInt(Utility.GetPixelGameScreen().y)) / 2f);

        Vector2 frameSizeDelta = AdFrameBanner.GetComponent<RectTransform>().sizeDelta;
        frameSizeDelta.y = Utility.ConvertPixelDp(adBannerHeightDp);
        AdFrameBanner.GetComponent<RectTransform>().sizeDelta = frameSizeDelta;
        // Continuing the example, if the banner height converts to 150, yPos is 2000 - 200 - 150 =
        // 1650, which is applied as anchoredPosition y of -1650.
        float yPos = Screen.height - gameScreenTop - Mathf.CeilToInt(Utility.ConvertPixelDp(adBannerHeightDp));
        AdFrameBanner.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -yPos);
        AdFrameRectangle.SetActive(false);
    }

    /// <summary>
    /// Reads the per-platform rates and the interstitial frequency again. Each rewarded rate and
    /// the frequency keep their current value when their key is absent.
    /// </summary>
    private void RemoteSettingsUpdated()
    {
        // Enum.GetValues lists the members in value order, so index matches each platform's
        // position in the rate arrays.
        foreach (AD_PLATFORM platform in AD_PLATFORM.GetValues(typeof(AD_PLATFORM)))
        {
            string platformName = platform.ToString();
            int index = (int)platform;
            AdRateRewarded[index] = RemoteSettings.GetInt(REMOTE_KEY_AD_RATE_PREFIX + platformName, AdRateRewarded[index]);
            AdRateInterstitial[index] = RemoteSettings.GetInt(REMOTE_KEY_AD_RATE_PREFIX + platformName + REMOTE_KEY_AD_RATE_SKIP_SUFFIX, AdRateRewarded[index]);
        }
        AdFrequencyInterstitial = RemoteSettings.GetInt(REMOTE_KEY_AD_FREQUENCY_INT, AdFrequencyInterstitial);
    }

    //================================================ 広告サイズ計算メソッド
    public UnityEngine.Vector2 GetRectangleSizeOnCanvas()
    {
        // Uses the same 8 dp margin as the rectangle frame, converted through ConvertPixelDp and
        // then scaled by the canvas ratio, giving the frame size in canvas units.
        float width = Utility.ConvertPixelDp(GetRectangleSize().Width + 8);
        float height = Utility.ConvertPixelDp(GetRectangleSize().Height + 8);
        return new UnityEngine.Vector2(width, height) * Utility.GetCanvasRatio();
    }

    /// <summary>
    /// Tablets get LargeRectangle. Otherwise MediumRectangle is used unless its height, converted
    /// through ConvertPixelDp, exceeds 40% of the screen height, in which case SmallRectangle is
    /// used. Example: with Screen.height 1000 the limit is 400.
    /// </summary>
    public AdSize GetRectangleSize()
    {
        if (Utility.IsTablet())
        {
            return AdSize.LargeRectangle;
        }
        else if(Utility.ConvertPixelDp(AdSize.MediumRectangle.Height) > Screen.height * 0.4f)
        {
            return AdSize.SmallRectangle;
        }
        return AdSize.MediumRectangle;
    }
    //==============================================================
    //============================================= 広告Sdk, handler登録
    void Start()
    {
        //Initialize AD sdks, register event handler
        Together.TGSDK.Initialize("YOUR_TGSDK_APP_ID");
        // Preloads TGSDK ads; rewarded playback only proceeds when CouldShowAd reports one ready.
        Together.TGSDK.PreloadAd();
        // A TGSDK reward success is reported to the hint as not skipped.
        Together.TGSDK.AdRewardSuccessCallback = OnFinishedAdTGSDK;

        InMobiPlugin inMobiPlugin = new InMobiPlugin("YOUR_INMOBI_ACCOUNT_ID");

        Maio.Start(MaioMediaId);
        Maio.OnFinishedAd += OnFinishedAdMaio;
        Maio.OnClosedAd += OnClosedAdMaio;
        Maio.OnFailed += OnFailedMaio;

        Advertisement.Initialize(UnityAdsId);

        MobileAds.Initialize(AdMobAppId);
        // RewardBasedVideoAd is a shared singleton in this AdMob plugin, so OnDestroy removes
        // handlers from it instead of destroying it.
        AdMobRewardVideo = RewardBasedVideoAd.Instance;
        AdMobRewardVideo.OnAdLoaded += OnLoadedAdMob;
        AdMobRewardVideo.OnAdFailedToLoad += OnFailedAdMobReward;
        AdMobRewardVideo.OnAdRewarded += OnFinishedAdMob;
        AdMobRewardVideo.OnAdClosed += OnClosedAdMob;
        AdMobrequestR = CreateAdMobRequest();
        // First rewarded load. Failures retry through OnFailedAdMobReward, and each close reloads
        // in OnClosedAdMob.
        AdMobRewardVideo.LoadAd(AdMobrequestR, AdMobReward);

        AdMobInterstitialAd = new InterstitialAd(AdMobIntId);
        AdMobInterstitialAd.OnAdClosed += OnFinishedAdMobInterstitial;
        AdMobrequestI = CreateAdMobRequest();
        // The interstitial is rebuilt and reloaded after each close in
        // OnFinishedAdMobInterstitial.
        AdMobInterstitialAd.LoadAd(AdMobrequestI);

        // Register the callback to receive sceneLoaded events
        SceneManager.sceneLoaded += OnSceneLoaded;
        // Applies the layout for the scene that is already active, since sceneLoaded only fires
        // for later loads.
        AdjustToScene(SceneManager.GetActiveScene().name);

        // Invoke finds LoadBanner by name, so renaming that method stops the banner load without
        // any error. LoadBanner destroys the banner that AdjustToScene may have just created and
        // builds it again with a load-failure handler attached.
        Invoke("LoadBanner", 0.5f);
    }

    /// <summary>
    /// Shared InMobi failure handler for both the banner and the rectangle; it only logs.
    /// </summary>
    public void HandleAdLoadFailed(object sender, AdLoadFailedEventArgs args)
    {
        Debug.Log("InMobi HandleAdLoadFailed event received with message: " + args.Error);
    }


    /// <summary>
    /// The ret string is ignored; any TGSDK reward success counts as a full view.
    /// </summary>
    public void OnFinishedAdTGSDK(string ret)
    {
        OnFinishedAd(false);
    }

    public void OnLoadedAdMobBanner(object sender, System.EventArgs args)
    {
        Debug.Log("OnLoadedAdMobBanner");
    }

    public void OnFailedAdMobBanner(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("OnFailedAdMobBanner " + args.Message);
    }
    public void OnLoadedAdMob(object sender, System.EventArgs args)
    {
        // A successful load ends the failure streak, so later failures get a fresh set of retries.
        AdMobRetryCount = 0;
    }
    public void OnFailedAdMobReward(object sender, AdFailedToLoadEventArgs args)
    {
        // Post-increment compares the old count, so failures at counts 0 to 10 reload (11
        // retries). The twelfth failure in a row sends the AdFailed analytics event instead, and
        // each later failure sends it again until a load succeeds.
        if (AdMobRetryCount++ <= 10)
        {
            AdMobRewardVideo.LoadAd(AdMobrequestR, AdMobReward);
        }
        else
        {
            AnalyticsManager.SendEventData("AdFailed - Reward", "AdMob", args.Message);
        }
    }

    //==============================================================

    private void OnSceneLoaded(Scene scene, LoadSceneMode SceneMode)
    {
        AdjustToScene(scene.name);
    }

    /// <summary>
    /// The banner frame's background image shows only in MainStage. The rectangle is removed unless
    /// a clear or game-over dialog is present. MainStage stages 8 and 22 replace the InMobi banner
    /// with a promo panel.
    /// </summary>
    private void AdjustToScene(string sceneName)
    {
        bool isMainStage = sceneName == "MainStage";
        Image bannerImage = AdFrameBanner.GetComponent<Image>();
        bannerImage.enabled = isMainStage;

        // Dialogs are found by their instantiated clone names, so the rectangle survives a scene
        // change only while one of them exists.
        GameObject clearDialog = GameObject.Find("ClearDialog(Clone)");
        GameObject gameOverDialog = GameObject.Find("GameOverDialog(Clone)");

        if (clearDialog == null && gameOverDialog == null)
        {
            HideRectangle();
        }

        // AdBanner must contain an AdCaracolu child, or the image loops below fail on a null
        // reference.
        Transform caracolu = AdFrameBanner.transform.Find("AdCaracolu");
        //キャラくる
        if (isMainStage && (StageDataManager.SelectedStageNum == 8 || StageDataManager.SelectedStageNum == 22))
        {
            HideBanner();
            foreach (var i in caracolu.GetComponentsInChildren<Image>())
            {
                i.enabled = true;
            }
            // Clearing the listeners first stops repeat visits to these stages from stacking
            // handlers, so one click opens the link once. Camera.main must carry a Utility
            // component.
            caracolu.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
            caracolu.GetComponentInChildren<Button>().onClick.AddListener(Camera.main.GetComponent<Utility>().OpenUrlCaracolu);
        }
        else
        {
            ShowBanner();
            foreach (var i in caracolu.GetComponentsInChildren<Image>())
            {
                i.enabled = false;
            }
        }
        

    }
    //================================================ バナー広告操作メソッド
    private void HideBanner()
    {
        // Destroys the InMobi banner and nulls the field so ShowBanner or LoadBanner can create a
        // new one; it does nothing when no banner exists.
        if(bannerView == null)
        {
            return;
        }
        if (bannerView != null)
        {
            bannerView.DestroyAd();
            bannerView = null;
        }
    }
    private void ShowBanner()
    {
        // Creates a banner only when none exists, so repeated scene loads keep the current banner.
        if(bannerView == null)
        {
            bannerView = new InMobiAds.Api.BannerAd("YOUR_INMOBI_BANNER_PLACEMENT_ID", (int)Utility.ConvertPixelDp(Screen.width, true), GetAdbannerHeightDp(), (int)AdPositionType.TOP_CENTER);
            bannerView.LoadAd();
        }
    }

    /// <summary>
    /// Returns the banner height in dp: 90 on tablets, 50 in portrait and 32 otherwise, but never
    /// less than the converted equivalent of 150 canvas pixels, rounded up. Example: if that
    /// converts to 56.2 on a phone in portrait, the result is max(57, 50) = 57.
    /// </summary>
    public static int GetAdbannerHeightDp()
    {
        int height = 0;
        if (Utility.IsTablet())
        {
            height = 90;
        }
        else if (Screen.orientation == ScreenOrientation.Portrait)
        {
            height = 50;
        }
        else
        {
            height = 32;
        }

        float adHeightInPixel = 150 / Utility.GetCanvasRatio();
        int adHeightInDp = (int)System.Math.Ceiling(Utility.ConvertPixelDp(adHeightInPixel, true));

        height = System.Math.Max(adHeightInDp, height);

        return height;
    }

    public void LoadBanner()
    {
        // Any existing banner is destroyed first, so only one InMobi banner is live.
        HideBanner();
        bannerView = new InMobiAds.Api.BannerAd("YOUR_INMOBI_BANNER_PLACEMENT_ID", (int)Utility.ConvertPixelDp(Screen.width, true), GetAdbannerHeightDp(), (int)AdPositionType.TOP_CENTER);
        bannerView.OnAdLoadFailed += HandleAdLoadFailed;
        bannerView.LoadAd();
    }

    /// <summary>
    /// Shows the rectangle frame and requests an InMobi rectangle, centered, in the size
    /// GetRectangleSize picks; HideRectangle undoes both.
    /// </summary>
    public void ShowRectangle()
    {
        AdFrameRectangle.SetActive(true);
        rectangleView = new InMobiAds.Api.BannerAd("YOUR_INMOBI_RECTANGLE_PLACEMENT_ID", GetRectangleSize().Width, GetRectangleSize().Height, (int)AdPositionType.CENTER);
        rectangleView.OnAdLoadFailed += HandleAdLoadFailed;
        rectangleView.LoadAd();
    }
    //================================================ ミドルスキップ広告操作メソッド
    private AdRequest CreateAdMobRequest()
    {
        return new AdRequest.Builder().Build();
    }
    //---ミドルスキップ広告 動画再生    
    public bool ShowInterstitial()
    {
        // Stage numbers are grouped in blocks of ten through SendEventDataNumber.
        AnalyticsManager.SendEventDataNumber("AdInterstitial", "category", StageDataManager.SelectedStageNum);

        // The loop goes down the ranked list until one platform reports it could show. TGSDK has
        // no interstitial branch, so it is passed over with success left false.
        List<AD_PLATFORM> adRankList = GetAdPlatformRankList(false);
        if (adRankList == null)
        {
            return true;
        }

        bool success = false;
        foreach (AD_PLATFORM adPlatform in adRankList)
        {
            switch (adPlatform)
            {
                case AD_PLATFORM.Maio:      success = ShowSkipAdMaio();     break;
                case AD_PLATFORM.UnityAds:  success = ShowSkipUnityAds();   break;
                case AD_PLATFORM.AdMob:     success = ShowSkipAdMob();      break;
            }
            if (success)
            {
                break;
            }
        }

        // IsShowing stays true until the platform's close or result callback calls
        // OnFinishedInterstitialAd.
        IsShowing = success;
        return success;
    }
    //===============================================================
    //================================================ リワード広告操作メソッド
    //---レクタングル広告 枠非表示
    public bool HideRectangle()
    {
        // Captured before destruction, so the caller learns whether a rectangle ad was on screen.
        bool skipIsPlaying = rectangleView != null && rectangleView.Showing;
        if (rectangleView != null)
        {
            rectangleView.DestroyAd();
            rectangleView = null;
        }
        if (AdFrameRectangle != null)
        {
            AdFrameRectangle.SetActive(false);
        }
        return skipIsPlaying;
    }

    /// <summary>
    /// Destroys both InMobi views without nulling the fields; it is called from OnDestroy.
    /// </summary>
    private void DestroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.DestroyAd();
        }
        if (rectangleView != null)
        {
            rectangleView.DestroyAd();
        }
    }

    /// <summary>
    /// Detaches from the static SDK, scene and remote-settings events so a destroyed manager is not
    /// called back, and destroys the persistent ad frames created in Awake.
    /// </summary>
    public void OnDestroy()
    {
        DestroyBanner();
        Maio.OnFinishedAd -= OnFinishedAdMaio;
        Maio.OnClosedAd -= OnClosedAdMaio;
        Maio.OnFailed -= OnFailedMaio;
        SceneManager.sceneLoaded -= OnSceneLoaded;
        RemoteSettings.Updated -= RemoteSettingsUpdated;
        if (AdFrameRectangle != null)
        {
            Destroy(AdFrameRectangle);
        }
        if (AdFrameBanner != null)
        {
            Destroy(AdFrameBanner);
        }

        if (AdMobInterstitialAd != null)
        {
            AdMobInterstitialAd.Destroy();
        }

        if (AdMobRewardVideo != null)
        {
            AdMobRewardVideo.OnAdRewarded -= this.OnFinishedAdMob;
            AdMobRewardVideo.OnAdClosed -= this.OnClosedAdMob;
        }
    }

    //---広告プラットフォームの表示順を配分率から抽選
    private List<AD_PLATFORM> GetAdPlatformRankList(bool hasReward)
    {
        // Builds a platform order by weighted sampling without replacement. Each round draws a
        // value in 1..remaining weight, walks the unpicked nonzero platforms adding up their
        // weights, takes the one whose span contains the value, and removes its weight. Example
        // with weights {30,20,50,0}: total 100, and a draw of 40 passes Maio (30), lands on
        // UnityAds (50) and leaves 80 for the next round.
        int[] adRates = hasReward ? AdRateRewarded : AdRateInterstitial;
        List<AD_PLATFORM> rankList = new List<AD_PLATFORM>();
        int remainingRate = adRates.Sum();

        for (int rank = 0; rank < adRates.Length; rank++)
        {
            int lotteryValue = Random.Range(1, remainingRate + 1);
            int accumulatedRate = 0;
            for (int index = 0; index < adRates.Length; index++)
            {
                if (rankList.Contains((AD_PLATFORM)index))
                {
                    continue;
                }
                if (adRates[index] == 0)
                {
                    continue;
                }
                accumulatedRate += adRates[index];
                if (lotteryValue <= accumulatedRate)
                {
                    rankList.Add((AD_PLATFORM)index);
                    remainingRate -= adRates[index];
                    break;
                }
            }
        }

        // Zero-weight platforms are never drawn, so they are appended in enum order after the
        // drawn ones, and the list ends up holding every platform. With the default weights this
        // gives TGSDK, Maio, UnityAds, AdMob.
        if (rankList.Count < adRates.Length)
        {
            foreach (AD_PLATFORM platform in System.Enum.GetValues(typeof(AD_PLATFORM)))
            {
                if (!rankList.Contains(platform))
                {
                    rankList.Add(platform);
                }
            }
        }

        return rankList;
    }

    //---リワード広告 動画再生
    public bool ShowRewardedAd(HintController hint)
    {
        // Stored so the SDK completion callbacks can report back to this hint through
        // OnFinishedAd; it stays set after the ad ends.
        this.hint = hint;
        //=== Analytics ↓
        IDictionary<string, string> dict = new Dictionary<string, string>();
        // Stage hints report the stage number and hint index, worker hints report the target
        // number grouped by tens, and any other controller is logged as a continue.
        if (hint is StageHintController)
        {
            StageHintController _hint = hint as StageHintController;
            dict.Add("type", _hint.type.ToString());
            if(_hint.type == StageDataManager.HINT_TYPE.STAGE)
            {
                AnalyticsManager.SendEventData("AdReward - HintStage", "stage" + _hint.hintTargetNum.ToString("D2"), "Index=" + (_hint.hintIndex + 1));
            }
            else
            {
                AnalyticsManager.SendEventDataNumber("AdReward - HintWorker", "category", _hint.hintTargetNum);
            }
        }
        else
        {
            AnalyticsManager.SendEventData("AdReward - Continue", "data", "No." + StageDataManager.SelectedStageNum);
        }
        //=== Analytics ↑

        List<AD_PLATFORM> adRankList = new List<AD_PLATFORM>() { AD_PLATFORM.TGSDK};
        if (adRankList == null)
        {
            return true;
        }

        // The list built above holds only TGSDK, so the other branches run only if more platforms
        // are added to it.
        bool success = false;
        foreach (AD_PLATFORM adPlatform in adRankList)
        {
            switch (adPlatform)
            {
                case AD_PLATFORM.Maio:      success = ShowRewardedAdMaio();     break;
                case AD_PLATFORM.UnityAds:  success = ShowRewardedUnityAds();   break;
                case AD_PLATFORM.AdMob:     success = ShowRewardedAdMob();      break;
                case AD_PLATFORM.TGSDK:     success = ShowRewardedTGSDK();      break;
            }
            if (success)
            {
                break;
            }
        }

        return success;
    }

    /// <summary>
    /// Shows the TGSDK ad for the scene id only when the SDK reports one ready; completion arrives
    /// through AdRewardSuccessCallback.
    /// </summary>
    private bool ShowRewardedTGSDK()
    {

        if (Together.TGSDK.CouldShowAd(TGSDK_SceneId))
        {
            Together.TGSDK.ShowAd(TGSDK_SceneId);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Coroutine that displays the AdTest prefab with a three-second countdown in unscaled real
    /// time, so it still runs while Time.timeScale is zero. It then reports both a completed
    /// rewarded view and a finished interstitial.
    /// </summary>
    private IEnumerator ShowAdForTest(string displayText)
    {
        yield return new WaitForSecondsRealtime(0.5f);
        GameObject admovie = Instantiate( Resources.Load<GameObject>("Prefabs/AdTest"));
        // Draws the countdown text one sorting order above the prefab's sprite, keeping it
        // visible.
        admovie.GetComponentInChildren<MeshRenderer>().sortingOrder = admovie.GetComponent<SpriteRenderer>().sortingOrder + 1;
        admovie.GetComponentInChildren<TextMesh>().text = displayText + "\n\n...残り３秒";
        yield return new WaitForSecondsRealtime(1f);
        admovie.GetComponentInChildren<TextMesh>().text = displayText + "\n\n...残り２秒";
        yield return new WaitForSecondsRealtime(1f);
        admovie.GetComponentInChildren<TextMesh>().text = displayText + "\n\n...残り１秒";
        yield return new WaitForSecondsRealtime(1f);
        Destroy(admovie);
        this.OnFinishedAd(false);
        OnFinishedInterstitialAd();
    }


    private bool ShowSkipAdMaio()
    {
        if (Maio.CanShow(MaioZoneIdAllowSkip))
        {
            Maio.Show(MaioZoneIdAllowSkip);
            return true;
        }
        return false;
    }

    /// <summary>
    /// HasSkipped starts true; OnFinishedAdMaio replaces it with the SDK's flag, and OnClosedAdMaio
    /// reports whatever value it holds.
    /// </summary>
    private bool ShowRewardedAdMaio()
    {
        if (Maio.CanShow(MaioZoneIdRewarded))
        {
            HasSkipped = true; //Maio gives reward when video reaches the end
            Maio.Show(MaioZoneIdRewarded);
            return true;
        }
        return false;
    }

    private bool ShowRewardedAdMob()
    {
        if (AdMobRewardVideo.IsLoaded())
        {
            HasSkipped = true; //AdMob gives reward when video reaches the end
            AdMobRewardVideo.Show();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows the interstitial only once it has loaded; a false result lets ShowInterstitial try the
    /// next platform.
    /// </summary>
    private bool ShowSkipAdMob()
    {
        if (AdMobInterstitialAd != null && AdMobInterstitialAd.IsLoaded())
        {
            AdMobInterstitialAd.Show();
            return true;
        }
        return false;
    }
    private bool ShowSkipUnityAds()
    {
        if (Advertisement.IsReady(UnityAdsIntTag))
        {
            // Completion comes through resultCallback, and every ShowResult, including failure,
            // ends the interstitial.
            ShowOptions options = new ShowOptions { resultCallback = OnFinishedUnityAdsInterstitial };
            Advertisement.Show(UnityAdsIntTag, options);
            return true;
        }
        return false;
    }

    private bool ShowRewardedUnityAds()
    {
        if (Advertisement.IsReady(UnityAdsRewardTag))
        {
            // Only ShowResult.Skipped counts as skipped; Finished and Failed are both reported as
            // not skipped.
            ShowOptions options = new ShowOptions { resultCallback = OnFinishedUnityAds };
            Advertisement.Show(UnityAdsRewardTag, options);
            return true;
        }
        return false;
    }
    //================================================ 広告動画 終了時挙動メソッド
    private void OnFinishedAd(bool skipped)
    {
        // Without a stored hint the completion is dropped.
        if(hint != null)
        {
            hint.OnFinishedAd(skipped);
        }
    }

    //---Maio 動画
    public void OnFinishedAdMaio(string zoneId, int playtime, bool skipped, string rewardParam)
    {
        // Records the SDK's skip flag for OnClosedAdMaio.
        HasSkipped = skipped;
    }

    public void OnClosedAdMaio(string zoneId)
    {
        // The rewarded zone goes to the hint callback and the skippable zone to interstitial
        // completion; any other zone id is ignored.
        switch (zoneId)
        {
            case MaioZoneIdRewarded:    OnFinishedAd(HasSkipped);    break;
            case MaioZoneIdAllowSkip:   OnFinishedInterstitialAd();  break;
        }
    }

    public void OnFailedMaio(string zoneId, Maio.FailReason reason)
    {
        // Any zone other than the rewarded one is labeled as an interstitial failure.
        string logTag = zoneId == MaioZoneIdRewarded ? MaioRewardTag : MaioIntTag;
        Debug.Log("OnFailedMaio - " + reason.ToString() + logTag);
        AnalyticsManager.SendEventData("AdFailed - " + logTag, "maio", reason.ToString());
    }
    //---UnityAds 動画
    private void OnFinishedUnityAdsInterstitial(ShowResult result)
    {
        OnFinishedInterstitialAd();
    }
    private void OnFinishedUnityAds(ShowResult result)
    {
        OnFinishedAd(result == ShowResult.Skipped);
    }
    //---AdMob
    private void OnClosedAdMob(object sender, System.EventArgs args)
    {
        // Reports the skip state, which stays true unless OnFinishedAdMob ran, then requests the
        // next rewarded video right away.
        OnFinishedAd(HasSkipped);
        AdMobRewardVideo.LoadAd(AdMobrequestR, AdMobReward);
    }
    //---AdMob reward
    private void OnFinishedAdMob(object sender, Reward args)
    {
        HasSkipped = false;
    }

    //---AdMob Interstitial
    private void OnFinishedAdMobInterstitial(object sender, System.EventArgs args)
    {
        // An AdMob InterstitialAd can be shown only once, so the used one is destroyed and a new
        // instance is created, loaded and given this handler again.
        AdMobInterstitialAd.Destroy();
        AdMobInterstitialAd = new InterstitialAd(AdMobIntId);
        AdMobInterstitialAd.LoadAd(AdMobrequestI);
        AdMobInterstitialAd.OnAdClosed += OnFinishedAdMobInterstitial;
        OnFinishedInterstitialAd();
    }

    private void OnFinishedInterstitialAd()
    {
        IsShowing = false;
    }
    //================================================ 広告表示可能 判定メソッド
    public bool IsReadyRewardedAd()
    {
        bool unityAdsAvailable = Advertisement.IsReady(UnityAdsRewardTag);
        // The result is TGSDK's readiness alone, matching ShowRewardedAd, which tries only TGSDK.
        bool tgsdkAvailable = Together.TGSDK.CouldShowAd(TGSDK_SceneId);
        if(!tgsdkAvailable)
        {
            return tgsdkAvailable;
        }
        return tgsdkAvailable;
    }

    public bool IsReadyInterstitialAd()
    {
        bool unityAdsAvailable = Advertisement.IsReady(UnityAdsIntTag);
        // The non-short-circuit | queries all three SDKs. TGSDK is not checked here, in line with
        // ShowInterstitial having no TGSDK branch.
        return Maio.CanShow(MaioZoneIdAllowSkip) | unityAdsAvailable | (AdMobInterstitialAd != null && AdMobInterstitialAd.IsLoaded());
    }
}
