// Tests of the opening, playing stages, continue and the rules under them.
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays stages through Host taps, drags, clicks and waits, and checks GameManager's state, the
/// saved ClearStage and worker keys, and the dialogs shown. Event flags are checked as long bit
/// masks, and timed steps are driven with Host.Wait. Several tests relaunch on the same save to see
/// what was stored or shown only once.
/// </summary>
public class StageTests : GameTest
{
    /// <summary>
    /// Looked up on each access because each launch builds a new GameManager; the continue test
    /// relies on the old one reading as destroyed.
    /// </summary>
    static GameManager Manager { get { return Get<GameManager>("GameManager"); } }

    [Fact]
    public void TheOpeningEndsOnTheTitleWhichLeadsToTheStageList()
    {
        Start();
        // Before the opening is played, GameObject3 does not exist and tapping GameObject33
        // throws, so the title cannot be reached early.
        Assert.Null(GameObject.Find("GameObject3"));
        Assert.Throws<System.ArgumentException>(() => Host.Tap("GameObject33"));
        Host.Tap("GameObject1");
        Host.Tap("GameObject1");
        // Two taps and two seconds end the opening: the title canvas is on, ShowOpeningl is saved
        // as 1 and no stage is left.
        Host.Wait(2);
        Assert.True(Get<Canvas>("TitleCanvas").enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("ShowOpeningl"));
        Assert.Null(GameObject.Find("GameManager/Stage"));

        Host.Tap("GameObject33");
        Assert.Equal("StageSelect", Scene);

        // The relaunch sees ShowOpeningl, so a single tap on GameObject3 brings up the title.
        Start();
        Host.Tap("GameObject3");
        Assert.True(Get<Canvas>("TitleCanvas").enabled);
    }

    [Fact]
    public void AFlagMaskedConditionWinsOverTheLaterOneOnlyOnceTheFlagIsSet()
    {
        Seed("ShowTutorial", 1);
        StartStage(1);
        // Before any flag is set, GameObject2 only makes GameObject3 speak; tapping GameObject1
        // sets EventFlags to 2 (bit 1), after which the same tap clears the stage and the comment
        // is gone.
        Host.Tap("GameObject2");
        Assert.Equal(LanguageManager.Get("Stg1_2"), Get<TextMesh>("GameObject3/Comment(Clone)/Text").text);
        Assert.Null(GameObject.Find("ClearDialog(Clone)"));

        Host.Tap("GameObject1");
        Assert.Equal(2L, Manager.EventFlags);
        Host.Tap("GameObject2");
        Assert.NotNull(GameObject.Find("ClearDialog(Clone)"));
        Assert.Null(GameObject.Find("GameObject3/Comment(Clone)"));
    }

    [Fact]
    public void AResultStopsTheTimerAndBlocksTouches()
    {
        StartStage(18);
        // Tapping GameObject3 ends stage 18 and blocks touches, so after 22 s the clear dialog is
        // shown rather than the game over that an untouched run reaches.
        Assert.Equal("InterruptibleWaiting", Manager.EventState);
        Host.Tap("GameObject3");
        Assert.False(Manager.TouchEventAcceptable);
        Host.Wait(22);
        Assert.NotNull(GameObject.Find("ClearDialog(Clone)"));
        Assert.Null(GameObject.Find("GameOverDialog(Clone)"));

        AudioSource music = Get<AudioSource>("DontDestroyObject");
        Get<DialogController>("ClearDialog(Clone)").OnCharacterAppeared();
        EngineLoop.RunFrame();
        // After the character has appeared, one frame lowers the music to 0.1; Next restores
        // Utility.BGM_volume.
        Assert.Equal(0.1f, music.volume);
        Host.Click("ClearDialog(Clone)/Buttons/Next");
        Assert.Equal(Utility.BGM_volume, music.volume);
    }

    [Fact]
    public void TheTimerRunsOutIntoAFailure()
    {
        StartStage(18);
        Host.Wait(22);
        Assert.NotNull(GameObject.Find("GameOverDialog(Clone)"));
        // With no tap the timer runs out, game over shows, and GameObject2 is scaled to 0.
        Assert.Equal(0, Host.Find("GameObject2").transform.localScale.x);
    }

