/*
 * Shares to Twitter or LINE through SocialWorker, choosing message text, image and analytics event
 * from the active scene or an open dialog. Twitter posts carry an image written to
 * SHAREIMAGE_PATH, downloaded from the server for stage and ending shares and copied from a
 * bundled resource otherwise. LINE posts send only text, with the header and store URL added.
 * Awake sets the image path and subscribes to scene loads, which cancel a pending download.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
using SWorker;

public class ShareSNS : MonoBehaviour 
{
    /// 共有する際に添付する画像のURLなどに使用
    static readonly string STORE_URL = "http://escape-app.example/app/escape/";
    static readonly string IMAGE_URL_HEADER = "http://escape-app.example/app/escape/Twitter_";

    /// 共有する文に共通して付加される文字の設定
    static readonly string MESSAGE_HEADER = "アプリ『THE 残業 - 脱出ゲーム』";
    static readonly string HASH_TAG = "#THE残業";

    /// 画像の一時ファイル場所
    public static string SHAREIMAGE_PATH = string.Empty;

    Coroutine PostTwitterCoroutine;


    // シーン遷移時に通知を受け取るため、イベントを登録
    public void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;

        SHAREIMAGE_PATH = Application.persistentDataPath + "/shareimage.png";
    }

    public void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    // シーンが遷移したら呼ばれる
    void OnSceneLoaded(Scene scene,  LoadSceneMode SceneMode)
    {
        // Hides the indicator and stops a pending download, so no tweet is posted after the scene
        // has changed.
        Handheld.StopActivityIndicator();

        if (PostTwitterCoroutine != null)
        {
            StopCoroutine(PostTwitterCoroutine);
            PostTwitterCoroutine = null;
        }
    }

    public void ShareSNS_Common(bool isTwitter)
    {
        Utility.PlayClickSound();
        string sceneName = SceneManager.GetActiveScene().name;
        // An open worker-complete dialog overrides the scene name and selects its own case.
        bool isWorkerComplete = GameObject.Find("WorkerMaxDialogCanvas(Clone)") != null;
        sceneName = isWorkerComplete ? "WorkerComplete" : sceneName;

        string message = string.Empty;
        string imageURL = IMAGE_URL_HEADER;
        string imagePath = null;
        string analyticsKey = isTwitter ? "Share - Twitter" : "Share - Line";

        switch (sceneName)
        {
            case "Ending":
                message = "残業からの脱出おめでとう\n";
                imageURL += "Ending.jpg";
                AnalyticsManager.SendEventData(analyticsKey, "ending", 1);
                break;

            case "MainStage":
                //シーンからの呼出しだったら、Clear表示かを取得しておく
                bool isClear = GameObject.Find("ClearDialog(Clone)") != null;

                // The image name is clamped at 20: stage 7 gives Stg07_ and stage 23 gives Stg20_.
                int stageNo = StageDataManager.SelectedStageNum;
                if(stageNo > 20)
                {
                    stageNo = 20;
                }
                imageURL += "Stg" + stageNo.ToString("D2") + "_";

                if (isClear)
                {
                    message = "脱出成功！\n";
                    imageURL += "done.jpg";
                    // Analytics records the unclamped stage number.
                    AnalyticsManager.SendEventDataNumber(analyticsKey, "clear", StageDataManager.SelectedStageNum);
                }
                else
                {
                    message = "残業なう！\n";
                    imageURL += "doing.jpg";
                    AnalyticsManager.SendEventDataNumber(analyticsKey, "stage_menu", StageDataManager.SelectedStageNum);
                }

                message += StageDataManager.GetStageText(StageDataManager.DATA_INDEX.TITLE) + "\n";

                break;

            case "WorkerComplete":
                message = "ワーカー図鑑コンプリート！\n";
                imagePath = "Share/Twitter_Complete";
                AnalyticsManager.SendEventData(analyticsKey, "complete", 1);
                break;

            // Leaves the message empty, so the post holds only the header, store URL and hashtag
            // that PostTwitter adds.
            default:
                imagePath = "Share/Twitter_Title";
                AnalyticsManager.SendEventData(analyticsKey, "title", 1);
                break;
        }

        if (isTwitter)
        {
            //前回取得処理が終わってなかったら消す
            if (PostTwitterCoroutine != null)
            {
                // Only one download runs at a time; a new press cancels the previous one.
                StopCoroutine(PostTwitterCoroutine);
            }
            PostTwitterCoroutine = null;

            //ツイート処理（通常）
            if (imagePath == null)
            {
                PostTwitterCoroutine = StartCoroutine(PostTwitterImageServer(message, imageURL));
            }
            else
            {
                PostTwitterImageLocal(message, imagePath);
            }
        }
        else
        {
            //LINEの場合
            //LINE用に文章を編集
            message = MESSAGE_HEADER + "\n" + message + STORE_URL;
            // LINE gets no image; imageURL and imagePath are not used on this path.
            SocialWorker.PostLine(message, null, OnResult );
        }
    }

    //ワーカー図鑑からのシェアボタン処理
    public void ShareSNS_WorkerGuide(bool isTwitter)
    {
        Utility.PlayClickSound();
        //ワーカー情報からコンテンツの取得
        GameObject workDialog = GameObject.Find("WorkerDialog(Clone)");
        var controller = workDialog.GetComponent<WorkerDialogController>();
        int targetWorkerID = controller.GetWorkerID();

        var workerData = StageDataManager.GetCharacterData(targetWorkerID);

        string message = string.Empty;

        message += "No." + targetWorkerID + " " + workerData.name + "\n";

        if (isTwitter)
        {
            //画像がないかもしれないので先に処理をしておく
            string path = SHAREIMAGE_PATH;
            // Posts whatever file is already at SHAREIMAGE_PATH, or no image when none exists.
            if(!File.Exists(path))
            {
                path = null; //ない場合は削除しておく
            }

            //ワーカー図鑑からのツイート
            AnalyticsManager.SendEventDataNumber("Share - Twitter", "worker", workerData.workerID);
            PostTwitter(message, path);
        }
        else
        {
            //ワーカー図鑑からの共有
            AnalyticsManager.SendEventDataNumber("Share - Line", "worker", workerData.workerID);

            //LINE用に文章を編集
            message = MESSAGE_HEADER + "\n" + message + STORE_URL;
            SocialWorker.PostLine(message, null, OnResult );
        }
    }

    public void OnResult( SocialWorkerResult res )
    {
        switch( res ){
        case SocialWorkerResult.Success:
            Debug.Log( "Result : Success" );
            break;
        case SocialWorkerResult.NotAvailable:
            Debug.Log( "Result : NotAvailable" );
            break;
        case SocialWorkerResult.Error:
            Debug.Log( "Result : Error" );
            break;
        }
    }

    //ツイートの場合は単体とのやり取りなので、その場で始めるようにする
    IEnumerator PostTwitterImageServer(string message, string imageURL)
    {
        Debug.Log("PostTwitterImage1:" + message);

        var loading = GameObject.Find("LoadingIndicator").transform.Find("Indicator").gameObject;

        loading.SetActive(true);
        ///まずはネットワーク状態のチェック -現在はなしの状態

        //接続チェック用
        string checkURL = "http://escape-app.example/app/escape/";
        var checkWWW = new WWW(checkURL);
        yield return null;
        checkWWW = null;
        yield return null;

        var imageWWW = new WWW(imageURL);

        float time = 0;

        // 時間内に画像を取得できなかった場合は画像なしでシェアする
        string imagePath = SHAREIMAGE_PATH;
        // Gives up after 2.5 seconds of unscaled time, about 150 frames at 60 fps, and posts
        // without an image.
        while (!imageWWW.isDone)
        {
            time += Time.unscaledDeltaTime;
            if (time > 2.5f)
            {
                imagePath = null;
                break;
            }
            yield return null;
        }

        // A failed download posts without an image, as after the timeout.
        if (!string.IsNullOrEmpty(imageWWW.error))
        {
            imagePath = null;
        }
        
        if(imagePath != null)
        {
            //画像が取れたらファイルを書き出す
            byte[] bytes = imageWWW.bytes;
            // Overwrites any image left by an earlier share.
            File.WriteAllBytes(imagePath, bytes);
        }


        //シェア処理
        PostTwitter(message, imagePath);

        // Cleared so the next share or scene load finds no download to stop.
        PostTwitterCoroutine = null;
        loading.SetActive(false);
    }
    
    //ツイートの場合は単体とのやり取りなので、その場で始めるようにする
    void PostTwitterImageLocal(string message, string resourcePath)
    {
        Debug.Log("PostTwitterImage2:" + message);

        //ファイルの取得
        string imagePath = SHAREIMAGE_PATH;
        // The image is stored as the raw bytes of a TextAsset and copied to the shared path
        // synchronously.
        byte[] bytes = Resources.Load<TextAsset>(resourcePath).bytes;
        File.WriteAllBytes(imagePath, bytes);

        //シェア処理
        PostTwitter(message, imagePath);
        PostTwitterCoroutine = null;
    }
    
    void PostTwitter(string message, string imagePath)
    {
        string url = string.Empty;

        //ストアＵＲＬは本文に含める
        message = message + STORE_URL + "\n";

        //ハッシュタグを最後に付ける
        message = MESSAGE_HEADER + "\n" + message + HASH_TAG;

        // The URL argument stays empty because the store URL is already in the text.
        SocialWorker.PostTwitter(message, url, imagePath, OnResult );
    }
}
