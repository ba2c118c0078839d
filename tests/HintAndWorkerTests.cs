// Tests of stage hints and the worker guide.
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Covers paying for stage hints by watching an ad and the worker guide reached from the stage
/// list. Hint tests seed or open hint indexes through StageDataManager and read
/// StageHintController's description and button slots. Worker tests seed WorkerState keys and check
/// how the guide changes those keys, the new label and the saved progress. Several tests launch
/// twice on one save folder to see what was stored.
/// </summary>
public class HintAndWorkerTests : GameTest
{
    [Fact]
    public void AWatchedAdOpensTheNextHintWhichStaysOpen()
    {
        Seed("ShowTutorial", 1);
        StartStage(3);
        Host.Click("MenuButton");
        Host.Click("MenuDialog(Clone)/Hint");
        StageHintController hints = Get<StageHintController>("HintList(Clone)");
        Assert.Equal(0, hints.hintIndex);

        // Output captures the console so the ad call printed by the click can be checked.
        string ad = Output(() => Host.Click("HintList(Clone)/HintButton"));
        Assert.Contains("[TGSDK] ShowAd", ad);
        // The stored open index is 0 for the first hint while the controller's hintIndex has moved
        // on to 1, the next one to offer.
        Assert.Equal(0, StageDataManager.GetOpenHintIndex(StageDataManager.HINT_TYPE.STAGE, 3));
        Assert.Equal(1, hints.hintIndex);
        Assert.Equal(LanguageManager.Get("ステージ3_ヒント１"), hints.HintDescription[0].GetComponent<Text>().text);

        // Relaunching checks that the opened hint is reloaded from saved data: slot 0 shown, slot
        // 1 hidden, and the button still there for the next hint.
        StartStage(3);
        Host.Click("MenuButton");
        Host.Click("MenuDialog(Clone)/Hint");
        hints = Get<StageHintController>("HintList(Clone)");
        Assert.True(hints.HintDescription[0].activeSelf);
        Assert.False(hints.HintDescription[1].activeSelf);
        Assert.True(hints.HintButton[0].activeSelf);
    }

    [Fact]
    public void EveryHintOpenLeavesNoHintButton()
    {
        Seed("ShowTutorial", 1);
        // Index 2 is opened before the launch; the checks below show that every description slot
        // is then active and the button is hidden.
        StageDataManager.OpenHint(StageDataManager.HINT_TYPE.STAGE, 3, 2);
        StartStage(3);
        Get<GameManager>("GameManager").DialogBldr.StartHintDialog();
        Host.Settle();
        StageHintController hints = Get<StageHintController>("HintList(Clone)");
        Assert.All(hints.HintDescription, slot => Assert.True(slot.activeSelf));
        Assert.False(hints.HintButton[0].activeSelf);
    }

    [Fact]
    public void TheGuideTurnsANewWorkerSeenAndShowsALockedOneWithItsHint()
    {
        // Seeded so the stage list launches with one stage cleared and the worker tutorial flag
        // already set.
        Seed("ClearStage", 1);
        Seed("ShowTutorialWorker", 1);
        StageDataManager.OpenCharacterData(1);
        Start("StageSelect");
        GameObject newLabel = Host.Find("CharacterGuideButton/NewLabel");
        Assert.True(newLabel.activeSelf);

        Host.Click("CharacterGuideButton");
        // Opening the guide moves worker 1 from NEW to VIEW and clears HasNewWorkerData, which is
        // why the label is off once the guide closes.
        Assert.Equal((int)StageDataManager.WORKER_STATUS.VIEW, PlayerPrefs.GetInt("WorkerState1"));
        Assert.Equal(0, PlayerPrefs.GetInt("HasNewWorkerData"));
        Assert.Equal(StageDataManager.GetCharacterData(1).name, Get<Text>("WorkerDialog(Clone)/Name").text);

        Host.Click("WorkerDialog(Clone)/RightGroup/Right");
        // Worker 2 was never opened, so the guide shows the placeholder name and a black
        // silhouette, and its hint text appears only after HintButton is clicked.
        Assert.Equal("？？？？？？？？", Get<Text>("WorkerDialog(Clone)/Name").text);
        Assert.Equal(Color.black, Get<Image>("WorkerDialog(Clone)/Silhouette").color);
        Host.Click("WorkerDialog(Clone)/Locked/HintButton");
        Assert.Equal(StageDataManager.GetCharacterData(2).hint, Get<Text>("WorkerDialog(Clone)/Locked/Hint").text);

        Host.Click("WorkerDialog(Clone)/Close");
        // newLabel was fetched before the guide opened; the same object is read again after it
        // closes.
        Assert.False(newLabel.activeSelf);
    }

    [Fact]
    public void TheCompleteDialogAndTheWorkerTutorialShowOnce()
    {
        // Marking all 15 workers seen makes WorkerProgress exactly 1.0 at launch, which brings up
        // the completion dialog on the first guide click.
        for (int i = 1; i <= 15; i++) Seed("WorkerState" + i, (int)StageDataManager.WORKER_STATUS.VIEW);
        Start("StageSelect");
        Assert.Equal(1.0f, PlayerPrefs.GetFloat("WorkerProgress"));
        Host.Click("CharacterGuideButton");
        Assert.NotNull(GameObject.Find("WorkerMaxDialogCanvas(Clone)"));
        Assert.NotNull(GameObject.Find("TutorialWorkerDialogCanvas(Clone)"));

        // The second launch reuses the saved data, so both one-time dialogs stay away and only the
        // guide itself opens.
        Start("StageSelect");
        Host.Click("CharacterGuideButton");
        Assert.NotNull(GameObject.Find("WorkerDialog(Clone)"));
        Assert.Null(GameObject.Find("WorkerMaxDialogCanvas(Clone)"));
        Assert.Null(GameObject.Find("TutorialWorkerDialogCanvas(Clone)"));
    }

    [Fact]
    public void TheComicPagesStopAtTheirEnds()
    {
        Seed("ShowTutorialWorker", 1);
        Start("StageSelect");
        Host.Click("ComicButton");
        Text page = Get<Text>("WorkerDialog(Clone)/PageFrame/PageNumber");
        Assert.Equal("01", page.text);
        Assert.Equal("   / 03", Get<Text>("WorkerDialog(Clone)/PageFrame/PageMax").text);
        WorkerDialogController dialog = Get<WorkerDialogController>("WorkerDialog(Clone)");
        // On page 01 a step of -1 leaves it at 01. Three taps then go 01 → 02 → 03 → 03, stopping
        // at the last page with the next button no longer interactable.
        dialog.OnClickPageMoveButton(-1);
        Assert.Equal("01", page.text);
        for (int i = 0; i < 3; i++) Host.Click("WorkerDialog(Clone)/Illust");
        Assert.Equal("03", page.text);
        Assert.False(dialog.ButtonComponent[1].interactable);
    }
}
