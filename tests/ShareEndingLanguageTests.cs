// Tests of sharing, the ending, languages, banners and links.
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks what the share buttons print and write, and the ending reached from stage 23. It checks
/// localized text under Simplified Chinese, and how the banner and rectangle ad frames and their
/// links change by stage and location. Printed output is captured with Output and matched against
/// expected lines. Saved images, the analytics log and PlayerPrefs are read back from the temporary
/// save folder.
/// </summary>
public class ShareEndingLanguageTests : GameTest
{
    [Fact]
    public void TitleShareSendsTheStoreTextWithTheBundledImageAndLineSendsNoImage()
    {
        Seed("ShowOpeningl", 1);
        Start();
        // With the opening marked seen, this tap brings up the title canvas, as in the opening
        // test.
        Host.Tap("GameObject3");
        string tweet = Output(() => Host.Click("TitleCanvas/Twitter"));
        Assert.Contains("[SocialWorker] Twitter image=" + ShareSNS.SHAREIMAGE_PATH, tweet);
        Assert.Contains("http://escape-app.example/app/escape/\n#", tweet);
        // The title share writes the bundled Share/Twitter_Title asset byte for byte to
        // SHAREIMAGE_PATH.
        Assert.Equal(Resources.Load<TextAsset>("Share/Twitter_Title").bytes, File.ReadAllBytes(ShareSNS.SHAREIMAGE_PATH));

        string line = Output(() => Host.Click("TitleCanvas/LINE"));
        Assert.Contains("[SocialWorker] LINE image=none", line);
        Assert.Contains("http://escape-app.example/app/escape/", line);
        // The share is also logged to analytics.log with the saved user ID and a title flag.
        Assert.Contains("Share - Line\tuser=" + PlayerPrefs.GetString("UserID") + "\ttitle=1", File.ReadAllText(Path.Combine(DataPath, "analytics.log")));
    }

    [Fact]
    public void TheShareDialogSavesAScreenshotAndAStageTweetCarriesTheStageTitle()
    {
        Seed("ShowTutorial", 1);
        StartStage(1);
        Host.Click("MenuButton");
        Host.Click("MenuDialog(Clone)/Share");
        byte[] png = File.ReadAllBytes(ShareSNS.SHAREIMAGE_PATH);
        // The first four bytes are the PNG signature and bytes 16–19 are the big-endian IHDR
        // width, so the screenshot must be a PNG as wide as the screen; e.g. a width of 1080 is
        // stored as 0, 0, 4, 56.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, new[] { png[0], png[1], png[2], png[3] });
        Assert.Equal(Screen.width, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);

        string tweet = Output(() =>
        {
            Host.Click("ShareDialogCanvas(Clone)/Content/Twitter");
            Host.Wait(3);
        });
        // The stage post is printed within the three captured seconds, carries no image, and its
        // loading indicator is hidden again afterwards.
        Assert.Contains("[SocialWorker] Twitter image=none", tweet);
        Assert.Contains(StageDataManager.GetStageText(StageDataManager.DATA_INDEX.TITLE) + "\nhttp://escape-app.example/app/escape/", tweet);
        Assert.False(Host.Find("LoadingIndicator").transform.Find("Indicator").gameObject.activeSelf);
    }

    [Fact]
    public void ClearingStage23PlaysTheEndingWhoseFirstClearAsksForAReview()
    {
        Seed("ClearStage", 22);
        StartStage(23);
        Host.Tap("GameObject4");
        Host.Tap("GameObject2");
        Assert.Equal("Ending", Scene);
        Assert.Equal("bgm2_ed", Get<AudioSource>("DontDestroyObject").clip.name);
        // Clearing stage 23 loads the Ending scene with its own music and sets the selected stage
        // to 25.
        Assert.Equal(25, StageDataManager.SelectedStageNum);

        Host.Tap("GameObject2");
        Host.Tap("GameObject1");
        Assert.NotNull(GameObject.Find("EndingScreen(Clone)"));
        // Reaching the ending screen saves 99 as ClearStage, a value the stage list treats as past
        // every stage.
        Assert.Equal(99, PlayerPrefs.GetInt("ClearStage"));
        string review = Output(() => Host.Click("ReviewDialogCanvas(Clone)/Review"));
        Assert.Contains("OpenURL ", review);
        // Review prints an OpenURL line and removes its own dialog; the ending button then returns
        // to the title.
        Assert.Null(GameObject.Find("ReviewDialogCanvas(Clone)"));

        Host.Click("EndingScreen(Clone)/Buttons/Ending");
        Assert.Equal("Title", Scene);
    }

