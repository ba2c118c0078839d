// The game's shared helpers on the main camera: screen units, scene changes, sounds and links.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メインカメラに付ける共通処理。画面サイズの換算、シーン遷移、サウンド、外部リンクなど。
/// 画面は 1080x1920 を基準に 1 ユニット 100 ピクセルで設計している。
/// </summary>
public class Utility : MonoBehaviour
{
    public static string LOCATION = "Japan";
    public static bool InTransition = false;
    public static float BGM_volume = 1.0f;

    /// <summary>
    /// Indexes into URL_LIST for OpenUrl, so an index passed there should be one of these two
    /// constants.
    /// </summary>
    public const int URL_INDEX_LINE = 0;
    public const int URL_INDEX_ZANGYO = 1;

    static readonly string[] URL_LIST = new string[] {
        "http://escape-app.example/line/",
        "http://escape-app.example/zangyo/"
    };
    static readonly string URL_CARACOLU = "http://escape-app.example/caracolu/";

    const float BASE_WIDTH = 1080.0f;
    const float BASE_HEIGHT = 1920.0f;

    public void OpenUrl(int index)
    {
        Application.OpenURL(URL_LIST[index]);
    }

    public void OpenUrlCaracolu()
    {
        Application.OpenURL(URL_CARACOLU);
    }

    public static void ResetTimeScale()
    {
        Time.timeScale = 1;
    }

    public static void LoadSceneStatic(string scene)
    {
        LoadSceneStatic(scene, SceneTransition.TRANS_FADE);
    }

    public static void LoadSceneStatic(string scene, int type)
    {
        // A new object is created for each transition, and its SceneTransition component performs
        // the load.
        GameObject obj = new GameObject("SceneTransition");
        obj.AddComponent<SceneTransition>().LoadScene(scene, type);
    }

    /// <summary>
    /// 日報を挟む遷移用。日報の後のシーンとステージを設定してから scene へ遷移する。
    /// </summary>
    public static void LoadSceneStatic(string scene, string nextScene, int stageNum)
    {
        // These statics are set before the load so the daily report scene can read them once it
        // starts.
        DailyReportController.NextSceneName = nextScene;
        DailyReportController.NextStageNum = stageNum;
        LoadSceneStatic(scene);
    }

    public static Vector3 GetMousePosition()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public static Sprite GetResourceSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// データのサイズで当たり判定を付ける。Canvas 内ではキャンバス単位（1ユニット=100）にする。
    /// </summary>
    public static Collider2D SetCollider(GameObject obj, StageDataManager.UI_Data data, bool inCanvas)
    {
        BoxCollider2D collider = obj.AddComponent<BoxCollider2D>();
        // For example, collider (2, 1) gives a 2x1 box in world units, or 200x100 inside a canvas.
        collider.size = inCanvas ? data.collider * 100 : data.collider;
        return collider;
    }

    /// <summary>
    /// カメラが映している画面の中にあるか
    /// </summary>
    public static bool InSameScreen(Vector3 pos)
    {
        Camera camera = Camera.main;
        // Orthographic size is half the view height, so multiplying by the aspect ratio gives half
        // the width. For example, 9.6 at 1080x1920 gives 5.4.
        float halfWidth = camera.orthographicSize * Screen.width / Screen.height;
        // Only x is compared, since screens sit side by side along x.
        return System.Math.Abs(pos.x - camera.transform.position.x) <= halfWidth;
    }

    public static void PlayClickSound()
    {
        GameObject.Find("ClickSound").GetComponent<AudioSource>().Play();
    }

