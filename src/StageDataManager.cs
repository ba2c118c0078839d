// The game's stage data manager: stage, item, worker and hint data and their saved states.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// StageDataList の JSON を読み込み、選択中のステージ・ワーカー・ヒントの状態を管理する。
/// </summary>
public static class StageDataManager
{
    /// <summary>
    /// The member name is part of the PlayerPrefs key built in OpenHint and GetOpenHintIndex (for
    /// example "OpenHintSTAGE3"), so renaming a member makes saved hint progress unreachable.
    /// </summary>
    public enum HINT_TYPE
    {
        STAGE,
        CHARACTER
    }

    /// <summary>
    /// Saved as an int under "WorkerState" plus the worker ID. LOCK is 0, the default passed to
    /// PlayerPrefs.GetInt, so a worker with no saved value counts as locked. Reordering the members
    /// would change what saved values mean.
    /// </summary>
    public enum WORKER_STATUS
    {
        LOCK,
        NEW,
        VIEW
    }

    /// <summary>
    /// Chooses the text GetStageText returns. CARD_NAME, like any other value outside the first
    /// four, reaches the default branch.
    /// </summary>
    public enum DATA_INDEX
    {
        TITLE,
        TITLE1,
        TITLE2,
        D_REPORT,
        CARD_NAME
    }

    [Serializable]
    public class ActionData
    {
        public string action;
        public string state;
        public string[] parameters;
    }

    [Serializable]
    public class ConditionActionSet
    {
        // ACTION名, 対象オブジェクト名, データ, フラグマスク
        public string[] condition;
        public ActionData[] actionList;
    }

    [Serializable]
    public class UI_Data
    {
        public int id;
        public string fileName;
        /// <summary>
        /// StageMaker shifts x by secondScreenOffset times (screen - 1), so screen 1 means no
        /// shift.
        /// </summary>
        public int screen = 1;
        public Vector2 position;
        public Vector3 scale = Vector3.one;
        public int sortingOrder;
        /// <summary>
        /// StageMaker calls SetText and sets the tag only when these differ from string.Empty.
        /// </summary>
        public string text = string.Empty;
        public string tag = string.Empty;
        /// <summary>
        /// A zero vector here means StageMaker adds no collider.
        /// </summary>
        public Vector2 collider;
    }

    [Serializable]
    public class StageData
    {
        public string[] title;
        public string[] hint;
        public string report;
        public string card;
        public UI_Data[] ui;
        public ConditionActionSet[] conditionActionSet;
    }

    [Serializable]
    public class WorkerImageData
    {
        public int no;
        public string fileName;
        public Vector2 position;
        public Vector3 scale = Vector3.one;
        public string animation;
        public float speed = 1;
    }

    [Serializable]
    public class WorkerData
    {
        public int workerID;
        public string name;
        public string description;
        public string hint;
        public string silhouette;
        public WorkerImageData[] imageData;
    }

    /// <summary>
    /// One-based stage number, the same numbering GetStageData accepts.
    /// </summary>
    public static int SelectedStageNum;
    public static StageData CurrentStageData;
    /// <summary>
    /// OpenCharacterData appends each newly unlocked worker ID here. Nothing in this class clears
    /// it.
    /// </summary>
    public static List<int> NewWorkerList = new List<int>();

    /// <summary>
    /// Stays null until the first LoadStageData, and that null check is what makes loading run only
    /// once.
    /// </summary>
    static StageData[] StageDataArray;
    /// <summary>
    /// Keyed by element id across every stage and the item data together. A later entry with the
    /// same id replaces an earlier one.
    /// </summary>
    static Dictionary<int, UI_Data> UI_DataTable;

