// Tests of the stage list and the stage card.
using System.Collections.Generic;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Reads the stage list's buttons under ButtonListMaker to check which page opens for a given
/// ClearStage. It also checks which stages are locked and when the page arrows are enabled. It then
/// opens a stage card, checks its texts and follows its start button into MainStage.
/// </summary>
public class StageSelectTests : GameTest
{
    /// <summary>
    /// Returns the buttons in child order, which is the order the ButtonValue arrays below expect.
    /// </summary>
    static List<ButtonController> StageButtons()
    {
        List<ButtonController> buttons = new List<ButtonController>();
        foreach (Transform child in GameObject.Find("ButtonListMaker").transform)
        {
            buttons.Add(child.GetComponent<ButtonController>());
        }
        return buttons;
    }

    [Fact]
    public void TheListOpensOnTheNextStagesPageAndLocksTheStagesAfterIt()
    {
        // ClearStage 6 opens the page of stages 6–10: stage 7, the next to play, is open, and
        // stage 8 onward is locked.
        Seed("ClearStage", 6);
        Seed("HasNewWorkerData", 1);
        Start("StageSelect");
        List<ButtonController> buttons = StageButtons();
        Assert.Equal(new[] { 6, 7, 8, 9, 10 }, buttons.ConvertAll(b => b.ButtonValue).ToArray());
        Assert.True(buttons[1].GetComponent<Button>().interactable);
        Assert.False(buttons[1].ButtonIllustLocked.activeSelf);
        Assert.False(buttons[2].GetComponent<Button>().interactable);
        Assert.True(buttons[2].ButtonIllustLocked.activeSelf);
        Assert.True(Host.Find("CharacterGuideButton/NewLabel").activeSelf);
        // No worker is marked seen in this save, so progress reads 0% while HasNewWorkerData keeps
        // the label on.
        Assert.Equal("0%", Get<Text>("CharacterGuideButton/Progress").text);

        // Two steps right from 6–10 reach 16–20, the last page, where Right is disabled.
        Host.Click("Right");
        Host.Click("Right");
        Assert.Equal(new[] { 16, 17, 18, 19, 20 }, StageButtons().ConvertAll(b => b.ButtonValue).ToArray());
        Assert.False(Get<Button>("Canvas/Right").interactable);
        Assert.True(Get<Button>("Canvas/Left").interactable);
    }

    [Fact]
    public void AfterTheLastListedStageTheLastPageOpensAndTheFirstPageHasNoLeftArrow()
    {
        // ClearStage 99 lies past every listed stage, so the last page opens with every button
        // enabled; ClearStage 0 opens the first page with Left disabled.
        Seed("ClearStage", 99);
        Start("StageSelect");
        Assert.Equal(16, StageButtons()[0].ButtonValue);
        Assert.True(StageButtons().TrueForAll(b => b.GetComponent<Button>().interactable));

        Seed("ClearStage", 0);
        Start("StageSelect");
        Assert.Equal(1, StageButtons()[0].ButtonValue);
        Assert.False(Get<Button>("Canvas/Left").interactable);
    }

    [Fact]
    public void TheStageCardShowsTheTitleAndReportAndStartsTheStage()
    {
        Start("StageSelect");
        Host.Click("StageButton(Clone)#1");
        string title1 = LanguageManager.Get("ステージ1_タイトル１");
        Assert.Contains("ステージ1　" + title1, Get<Text>("StageDialog(Clone)/Body/Title").text);
        Assert.Contains(LanguageManager.Get("ステージ1_タイトル２"), Get<Text>("StageDialog(Clone)/Body/Title").text);
        Assert.Equal(LanguageManager.Get("ステージ1_日報"), Get<Text>("StageDialog(Clone)/Body/Report").text);
        Assert.Equal("Stage1", Get<RawImage>("StageDialog(Clone)/Body/Card").texture.name);

        GameObject start = Host.Find("StageDialog(Clone)/Buttons/Start");
        // The click is invoked directly and only 0.6 s is waited, so the fade screen with the
        // stage title can be read before Settle finishes loading MainStage.
        start.GetComponent<Button>().onClick.Invoke();
        Host.Wait(0.6f);
        Assert.Contains(title1, GameObject.Find("FadeScreen(Clone)/StageTitle").GetComponent<TextMesh>().text);
        Host.Settle();
        Assert.Equal("MainStage", Scene);
        Assert.Equal(1, StageDataManager.SelectedStageNum);
        Assert.NotNull(GameObject.Find("GameManager/Stage/GameObject1"));
    }
}
