// The game's hint list dialog for a stage or a worker.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージまたはワーカーのヒント一覧。解放済みのヒントを表示し、次のヒントの位置にヒントボタンを置く。
/// ヒントボタンから広告を見終わると次のヒントを解放する。
/// </summary>
public class StageHintController : HintController
{
    /// <summary>
    /// Together with hintTargetNum, this picks both the source of the hint texts and the saved
    /// progress key.
    /// </summary>
    public StageDataManager.HINT_TYPE type;
    public int hintTargetNum;
    /// <summary>
    /// The next hint to unlock. UpdateHintContents recomputes it, and OnFinishedAd unlocks exactly
    /// this index.
    /// </summary>
    public int hintIndex;

    protected new void Start()
    {
        base.Start();
        UpdateHintContents();
    }

    public void UpdateHintContents()
    {
        string[] hints;
        if (type == StageDataManager.HINT_TYPE.STAGE)
        {
            // Stage hints are stored as keys and localized here. The character hint is already
            // localized by GetCharacterData, so it becomes a one-element array.
            string[] keys = StageDataManager.GetStageData(hintTargetNum).hint;
            hints = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                hints[i] = LanguageManager.Get(keys[i]);
            }
        }
        else
        {
            hints = new string[] { StageDataManager.GetCharacterData(hintTargetNum).hint };
        }

        int openIndex = StageDataManager.GetOpenHintIndex(type, hintTargetNum);
        // For example, openIndex -1 gives hintIndex 0, so the first hint is the next to unlock.
        hintIndex = openIndex + 1;
        for (int i = 0; i < HintDescription.Length; i++)
        {
            // For example, with 3 hints and openIndex 0, slot 0 shows text, the button moves to
            // slot 1, and slot 2 stays hidden. Slots past the hint count are always hidden.
            bool opened = i < hints.Length && i <= openIndex;
            HintDescription[i].SetActive(opened);
            if (opened)
            {
                HintDescription[i].GetComponent<Text>().text = hints[i];
            }
            else if (i == hintIndex && i < hints.Length)
            {
                HintButton[0].transform.position = HintDescription[i].transform.position;
            }
        }
        // Hidden once every hint is unlocked. For example, openIndex 2 with 3 hints gives
        // hintIndex 3, which is not below 3.
        HintButton[0].SetActive(hintIndex < hints.Length);
    }

    public override void OnFinishedAd(bool skipped)
    {
        // A skipped ad unlocks nothing and leaves handling to the base class.
        if (skipped)
        {
            base.OnFinishedAd(skipped);
            return;
        }
        StageDataManager.OpenHint(type, hintTargetNum, hintIndex);
        UpdateHintContents();
    }
}
