/*
 * Shows a typed-out daily report while the next scene loads in the background, and may play an
 * interstitial advert before switching. Start picks the text, decides whether an advert is due,
 * sets the next stage and starts the load. Update then types the text, waits, optionally shows the
 * advert, and calls ShowTransition once the load is far enough along. The static Counter keeps its
 * count across visits to this scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DailyReportController : MonoBehaviour
{
    public static int NextStageNum;
    static int Counter = 0;
    public static string NextSceneName = "MainStage";

    public Utility util;
    public Text DailyReportTextUI;

    public GameObject[] ReportImage;

    private string DailyReport;
    private float TimeOver;
    private AsyncOperation Async;
    private bool hasStarted = false;

    float TotalTime;
    AudioSource Audio;
    AdManager AdMgr;
    bool ShowAd = false;
    bool HaveShownAd = false;
    SceneTransition Transition;


    private void Awake()
    {
        // Both report layouts are raised by the advert banner's height, converted from dp to
        // canvas units.
        Vector2 distance = new Vector2(0, Utility.ConvertPixelDp(AdManager.GetAdbannerHeightDp(), false) * Utility.GetCanvasRatio());
        ReportImage[0].GetComponent<RectTransform>().anchoredPosition += distance;
        ReportImage[1].GetComponent<RectTransform>().anchoredPosition += distance;
    }

    // Use this for initialization
    void Start()
    {
        var dontDestroyObject = GameObject.Find("DontDestroyObject");
        if (dontDestroyObject != null)
        {
            AdMgr = GameObject.Find("DontDestroyObject").GetComponent<AdManager>();
        }
        DailyReport = StageDataManager.GetStageText(StageDataManager.DATA_INDEX.D_REPORT);
        DailyReportTextUI.text = string.Empty;

        // Visits with stage 1 selected don't count towards the advert interval.
        if (StageDataManager.SelectedStageNum != 1)
        {
            Counter++;
        }
        // If no advert is ready, Counter keeps growing past the interval and the next report checks
        // again.
        if (Counter >= AdManager.AdFrequencyInterstitial)
        {
            // ShowAd stays false when no AdManager was found, which guards the later
            // AdMgr.ShowInterstitial call.
            ShowAd = AdMgr != null && AdMgr.IsReadyInterstitialAd();
            if (ShowAd)
            {
                Counter = 0;
            }
        }
        ReportImage[0].SetActive(!ShowAd);
        ReportImage[1].SetActive(ShowAd);

        StageDataManager.SetStageNum(NextStageNum);
        GameObject obj = new GameObject("SceneTransition");
        Transition = obj.AddComponent<SceneTransition>();
        Async = Transition.StartLoadScene(NextSceneName);
        Audio = GetComponent<AudioSource>();
        Audio.Pause();
        // Starting below zero holds the text back for half a second.
        TotalTime = - 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // hasStarted makes ShowTransition run only once.
        if (hasStarted)
        {
            return;
        }
        if(AdMgr != null && AdMgr.IsShowing)
        {
            return;
        }
        if (HaveShownAd)
        {
            Transition.ShowTransition();
            hasStarted = true;
            return;
        }
        TotalTime += Time.unscaledDeltaTime;
        if (TotalTime < 0.0f) {
            return;
        }
        // Fifteen characters per second: at TotalTime 2.0, 30 characters are shown.
        int progressivetime = (int)(TotalTime * 15f);
        // Type out the text
        if (progressivetime <= DailyReport.Length)
        {
            if (!Audio.isPlaying)
            {
                Audio.UnPause();
            }
            DailyReportTextUI.text = DailyReport.Substring(0, progressivetime);
            // Refreshed on every typing frame, so the three-second wait counts from when the last
            // character appeared.
            TimeOver = TotalTime + 3;
        }
        // when finish, show nothing
        else
        {
            if (Audio.isPlaying)
            {
                Debug.Log("DailyReport End");
                Audio.Stop();
            }
            // Once past TimeOver this stays true every frame, so if the load hasn't reached 0.9
            // the check repeats next frame.
            if ((TotalTime >= TimeOver) || (Input.GetMouseButtonDown(0)))
            {
                if (ShowAd && !HaveShownAd)
                {
                    ShowAd = AdMgr.ShowInterstitial();
                    if (ShowAd)
                    {
                        // A black fade screen then covers the report; the early returns above wait
                        // while the advert shows, then the HaveShownAd branch calls ShowTransition
                        // without checking load progress.
                        HaveShownAd = true;
                        GameObject prefab = (GameObject)Resources.Load("Prefabs/FadeScreen");
                        GameObject fadeScreen = GameObject.Instantiate(prefab);
                        prefab = (GameObject)Resources.Load("Prefabs/FilterCanvas");
                        GameObject.Instantiate(prefab,fadeScreen.transform);
                        SpriteRenderer renderer = fadeScreen.GetComponent<SpriteRenderer>();
                        renderer.color = Color.black;
                        return;
                    }
                }
                if (Async.progress >= 0.9f)
                {
                    Transition.ShowTransition();
                    hasStarted = true;
                }
            }
        }
    }
}
