// Tests of the stage data manager's hint and worker rules.
using UnityEngine;
using Xunit;

/// <summary>
/// Calls StageDataManager directly after a plain launch. It checks that opening a lower hint index
/// does not lower the stored one and that an unopened hint type reads -1. It also checks that
/// opening a worker twice marks it NEW, sets the new-worker flag and lists it only once.
/// </summary>
public class StageDataTests : GameTest
{
    [Fact]
    public void OpenHintKeepsTheHighestIndex()
    {
        Start();
        StageDataManager.OpenHint(StageDataManager.HINT_TYPE.STAGE, 3, 1);
        StageDataManager.OpenHint(StageDataManager.HINT_TYPE.STAGE, 3, 0);
        Assert.Equal(1, StageDataManager.GetOpenHintIndex(StageDataManager.HINT_TYPE.STAGE, 3));
        Assert.Equal(-1, StageDataManager.GetOpenHintIndex(StageDataManager.HINT_TYPE.CHARACTER, 3));
    }

    [Fact]
    public void OpenCharacterDataMovesALockedWorkerToNewOnce()
    {
        Start();
        // Cleared first so the single-entry check counts only the two calls below.
        StageDataManager.NewWorkerList.Clear();
        StageDataManager.OpenCharacterData(4);
        StageDataManager.OpenCharacterData(4);
        Assert.Equal((int)StageDataManager.WORKER_STATUS.NEW, PlayerPrefs.GetInt("WorkerState4"));
        Assert.Equal(1, PlayerPrefs.GetInt("HasNewWorkerData"));
        Assert.Equal(new[] { 4 }, StageDataManager.NewWorkerList.ToArray());
    }
}
