// Shared start for the tests: a fresh engine and save folder, scenes built by the player.
using System;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "escape-tests", Guid.NewGuid().ToString());

    protected void Start(string scene = "Title", SystemLanguage language = SystemLanguage.Japanese)
    {
        Host.Start(DataPath, language, false, scene);
    }

    /// <summary>Starts MainStage on the given stage, as the stage list would.</summary>
    protected void StartStage(int stage, SystemLanguage language = SystemLanguage.Japanese)
    {
        StageDataManager.SelectedStageNum = stage;
        Start("MainStage", language);
    }

    /// <summary>Save data written before the launch.</summary>
    protected void Seed(string key, int value)
    {
        Application.persistentDataPath = DataPath;
        PlayerPrefs.SetInt(key, value);
    }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    protected static T Get<T>(string path)
    {
        return Host.Find(path).GetComponent<T>();
    }

    /// <summary>What the action prints (plug-in stand-ins, OpenURL).</summary>
    protected static string Output(Action action)
    {
        TextWriter original = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return writer.ToString();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Utility.LOCATION = "Japan";
        AdManager.AdRateRewarded = new int[] { 0, 0, 0, 100 };
        AdManager.AdRateInterstitial = new int[] { 0, 0, 0, 100 };
        AdManager.AdFrequencyInterstitial = 3;
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