    public static void PlayClickSound2()
    {
        GameObject.Find("ClickSound2").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// ワーカー図鑑の解放率を保存し、target の Progress と NewLabel に表示する。
    /// </summary>
    public static void SetCharacterGuideProgress(GameObject target)
    {
        int opened = 0;
        // Checks worker IDs 1 to 15. Any state other than LOCK counts as unlocked.
        for (int i = 1; i <= 15; i++)
        {
            if (PlayerPrefs.GetInt("WorkerState" + i, 0) != (int)StageDataManager.WORKER_STATUS.LOCK)
            {
                opened++;
            }
        }
        // For example, 6 unlocked gives 0.4, shown as "40%". The int cast truncates rather than
        // rounds.
        float progress = opened / 15.0f;
        PlayerPrefs.SetFloat("WorkerProgress", progress);
        PlayerPrefs.Save();

        target.transform.Find("Progress").GetComponent<Text>().text = (int)(progress * 100) + "%";
        target.transform.Find("NewLabel").gameObject.SetActive(PlayerPrefs.GetInt("HasNewWorkerData", 0) > 0);
    }

    public static void OnClickReviewButtonStatic()
    {
        GameObject.Find("DontDestroyObject").GetComponent<ReviewManager>().OpenReviewPage();
    }

    /// <summary>
    /// 9:16 より縦長の画面では横幅が収まるようにカメラを広げる倍率（1以上）
    /// </summary>
    public static float GetCameraScale()
    {
        // For example, 1080x2400 gives 0.5625 / 0.45 = 1.25. Screens wider than 9:16 give less
        // than 1, which is raised to 1.
        float ratio = (BASE_WIDTH / BASE_HEIGHT) / ((float)Screen.width / Screen.height);
        return System.Math.Max(1.0f, ratio);
    }

    /// <summary>
    /// 1 ピクセルあたりのキャンバス単位
    /// </summary>
    public static float GetCanvasRatio()
    {
        // For example, 1920 x 1.25 / 2400 = 1.0 canvas unit per pixel at 1080x2400.
        return BASE_HEIGHT * GetCameraScale() / Screen.height;
    }

    /// <summary>
    /// ゲーム画面（1080x1920 の領域）のピクセルサイズ
    /// </summary>
    public static Vector2 GetPixelGameScreen()
    {
        // Dividing the base size by units per pixel gives pixels. For example, 1080x2400 gives a
        // 1080x1920 pixel area.
        return new Vector2(BASE_WIDTH, BASE_HEIGHT) / GetCanvasRatio();
    }

    public static float GetScalingDpi()
    {
        // Uses 160 dpi as the baseline where one dp equals one pixel.
        return Screen.dpi / 160.0f;
    }

    public static float ConvertPixelDp(float value, bool toDp = false)
    {
        return toDp ? value / GetScalingDpi() : value * GetScalingDpi();
    }

    public static bool IsTablet()
    {
        // The diagonal in pixels divided by dpi gives inches. For example, 1536x2048 at 320 dpi is
        // 2560 / 320 = 8, which counts as a tablet.
        float inch = (float)System.Math.Sqrt((float)Screen.width * Screen.width + (float)Screen.height * Screen.height) / Screen.dpi;
        return inch >= 7.0f;
    }

    public static IEnumerator FadeIn(GameObject obj)
    {
        // Returns the enumerator unstarted, so the caller must run it with StartCoroutine.
        return Fade(obj, 1.0f);
    }

    public static IEnumerator FadeOut(GameObject obj)
    {
        return Fade(obj, 0.0f);
    }

    /// <summary>
    /// 時間が止まっていても進むよう、スケールなしの時間で 0.3 秒かけてアルファを変える。
    /// </summary>
    static IEnumerator Fade(GameObject obj, float target)
    {
        SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
        Color color = renderer.color;
        float start = color.a;
        float time = 0.0f;
        while (time < 0.3f)
        {
            time += Time.unscaledDeltaTime;
            // Min caps the factor at 1, so the last frame cannot overshoot the target.
            color.a = start + (target - start) * System.Math.Min(1.0f, time / 0.3f);
            renderer.color = color;
            yield return null;
        }
        // Sets the exact target after the loop so the final alpha does not depend on frame timing.
        color.a = target;
        renderer.color = color;
    }
}
