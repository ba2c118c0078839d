// Tests of the settings and the menu.
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Opens the menu from stage 1 and checks three things about the sound setting: its stored value,
/// its sprites and its effect on the next launch. It also checks how the menu takes over the BGM
/// button while open and gives it back on close. Its other buttons are followed to the hint list
/// and the stage list.
/// </summary>
public class SettingAndMenuTests : GameTest
{
    [Fact]
    public void SoundOffIsStoredShownAndAppliedAtTheNextLaunch()
    {
        Seed("ShowTutorial", 1);
        StartStage(1);
        Host.Click("MenuButton");
        Host.Click("MenuDialog(Clone)/Setting");
        SettingDialogController dialog = Get<SettingDialogController>("SettingDialog(Clone)");
        Assert.Same(dialog.ButtonON_Active, dialog.ButtonON.image.sprite);

        Host.Click("ButtonOFF");
        Assert.True(AudioListener.pause);
        // The default of 1 makes this fail if the key was never written, not only if it holds the
        // wrong value.
        Assert.Equal(0, PlayerPrefs.GetInt("SettingSound", 1));
        Assert.Same(dialog.ButtonOFF_Active, dialog.ButtonOFF.image.sprite);
        Assert.Same(dialog.ButtonON_NoActive, dialog.ButtonON.image.sprite);
        Assert.Equal(Selectable.Transition.None, dialog.ButtonOFF.transition);

        AudioListener.pause = false;
        // The pause is cleared before the relaunch, so only the stored 0 can set it again.
        StartStage(1);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void TheMenuBorrowsTheBgmButtonAndItsButtonsLeadOn()
    {
        Seed("ShowTutorial", 1);
        StartStage(1);
        GameObject bgm = GameObject.Find("BGMButton");
        Host.Click("MenuButton");
        Assert.Equal("MenuDialog(Clone)", bgm.transform.parent.name);
        // While the menu is open the button sits under it at scale 100 with its collider on; after
        // Close its scale is 0 and its collider off, so it is both hidden and untouchable.
        Assert.Equal(100, bgm.transform.localScale.x);
        Assert.True(bgm.GetComponent<Collider2D>().enabled);

        Host.Click("MenuDialog(Clone)/Close");
        Assert.Equal(0, bgm.transform.localScale.x);
        Assert.False(bgm.GetComponent<Collider2D>().enabled);

        Host.Click("MenuButton");
        Host.Click("MenuDialog(Clone)/Hint");
        Assert.NotNull(GameObject.Find("HintList(Clone)"));
        Host.Click("HintList(Clone)/Close");
        // The hint list must be closed first; Stages then leaves MainStage for the stage list.
        Host.Click("MenuDialog(Clone)/Stages");
        Assert.Equal("StageSelect", Scene);
    }
}
