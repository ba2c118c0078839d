// Tests of dialogs: they pause and resume the stage and cover the buttons under them.
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the dialog builder and real clicks through Host to check three things. Opening a dialog
/// sets Time.timeScale to 0, and time resumes only once every stacked dialog is gone. Clicks meant
/// for buttons under an open dialog are refused, while its filter takes them.
/// </summary>
public class DialogTests : GameTest
{
    [Fact]
    public void ADialogPausesTheStageUntilItsCloseAnimationEnds()
    {
        Seed("ShowTutorial", 1);
        StartStage(1);
        DialogBuilder builder = Get<GameManager>("GameManager").DialogBldr;
        GameObject dialog = builder.StartDialog(DialogBuilder.DIALOG_INDEX_SETTING, 0);
        Host.Settle();
        Assert.Equal(0, Time.timeScale);

        dialog.GetComponent<DialogController>().DestroySelf();
        // Right after DestroySelf the scale is still 0; only after Settle lets the closing finish
        // does time resume.
        Assert.Equal(0, Time.timeScale);
        Host.Settle();
        // Unity's overloaded == reports a destroyed object as null, so == is used here;
        // Assert.Null would see the still-live C# reference.
        Assert.True(dialog == null);
        Assert.False(builder.IsShowing());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheFilterClosesItsDialogAndTimeResumesOnlyAfterTheLastOne()
    {
        Seed("ShowTutorial", 1);
        StartStage(1);
        Host.Click("MenuButton");
        Host.Click("MenuDialog(Clone)/Setting");
        Host.Click("Filter(Clone)");
        Assert.True(GameObject.Find("SettingDialog(Clone)") == null);
        Assert.NotNull(GameObject.Find("MenuDialog(Clone)"));
        // The filter closed only the top dialog; the menu beneath still holds the pause until its
        // own Close.
        Assert.Equal(0, Time.timeScale);

        Host.Click("MenuDialog(Clone)/Close");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AButtonUnderAnOpenDialogIsNeitherListedNorPressedButTheFilterBesideItIs()
    {
        Start("StageSelect");
        Host.Click("StageButton(Clone)#1");
        // Clicking a covered button throws an ArgumentException whose message names the object
        // covering it.
        Assert.Equal("StageButton(Clone)#1 is covered by Title", Assert.Throws<System.ArgumentException>(() => Host.Click("StageButton(Clone)#1")).Message);
        Assert.DoesNotContain("StageButton", Host.Show());
        Assert.Contains("Filter(Clone)", Host.Show());

        // Clicking the filter beside the dialog closes it, after which the stage buttons are
        // listed again.
        Host.Click("Filter(Clone)");
        Assert.True(GameObject.Find("StageDialog(Clone)") == null);
        Assert.Contains("StageButton", Host.Show());
    }
}
