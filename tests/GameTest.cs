// Shared start for the tests: a fresh engine and save folder, scenes built by the player.
using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "escape-tests", Guid.NewGuid().ToString());

    protected void Start(string scene = "Title", SystemLanguage language = SystemLanguage.Japanese)
    {
        Host.Start(DataPath, language, false, scene);
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