    [Fact]
    public void ChineseShowsChineseTextsTheBuiltInFontAndSubtitles()
    {
        Start("StageSelect", SystemLanguage.ChineseSimplified);
        Host.Click("StageButton(Clone)#1");
        Text title = Get<Text>("StageDialog(Clone)/Body/Title");
        // The title joins the UI_143 text, the stage number and a full-width space before the
        // stage's title text.
        Assert.Contains(LanguageManager.Get("UI_143") + "1　" + LanguageManager.Get("ステージ1_タイトル１"), title.text);
        Assert.Equal(LanguageManager.Get("button_Start_1"), Get<Text>("StageDialog(Clone)/Buttons/Start/Label").text);
        // Differing from the Japanese label shows the Chinese table was used, not a Japanese
        // fallback.
        Assert.NotEqual("スタート", Get<Text>("StageDialog(Clone)/Buttons/Start/Label").text);
        Assert.Equal("Arial", title.font.name);

        Seed("ShowTutorial", 1);
        StartStage(3, SystemLanguage.ChineseSimplified);
        Host.Tap("GameObject1");
        Assert.Equal(LanguageManager.Get("Stg3_207"), Get<Text>("ItemDialog(Clone)/Subtitle").text);

        StartStage(16, SystemLanguage.ChineseSimplified);
        // Stage 16 sets a subtitle under Chinese and leaves it empty under Japanese.
        Assert.Equal(LanguageManager.Get("Stg16_158"), Get<GameManager>("GameManager").Subtitle.text);
        StartStage(16);
        Assert.Equal(string.Empty, Get<GameManager>("GameManager").Subtitle.text);
    }

    [Fact]
    public void TheBannerFrameShowsOnStagesAndStage8ShowsTheLinkInstead()
    {
        Seed("ClearStage", 7);
        Start("StageSelect");
        Image frame = GameObject.Find("AdCanvas(Clone)/AdBanner").GetComponent<Image>();
        // The banner frame is off on the stage list and turns on once a stage starts.
        Assert.False(frame.enabled);

        // With ClearStage 7 the list opens on the page of stages 6–10, so button #3 is stage 8, as
        // the assertion below confirms.
        Host.Click("StageButton(Clone)#3");
        string output = Output(() => Host.Click("StageDialog(Clone)/Buttons/Start"));
        Assert.Equal(8, StageDataManager.SelectedStageNum);
        Assert.True(frame.enabled);
        // On stage 8 the banner ad is destroyed and the link image is shown inside the frame
        // instead.
        Assert.Contains("[InMobi] DestroyAd YOUR_INMOBI_BANNER_PLACEMENT_ID", output);
        Assert.True(GameObject.Find("AdCanvas(Clone)/AdBanner/AdCaracolu").GetComponent<Image>().enabled);
        Assert.Contains("OpenURL http://escape-app.example/caracolu/", Output(() => Host.Click("AdCaracolu/Link")));
    }

    [Fact]
    public void AfterARetryTheStage8LinkOpensItsPageOnce()
    {
        StartStage(8);
        Host.Click("MenuButton");
        Host.Click("MenuDialog(Clone)/Retry");
        Assert.Equal("MainStage", Scene);
        string output = Output(() => Host.Click("AdCaracolu/Link"));
        // Exactly one OpenURL after a retry shows that one click opens the page once, not once per
        // stage load.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "OpenURL"));
    }

    [Fact]
    public void AResultDialogShowsTheRectangleAndMovesItsLayoutUntilTheSceneChanges()
    {
        Seed("ShowTutorial", 1);
        StartStage(1);
        Host.Tap("GameObject1");
        string output = Output(() => Host.Tap("GameObject2"));
        Assert.Contains("[InMobi] LoadAd YOUR_INMOBI_RECTANGLE_PLACEMENT_ID", output);
        AdManager ads = Get<AdManager>("DontDestroyObject");
        Assert.True(GameObject.Find("AdCanvas(Clone)/AdRectangle") != null);
        // The clear dialog's RectangleArea is raised by half the rectangle's height on the canvas;
        // e.g. a rectangle 250 units tall gives y = 125.
        float half = ads.GetRectangleSizeOnCanvas().y / 2;
        Assert.Equal(half, Get<RectTransform>("ClearDialog(Clone)/RectangleArea").anchoredPosition.y, 3);
        // While the rectangle is shown the clear dialog's link button is disabled.
        Assert.False(Get<Button>("ClearDialog(Clone)/LinkButton").enabled);

        Host.Click("ClearDialog(Clone)/Buttons/Next");
        // Next leaves the stage, and the rectangle is removed with it.
        Assert.Null(GameObject.Find("AdCanvas(Clone)/AdRectangle"));
    }

    [Fact]
    public void InJapanTheClearDialogOfStage13LinksToLineAndAfterRemoteSettingsItShowsTheRectangle()
    {
        StartStage(13);
        Host.Tap("GameObject2");
        Host.Tap("GameObject3");
        Assert.Contains("OpenURL http://escape-app.example/line/", Output(() => Host.Click("ClearDialog(Clone)/LinkButton")));
        Assert.Null(GameObject.Find("AdCanvas(Clone)/AdRectangle"));

        // An empty RemoteSettings.json in the save folder makes the next launch set LOCATION to
        // China, which disables the link and shows the rectangle; Dispose resets LOCATION to
        // Japan.
        File.WriteAllText(Path.Combine(DataPath, "RemoteSettings.json"), "{}");
        StartStage(13);
        Host.Tap("GameObject2");
        Host.Tap("GameObject3");
        Assert.Equal("China", Utility.LOCATION);
        Assert.False(Get<Button>("ClearDialog(Clone)/LinkButton").enabled);
        Assert.NotNull(GameObject.Find("AdCanvas(Clone)/AdRectangle"));
    }
}
