// Test of the launch.
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// Launches twice on the same save folder and checks that the user ID made on the first launch is
/// kept. It checks that a saved sound-off setting pauses the AudioListener at each launch and that
/// the ad canvas and banner load appear.
/// </summary>
public class LaunchTests : GameTest
{
    [Fact]
    public void LaunchKeepsOneUserIdAppliesTheSoundSettingAndMakesTheAdFrames()
    {
        Seed("SettingSound", 0);
        string output = Output(() => Start());
        string id = PlayerPrefs.GetString("UserID");
        Assert.NotEqual(string.Empty, id);
        Assert.True(AudioListener.pause);
        Assert.Equal(9.6f, Camera.main.orthographicSize, 3);
        Assert.NotNull(GameObject.Find("AdCanvas(Clone)/AdBanner"));
        Assert.Contains("[InMobi] LoadAd", output);

        // The pause is cleared by hand so the second launch must set it again from the saved
        // setting.
        AudioListener.pause = false;
        Start();
        Assert.Equal(id, PlayerPrefs.GetString("UserID"));
        Assert.True(AudioListener.pause);
    }
}