    [Fact]
    public void TheCodeDigitsSetOneFlagADigitAndOpenOnTheCode()
    {
        StartStage(17);
        Host.Tap("GameObject12");
        Assert.Equal("s17_num9", Get<SpriteRenderer>("GameObject4").sprite.name);
        // One tap sets four bits, 9, 10, 20 and 30, a mask of 512 + 1024 + 1048576 + 1073741824 =
        // 1074791936; the later taps change it to bits 9, 11, 29 and 31, and the clear dialog
        // follows a second later.
        Assert.Equal((1L << 9) | (1L << 10) | (1L << 20) | (1L << 30), Manager.EventFlags);
        Host.Tap("GameObject7");
        Host.Tap("GameObject10");
        Assert.Null(GameObject.Find("ClearDialog(Clone)"));
        Host.Tap("GameObject5");
        // 1L is needed for bit 31: shifted as an int it would be negative and not match the long
        // flags.
        Assert.Equal((1L << 9) | (1L << 11) | (1L << 29) | (1L << 31), Manager.EventFlags);
        Host.Wait(1);
        Assert.NotNull(GameObject.Find("ClearDialog(Clone)"));
    }

    [Fact]
    public void AnItemFillsASlotAndADragOntoItsTargetUsesIt()
    {
        StartStage(2);
        Host.Tap("GameObject2");
        GameObject slot = Host.Find("ItemListManager/Item3");
        // Picking up the item removes GameObject2 and fills slot Item3; dragging it onto
        // GameObject1 hides the slot and clears the stage.
        Assert.Null(GameObject.Find("GameObject2"));
        Assert.Equal("item3", Get<Image>("ItemDialog(Clone)/Item").sprite.name);
        Host.Click("ItemDialog(Clone)/Close");

        Host.Drag("Item3", "GameObject1");
        Assert.False(slot.activeSelf);
        Assert.NotNull(GameObject.Find("ClearDialog(Clone)"));
    }

    [Fact]
    public void WithEverySlotFullASixthCoinIsRefusedAndStays()
    {
        StartStage(15);
        // Five coins fill every slot, each item dialog closed before the next tap.
        foreach (string coin in new[] { "GameObject3", "GameObject5", "GameObject6", "GameObject7", "GameObject8" })
        {
            Host.Tap(coin);
            Host.Click("ItemDialog(Clone)/Close");
        }
        Host.Tap("GameObject9");
        // The sixth coin shows ItemDisable instead of an item dialog and stays in the scene, while
        // an earlier coin is gone.
        Assert.NotNull(GameObject.Find("ItemDisable(Clone)"));
        Assert.Null(GameObject.Find("ItemDialog(Clone)"));
        Assert.True(Host.Find("GameObject9").activeSelf);
        Assert.Null(GameObject.Find("GameObject3"));
    }

    [Fact]
    public void TheTweetIsTypedToItsLastCharacterBeforeTheClear()
    {
        StartStage(5);
        Host.Tap("GameObject2");
        Host.Tap("GameObject3");
        // The text must already equal the whole Stg5_10 string when the clear dialog is up, so
        // typing finishes first.
        Assert.Equal(LanguageManager.Get("Stg5_10"), Get<TextMesh>("GameObject3/Text").text);
        Assert.NotNull(GameObject.Find("ClearDialog(Clone)"));
    }

    [Fact]
    public void TwoWorkersFoundInOneStageTakeTheSecondAndThirdIcons()
    {
        Seed("ShowTutorial", 1);
        StartStage(1);
        Host.Tap("GameObject1");
        Host.Tap("GameObject2");
        // With two workers found, slot 1 stays hidden and icons 1 and 3 fill slots 2 and 3.
        Assert.False(Host.Find("ClearDialog(Clone)").transform.Find("NewWorker1").gameObject.activeSelf);
        Assert.Equal("icon1", Get<Image>("ClearDialog(Clone)/NewWorker2").sprite.name);
        Assert.Equal("icon3", Get<Image>("ClearDialog(Clone)/NewWorker3").sprite.name);
    }

    [Fact]
    public void AClearSavesTheStageAndShowsTheNewWorkerWhichOpensTheGuide()
    {
        Seed("ShowTutorialWorker", 1);
        StartStage(7);
        Host.Tap("GameObject1");
        Host.Click("ItemDialog(Clone)/Close");
        Host.Drag("Item41", "GameObject2");
        // Clearing stage 7 saves 7 and marks worker 11 NEW; clicking its icon opens the guide on
        // that worker with RightGroup hidden.
        Assert.Equal(7, PlayerPrefs.GetInt("ClearStage"));
        Assert.Equal((int)StageDataManager.WORKER_STATUS.NEW, PlayerPrefs.GetInt("WorkerState11"));
        Assert.Equal("icon11", Get<Image>("ClearDialog(Clone)/NewWorker1").sprite.name);

        Host.Click("ClearDialog(Clone)/NewWorker1");
        Assert.Equal(StageDataManager.GetCharacterData(11).name, Get<Text>("WorkerDialog(Clone)/Name").text);
        Assert.False(Host.Find("WorkerDialog(Clone)").transform.Find("RightGroup").gameObject.activeSelf);
    }

