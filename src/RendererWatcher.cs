/*
 * Waits for one runtime condition during an automated test and reports whether it happened in
 * time. WaitEvent resets Result, stores the time limit in LimitTime, and runs one private
 * coroutine for the requested TYPE. Each of those coroutines polls its condition, sets Result to
 * true and stops as soon as it holds, and otherwise leaves Result false when time runs out. Scene
 * loads and log lines arrive through callbacks that Start registers, which set the fields the
 * SCENE and LOG waits poll. Callers should yield on WaitEvent and read Result afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RendererWatcher : MonoBehaviour
{
    /// <summary>
    /// Polling interval in real seconds for the step-based waits, which run LimitTime /
    /// WaitUnitTime checks, so a 3-second limit gives 6 checks.
    /// </summary>
    private static readonly float WaitUnitTime = 0.5f;
    /// <summary>
    /// テスト待ち種別
    /// </summary>
    public enum TYPE
    {
        /// <summary>
        /// NONE matches no case and EVENT's coroutine ends at once, so both leave Result false.
        /// </summary>
        NONE,
        RENDERER,
        STAGE_ANIMATION,
        FLAG,
        SCENE,
        GAME_OBJECT,
        OBJECT_POS,
        EVENT,
        LOG
    }

    /// <summary>
    /// 制限時間
    /// </summary>
    private float LimitTime;
    private string LoadedSceneName;
    /// <summary>
    /// Set to false at the start of every WaitEvent and to true only when the awaited condition is
    /// seen before the limit.
    /// </summary>
    public bool Result;


    /// <summary>
    /// 待ち受けログメッセージ
    /// </summary>
    private string WaitLogMessage = string.Empty;

    /// <summary>
    /// 待ち受けログメッセージを受信したか
    /// </summary>
    private bool LogMessageReceived;

    private void Start()
    {
        // Start must have run before a SCENE or LOG wait, because these callbacks write the fields
        // those waits poll.
        SceneManager.sceneLoaded += OnSceneLoaded;
        Application.logMessageReceivedThreaded += OnLogMessageReceived;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode SceneMode)
    {
        LoadedSceneName = scene.name;
    }

    public IEnumerator WaitEvent(TYPE type, float waitTime)
    {
        // Passes a null target, so it suits only the types that never read one, RENDERER and
        // STAGE_ANIMATION.
        yield return StartCoroutine(WaitEvent(type, waitTime, null));
    }

    public IEnumerator WaitEvent(TYPE type, float waitTime, string target)
    {
        Result = false;
        LimitTime = waitTime;
        switch (type)
        {
            case TYPE.RENDERER:
                yield return StartCoroutine(WaitRendering());
                break;
            case TYPE.GAME_OBJECT:
                // Passes a single name with the collider check off, so finding an active object of
                // that name is enough.
                yield return StartCoroutine(WaitObjectEnabled(new string[] { target },false));
                break;
            case TYPE.OBJECT_POS:
                yield return StartCoroutine(WaitObjectPosition(target));
                break;
            case TYPE.STAGE_ANIMATION:
                yield return StartCoroutine(WaitStageAnimation());
                break;
            case TYPE.FLAG:
                // The target is the flag's bit index written as a decimal number; int.Parse throws
                // if it is not one.
                yield return StartCoroutine(WaitFlagSet(int.Parse(target)));
                break;
            case TYPE.SCENE:
                // Cleared first so that only a scene loaded after this call counts, not an earlier
                // load of the same scene.
                LoadedSceneName = string.Empty;
                yield return StartCoroutine(WaitScene(target));
                break;
            case TYPE.EVENT:
                yield return StartCoroutine(WaitEvent(target));
                break;
            case TYPE.LOG:
                yield return StartCoroutine(WaitLog(target));
                break;
        }
    }

    private IEnumerator WaitEvent(string eventList)
    {
        yield break;
    }

    private IEnumerator WaitLog(string target)
    {
        // The target is "message" or "message:count". For example, "Saved:3" waits for three
        // detections of "Saved", each within its own LimitTime window.
        string[] messageList = target.Split(':');
        WaitLogMessage = messageList[0];
        int loopcnt = 1;
        if (messageList.Length >= 2)
        {
            loopcnt = int.Parse(messageList[1]);
        }

        for (int loop = 0; loop < loopcnt; loop++)
        {
            // Cleared each round so that a detection is counted only if it arrives during this
            // round.
            LogMessageReceived = false;
            float waittime = 0.0f;
            while (waittime < LimitTime)
            {
                Debug.Log("(UnitTest)WaitLog " + WaitLogMessage + " " + waittime);
                // Unscaled time keeps the timeout running while the game is paused with timeScale
                // 0.
                waittime += Time.unscaledDeltaTime;
                if (LogMessageReceived)
                {
                    Debug.Log("(UnitTest)WaitLog " + WaitLogMessage + " Detected");
                    // Only a detection in the final round sets Result. An earlier detection starts
                    // the next round, and a round that times out also just moves on to the next
                    // one.
                    if (loop == loopcnt - 1)
                    {
                        Result = true;
                        yield break;
                    }
                    else
                    {
                        break;
                    }
                }
                yield return null;
            }
        }
    }

    // ログコールバック関数
    private void OnLogMessageReceived(string logString, string stackTrace, LogType type)
    {
        // WaitLog's own progress lines contain the awaited text, so they are skipped here to keep
        // them from matching themselves.
        if (logString.Contains("(UnitTest)"))
        {
            return;
        }
        if (logString.Contains(WaitLogMessage))
        {
            LogMessageReceived = true;
        }
    }

    private IEnumerator WaitScene(string scene)
    {
        // Checks before sleeping, so a scene already loaded passes at once. A 2.2-second limit
        // gives checks at i = 0 to 4, five in all.
        for(int i = 0; i < LimitTime / WaitUnitTime; i++)
        {
            if (LoadedSceneName == scene)
            {
                Result = true;
                yield break;
            }
            yield return new WaitForSecondsRealtime(WaitUnitTime);
        }
    }
    private IEnumerator WaitFlagSet(int flag)
    {
        // A flag of 3 gives the mask 8. C# masks a long shift count to six bits, so only indexes 0
        // to 63 are distinct.
        long flagBit = (1L << flag);
        GameManager gameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
        for (int i = 0; i < LimitTime / WaitUnitTime; i++)
        {
            if ((gameMgr.EventFlags & flagBit) == flagBit)
            {
                Result = true;
                yield break;
            }

            yield return new WaitForSecondsRealtime(WaitUnitTime);
        }
    }

    private IEnumerator WaitStageAnimation()
    {
        GameManager gameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
        for (int i = 0; i < LimitTime / WaitUnitTime; i++)
        {
            // Sleeps before the first check, so even a ready state is reported one interval later.
            yield return new WaitForSecondsRealtime(WaitUnitTime);

            Debug.Log("(UnitTest)WaitStageAnimation EventState=" + gameMgr.EventState + " TouchEventAcceptable=" + gameMgr.TouchEventAcceptable + " ActionList.Count=" + gameMgr.ActionList.Count);
            // Passes when the game is paused, or when EventState is not "Waiting" and touches are
            // accepted. This is the same state in which TapObject stops rejecting input.
            if ((Time.timeScale == 0) || (gameMgr.EventState != "Waiting" && gameMgr.TouchEventAcceptable))
            {
                Result = true;
                yield break;
            }
        }
    }

    private IEnumerator WaitObjectPosition(string target)
    {
        Debug.Log("(UnitTest)WaitObjectPosition " + target);
        string[] objectDataList = target.Split(':');
        string objectName = objectDataList[0];
        // The target is "name:x". For example, "Player:1.5" passes once Player's world x is 1.5 or
        // less; while the object is missing, the wait continues.
        float objectPos = float.Parse(objectDataList[1]);

        float waittime = 0.0f;
        while(waittime < LimitTime)
        {
            GameObject foundObject = GameObject.Find(objectName);
            if(foundObject != null && foundObject.transform.position.x <= objectPos)
            {
                Result = true;
                break;
            }
            yield return null;
            // Elapsed time grows after each frame's yield, so the first check happens at zero.
            waittime += Time.unscaledDeltaTime;
        }
    }

    private IEnumerator WaitObjectEnabled(string[] objectNameList, bool collider)
    {
        for(int i = 0; i < LimitTime / WaitUnitTime; i++ )
        {
            Debug.Log("(UnitTest)WaitObjectEnabled " + i + "/" + LimitTime / WaitUnitTime + " " + string.Join(",", objectNameList));
            // The wait succeeds as soon as any one name in the list is found, and in collider mode
            // that object's Collider2D must also be enabled.
            foreach (string objectName in objectNameList)
            {
                GameObject foundObject = GameObject.Find(objectName);
                if(foundObject != null)
                {
                    if (!collider)
                    {
                        Result = true;
                        yield break;
                    }
                    else
                    {
                        if (foundObject.GetComponent<Collider2D>().enabled)
                        {
                            Result = true;
                            yield break;
                        }
                    }
                }
            }
            yield return new WaitForSecondsRealtime(WaitUnitTime);
        }
    }
    private IEnumerator WaitRendering()
    {
        // Compares consecutive screen captures taken WaitUnitTime apart. The first capture only
        // sets the baseline, so a pass needs at least two captures.
        Color[] preTexture = null;
        for (int i = 0; i < LimitTime / WaitUnitTime; i++)
        {
            // ReadPixels needs the frame to have finished rendering, so the capture waits for the
            // end of the frame.
            yield return new WaitForEndOfFrame();
            Texture2D ScreenShot = new Texture2D(Screen.width, Screen.height);
            ScreenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            ScreenShot.Apply();

            Color[] currentTexture = ScreenShot.GetPixels();
            // The pixels have already been copied, so the texture is destroyed to keep one from
            // piling up per iteration.
            Destroy(ScreenShot);
            if (preTexture != null)
            {
                int samePixels = 0;
                for (int loop = 0; loop < currentTexture.Length; loop++)
                {
                    // Uses exact Color equality with no tolerance.
                    if (currentTexture[loop] == preTexture[loop])
                    {
                        samePixels++;
                    }
                }
                Debug.Log("(UnitTest)WaitRendering" + i + " " + samePixels + "/" + currentTexture.Length);
                // Passes when fewer than 0.5% of pixels changed. On 1920x1080, that is 2,073,600
                // pixels, so fewer than 10,368 may differ.
                if (currentTexture.Length - samePixels < currentTexture.Length / 200.0f)
                {
                    Result = true;
                    yield break;
                }
            }
            preTexture = currentTexture;
            yield return new WaitForSecondsRealtime(WaitUnitTime);
        }
    }
}