    /// <summary>
    /// データ順のステージ番号
    /// </summary>
    public static int[] StageDataIndexList
    {
        // Builds a new array on each read, numbered from 1. For example, three stages give {1, 2,
        // 3}.
        get
        {
            LoadStageData();
            int[] list = new int[StageDataArray.Length];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = i + 1;
            }
            return list;
        }
    }

    static void LoadStageData()
    {
        if (StageDataArray != null)
        {
            return;
        }
        StageDataArray = new StageData[StageDataList.STAGES_DATA_JSON.Length];
        UI_DataTable = new Dictionary<int, UI_Data>();
        for (int i = 0; i < StageDataArray.Length; i++)
        {
            StageDataArray[i] = JsonUtility.FromJson<StageData>(StageDataList.STAGES_DATA_JSON[i]);
            AddUI_Data(StageDataArray[i].ui);
        }
        // Items are added after all stages, so an item whose id matches a stage element's id
        // replaces that element in the table.
        AddUI_Data(JsonUtility.FromJson<StageData>(StageDataList.ITEMS_DATA_JSON).ui);
    }

    static void AddUI_Data(UI_Data[] list)
    {
        foreach (UI_Data data in list)
        {
            // The indexer is used instead of Add so a duplicate id overwrites the earlier entry
            // rather than throwing.
            UI_DataTable[data.id] = data;
        }
    }

    public static void UpdateStageData()
    {
        // CurrentStageData becomes null when SelectedStageNum is outside 1..stage count.
        CurrentStageData = GetStageData(SelectedStageNum);
    }

    public static void SetStageNum(int stageNum)
    {
        SelectedStageNum = stageNum;
        UpdateStageData();
    }

    public static StageData GetStageData(int stageNum)
    {
        LoadStageData();
        // Valid numbers are 1..Length, stored at index stageNum - 1. For example, with 25 stages,
        // 1 reads element 0 and 0 or 26 return null.
        if (stageNum < 1 || stageNum > StageDataArray.Length)
        {
            return null;
        }
        return StageDataArray[stageNum - 1];
    }

    public static string GetStageText(DATA_INDEX index)
    {
        // Reads CurrentStageData rather than loading anything, so SetStageNum or UpdateStageData
        // must have run first.
        StageData data = CurrentStageData;
        switch (index)
        {
            case DATA_INDEX.TITLE:
                // Joins the two localized title parts with a full-width space, so title needs at
                // least two entries.
                return LanguageManager.Get(data.title[0]) + "　" + LanguageManager.Get(data.title[1]);
            case DATA_INDEX.TITLE1:
                return LanguageManager.Get(data.title[0]);
            case DATA_INDEX.TITLE2:
                return LanguageManager.Get(data.title[1]);
            case DATA_INDEX.D_REPORT:
                // 日報のないステージは null
                if (string.IsNullOrEmpty(data.report))
                {
                    return null;
                }
                return LanguageManager.Get(data.report);
            default:
                // The card value is returned as stored, without passing through LanguageManager.
                return data.card;
        }
    }

    public static int GetClearStageNum()
    {
        // Returns 0 when nothing has been saved under "ClearStage".
        return PlayerPrefs.GetInt("ClearStage", 0);
    }

    public static UI_Data GetUI_Data(int id)
    {
        // Missing ids are logged as errors through the two-argument overload.
        return GetUI_Data(id, true);
    }

    public static UI_Data GetUI_Data(int id, bool required)
    {
        LoadStageData();
        UI_Data data;
        if (UI_DataTable.TryGetValue(id, out data))
        {
            return data;
        }
        // Passing required false lets a caller check for an id without an error being logged.
        if (required) Debug.LogError("StageDataManager UI_Data id=" + id);
        return null;
    }

    /// <summary>
    /// 1から始まるインデックスでワーカーデータを取得し、名前・説明・ヒントを現在の言語にする。
    /// </summary>
    public static WorkerData GetCharacterData(int index)
    {
        // Parses the JSON again on every call, so each caller gets its own object. Index 1 reads
        // element 0.
        WorkerData data = JsonUtility.FromJson<WorkerData>(StageDataList.CHARACTERS_DATA_JSON[index - 1]);
        data.name = LanguageManager.Get(data.name, false);
        data.description = LanguageManager.Get(data.description, false);
        data.hint = LanguageManager.Get(data.hint, false);
        return data;
    }

    public static void OpenCharacterData(int workerID)
    {
        string key = "WorkerState" + workerID;
        // Only a locked or never-saved worker moves on, to NEW. NEW and VIEW return here, so the
        // counter and list below change only once per worker.
        if (PlayerPrefs.GetInt(key, 0) != (int)WORKER_STATUS.LOCK)
        {
            return;
        }
        PlayerPrefs.SetInt(key, (int)WORKER_STATUS.NEW);
        // SetCharacterGuideProgress shows its NewLabel while this counter is above zero.
        PlayerPrefs.SetInt("HasNewWorkerData", PlayerPrefs.GetInt("HasNewWorkerData", 0) + 1);
        PlayerPrefs.Save();
        NewWorkerList.Add(workerID);
    }

    /// <summary>
    /// 指定したインデックスまでのヒントを解放済みにする（0から始まる）。
    /// </summary>
    public static void OpenHint(HINT_TYPE type, int target, int index)
    {
        // Progress only rises. For example, with 1 saved, OpenHint(type, target, 0) or
        // OpenHint(type, target, 1) changes nothing, and 2 is saved.
        if (index <= GetOpenHintIndex(type, target))
        {
            return;
        }
        PlayerPrefs.SetInt("OpenHint" + type + target, index);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 解放済みの最大インデックス。未解放は -1。
    /// </summary>
    public static int GetOpenHintIndex(HINT_TYPE type, int target)
    {
        // -1 is returned when no hint has been unlocked for this type and target.
        return PlayerPrefs.GetInt("OpenHint" + type + target, -1);
    }
}