    [Fact]
    public void AReplayDoesNotLowerTheSavedStageAndTheLastEntryKeepsItsNumber()
    {
        Seed("ClearStage", 5);
        Seed("ShowTutorial", 1);
        StartStage(1);
        Host.Tap("GameObject1");
        Host.Tap("GameObject2");
        // Replaying stage 1 with 5 saved leaves 5 in place.
        Assert.Equal(5, PlayerPrefs.GetInt("ClearStage"));

        // StageClear is called directly with stage 25, which is stored as is.
        StageDataManager.SelectedStageNum = 25;
        Manager.StageClear();
        Assert.Equal(25, PlayerPrefs.GetInt("ClearStage"));
    }

    [Fact]
    public void AFailureShowsTheGameOverDialogWhoseRetireLeadsToTheList()
    {
        StartStage(6);
        Host.Tap("GameObject2");
        Assert.NotNull(GameObject.Find("GameOverDialog(Clone)"));
        // A failure saves no cleared stage, and Retire returns to the stage list.
        Assert.Equal(0, PlayerPrefs.GetInt("ClearStage"));
        Host.Click("GameOverDialog(Clone)/Buttons/Retire");
        Assert.Equal("StageSelect", Scene);
    }

    [Fact]
    public void Stage20ChainsIntoStage21()
    {
        StartStage(20);
        Host.Tap("GameObject2");
        Host.Click("ItemDialog(Clone)/Close");
        // Clearing stage 20 saves 20 and goes straight into stage 21 with no clear dialog.
        Host.Drag("Item42", "GameObject1");
        Assert.Equal("MainStage", Scene);
        Assert.Equal(21, StageDataManager.SelectedStageNum);
        Assert.Equal(20, PlayerPrefs.GetInt("ClearStage"));
        Assert.Null(GameObject.Find("ClearDialog(Clone)"));
    }

    [Fact]
    public void NextTypesTheReportAtFifteenCharactersASecondThenStartsTheNextStage()
    {
        Seed("ShowTutorial", 1);
        StartStage(1);
        Host.Tap("GameObject1");
        Host.Tap("GameObject2");
        Host.Click("ClearDialog(Clone)/Buttons/Next");
        Assert.Equal("DailyReport", Scene);
        string report = LanguageManager.Get("ステージ1_日報");
        string typed = Get<Text>("DailyReportText").text;
        // StartsWith(typed, report) checks that the full report begins with the typed text.
        Assert.StartsWith(typed, report);
        // At 15 characters a second about 15 are typed when the scene shows and about 30 a second
        // later; the ranges allow ±2 for frame timing.
        Assert.InRange(typed.Length, 13, 17);

        Host.Wait(1);
        Assert.InRange(Get<Text>("DailyReportText").text.Length, 28, 32);
        // Eight more seconds finish the report and start stage 2.
        Host.Wait(8);
        Assert.Equal("MainStage", Scene);
        Assert.Equal(2, StageDataManager.SelectedStageNum);
    }

    [Fact]
    public void TheTutorialsShowOnlyTheFirstTime()
    {
        StartStage(1);
        // Without ShowTutorial the tutorial shows; after 3 s the flag is saved and the relaunch
        // skips it. Stage 4's movement tutorial follows the same once-only rule.
        Assert.NotNull(GameObject.Find("TutorialDialog(Clone)"));
        Host.Wait(3);
        Assert.Equal(1, PlayerPrefs.GetInt("ShowTutorial"));
        StartStage(1);
        Assert.Null(GameObject.Find("TutorialDialog(Clone)"));

        StartStage(4);
        Assert.NotNull(GameObject.Find("TutorialMove(Clone)"));
        StartStage(4);
        Assert.Null(GameObject.Find("TutorialMove(Clone)"));
    }

    [Fact]
    public void RetryingAFailureFromStage22OnAsksForTheContinueAd()
    {
        StartStage(23);
        Host.Tap("GameObject3");
        Host.Click("GameOverDialog(Clone)/Buttons/Retry");
        HintController dialog = Get<HintController>("ContinueDialog(Clone)");
        // The ad result is delivered by hand; the continue dialog stays until Continue is clicked.
        dialog.OnFinishedAd(true);
        Host.Settle();
        Assert.NotNull(GameObject.Find("ContinueDialog(Clone)"));

        GameManager before = Manager;
        Host.Click("ContinueDialog(Clone)/Continue");
        Assert.Equal("MainStage", Scene);
        // Unity's == reports the old manager as destroyed, showing the stage was reloaded rather
        // than reset in place.
        Assert.True(before == null);
        Assert.Equal(23, StageDataManager.SelectedStageNum);
        Assert.Null(GameObject.Find("GameOverDialog(Clone)"));
    }
}
