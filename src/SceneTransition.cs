/*
 * Drives scene changes behind a covering effect: LoadScene starts an asynchronous load that is
 * held back from activating, then a coroutine draws a fade or rolling screen, waits until the load
 * is ready, lets the new scene activate and uncovers it. The component survives the load. From
 * Awake until it is destroyed or the coroutine finishes, it keeps Utility.InTransition true and
 * the time scale at zero, so every wait uses real time or end of frame. When the rolling effect
 * plays its sound, the sound coroutine takes over destroying the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneTransition : MonoBehaviour 
{
    // 遷移先のシーン名
    string TargetScene;

    // 非同期処理のクラス
    AsyncOperation Async;


    // 初期化
    void Awake()
    {
        Debug.Log("SceneTransition:Awake");

        //シーン間で有効
        DontDestroyOnLoad(gameObject);

        Utility.InTransition = true;

        //シーンが切り替わるまではタイムスケールを止めて１フレームで終わらないようにする
        Time.timeScale = 0;


        //広告が出ていたら隠す
        GameObject obj = GameObject.Find("DontDestroyObject");
        if(obj != null)
        {
            var adManager = GameObject.Find("DontDestroyObject").GetComponent<AdManager>();
            adManager.HideRectangle();
        }
    }

    /// <summary>
    /// Clears the flag and restores the time scale even when the object is destroyed before
    /// ShowTransition reaches its own reset, as on the DailyReport path.
    /// </summary>
    void OnDestroy()
    {
        Utility.InTransition = false;
        Utility.ResetTimeScale();
    }


    // 呼出し用メソッド
    public void LoadScene(string scene, int type)
    {
        // DailyReport is loaded synchronously with no effect, and the object is destroyed at once,
        // so OnDestroy undoes what Awake set. Any other scene gets the asynchronous load and the
        // chosen effect.
        if(scene == "DailyReport")
        {
            SceneManager.LoadScene(scene);
            Destroy(gameObject);
        }
        else
        {
            StartLoadScene(scene);
            StartCoroutine(ShowTransition(type));
        }
    }

    // 呼出し用メソッド
    public AsyncOperation StartLoadScene(string scene)
    {
        TargetScene = scene;
        Async = SceneManager.LoadSceneAsync(TargetScene);
        // With activation off, Unity holds the load at a progress of 0.9 until
        // allowSceneActivation is set true, which ShowTransition does only once the screen is
        // covered.
        Async.allowSceneActivation = false;

        // 非同期処理の情報を返す
        return Async;
    }

    /// <summary>
    /// Fade-only overload; StartLoadScene must have been called first, because the coroutine polls
    /// Async.
    /// </summary>
    public void ShowTransition()
    {
        StartCoroutine(ShowTransition(TRANS_FADE));
    }


    // 遷移エフェクト
    public const int TRANS_FADE = 0;
    public const int TRANS_ROLLING = 1;

    IEnumerator ShowTransition(int type)
    {
        // End-of-frame waits still advance while timeScale is 0.
        yield return new WaitForEndOfFrame();

        //フィルターを生成
        Instantiate(Resources.Load("Prefabs/FilterCanvas"));

        GameObject screen = null;
        switch(type)
        {
            case TRANS_FADE:
            // Any type value other than TRANS_ROLLING falls to the fade.
            default:
                screen = Instantiate(Resources.Load("Prefabs/FadeScreen")) as GameObject; 
                // Kept across the load so the same screen can still show the stage title and be
                // faded out in the new scene.
                DontDestroyOnLoad(screen);
                yield return StartCoroutine(Utility.FadeIn(screen));


                //ステージへ遷移する場合、ステージタイトルのテキストを表示しておく
                if (TargetScene == "MainStage")
                {
                    SetStageTitle(screen, false);
                }
                break;

            case TRANS_ROLLING:
                // This path leaves screen null, so the StartStage call below is skipped for it.
                yield return StartCoroutine(TransitionRolling());
                break;
        }
        
        


        while (Async.progress < 0.9f)
        {
            // 読み込みが0.9に達するまで待つ
            yield return new WaitForEndOfFrame();
        }


        //シーン切り替え
        Async.allowSceneActivation = true;



        //ステージ挑戦時は別のフェードアウトを行う
        if (TargetScene == "MainStage")
        {
            if(screen != null)
                yield return StartCoroutine(StartStage(screen));
        }
        else
        {
            //エンディングへ遷移したとき
            if (TargetScene == "Ending")
            {
                GameObject obj = GameObject.Find("DontDestroyObject");
                if(obj != null)
                {
                    //BGMを変更する
                    AudioClip clip = Resources.Load<AudioClip>("Sound/bgm2_ed");
                    obj.GetComponent<AudioSource>().clip = clip;
                    obj.GetComponent<AudioSource>().Play();
                }
            }

            yield return StartCoroutine(Utility.FadeOut(screen));
        }


        Utility.InTransition = false;
        Utility.ResetTimeScale();

        Destroy(screen);


        // SE再生中はPlaySoundOverSceneで削除するため、ここでは消さない
        if (gameObject.GetComponent<AudioSource>() == null)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Grows each child of the screen from 0 to 1 in steps of 0.02, about 50 frames: children whose
    /// names contain Left or Right stretch horizontally, all others vertically.
    /// </summary>
    public IEnumerator TransitionShrink()
    {
        GameObject screen = Instantiate(Resources.Load("Prefabs/TransitionScreenShrink")) as GameObject;
        float tempo = 0.02f;
        for (float i = 0; i <= 1; i += tempo)
        {
            foreach (Transform t in screen.transform)
            {
                if (t.gameObject.name.Contains("Left") || t.gameObject.name.Contains("Right"))
                    t.localScale = new Vector2(i, 1);
                else
                {
                    t.localScale = new Vector2(1, i);
                }

            }
            yield return null;
        }
    }

    public IEnumerator TransitionRolling()
    {
        GameObject screen = Instantiate(Resources.Load("Prefabs/TransitionScreenRolling")) as GameObject;
        // Started by name; the AudioSource it adds stops ShowTransition from destroying this
        // object.
        StartCoroutine("PlaySoundOverScene");

        Image screenTop = screen.transform.Find("ScreenTop").gameObject.GetComponent<Image>();
        Image screenBottom = screen.transform.Find("ScreenBottom").gameObject.GetComponent<Image>();
        Transform barTop = screen.transform.Find("BottomMask/BarTop");
        Transform barBottom = screen.transform.Find("TopMask/BarBottom");

        float tempo = 0.05f;
        // Steps of 0.05 give about 20 frames. At i = 0.5 each fill is 0.25, barTop sits at 0
        // degrees and barBottom at 180.
        for (float i = 0; i <= 1; i += tempo)
        {
            screenTop.fillAmount = i / 2;
            screenBottom.fillAmount = i / 2;

            barTop.localEulerAngles = new Vector3(0, 0, -90 + 180 * i);
            barBottom.localEulerAngles = new Vector3(0, 0, 90 + 180 * i);

            yield return null;
        }

        // The end state is set explicitly because accumulated float steps can stop just short of i
        // = 1; the fills jump to 1.0 and the bars to 90 and 270 degrees.
        screenTop.fillAmount = 1.0f;
        screenBottom.fillAmount = 1.0f;
        barTop.localEulerAngles = new Vector3(0, 0, 90);
        barBottom.localEulerAngles = new Vector3(0, 0, 270);
    }

    // SEがScene切り替えでとまるのを防ぐための部分
    IEnumerator PlaySoundOverScene()
    {
        // SE再生ようAudioSourceの追加
        AudioSource audio = gameObject.AddComponent<AudioSource>();
        AudioClip clip = Resources.Load<AudioClip>("Sound/se027_02_magic-worp1");

        audio.PlayOneShot(clip);
        // Real-time wait, because timeScale is 0 during the transition.
        yield return new WaitForSecondsRealtime(clip.length);
        // Waits for the transition to end, since ShowTransition leaves this object to be destroyed
        // here.
        while (Utility.InTransition)
        {
            yield return null;
        }
        Destroy(gameObject);
    }

    public static void SetStageTitle(GameObject screen, bool required)
    {
        if (!required)
        {
            // Unless required is true, stage 17 and every stage above 20 get no title text.
            if (StageDataManager.SelectedStageNum == 17 || StageDataManager.SelectedStageNum > 20)
            {
                return;
            }
        }

        MeshRenderer meshRenderer = screen.transform.Find("StageTitle").GetComponent<MeshRenderer>();
        // One sorting step above the screen sprite so the text draws over it.
        meshRenderer.sortingOrder = screen.GetComponent<SpriteRenderer>().sortingOrder + 1;
        string title1 = StageDataManager.GetStageText(StageDataManager.DATA_INDEX.TITLE1);
        string title2 = StageDataManager.GetStageText(StageDataManager.DATA_INDEX.TITLE2);

        var stageTitle = screen.transform.Find("StageTitle").GetComponent<TextMesh>();
        // TextMesh rich text: a size 36 first line with the localized label, stage number, a
        // full-width space and the first title, then the second title at size 48 in white.
        stageTitle.text = "<color=#dddddd><size=36>" + LanguageManager.Get("UI_143") + StageDataManager.SelectedStageNum + "　" + title1 + "</size></color>\n<color=#ffffff><size=48>" + title2 + "</size></color>";

        Font font = LanguageManager.GetDefaultFont();
        stageTitle.font = font;
        // The renderer needs the new font's material to draw that font's glyphs.
        meshRenderer.sharedMaterial = font.material;

        // ステージ番号を表示する
        meshRenderer.enabled = true;
    }

    IEnumerator StartStage(GameObject fadeScreen)
    {
        // Keeps the title up for 1.5 real seconds after activation, then clears it before the
        // fade-out.
        yield return new WaitForSecondsRealtime(1.5f);
        TextMesh textmesh = fadeScreen.transform.Find("StageTitle").GetComponent<TextMesh>();
        textmesh.text = string.Empty;

        // タイトルを消去後0.5秒後に暗転
        yield return new WaitForSecondsRealtime(0.5f);

        yield return StartCoroutine(Utility.FadeOut(fadeScreen));
    }
}
