/*
 * Runs a worker guide dialog that pages either through character entries from StageDataManager or,
 * in manga mode, through the image groups of one entry. Start reads PlayerPrefs to show one-time
 * dialogs, picks the starting entry into hintTargetNum, clears the inherited StageHintController
 * fields and calls UpdateWholePage. UpdateContents then fills the name, description and layered
 * illustration, or a black silhouette with hint contents, and UpdatePageState refreshes the arrows
 * and page counter. UpdateWorkerIllust rebuilds a "WorkerParent" object on each call and rotates
 * WorkerImageDataList, so repeated calls step through the image groups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WorkerDialogController : StageHintController
{
    /// <summary>
    /// Index 0 carries the CanvasGroup and the Button that makes the illustration clickable; index
    /// 1 is shown only while the entry is drawn as a silhouette.
    /// </summary>
    public GameObject[] DataGroup;
    /// <summary>
    /// Rebuilt by every UpdateContents, then rotated in place by UpdateWorkerIllust, so its order
    /// reflects which image group is showing.
    /// </summary>
    private List<StageDataManager.WorkerImageData> WorkerImageDataList;
    /// <summary>
    /// Root of the instantiated illustration; it is destroyed before every rebuild, on page change
    /// and in DestroySelf.
    /// </summary>
    private GameObject CurrentParent = null;

    private bool IsManga = false;
    /// <summary>
    /// 1-based; outside manga mode it is also the entry index copied into hintTargetNum.
    /// </summary>
    private int PageIndex = 0;
    /// <summary>
    /// In manga mode UpdateContents replaces this with the number of images whose no is above 0.
    /// </summary>
    private int PageMax = StageDataList.CHARACTERS_DATA_JSON.Length-1;

    public const string KEY_SHOW_WORKER_MAX_DIALOG = "ShowWorkerMaxDialog";

    // Use this for initialization
    new void Start()
    {
        // Manga mode is selected only when DialogValue is 16.
        IsManga = (DialogValue == 16);
        hintTargetNum = 1;

        if(!IsManga)
        {
            // Shown at most once, and only when the saved WorkerProgress is exactly 1.0; the flag
            // is saved at once so later openings skip it.
            if (PlayerPrefs.GetInt(KEY_SHOW_WORKER_MAX_DIALOG, 0) == 0)
            {
                float progress = PlayerPrefs.GetFloat("WorkerProgress", 0);
                if (progress == 1.0f)
                {
                    StartDialog(DialogBuilder.DIALOG_INDEX_WORKER_MAX);
                    PlayerPrefs.SetInt(KEY_SHOW_WORKER_MAX_DIALOG, 1);
                    PlayerPrefs.Save();
                }
            }
            // The worker tutorial is also shown once, and can be started in the same Start as the
            // dialog above.
            if (PlayerPrefs.GetInt("ShowTutorialWorker", 0) == 0)
            {
                StartDialog(DialogBuilder.DIALOG_INDEX_TUTORIAL_WORKER);
                PlayerPrefs.SetInt("ShowTutorialWorker", 1);
                PlayerPrefs.Save();
            }
        }

        // guideの働き君DBを拾わずに指定した場合
        if (DialogValue != 0)
        {
            // DialogValue is compared with each entry's workerID, not its index; the 1-based index
            // of the first match becomes hintTargetNum, which stays 1 if nothing matches.
            for (int i = 1; i <= StageDataList.CHARACTERS_DATA_JSON.Length; ++i)
            {
                StageDataManager.WorkerData wdata = StageDataManager.GetCharacterData(i);
                if (wdata.workerID == DialogValue)
                {
                    hintTargetNum = i;
                    AnalyticsManager.SendEventDataNumber("WorkerGuideOpen", "category", wdata.workerID);
                    break;
                }
            }
        }
        else
        {
            // With no requested worker, the dialog opens on the first entry whose state is 1
            // (unlocked but not yet viewed), but only while the HasNewWorkerData counter is
            // positive.
            if (PlayerPrefs.GetInt("HasNewWorkerData", 0) > 0)
            {
                for (int i = 1; i <= StageDataList.CHARACTERS_DATA_JSON.Length; ++i)
                {
                    StageDataManager.WorkerData wdata = StageDataManager.GetCharacterData(i);
                    int state = PlayerPrefs.GetInt("WorkerState" + wdata.workerID, 0);
                    if (state == 1)
                    {
                        hintTargetNum = i;
                        break;
                    }
                }
            }

            // Openings from MainStage are reported under the name StageResult.
            string scene = SceneManager.GetActiveScene().name;
            if (scene == "MainStage")
                scene = "StageResult";
            AnalyticsManager.SendEventData("WorkerGuideOpen", "category2", scene);
        }

        if(IsManga)
        {
            // Manga mode always opens on its first page, whatever entry was picked above.
            PageIndex = 1;
        }
        else
        {
            PageIndex = hintTargetNum;
        }

        base.Start();

        // Clears the name, description and image so nothing stale shows before UpdateWholePage
        // fills them.
        DataGroup[0].GetComponent<CanvasGroup>().alpha = 1;
        DataGroup[1].SetActive(false);
        TextField[0].GetComponent<Text>().text = null;
        TextField[3].GetComponent<Text>().text = null;
        ImageArea[0].GetComponent<Image>().color = Color.clear;
        ImageArea[1].SetActive(false);
        ImageArea[4].SetActive(false);
        ImageArea[5].SetActive(false);
        // A directly requested worker outside manga mode gets no paging controls; otherwise they
        // stay visible but disabled until UpdatePageState sets them.
        if (DialogValue != 0 && !IsManga)
        {
            ButtonComponent[0].transform.parent.gameObject.SetActive(false);
            ButtonComponent[1].transform.parent.gameObject.SetActive(false);
            TextField[1].SetActive(false);
            TextField[2].SetActive(false);
            ImageArea[2].SetActive(false);
        }
        else
        {
            ButtonComponent[0].interactable = false;
            ButtonComponent[1].interactable = false;
            TextField[1].GetComponent<Text>().text = null;
            TextField[2].GetComponent<Text>().text = null;
        }

        UpdateWholePage();
    }

    private void UpdateContents()
    {
        int targetIndex = hintTargetNum;     // targetだとHintController側のものとかぶる
        StageDataManager.WorkerData characterData = StageDataManager.GetCharacterData(targetIndex);
        // A new list is made so that the rotation in UpdateWorkerIllust does not reorder
        // characterData.imageData itself.
        WorkerImageDataList = new List<StageDataManager.WorkerImageData>(characterData.imageData);
        if (IsManga)
        {
            // Example: images with no values 1, 0, 0, 2, 0 give PageMax 2, one page per nonzero
            // image.
            PageMax = 0;
            foreach (StageDataManager.WorkerImageData imageData in WorkerImageDataList)
            {
                if (imageData.no > 0)
                    PageMax++;
            }
        }

        // State 0 draws the entry as a silhouette; 1 marks it as new; 2 is what state 1 becomes
        // after the entry is shown.
        int progress = PlayerPrefs.GetInt("WorkerState" + characterData.workerID, 0);
        bool unfixed = (progress == 0);
        ImageArea[3].SetActive(progress != 0);
        if(IsManga)
        {
            unfixed = false;
            ImageArea[3].SetActive(false);
        }

        if (!unfixed)
        {
            // 名前などの設定
            TextField[0].GetComponent<Text>().text = characterData.name;
            TextField[3].GetComponent<Text>().text = characterData.description;
            ImageArea[0].GetComponent<Image>().color = Color.clear;
            // The new badge shows on this viewing only: the state moves to 2 and the
            // HasNewWorkerData counter drops by one.
            ImageArea[1].SetActive(progress == 1);
            if (progress == 1)
            {
                PlayerPrefs.SetInt("WorkerState" + characterData.workerID, 2);
                PlayerPrefs.SetInt("HasNewWorkerData", PlayerPrefs.GetInt("HasNewWorkerData", 0) - 1);
                PlayerPrefs.Save();
            }
            UpdateWorkerIllust(false, true); // 初期化
            AdLoadFailed = false;
        }
        // 未解禁の場合
        else
        {
            // シルエット表示などの設定
            TextField[0].GetComponent<Text>().text = "？？？？？？？？";
            TextField[3].GetComponent<Text>().text = null;
            // The silhouette uses the first image's position scaled by 60 plus an offset; a
            // position of (1, -0.5) puts it at (60, 120).
            ImageArea[0].transform.localPosition = new Vector2(0, 150) + WorkerImageDataList[0].position * 60;
            ImageArea[0].transform.localScale = WorkerImageDataList[0].scale;
            ImageArea[0].GetComponent<Image>().sprite = Utility.GetResourceSprite("StageData/" + characterData.silhouette);
            ImageArea[0].GetComponent<Image>().color = Color.black;
            ImageArea[1].SetActive(false);
            UpdateHintContents();
        }
        // Only an unlocked entry has a clickable illustration.
        DataGroup[0].GetComponent<Button>().interactable = !unfixed;
        DataGroup[1].SetActive(unfixed);
    }

    public void OnClickPageMoveButton(int direction)
    {
        // A step outside 1..PageMax is undone with no sound or redraw; with PageMax 5 and
        // PageIndex 5, +1 gives 6 and reverts to 5.
        PageIndex += direction;
        if (PageIndex <= 0 || PageIndex > PageMax)
        {
            PageIndex -= direction;
        }
        else
        {
            Utility.PlayClickSound();
            if(IsManga)
            {
                UpdateWorkerIllust(true, direction > 0);
                UpdatePageState();
            }
            else
            {
                // Outside manga mode a page is a whole entry, so the illustration is removed and
                // every field is rebuilt for the new index.
                if(CurrentParent != null)
                {
                    Destroy(CurrentParent);
                }
                hintTargetNum = PageIndex;
                UpdateWholePage();
            }
        }
    }

    public void OnClickDescription()
    {
        if(IsManga)
        {
            // In manga mode tapping the picture acts as the forward arrow, with the same bounds.
            OnClickPageMoveButton(1);
        }
        else
        {
            Utility.PlayClickSound2();
            // Draws the next image group with its speed applied at once rather than after the
            // delay.
            UpdateWorkerIllust(true, true);
        }
    }

    private void UpdateWholePage()
    {
        UpdateContents();
        UpdatePageState();
    }

    private void UpdatePageState()
    {
        if (ButtonComponent[0].enabled == true)
        {
            ButtonComponent[0].interactable = (PageIndex != 1);
            ButtonComponent[1].interactable = (PageIndex != PageMax);

            // Two-digit counter: page 3 of 12 shows "03" and "   / 12".
            TextField[1].GetComponent<Text>().text = PageIndex.ToString("00");
            TextField[2].GetComponent<Text>().text = "   / " + PageMax.ToString("00");
        }
    }

    private void UpdateWorkerIllust(bool clicked, bool next)
    {
        if(CurrentParent != null)
        {
            Destroy(CurrentParent);
        }
        CurrentParent = new GameObject("WorkerParent");

        Vector3 parentpos = Vector3.zero;
        if(IsManga)
        {
            parentpos.y = 30;
            CurrentParent.transform.localScale = new Vector3(1.08f, 1.08f, 0);
        }
        else
        {
            parentpos.y = 150;
            CurrentParent.transform.localScale = new Vector3(0.6f, 0.6f, 0);
        }
        CurrentParent.transform.SetParent(this.transform);
        CurrentParent.transform.localPosition = parentpos;

        int sortIndex = 1;
        GameObject parent = CurrentParent;

        // Going forward draws from the front of the list; going back starts at the second-to-last
        // item and rotates the list right by one per image drawn.
        int imageindex = next ? 0 : WorkerImageDataList.Count - 2;
        while(true)
        {
            GameObject imageBase = (GameObject)Instantiate(Resources.Load("Prefabs/WorkerBase"), parent.transform);
            imageBase.transform.localPosition = WorkerImageDataList[imageindex].position;
            imageBase.transform.localScale = WorkerImageDataList[imageindex].scale;

            string fileName = WorkerImageDataList[imageindex].fileName;
            if (fileName.StartsWith("SpriteAnimation"))
            {
                // Each image after the first is nested under the previous image's animation
                // object. WorkerData provides the OnLoop1stEnd, OnEndAnimationFromAnimation and
                // OnPlaySound methods for this prefab's animation to call.
                parent = (GameObject)Instantiate(Resources.Load("Prefabs/SpriteAnimation"), imageBase.transform);
                parent.AddComponent<WorkerData>();
                Destroy(parent.GetComponent("GameElementController"));
            }
            else
            {
                parent = imageBase.transform.Find("WorkerAnimation").gameObject;
                parent.GetComponent<SpriteRenderer>().sprite = Utility.GetResourceSprite("StageData/" + fileName);
            }
            // Each layer draws above the one before it: 251, 252 and so on.
            parent.GetComponent<SpriteRenderer>().sortingOrder = 250 + (sortIndex++);      // clickイベントを拾うためにCanvasに入れてるので先に描く

            // Unscaled time lets the animations run even while Time.timeScale is 0.
            parent.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            parent.GetComponent<Animator>().Play(WorkerImageDataList[imageindex].animation, 0, 0);
            if(clicked)
            {
                parent.GetComponent<Animator>().speed = WorkerImageDataList[imageindex].speed;
            }
            else
            {
                // On first display the animation is held on frame 0 and released by
                // PlayAnimationDelay after 0.4 seconds of real time.
                parent.GetComponent<Animator>().speed = 0;
                StartCoroutine(PlayAnimationDelay(parent.GetComponent<Animator>(), WorkerImageDataList[imageindex].speed));
            }

            if(next)
            {
                // Moves the drawn item to the end, so index 0 is the next image; with no values 1,
                // 0, 0, 2 the loop draws 1, 0, 0 and stops before 2.
                WorkerImageDataList.Add(WorkerImageDataList[imageindex]);
                WorkerImageDataList.RemoveAt(imageindex);
            }
            else
            {
                WorkerImageDataList.Insert(0, WorkerImageDataList[WorkerImageDataList.Count-1]);
                WorkerImageDataList.RemoveAt(WorkerImageDataList.Count-1);
            }

            // Stops after as many images as the list holds, so a list whose no values are all 0
            // cannot loop forever.
            if (sortIndex > WorkerImageDataList.Count)
            {
                break;
            }
            if (WorkerImageDataList[imageindex].no != 0)
            {
                break;
            }
        }

        // In manga mode for non-Japanese languages ImageArea[4] is shown, and ImageArea[5] only on
        // page 1.
        if (IsManga && !LanguageManager.IsJapanese())
        {
            ImageArea[4].SetActive(true);
            ImageArea[5].SetActive(PageIndex == 1);
        }
    }

    IEnumerator PlayAnimationDelay(Animator animator, float speed)
    {
        yield return new WaitForSecondsRealtime(0.4f); // エンバレ対策
        // The animator's object can be destroyed during the wait if the page changes, so the speed
        // is set only if it still exists.
        if (animator == null)
        {
            yield break;
        }
        animator.speed = speed;
    }

    public override void DestroySelf()
    {
        // Hides the texts and removes the illustration before the base class closes the dialog.
        TextField[0].SetActive(false);
        TextField[1].SetActive(false);
        TextField[2].SetActive(false);
        TextField[3].SetActive(false);
        ImageArea[0].GetComponent<Image>().color = Color.clear;
        ImageArea[1].SetActive(false);
        if (CurrentParent != null)
        {
            Destroy(CurrentParent);
        }
        base.DestroySelf();
    }

    void OnDestroy()
    {
        base.OnDestroy();
        // The NewLabel object is hidden only once no new worker data remains.
        GameObject label = GameObject.Find("NewLabel");
        if (label == null)
        {
            return;
        }
        if (PlayerPrefs.GetInt("HasNewWorkerData", 0) > 0)
        {
            return;
        }
        label.SetActive(false);
    }

    public int GetWorkerID()
    {
        // Returns the 1-based entry index, not the entry's workerID.
        return hintTargetNum;
    }
}
