/*
 * Runs a hint dialog that offers a rewarded ad and loads the main stage when the ad is watched to
 * the end. Start checks ad readiness once; if no ad is ready, the first hint button is disabled
 * and covered with a filter, and a coroutine polls until an ad is ready, then re-enables the
 * button and removes the filter. AdLoadFailed stays true until an ad is seen ready, and
 * DestroySelf reports an ad-failure analytics event if it is still true when the dialog closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HintController : DialogController
{

    [SerializeField, Header("ヒントボタン")]
    public GameObject[] HintButton;

    [SerializeField, Header("ヒント説明")]
    public GameObject[] HintDescription;

    [HideInInspector]
    public bool AdLoadFailed = true;

    public GameObject DisableFilter;

    // Use this for initialization
    protected void Start()
    {
        base.Start();
        UpdateAdStateOnce();
    }

    public override void DestroySelf()
    {
        base.DestroySelf();

        if (AdLoadFailed == true)
        {
            // Switches on the runtime type name so subclasses report their own scene; any other
            // type name sends no event.
            switch (this.GetType().ToString())
            {
                case "HintController":
                    AnalyticsManager.SendEventData("AdFailed - Reward", "scene", "Continue");
                    break;
                case "StageHintController":
                    AnalyticsManager.SendEventData("AdFailed - Reward", "scene", "Stage");
                    break;
                case "WorkerDialogController":
                    AnalyticsManager.SendEventData("AdFailed - Reward", "scene", "Worker");
                    break;
            }

        }

        // Uses the same string name the coroutine was started with, which lets StopCoroutine find
        // and stop the polling loop.
        StopCoroutine("UpdateAdState");
    }

    void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// ヒント説明ボタン押下
    /// </summary>
    public void OnClickHint()
    {
        Utility.PlayClickSound();
        AdMgr.ShowRewardedAd(this);
    }

    /// <summary>
    /// A full view moves to MainStage; a skipped ad re-checks readiness so the button is locked
    /// again while the next ad loads.
    /// </summary>
    public virtual void OnFinishedAd(bool skipped)
    {

        //スキップされなかったら
        if (skipped == false)
        {
            Utility.LoadSceneStatic("MainStage", SceneTransition.TRANS_ROLLING);
        }
        else
        {
            //ここで広告が再度読込中で不正解にされないようにする
            this.UpdateAdStateOnce();
        }
    }

    /// <summary>
    /// 広告の状態を更新
    /// </summary>
    void UpdateAdStateOnce()
    {
        if (AdMgr.IsReadyRewardedAd())
        {
            AdLoadFailed = false;
        }
        else
        {
            HintButton[0].GetComponentInChildren<Button>().interactable = false;

            // The filter is parented to the first hint button so the coroutine can reach that
            // button through the filter's parent.
            DisableFilter = Instantiate(Resources.Load<GameObject>("Prefabs/HintDisableFilter"), this.HintButton[0].transform);
            StartCoroutine("UpdateAdState");
        }
    }

    /// <summary>
    /// 広告の状態を随時更新
    /// </summary>
    IEnumerator UpdateAdState()
    {

        while (AdMgr.IsReadyRewardedAd() == false)
        {
            // Realtime wait keeps polling every half second even when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(0.5f);
        }

        AdLoadFailed = false;

        if (DisableFilter != null)
        {
            DisableFilter.transform.parent.gameObject.GetComponentInChildren<Button>().interactable = true;

            Destroy(DisableFilter);
        }
    }
}
