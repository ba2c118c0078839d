/*
 * Drives one popup dialog whose behavior is chosen by its GameObject name. Awake fills text,
 * images, fonts and ad layout for that kind of dialog, Start picks an entrance, and Update runs
 * whichever of three frame-by-frame animations is flagged. DestroySelf starts the exit: a tutorial
 * fade, a slide down for the worker dialog, or a shrink-and-fade. Update destroys the object when
 * the animation ends, and OnDestroy then notifies the owning DialogBuilder, restores the ad banner
 * and music volume, and removes the filter objects made in Awake. The inspector arrays TextField,
 * ImageArea and ButtonComponent are indexed differently for each dialog kind, so an index means
 * something only together with the name it is used under.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class DialogController : MonoBehaviour {

    public DialogBuilder DialogBuilder;
    public Utility UtilityObject;
    public GameObject[] TextField;
    public GameObject[] ImageArea;
    public Button[] ButtonComponent;
    public Sprite[] ButtonSprite;

    /// <summary>
    /// Read in Start by ItemDialog to choose the UI data entry; Start runs after Awake, so a value
    /// set just after instantiation is seen.
    /// </summary>
    public int DialogValue;
    public string VoiceName;
    /// <summary>
    /// Holds the result of AdMgr.HideRectangle in Awake; when true, OnDestroy shows the rectangle
    /// again after this dialog closes.
    /// </summary>
    public bool HideRectangleBanner;

    /// <summary>
    /// IsShowing, IsShowingReverse and IsClosing select the Update animation. Update checks
    /// IsClosing first, then IsShowingReverse, then IsShowing, so at most one runs per frame.
    /// </summary>
    public bool IsShowing;
    bool IsShowingReverse;
    public bool IsClosing;
    /// <summary>
    /// Target, Org and Distance hold y positions during the slide-in and the worker slide-down, but
    /// scale values during the shrink close. Distance is the full travel used to turn progress into
    /// alpha.
    /// </summary>
    float Target;
    float Org;
    float Distance;
    /// <summary>
    /// Update overwrites the transform from this each frame while sliding, so its x is the x the
    /// dialog keeps.
    /// </summary>
    Vector3 CurrentPos;

    public AdManager AdMgr;
    /// <summary>
    /// Set by PlaySound while the music is lowered and cleared after it is raised again; OnDestroy
    /// uses it to restore the volume if the dialog dies mid-voice.
    /// </summary>
    AudioSource LoweredBGM;
    /// <summary>
    /// A Texture2D created with new is not freed with the GameObject, so OnDestroy destroys this
    /// capture.
    /// </summary>
    Texture2D ScreenShot;

    /// <summary>
    /// Filter[0] is a screen filter drawn just behind the dialog, and Filter[1] is a second prefab
    /// instance with no parent. Both exist only outside DailyReport and are destroyed in OnDestroy.
    /// </summary>
    public List<GameObject> Filter = new List<GameObject>();

    void Awake()
    {
        // Start and Update write alpha through this CanvasGroup, so it must exist before either
        // runs.
        gameObject.AddComponent<CanvasGroup>();

        string sceneName = SceneManager.GetActiveScene().name;

        GameObject dontDestroyObject = GameObject.Find("DontDestroyObject");
        // AdMgr is replaced only when DontDestroyObject exists; otherwise the inspector value is
        // used by the HideRectangle call below.
        if (dontDestroyObject != null)
        {
            AdMgr = GameObject.Find("DontDestroyObject").GetComponent<AdManager>();
        }
        HideRectangleBanner = AdMgr.HideRectangle();

        // Searched on the parent and its descendants; OnDestroy reports the close back to this
        // builder.
        DialogBuilder = transform.parent.gameObject.GetComponentInChildren<DialogBuilder>();

        if (sceneName != "DailyReport")
        {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/Filter");
            Filter.Add(Instantiate(prefab, transform.parent));
            Filter[0].GetComponent<FilterController>().SetDialog(this);
            // Taking the dialog's sibling index pushes the dialog one place later, so the filter
            // renders before it, that is, behind it.
            Filter[0].transform.SetSiblingIndex(transform.GetSiblingIndex());
            // For a Canvas-named dialog the filter moves inside it as the first child, so it still
            // draws under the dialog's content.
            if (gameObject.name.Contains("Canvas"))
            {
                Filter[0].transform.SetParent(transform);
                Filter[0].transform.SetSiblingIndex(0);
            }
            prefab = (GameObject)Resources.Load("Prefabs/FilterObject");
            // This instance gets no parent, so only the loop in OnDestroy removes it.
            Filter.Add(Instantiate(prefab));
        }

        // フォントのセットアップ
        foreach (GameObject textField in this.TextField)
        {
            textField.GetComponent<Text>().font = LanguageManager.GetDefaultFont();
        }

        switch (gameObject.name)
        {
        case "StageDialog":
        case "StageDialog(Clone)":
            // タイトル
            string SubTitle = StageDataManager.GetStageText(StageDataManager.DATA_INDEX.TITLE1);
            string Title = StageDataManager.GetStageText(StageDataManager.DATA_INDEX.TITLE2);
            // Two rich-text spans: a smaller grey line with the localized label, the stage number,
            // a full-width space and the subtitle, then the title in a larger, darker size.
            TextField[0].GetComponent<Text>().text = "<color=#6f6f6f><size=48>" + LanguageManager.Get("UI_143") + StageDataManager.SelectedStageNum + "　" + SubTitle
                + "</size></color>\n" + "<color=#4b4b4b><size=60>" + Title + "</size></color>";

            // ゲーム画像用データ
            string reportText = StageDataManager.GetStageText(StageDataManager.DATA_INDEX.D_REPORT);
            // A null report text means no card; ImageArea[1] is shown in place of the card image.
            bool hasImg = reportText != null;
            if (hasImg)
            {
                // レポート本文
                TextField[1].GetComponent<Text>().text = reportText;
                // 画像
                string strImage = StageDataManager.GetStageText(StageDataManager.DATA_INDEX.CARD_NAME);
                ImageArea[0].GetComponent<RawImage>().texture = Resources.Load<Texture>(strImage);
                ImageArea[0].SetActive(true);
                ImageArea[1].SetActive(false);
            }
            else
            {
                ImageArea[0].SetActive(false);
                ImageArea[1].SetActive(true);
            }

            // リタイア、確認ボタンが非表示のとき、余白を小さくする
            bool isReportPage = sceneName == "DailyReport";
            // In DailyReport the first button and the parent of the second are hidden, and
            // ImageArea[2] loses 150 units of height to close the gap.
            ButtonComponent[0].gameObject.SetActive(!isReportPage);
            ButtonComponent[1].transform.parent.gameObject.SetActive(!isReportPage);
            if (isReportPage)
            {
                Vector2 size = ImageArea[2].GetComponent<RectTransform>().sizeDelta;
                size.y -= 150.0f;
                ImageArea[2].GetComponent<RectTransform>().sizeDelta = size;
            }

            // 説明欄の行間調整（日本語かどうかで分けるのは微妙）
            if (LanguageManager.IsJapanese())
            {
                TextField[1].GetComponent<Text>().lineSpacing = 1.5f;
            }
            else
            {
                TextField[1].GetComponent<Text>().lineSpacing = 1.3f;
            }

            break;




        case "ClearDialog(Clone)":
                
                // Plays through this object's AudioSource, so the clear, game-over and ending
                // dialogs each need one.
                GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sound/jin004_01_crrect_answer3"), 1.0f);

                Utility.SetCharacterGuideProgress(ImageArea[8]);

            int ClearStageNum = StageDataManager.SelectedStageNum;
            // ImageArea[10] shows only in Japanese; other languages instead get the result title
            // sprites swapped into slots 4 to 7.
            ImageArea[10].SetActive(LanguageManager.IsJapanese());
            if (!LanguageManager.IsJapanese())
            {
                ImageArea[4].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/result_TitleChar1");
                ImageArea[5].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/result_TitleChar2");
                ImageArea[6].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/result_TitleChar3");
                ImageArea[7].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/result_TitleChar4");
            }

            if (Utility.LOCATION != "Japan")
            {
                // Outside Japan the stage number is forced to 0, so only the default branch runs
                // and the two link buttons are never wired.
                ClearStageNum = 0;
            }
            switch (ClearStageNum)
                {
                // Stages 13 and 16 turn ButtonComponent[0] into a link button that opens a URL
                // through UtilityObject, give it its own sprite from ButtonSprite, and move
                // ImageArea[0] to y = -600.
                case 13:
                    // Lineのリンクに置き換え
                    ButtonComponent[0].onClick.AddListener(OpenUrlLINE);
                    ImageArea[0].GetComponent<RectTransform>().localPosition = new Vector2(0, -600.0f);
                    ImageArea[2].GetComponent<Image>().sprite = ButtonSprite[0];
                    ImageArea[2].GetComponent<Image>().SetNativeSize();
                    break;
                case 16:
                    // The Zangyoのリンクに置き換え
                    ButtonComponent[0].onClick.AddListener(OpenUrlTheZangyo);
                    ImageArea[0].GetComponent<RectTransform>().localPosition = new Vector2(0, -600.0f);
                    ImageArea[2].GetComponent<Image>().sprite = ButtonSprite[1];
                    ImageArea[2].GetComponent<Image>().SetNativeSize();
                    break;
                default:

                    // Every other stage disables the link button and its image and shows the
                    // rectangle ad instead.
                    ButtonComponent[0].enabled = false;
                    ImageArea[2].GetComponent<Image>().enabled = false;
                    AdMgr.ShowRectangle();
                    // Half the ad's height on the canvas; a value of 10 or less leaves the layout
                    // as authored.
                    var height = AdMgr.GetRectangleSizeOnCanvas().y / 2;
                    if (height > 10)
                    {
                        // ImageArea[0] moves up by half the difference between the converted
                        // banner height and this half-height. A converted banner of 150 with a
                        // half-height of 125 moves it up 12.5 units, and ImageArea[1] and [3] go
                        // to y = 125.
                        var extraBottomSpace = ImageArea[0].GetComponent<RectTransform>().anchoredPosition + new Vector2(0, (Utility.ConvertPixelDp(AdManager.GetAdbannerHeightDp(), false) * Utility.GetCanvasRatio() - height)) / 2;
                        ImageArea[0].GetComponent<RectTransform>().anchoredPosition = extraBottomSpace;

                        ImageArea[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, height);
                        ImageArea[3].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, height);

                    }
                    break;
                }


        break;

        case "GameOverDialog(Clone)":
                GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sound/jin005_02_despair1"), 1.0f);
                Utility.SetCharacterGuideProgress(ImageArea[8]);

                // Non-Japanese game over hides slots 10 and 11 and swaps four title sprites, two
                // of them different from the clear dialog's.
                if (!LanguageManager.IsJapanese())
                {
                    ImageArea[10].GetComponent<Image>().enabled = false;
                    ImageArea[11].GetComponent<Image>().enabled = false;
                    ImageArea[4].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/result_TitleChar1");
                    ImageArea[5].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/result_TitleChar2");
                    ImageArea[6].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/result_TitleChar5");
                    ImageArea[7].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/result_TitleChar6");
                }
                // Same ad layout as the clear dialog's default branch, but run for every stage and
                // location.
                AdMgr.ShowRectangle();
                var height2 = AdMgr.GetRectangleSizeOnCanvas().y / 2;
                if (height2 > 10)
                {
                    var extraBottomSpace = ImageArea[0].GetComponent<RectTransform>().anchoredPosition + new Vector2(0, (Utility.ConvertPixelDp(AdManager.GetAdbannerHeightDp(), false) * Utility.GetCanvasRatio() - height2)) / 2;
                    ImageArea[0].GetComponent<RectTransform>().anchoredPosition = extraBottomSpace;

                    ImageArea[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, height2);
                    ImageArea[3].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, height2);

                }


                break;
        case "EndingScreen(Clone)":
                GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sound/jin004_01_crrect_answer3"), 1.0f);

                // Non-Japanese endings get five title sprites and a logo in slots 2 to 7.
                if (!LanguageManager.IsJapanese())
                {
                    
                    ImageArea[2].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/ending_TitleChar1");
                    ImageArea[3].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/ending_TitleChar2");
                    ImageArea[4].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/ending_TitleChar3");
                    ImageArea[5].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/ending_TitleChar4");
                    ImageArea[6].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/ending_TitleChar5");
                    ImageArea[7].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/ending_Logo");
                }
                break;
        case "TutorialDialog(Clone)":
                // On the title screen ImageArea[2] is shown and any leftover Comment(Clone) is
                // removed. Elsewhere the ImageArea[0] button is disabled and ImageArea[2] stays
                // hidden until OnAnimationEnd shows it.
                if (sceneName == "Title")
                {
                    ImageArea[2].SetActive(true);
                    var comment = GameObject.Find("Comment(Clone)");
                    if (comment != null)
                    {
                        Destroy(comment);
                    }
                }
                else
                {
                    ImageArea[0].GetComponent<Button>().enabled = false;
                    ImageArea[2].SetActive(false);

                }
                if (!LanguageManager.IsJapanese())
                {
                    ImageArea[3].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/tutorial_Comment1");
                    ImageArea[4].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/tutorial_Comment2");
                    ImageArea[5].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/tutorial_Comment3");
                }
                break;

        case "MenuDialog(Clone)":
                // The object tagged ChildOfDialog is borrowed into the menu, scaled to 100 and
                // made clickable. DestroySelf hands it back to the parent before this dialog goes,
                // because children are destroyed with their parent.
                GameObject bgmButton = GameObject.FindWithTag("ChildOfDialog");
                if (bgmButton != null)
                {
                    bgmButton.transform.SetParent(transform);
                    bgmButton.transform.localScale = new Vector3(100.0f, 100.0f, 100.0f);
                    bgmButton.GetComponent<Collider2D>().enabled = true;
                }
                break;

        case "ShareDialogCanvas(Clone)":
                // Started by name, so this string must match the coroutine method's name.
                StartCoroutine("CreateShareDialog");
                break;

        case "WorkerMaxDialogCanvas(Clone)":
                // ImageArea[0] is hidden for every language; only the background sprite depends on
                // the language.
                if (!LanguageManager.IsJapanese())
                {
                    ImageArea[2].GetComponent<Image>().sprite = Utility.GetResourceSprite("UI/bg_DialogWorkerMax");
                }
                ImageArea[0].SetActive(false);
                break;
        case "WorkerDialog(Clone)":
            // Japanese changes only the font of TextField[0], other languages the fonts of
            // TextField[1] and [2]; each branch sets its own line spacing on TextField[3].
            if (LanguageManager.IsJapanese())
            {
                TextField[0].GetComponent<Text>().font = Resources.Load<Font>("Fonts/WorkerGuide");
                TextField[3].GetComponent<Text>().lineSpacing = 1.7f;
            }
            else
            {
                TextField[1].GetComponent<Text>().font = Resources.Load<Font>("Fonts/TanukiMagic");
                TextField[2].GetComponent<Text>().font = Resources.Load<Font>("Fonts/TanukiMagic");
                TextField[3].GetComponent<Text>().lineSpacing = 1.4f;
            }
            break;

        }
    }

    /// <summary>
    /// Captures the screen to a texture, shows it in ImageArea[1] and writes it as a PNG to
    /// ShareSNS.SHAREIMAGE_PATH.
    /// </summary>
    private IEnumerator CreateShareDialog()
    {
        // ImageArea[0] and the filter are hidden first so they are absent from the capture, and
        // shown again once the file is written.
        ImageArea[0].SetActive(false);
        Filter[0].SetActive(false);
        // ReadPixels must run after rendering has finished, or it reads an incomplete frame.
        yield return new WaitForEndOfFrame();
        ScreenShot = new Texture2D(Screen.width, Screen.height);
        ScreenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ScreenShot.Apply();
        Vector2 size = ImageArea[1].GetComponent<RectTransform>().sizeDelta;
        // Widens ImageArea[1] so the capture keeps the screen's aspect at the rect's height. A
        // 1080 by 1920 screen in a 600 by 800 rect gives 0.5625 * 800 / 600 = 0.75.
        float scaleX = ScreenShot.width / (float)ScreenShot.height * size.y / size.x; 
        ImageArea[1].GetComponent<RectTransform>().localScale = new Vector2(scaleX, 1.0f);
        ImageArea[1].GetComponent<RawImage>().texture = ScreenShot;
        ImageArea[1].GetComponent<RawImage>().color = Color.white;
        byte[] data = ScreenShot.EncodeToPNG();
        // If this write throws, the coroutine stops before ImageArea[0] and the filter are shown
        // again.
        File.WriteAllBytes(ShareSNS.SHAREIMAGE_PATH, data);
        ImageArea[0].SetActive(true);
        Filter[0].SetActive(true);

    }

    public void Start()
    {
        // 前述のタイトル等の画像
        switch (gameObject.name)
        {
        case "ItemDialog(Clone)":
            // DialogValue picks the UI data entry; its fileName names both the sprite under
            // StageData and the key for the localized subtitle.
            StageDataManager.UI_Data ImgData = StageDataManager.GetUI_Data(DialogValue, false);
            ImageArea[0].GetComponent<Image>().sprite = Utility.GetResourceSprite("StageData/" + ImgData.fileName);

            // サブタイトルを変更（日本語以外の場合）
            if (!LanguageManager.IsJapanese())
            {
                string subtitle = LanguageManager.GetItemSubtitle(ImgData.fileName);
                // A null subtitle keeps the text already in the prefab.
                if (subtitle != null)
                {
                    TextField[0].GetComponent<Text>().text = subtitle;
                }
            }
            break;




        }



        // Result screens, ContinueGroup and StageDialog appear without a slide, the tutorial fades
        // in, and every other dialog slides up.
        switch (gameObject.name)
        {
        case "ClearDialog(Clone)":
        case "GameOverDialog(Clone)":
        case "ContinueGroup":
        case "StageDialog":
        case "EndingScreen(Clone)":
            Debug.Log("DialogController-Show " + gameObject.name);
            break;
        case "TutorialDialog(Clone)":
                StartCoroutine("StartTutorialDialog");
                break;

        default:
                // The dialog starts 80 units below its placed y, at x = 0, with Distance 80.
                // Update then closes 20% of the remaining gap per 60 fps frame: 16 units on the
                // first frame, 12.8 on the next.
                Target = transform.localPosition.y;
                CurrentPos = new Vector3(0.0f, Target - 80.0f, 0.0f);
                transform.localPosition = CurrentPos;
                gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;

                Org = transform.localPosition.y;
                Distance = (new Vector3(0.0f, Target, 0.0f) - new Vector3(0.0f, Org, 0.0f)).magnitude;
                IsShowing = true;
                break;
        }


    }

    IEnumerator StartTutorialDialog()
    {
        // IsShowing stays true during the fade, which makes Update's early tutorial return apply.
        // ImageArea[0] fades to 0.6 as a backdrop while the awaited ImageArea[1] fade sets the
        // pace.
        IsShowing = true;

        StartCoroutine(FadeInOut(ImageArea[0], 0.0f, 0.6f, 0.1f));
        yield return StartCoroutine(FadeInOut(ImageArea[1], 0.0f, 1.0f, 0.1f));

        IsShowing = false;
        Debug.Log("DialogController-Show " + gameObject.name);
        // A real-time wait, so it runs even with Time.timeScale at 0; then the Tutorial state
        // plays from its start on layer 0.
        yield return new WaitForSecondsRealtime(0.5f);
        GetComponent<Animator>().Play("Tutorial", 0, 0.0f);
    }

    IEnumerator CloseTutorialDialog()
    {
        StartCoroutine(FadeInOut(ImageArea[0], 0.6f, 0.0f, 0.1f));
        yield return StartCoroutine(FadeInOut(ImageArea[1], 1.0f, 0.0f, 0.1f));
        // Destroy is deferred to the end of the frame, so the log line after it can still read the
        // name.
        Destroy(gameObject);
        Debug.Log("DialogController-Close " + gameObject.name);
    }

    public void OnAnimationEnd()
    {
        // Reveals the parts each dialog kind keeps hidden until this call.
        switch (gameObject.name)
        {
            case "ClearDialog(Clone)":
            case "GameOverDialog(Clone)":
                ImageArea[0].SetActive(true);

            // Slot 9 shows only when the language is neither Japanese nor Chinese.
            if (!LanguageManager.IsJapanese() && !LanguageManager.IsChinese())
            {
                ImageArea[9].SetActive(true);
            }
                ShowNewCharaIcon();
            break;
            case "EndingScreen(Clone)":
                ImageArea[0].SetActive(true);

                if (!LanguageManager.IsJapanese() && !LanguageManager.IsChinese())
                {
                    ImageArea[1].SetActive(true);
                }

                // Below 99 the review prompt goes through this dialog's DialogBuilder, and 99 is
                // written to ClearStage and saved to disk at once with PlayerPrefs.Save.
                int clearedStage = StageDataManager.GetClearStageNum();
                if (clearedStage < 99)
                {
                    GameObject dontDestroyObject = GameObject.Find("DontDestroyObject");
                    ReviewManager reviewManager = dontDestroyObject.GetComponent<ReviewManager>();
                    reviewManager.PromptReview(DialogBuilder);
                    PlayerPrefs.SetInt("ClearStage", 99);
                    PlayerPrefs.Save();
                }
                break;
            case "TutorialDialog(Clone)":
            string sceneName = SceneManager.GetActiveScene().name;
                // The flag is written only when the tutorial ends inside MainStage and it was
                // still 0; the Title scene never sets it here.
                if (sceneName == "MainStage" && PlayerPrefs.GetInt("ShowTutorial", 0) == 0)
                {
                    PlayerPrefs.SetInt("ShowTutorial", 1);
                    PlayerPrefs.Save();
                }
                ImageArea[2].SetActive(true);
                break;
        default:
        break;

        }
    } 

    void ShowNewCharaIcon()
    {
        // One new worker uses ButtonComponent[2]; two or more fill ButtonComponent[3], [4] and
        // onward in list order, so the array needs a slot from 3 for each. An empty list shows
        // nothing.
        if(StageDataManager.NewWorkerList.Count == 1)
        {
            int index = StageDataManager.NewWorkerList[0];
            // The sprite name carries the worker index, which StartWorkerDialog later parses back.
            ButtonComponent[2].image.sprite = Utility.GetResourceSprite("WorkerIcon/icon" + index);
            ButtonComponent[2].gameObject.SetActive(true);
        }
        else if(StageDataManager.NewWorkerList.Count > 1)
        {
            int counter = 0;
            foreach(int index in StageDataManager.NewWorkerList)
            {
                ButtonComponent[3 + counter].image.sprite = Utility.GetResourceSprite("WorkerIcon/icon" + index);
                ButtonComponent[3 + counter].gameObject.SetActive(true);
                ++counter;
            }
        }

    }

    /// <summary>
    /// Slides the title pieces and slot 9 left to make room for the new-worker icons: 110 units for
    /// one worker, 160 for more, and nothing when there are none.
    /// </summary>
    public void StartMoveTitle()
    {
        // ゲーム条件達成時の新キャラクター・アイテム発見のウィンドウを動かすとき
        if (StageDataManager.NewWorkerList.Count > 0)
        {
            Vector3 distance;
            if(StageDataManager.NewWorkerList.Count == 1)
            {
                distance = new Vector3(-110.0f, 0.0f, 0.0f);
            }
            else
            {
                distance = new Vector3(-160.0f, 0.0f, 0.0f);
            }
            StartCoroutine(Move(ImageArea[4], distance, 0.1f));
            StartCoroutine(Move(ImageArea[5], distance, 0.1f));
            StartCoroutine(Move(ImageArea[6], distance, 0.1f));
            StartCoroutine(Move(ImageArea[7], distance, 0.1f));
            StartCoroutine(Move(ImageArea[9], distance, 0.1f));

        }
    }

    /// <summary>
    /// Moves target linearly by distance over length seconds of unscaled time, then snaps to the
    /// exact end so frame timing leaves no remainder. With length 0.1 at 60 fps the move takes
    /// about six frames.
    /// </summary>
    IEnumerator Move(GameObject target, Vector3 distance, float length)
    {
        float timeCount = 0.0f;

        Vector3 orgPosition = target.transform.localPosition;
        while (true)
        {
            // Unscaled time keeps the move going while Time.timeScale is 0.
            timeCount += Time.unscaledDeltaTime;
            if(length <= timeCount)
            {
                break;
            }
            float rate = timeCount / length;
            target.transform.localPosition = orgPosition + distance * rate;
            yield return null;
        }
        target.transform.localPosition = orgPosition + distance;
    }

    public void OnCharacterAppeared()
    {
        // Resources.Load returns null for a missing asset, so an unknown VoiceName ends in
        // PlaySound's first check.
        StartCoroutine(PlaySound(Resources.Load<AudioClip>("Voice/" + VoiceName), 1.0f));
    }

    /// <summary>
    /// The music on DontDestroyObject is lowered to 0.1 for 0.2 s before the voice plays. It is set
    /// back to Utility.BGM_volume 0.5 s after the clip ends, or when the dialog is destroyed before
    /// that. A missing clip does nothing.
    /// </summary>
    IEnumerator PlaySound(AudioClip clip, float volume)
    {
        if(clip == null)
        {
            yield break;
        }
        // Without DontDestroyObject or its AudioSource, the voice plays at once and no volume
        // changes.
        GameObject audioObject = GameObject.Find("DontDestroyObject");
        AudioSource audio = null;
        if (audioObject != null)
        {
            audio = audioObject.GetComponent<AudioSource>();
        }

        if (audio != null)
        {
            LoweredBGM = audio;
            audio.volume = 0.1f;
            yield return new WaitForSecondsRealtime(0.2f);
        }
        GetComponent<AudioSource>().PlayOneShot(clip, volume);

        if (audio != null)
        {
            yield return new WaitForSecondsRealtime(clip.length + 0.5f);
            audio.volume = Utility.BGM_volume;
            LoweredBGM = null;
        }
    }

    /// <summary>
    /// Writes alpha to the first of CanvasGroup, Image or SpriteRenderer found on target, in that
    /// order; an object with none is left unchanged.
    /// </summary>
    private void SetAlpha(GameObject target, float alpha)
    {
        if (target.GetComponent<CanvasGroup>() != null)
        {
            target.GetComponent<CanvasGroup>().alpha = alpha;
        }
        else if (target.GetComponent<Image>() != null)
        {
            Color col = target.GetComponent<Image>().color;
            col.a = alpha;
            target.GetComponent<Image>().color = col;
        }
        else if (target.GetComponent<SpriteRenderer>() != null)
        {
            Color col = target.GetComponent<SpriteRenderer>().color;
            col.a = alpha;
            target.GetComponent<SpriteRenderer>().color = col;
        }
    }
    /// <summary>
    /// Steps alpha from start toward end each frame by diff * speed, scaled to 60 fps; with speed
    /// 0.1 a 0 to 1 fade takes ten frames at 60 fps. The loop tests the remaining gap against the
    /// direction of travel, so it fades both ways, and when start equals end it sets the alpha once
    /// and ends.
    /// </summary>
    protected IEnumerator FadeInOut(GameObject target, float start, float end, float speed)
    {
        float diff = (end - start);
        float currentAlpha = start;
        SetAlpha(target, currentAlpha);
        while ((currentAlpha - end) * (diff < 0 ? -1 : 1) < 0.0f)
        {
            // 60fpsベースで増減値を合わせる
            float fpsRatio = 60.0f * Time.unscaledDeltaTime;
            if (fpsRatio > 2.0f)
            {
                // リソースロードなどラグが発生する箇所で挙動が一瞬おかしくなるためここで補正
                fpsRatio = 2.0f;
            }

            // With the cap of 2, one slow frame at speed 0.1 moves at most a fifth of the range.
            float change = diff * fpsRatio * speed;
            currentAlpha += change;
            SetAlpha(target, currentAlpha);
            yield return null;
        }
    }

    public void Update()
    {
        // Each branch ends by snapping to its target; the closing branches also destroy the
        // dialog.
        if (IsClosing)
        {
            // 縮小
            float diff = transform.localScale.x - Org;
            // Ends once the scale is within 0.05 of Target 0.3.
            if (transform.localScale.x - 0.05f <= Target)
            {
                transform.localScale = new Vector3(Target, Target, Target);
                gameObject.GetComponent<CanvasGroup>().alpha = 0.0f;
                IsClosing = false;
                Destroy(gameObject);
                Debug.Log("DialogController-Close " + gameObject.name);
            }
            else
            {
                float fpsRatio = 60.0f * Time.unscaledDeltaTime;
                // The step is proportional to how far the scale has already fallen from Org, so
                // the shrink speeds up. From Org 1 after the initial 0.05 cut, the first 60 fps
                // frame removes 0.025 to reach 0.925, and alpha becomes 1 - (-0.075 / -0.7), about
                // 0.89.
                float ratio = diff * 0.5f * fpsRatio;
                transform.localScale += new Vector3(ratio, ratio, ratio);
                gameObject.GetComponent<CanvasGroup>().alpha = 1.0f - (transform.localScale.x - Org) / Distance;
                    
            }
        }
        else if (IsShowingReverse)
        {
            // 上に戻る
            Vector3 TargetPosition = new Vector3(0.0f, Target, 0.0f);
            Vector3 diff = TargetPosition - CurrentPos;
            // Slides toward Target, 80 units below the starting y, and ends once within 10 units
            // above it.
            if (CurrentPos.y - 10.0f <= TargetPosition.y)
            {
                transform.localPosition = TargetPosition;
                gameObject.GetComponent<CanvasGroup>().alpha = 0.0f;

                IsShowingReverse = false;
                Destroy(gameObject);
                Debug.Log("DialogController-Close " + gameObject.name);
            }
            else
            {
                float fpsRatio = 60.0f * Time.unscaledDeltaTime;
                if (fpsRatio > 2.0f)
                {
                    // リソースロードなどラグが発生する箇所で挙動が一瞬おかしくなるためここで補正
                    fpsRatio = 2.0f;
                }
                Vector3 ratio = diff * 0.2f * fpsRatio;
                CurrentPos += ratio;
                transform.localPosition = CurrentPos;
                // Alpha falls with the distance travelled from Org over Distance 80, so it is at
                // most 0.125 when the end check snaps it to 0.
                gameObject.GetComponent<CanvasGroup>().alpha = 1.0f - (transform.localPosition - new Vector3(0.0f, Org, 0.0f)).magnitude / Distance;
            }

        }
        else if (IsShowing)
        {
            if (gameObject.name == "TutorialDialog(Clone)")
            {
                // チュートリアル時は1Sごとに臨機応変に位置を変え背面が見えてしまう為
                return;
            }
            // 位置をもとに戻す
            Vector3 TargetPosition = new Vector3(0.0f, Target, 0.0f);
            Vector3 diff = TargetPosition - CurrentPos;
            // Ends within 0.05 below Target; alpha stays at the 1 that Start set, so only position
            // changes here.
            if (CurrentPos.y + 0.05f >= TargetPosition.y)
            {
                transform.localPosition = TargetPosition;
                gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
                IsShowing = false;
                Debug.Log("DialogController-Show " + gameObject.name);
            }
            else
            {
                float fpsRatio = 60.0f * Time.unscaledDeltaTime;
                if (fpsRatio > 2.0f)
                {
                    // リソースロードなどラグが発生する箇所で挙動が一瞬おかしくなるためここで補正
                    fpsRatio = 2.0f;
                }
                Vector3 ratio = diff * 0.2f * fpsRatio;
                CurrentPos += ratio;
                transform.localPosition = CurrentPos;
            }
        }
    }


    // Dialogを閉じる時だけ呼ぶ
    public virtual void DestroySelf()
    {
        // A close already in progress ignores further calls, so a double tap plays the close sound
        // once.
        if(IsClosing || IsShowingReverse)
        {
            return;
        }
        // Every dialog except ItemDialog plays the sound on CloseSound, so that object must exist
        // in the scene.
        if (gameObject.name != "ItemDialog(Clone)")
        {
            GameObject DialogCloseSound = GameObject.Find("CloseSound");
            DialogCloseSound.GetComponent<AudioSource>().Play();
        }
        switch (gameObject.name)
        {
        case "MenuDialog(Clone)":

            GameObject bgmButton = GameObject.FindWithTag("ChildOfDialog");
            if (bgmButton != null)
            {
                // Hands the borrowed button back to this dialog's parent, at zero scale and
                // unclickable, so it outlives the dialog.
                bgmButton.transform.SetParent(transform.parent);
                bgmButton.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
                bgmButton.GetComponent<Collider2D>().enabled = false;
            }
            break;
        }


        switch (gameObject.name)
        {
        // For these three kinds this method does nothing beyond the sound.
        case "ClearDialog(Clone)":
        case "GameOverDialog(Clone)":
        case "EndingScreen(Clone)":
            break;
        case "TutorialDialog(Clone)":
                StartCoroutine("CloseTutorialDialog");
                break;

        case "WorkerDialog(Clone)":
            // The worker dialog closes by sliding 80 units down from where it is while fading; see
            // the IsShowingReverse branch of Update.
            Target = transform.localPosition.y - 80.0f;
            gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;

            Org = transform.localPosition.y;
            CurrentPos = transform.localPosition;
            Distance = (new Vector3(0.0f, Target, 0.0f) - new Vector3(0.0f, Org, 0.0f)).magnitude;
            IsShowing = false;
            IsShowingReverse = true;
                break;

        default:
                // Shrink close toward scale 0.3. Distance is Target minus Org, so it is negative,
                // matching the negative scale change and keeping the alpha ratio positive.
                Target = 0.3f;
                Org = transform.localScale.x;
                Distance = (Target - Org);

                // This first 0.05 cut is what starts the shrink: Update's step is proportional to
                // scale minus Org, which would stay zero without it.
                transform.localScale -= new Vector3(0.05f, 0.05f, 0.05f);

                IsClosing = true;
                IsShowing = false;

                break;
        }
    }

    public void OnDestroy()
    {
        // Runs however the dialog is destroyed, so every cleanup that must not be skipped sits
        // here.
        IsClosing = false;
        IsShowing = false;

        if (DialogBuilder != null)
        {
            DialogBuilder.OnDialogClosed(this);
        }

        switch (gameObject.name)
        {
            case "ClearDialog(Clone)":
            case "GameOverDialog(Clone)":
                // Result screens hide the rectangle ad they showed in Awake; a banner that this
                // dialog hid on opening is then shown again below.
                AdMgr.HideRectangle();
                break;
        }

        if (HideRectangleBanner)
        {
            AdMgr.ShowRectangle();
        }

        if (LoweredBGM != null)
        {
            // Restores the music if PlaySound lowered it and was still waiting when the dialog
            // went.
            LoweredBGM.volume = Utility.BGM_volume;
        }

        if (ScreenShot != null)
        {
            Destroy(ScreenShot);
        }

        // Filter[0] is parented outside the dialog unless it moved inside a Canvas-named one, and
        // Filter[1] has no parent, so without this they would outlive it.
        foreach (GameObject filter in Filter)
        {
            Destroy(filter);
        }
    }

    //カード，ステージ，店舗，設定画面の切り替え
    public void StartDialog(int index)
    {
        // Both StartDialog overloads play the click sound and pass straight to DialogBuilder; the
        // second also carries a value for the new dialog.
        Utility.PlayClickSound();

        DialogBuilder.StartDialog(index);
    }

    //リザルト画面表示
    public void StartDialog(int index, int value)
    {
        Utility.PlayClickSound();

        DialogBuilder.StartDialog(index, value);
    }

    public void StartHintDialog()
    {
        Utility.PlayClickSound();

        DialogBuilder.StartHintDialog();
    }

    

    /// <summary>
    /// Opens the worker list dialog for the tapped icon by parsing the number out of its sprite
    /// name. For example, icon12 gives Substring(4, 2) = "12" and so 12; a name that is not icon
    /// followed by digits makes int.Parse throw.
    /// </summary>
    public void StartWorkerDialog(int index)
    {
        Utility.PlayClickSound();

        string iconName = ButtonComponent[index].image.sprite.name;
        string iconNumber = iconName.Substring("icon".Length, iconName.Length - "icon".Length);
        var obj = DialogBuilder.StartDialog(DialogBuilder.DIALOG_INDEX_WORKER_LIST, int.Parse(iconNumber));
        DialogController controller = obj.GetComponent<DialogController>();
        // The opened dialog's ImageArea[2] is pointed at the IconNewLabel child of the icon that
        // opened it.
        controller.ImageArea[2] = ButtonComponent[index].transform.Find("IconNewLabel").gameObject;
    }

    //ゲームオーバー用
    public void SetNextSceneName(string scene)
    {
        // A static field, so the value persists across the scene load that follows.
        DailyReportController.NextSceneName = scene;
    }

    public void OnClickReviewButton()
    {
        Utility.OnClickReviewButtonStatic();
        // Only the review dialog closes itself after the review action.
        if (gameObject.name == "ReviewDialogCanvas(Clone)")
        {
            DestroySelf();
        }
    }

    /// <summary>
    /// Maps a button name to the scene to load, the scene to use from stage select, and the stage
    /// number, then loads through Utility.LoadSceneStatic. Names not listed keep MainStage and the
    /// current stage.
    /// </summary>
    public void OnClickButtonLoadScene(string buttonName)
    {
        Utility.PlayClickSound();

        //店舗でリトライしようとした場合
        if (buttonName == "NotClearRetry" && StageDataManager.SelectedStageNum >= 22)
        {
            // Retrying an uncleared stage numbered 22 or above opens the continue dialog and hides
            // the rectangle ad instead of loading a scene.
            StartDialog(DialogBuilder.DIALOG_INDEX_CONTINUE);
            AdMgr.HideRectangle();
            return;
        }
        string nextState = "MainStage";
        string nextStateInStageSelect = "MainStage";
        int nextStageNum = StageDataManager.SelectedStageNum;
        switch (buttonName)
        {
        case "Next":
            nextState = "DailyReport";

            // StageDataIndexListからインデックスを求める
            int idx = System.Array.IndexOf(StageDataManager.StageDataIndexList, StageDataManager.SelectedStageNum);
            // With StageDataIndexList 1, 2, 5 and stage 2 selected, idx goes from 1 to 2 and the
            // next stage is 5. The last entry makes the next lookup throw out of range, and a
            // stage not in the list gives -1, so the first entry is used.
            idx++;
            nextStageNum = StageDataManager.StageDataIndexList[idx];
            break;
            
        case "ClearRetry":
            nextState = "DailyReport";
            break;
        case "ClearRetire":
            nextState = "DailyReport";
            nextStateInStageSelect = "StageSelect";
            break;
        case "NotClearRetire":
            nextState = "StageSelect";
            break;
        case "Ending":
            nextState = "Title";
            break;
        case "NotClearRetry":
        case "ContinueRetry":
            break;
        }



        Utility.LoadSceneStatic(nextState, nextStateInStageSelect, nextStageNum);
    }

    /// <summary>
    /// Listeners added to the clear dialog's link button for stages 13 and 16; UtilityObject must
    /// be assigned in the inspector.
    /// </summary>
    private void OpenUrlLINE()
    {
        UtilityObject.OpenUrl(Utility.URL_INDEX_LINE);
    }
    private void OpenUrlTheZangyo()
    {
        UtilityObject.OpenUrl(Utility.URL_INDEX_ZANGYO);
    }

}
