/*
 * Runs a data-driven UI test pass inside the running game and writes its results as JavaScript
 * files that sit beside the HTML report pages it copies out. Start launches Initialize, which
 * builds the folder-to-category table, writes testcase.js and waits for permission. DoTestSet then
 * runs TestSet, which calls TestPrepare to pick the rows for this device folder. For each row
 * TestSet replays the scene setup, the tap or drag, the wait and the result capture through
 * UnitTestCommon and RendererWatcher. Results collect in TestResultList and are rewritten to
 * testresult.js after each case and on destroy, which needs the FolderPath that TestPrepare sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnitTestInUnity : MonoBehaviour
{

    //--TestCategory--------------------
    const string TestCategory = "ALL";
    /// <summary>
    /// Used only in TARGET mode: a row runs when its TestNo is listed here exactly.
    /// </summary>
    static readonly string[] TestTarget = new string[] { string.Empty };
    /// <summary>
    /// Inclusive TARGET range: a row also runs when its TestNo parses to a number within it, so {5,
    /// 8} runs 5, 6, 7 and 8.
    /// </summary>
    static readonly int[] TestTargetRange = new int[] { 0, 0 };
    //----------------------------------

    UnitTestCommon TestTool;
    /// <summary>
    /// Keys and values are written verbatim as JavaScript assignments, e.g. key
    /// TestResultList['Android1080x1920']['12'] with value 'NONE&lt;tab&gt;0'. Values keep their
    /// surrounding single quotes.
    /// </summary>
    IDictionary<string, string> TestResultList = new Dictionary<string, string>();

    /// <summary>
    /// Maps each device folder name to the test categories enabled for it, filled from the
    /// testcategory resource in Initialize.
    /// </summary>
    IDictionary<string, List<string>> TestCategoryList = new Dictionary<string, List<string>>();

    /// <summary>
    /// Collects the TestNo of every selected row, written de-duplicated as TestCaseNoListNew in
    /// testcase.js.
    /// </summary>
    List<string> TestNoListNew = new List<string>();

    /// <summary>
    /// Set in Initialize to the start time as yyyyMMdd-HHmmss followed by a slash.
    /// </summary>
    public static string DateTime = string.Empty;

    /// <summary>
    /// Taken from this same GameObject; its WaitEvent coroutines and Result flag drive every wait
    /// and timeout below.
    /// </summary>
    RendererWatcher GameStateWatcher;
    /// <summary>
    /// Reset at each scene row, so the seconds logged for a case count from that scene's load, not
    /// from the case itself.
    /// </summary>
    System.Diagnostics.Stopwatch Stopwatch;

    string FolderName;

    /// <summary>
    /// Keeps the runner alive across the LoadScene calls in SetScene; otherwise its coroutines
    /// would stop and OnDestroy would write results mid-run.
    /// </summary>
    private void Awake()
    {
        //シーン遷移しても破棄されない
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine("Initialize");
    }

    IEnumerator DoTestSet()
    {
        yield return StartCoroutine(TestSet());
        // The end canvas appears only after every selected row has finished.
        Instantiate(Resources.Load<GameObject>("AutoTestEndCanvas"));
    }

    void OnDestroy()
    {
        // Writes whatever results exist when the object goes away, such as when the app quits.
        WriteResults();
    }

    void WriteResults()
    {
        // Relies on UnitTestCommon.FolderPath set in TestPrepare; the file is rewritten whole each
        // time from TestResultList.
        string filePath = UnitTestCommon.FolderPath + "js/testresult.js";
        //-------------------------------------------------------
        StreamWriter testresultWriter = File.CreateText(filePath);
        // The output is a script: FolderName first, then one 'key = value;' line per entry, the
        // format TestPrepare parses back on the next run.
        testresultWriter.WriteLine("var FolderName='" + FolderName + "';");
        foreach (KeyValuePair<string, string> kv in TestResultList)
        {
            testresultWriter.WriteLine(kv.Key + " = " + kv.Value + ";");
        }
        testresultWriter.Flush();
        testresultWriter.Close();
        //-------------------------------------------------------
    }

    IEnumerator Initialize()
    {
        DateTime = System.DateTime.Now.ToString("yyyyMMdd-HHmmss/");

        // UnitTestCommon is added at runtime, while RendererWatcher must already be on this
        // GameObject.
        TestTool = gameObject.AddComponent<UnitTestCommon>();

        GameStateWatcher = GetComponent<RendererWatcher>();
        Stopwatch = new System.Diagnostics.Stopwatch();

        //テストカテゴリ
        string testcategory = Resources.Load<TextAsset>("testcategory").text;
        string[] testcategoryList = testcategory.Split('\n');

        // The first row is the header: columns 1 onward are folder names and column 0 is ignored.
        // A header 'x<tab>Android1080x1920' and a row 'Tap<tab>◯' give
        // TestCategoryList['Android1080x1920'] = ['Tap'].
        string[] folderList = testcategoryList[0].Split('\t');
        for (int ii = 1; ii < folderList.Length; ii++)
        {
            TestCategoryList.Add(folderList[ii], new List<string>());
        }

        for (int ii = 1; ii < testcategoryList.Length; ii++)
        {
            string[] fieldList = testcategoryList[ii].Split('\t');
            string category = fieldList[0];
            for (int jj = 1; jj < folderList.Length; jj++)
            {
                // Only a cell equal to ◯ enables that category for that folder; a row with fewer
                // tab fields than the header throws here.
                if (fieldList[jj] == "◯")
                {
                    TestCategoryList[folderList[jj]].Add(category);
                }
            }
        }

        //--TestCase--------------------------------------------
        string dirName = Application.persistentDataPath + "/AutoTestResult/";
        // testcase.js is written at the AutoTestResult root, shared by all device folders;
        // TestPrepare later reopens it, so this must run first.
        Directory.CreateDirectory(dirName);

        string filePath = dirName + "testcase.js";
        StreamWriter testcaseWriter = File.CreateText(filePath);
        // The header's FolderList comes from the category table only, because the current device
        // folder is added later in TestPrepare.
        testcaseWriter.WriteLine(GetTestCaseHeader());

        List<string> testNoList = new List<string>();

        //テストケース
        string tsvdata = Resources.Load<TextAsset>("testdata").text;
        string[] tsvdataList = tsvdata.Split('\n');
        foreach (string line in tsvdataList)
        {
            string[] fieldList = line.Split('\t');
            // Rows whose first column is テスト手順 or 実行対象 are header rows and are skipped in both
            // passes over testdata.
            if (fieldList[0] == "テスト手順" || fieldList[0] == "実行対象") continue;

            TestSetTSV testSet = new TestSetTSV(fieldList);
            // Only rows with a target label become report test cases; setup-only rows have none.
            if (testSet.TestTargetLabel != string.Empty)
            {
                testcaseWriter.WriteLine("TestCaseList['" + testSet.TestNo + "'] = '" + testSet.TestTargetLabel + "\\t" + testSet.TestType + "\\t" + testSet.ResultType + "';");
                testNoList.Add(testSet.TestNo);
            }
        }

        testcaseWriter.WriteLine("var TestCaseNoList = ['" + string.Join("','", testNoList.ToArray()) + "'];");
        testcaseWriter.Flush();
        testcaseWriter.Close();
        //-----------------------------------------------------

        TestTool.RequirePermission();

        // Tests start only once permission is granted, polled every half second of real time.
        while (!TestTool.HasPermission())
        {
            yield return new WaitForSecondsRealtime(0.5f);
        }

        StartCoroutine("DoTestSet");
    }

    List<TestSetTSV> TestPrepare()
    {
        // Starts from an empty map, then refills it from any earlier testresult.js, so results of
        // earlier runs survive.
        TestResultList.Clear();

        //フォルダ名(デバイス名＋解像度)
        string filePath = Application.persistentDataPath + "/AutoTestResult/";

        // The folder is Android plus the screen size, with the language type appended when not
        // Japanese, e.g. Android1080x1920.
        FolderName = "Android";
        FolderName += Screen.width + "x" + Screen.height;

        if (!LanguageManager.IsJapanese())
        {
            FolderName += "_" + LanguageManager.Type.ToString();
        }

        // A folder missing from the category table gets an empty list, so no row passes the
        // category check below and nothing runs.
        if (!TestCategoryList.ContainsKey(FolderName))
        {
            TestCategoryList.Add(FolderName, new List<string>());
        }

        filePath += FolderName + "/";

        //ファイル作成
        Directory.CreateDirectory(filePath + "Log");
        Directory.CreateDirectory(filePath + "Results");
        Directory.CreateDirectory(filePath + "js");
        // Shared with UnitTestCommon and WriteResults; every later file path is built from it.
        UnitTestCommon.FolderPath = filePath;

        Debug.Log("(UnitTest)FolderPath=" + filePath);

        //フォルダにhtmlを作成
        TextAsset[] htmlList = Resources.LoadAll<TextAsset>("AutoTestHtml");
        // Each HTML resource is copied into the folder under its asset name, overwriting older
        // copies.
        foreach (TextAsset html in htmlList)
        {
            File.WriteAllText(filePath + html.name + ".html", html.text);
        }

        string testresultPath = filePath + "js/testresult.js";
        if (File.Exists(testresultPath))
        {
            FileStream fileStream = new FileStream(testresultPath, FileMode.Open, FileAccess.Read);
            StreamReader streamReader = new StreamReader(fileStream);
            while (!streamReader.EndOfStream)
            {
                string line = streamReader.ReadLine();
                // Reads back the 'key = value;' lines WriteResults produced. Spaces are stripped
                // from the key, the semicolon is removed and the space before the value's opening
                // quote is dropped.
                if (line.Contains("Test"))
                {
                    string[] fieldList = line.Split('=');
                    TestResultList.Add(fieldList[0].Replace(" ", string.Empty), fieldList[1].Replace(";", string.Empty).Replace(" '", "'"));
                }
            }
            streamReader.Close();
            fileStream.Close();
        }

        //--TestCase--------------------------------------------
        List<TestSetTSV> testSetList = new List<TestSetTSV>();

        //テストケース
        string tsvdata = Resources.Load<TextAsset>("testdata").text;
        string[] tsvdataList = tsvdata.Split('\n');

        List<TestSetTSV> tmpTestSetList = new List<TestSetTSV>();

        foreach (string line in tsvdataList)
        {
            string[] fieldList = line.Split('\t');
            if (fieldList[0] == "テスト手順" || fieldList[0] == "実行対象") continue;

            TestSetTSV testSet = new TestSetTSV(fieldList);

            //シーン切り替え
            if (testSet.Scene != string.Empty)
            {
                tmpTestSetList.Clear();
            }

            // Rows pile up until a selected row flushes the whole group, so setup rows run ahead
            // of the case that needs them. With scene row A, step B and case C, selecting C queues
            // A, B and C. If only B is selected, A and B run and C stays pending.
            tmpTestSetList.Add(testSet);

            string resultkey = "TestResultList['" + FolderName + "']['" + testSet.TestNo + "']";

            // Each new case number gets a placeholder NONE result with zero seconds, which the
            // NONE and NG filters read.
            if (testSet.TestNo != string.Empty && !TestResultList.ContainsKey(resultkey))
            {
                TestResultList.Add(resultkey, "'NONE\t0'");
            }

            bool ok = false;

            switch (TestCategory)
            {
                case "ALL":
                    ok = true;
                    break;
                case "NG":
                    if (testSet.TestNo != string.Empty && TestResultList[resultkey].Contains("-NG.txt"))
                    {
                        ok = true;
                    }
                    break;
                case "NONE":
                    if (testSet.TestNo != string.Empty && TestResultList[resultkey].Contains("NONE"))
                    {
                        ok = true;
                    }
                    break;
                case "TARGET":
                    if (testSet.TestNo != string.Empty)
                    {
                        // TARGET mode needs a numeric TestNo; a row with a Category passes
                        // whatever its number.
                        int testCaseNo = int.Parse(testSet.TestNo);
                        if (Array.IndexOf(TestTarget, testSet.TestNo) >= 0 || (TestTargetRange[0] <= testCaseNo && testCaseNo <= TestTargetRange[1]) || testSet.Category != string.Empty)
                        {
                            ok = true;
                        }
                    }

                    break;
                default:
                    if (testSet.TestType.Contains(TestCategory))
                    {
                        ok = true;
                    }
                    break;
            }

            if (ok)
            {
                ok = false;
                // Second filter: at least one |-separated TestType entry must be enabled for this
                // folder. An empty TestType splits to one empty entry, which matches only if the
                // list holds an empty string.
                foreach (string testCategory in testSet.TestType.Split('|'))
                {
                    //フォルダ名のテストカテゴリに該当するか
                    if (TestCategoryList[FolderName].Contains(testCategory))
                    {
                        ok = true;
                        break;
                    }
                }
            }

            if (ok)
            {
                testSetList.AddRange(tmpTestSetList);
                tmpTestSetList.Clear();
                TestNoListNew.Add(testSet.TestNo);
            }
        }

        // Derives the AutoTestResult root by cutting FolderName + '/' out of the folder path.
        // testcase.js must already exist from Initialize, because FileMode.Open does not create
        // it.
        string testcasePath = UnitTestCommon.FolderPath.Replace(FolderName + "/", string.Empty) + "testcase.js";
        FileStream testcaseStream = new FileStream(testcasePath, FileMode.Open, FileAccess.Read);
        StreamReader testcaseReader = new StreamReader(testcaseStream);
        StringBuilder sb = new StringBuilder();
        while (!testcaseReader.EndOfStream)
        {
            string line = testcaseReader.ReadLine();
            // Dropping any earlier TestCaseNoListNew line leaves a single definition after the
            // rewrite below.
            if (!line.Contains("TestCaseNoListNew"))
            {
                sb.AppendLine(line);
            }
        }
        testcaseReader.Close();
        testcaseStream.Close();

        StreamWriter testcaseWriter = new StreamWriter(testcasePath, false);

        testcaseWriter.WriteLine(sb.ToString());
        testcaseWriter.WriteLine("var TestCaseNoListNew = ['" + string.Join("','", TestNoListNew.Distinct().ToArray()) + "'];");
        testcaseWriter.Flush();
        testcaseWriter.Close();
        //-----------------------------------------------------

        return testSetList;
    }

    string GetTestCaseHeader()
    {
        // Declares the global objects that testcase.js and testresult.js assign into, then creates
        // one log and one result object per folder.
        string constValue = "var ReleaseVersion = 'v108';\n";
        constValue += "var FolderCategoryList = new Object();\n";
        constValue += "var TestLogList = new Object();\n";
        constValue += "var TestResultList = new Object();\n";
        constValue += "var TestCaseList = new Object();\n";

        string folderValue = "var FolderList = ['" + string.Join("','", new List<string>(TestCategoryList.Keys).ToArray()) + "'];\n";
        string folderCategoryValue = string.Empty;
        foreach (var kv in TestCategoryList)
        {
            folderCategoryValue += "FolderCategoryList['" + kv.Key + "'] = '" + string.Join("|", kv.Value.ToArray()) + "';\n";
        }

        string objectValue = "for (let folder of FolderList) {\n";
        objectValue += "	TestLogList[folder] = new Object();\n";
        objectValue += "	TestResultList[folder] = new Object();\n";
        objectValue += "}\n";

        return constValue + folderValue + folderCategoryValue + objectValue;
    }

    /// <summary>
    /// log controls only the per-operation screenshots and log entries.
    /// </summary>
    public IEnumerator TestSet(bool log = true)
    {
        List<TestSetTSV> testSetList = TestPrepare();

        bool testProgress = true;
        List<string> operationLogList = new List<string>();

        foreach (TestSetTSV testSet in testSetList)
        {
            // Log and result keys match the testresult.js naming, so a rerun replaces a case's
            // earlier entries.
            string logkey = "TestLogList['" + FolderName + "']['" + testSet.TestNo + "']";
            string resultkey = "TestResultList['" + FolderName + "']['" + testSet.TestNo + "']";

            //測定結果、ログをクリア
            if (testSet.TestTargetLabel != string.Empty)
            {
                Debug.Log("(UnitTest)TestNo=" + testSet.TestNo + ":" + testSet.TestTargetLabel + " Start");

                // Clears a case's old entries and files before it reruns: TestNo-* in Log and
                // Results and TestNo.* in Results, so case 1 does not touch case 12's files.
                TestResultList.Remove(logkey);
                TestResultList.Remove(resultkey);

                List<string> deleteFileList = new List<string>();

                //ログフォルダ内の対象ファイル削除
                string logPath = UnitTestCommon.FolderPath + "Log/";
                deleteFileList.AddRange(Directory.GetFiles(logPath, testSet.TestNo + "-*"));

                //結果フォルダ内の対象ファイル削除
                string resultPath = UnitTestCommon.FolderPath + "Results/";
                deleteFileList.AddRange(Directory.GetFiles(resultPath, testSet.TestNo + "-*"));
                deleteFileList.AddRange(Directory.GetFiles(resultPath, testSet.TestNo + ".*"));

                foreach (string deleteFilePath in deleteFileList)
                {
                    File.Delete(deleteFilePath);
                }
            }

            // A scene row resets the interruption state, the operation log and the stopwatch
            // before waiting up to 5 for the load.
            if (testSet.Scene != string.Empty)
            {
                //シーン設定
                SetScene(testSet);

                testProgress = true;
                operationLogList.Clear();

                Stopwatch.Reset();
                Stopwatch.Start();
                //シーンの読み込みを待機
                yield return StartCoroutine(GameStateWatcher.WaitEvent(RendererWatcher.TYPE.SCENE, 5, UnitTestCommon.SceneTable[testSet.Scene]));

                //シーンごとの描画待機
                if (testSet.Scene == "ステージ")
                {
                    //ステージはアニメーション終了まで待機
                    yield return StartCoroutine(GameStateWatcher.WaitEvent(RendererWatcher.TYPE.STAGE_ANIMATION, 5));
                }
                else if (testSet.Scene != "タイトル" && testSet.Scene != "エンディング")
                {
                    // Other scenes, except タイトル and エンディング, wait for the RENDERER event.
                    yield return StartCoroutine(GameStateWatcher.WaitEvent(RendererWatcher.TYPE.RENDERER, 5));
                }
            }
            else if (!testProgress && testSet.TestNo != string.Empty)
            {
                // Once a step in this scene has failed, each later case up to the next scene row
                // is recorded as interrupted (-NG.txt) without running its operation.
                yield return TestTool.SaveResult("テスト中断", testSet.TestNo);

                string resultFile = testSet.TestNo + "-NG.txt";

                //操作ログ
                string operationLogString = string.Empty;
                foreach (string operationLog in operationLogList)
                {
                    operationLogString += operationLog + "\t";
                }
                TestResultList.Add(logkey, "'" + operationLogString + "'");
                TestResultList.Add(resultkey, "'" + resultFile + "\t" + Stopwatch.ElapsedMilliseconds / 1000f + "'");
                WriteResults();

                continue;
            }

            if (testSet.Operation != "None")
            {
                // OperationTarget is comma-separated: for Tap it holds name, repeat count and a
                // flag to wait for; for Drag it holds the two targets.
                string[] touchTarget = testSet.OperationTarget.Split(',');

                if (log)
                {
                    //ログにスクショ保存
                    string logCaseName = TestTool.GetLogCaseName(testSet.TestNo);
                    yield return TestTool.TakeScreenShot("Log", logCaseName);
                    // Each log entry is screenshot file, operation label and elapsed seconds,
                    // comma-joined; the entries are later tab-joined into the case's log value.
                    operationLogList.Add(logCaseName + ".png," + testSet.OperationLabel + "," + Stopwatch.ElapsedMilliseconds / 1000f);
                }

                switch (testSet.Operation)
                {
                    case "Tap":
                        {
                            // Target 'Btn,3,2' clicks Btn with count 3 after waiting up to 5 for
                            // flag 2; 'Btn' alone clicks once with no flag wait.
                            int loopCnt = 1;
                            if (touchTarget.Length > 1)
                            {
                                loopCnt = int.Parse(touchTarget[1]);
                            }

                            //待機
                            if (touchTarget.Length > 2)
                            {
                                int flg = int.Parse(touchTarget[2]);
                                yield return StartCoroutine(GameStateWatcher.WaitEvent(RendererWatcher.TYPE.FLAG, 5, flg.ToString()));
                                if (!GameStateWatcher.Result)
                                {
                                    testProgress = false;
                                    // This break leaves the switch, so no click is attempted after
                                    // a missed flag.
                                    break;
                                }
                            }

                            bool ret = false;
                            // Up to 40 attempts half a second apart, about 20 seconds, before the
                            // step counts as failed.
                            for (int ii = 0; ii < 40; ii++)
                            {
                                ret = TestTool.Click(touchTarget[0], testSet.TestNo, loopCnt);
                                if (ret)
                                {
                                    break;
                                }
                                yield return new WaitForSecondsRealtime(0.5f);
                            }

                            if (!ret)
                            {
                                testProgress = false;
                            }

                            break;
                        }

                    case "Drag":
                        {
                            GameObject dragItem = null;

                            bool ret = false;
                            for (int ii = 0; ii < 40; ii++)
                            {
                                // A drag counts only when an item was picked up and the mouse-up
                                // on it succeeded; both are retried together under the same 40-try
                                // limit.
                                dragItem = TestTool.Drag(new string[] { touchTarget[0], touchTarget[1] }, testSet.TestNo);
                                Debug.Log("dragItem=" + dragItem);
                                if (dragItem != null)
                                {
                                    yield return new WaitForSecondsRealtime(0.2f);

                                    ret = TestTool.MouseUp(dragItem);

                                    if (ret)
                                    {
                                        break;
                                    }
                                }
                                yield return new WaitForSecondsRealtime(0.5f);
                            }

                            if (!ret)
                            {
                                testProgress = false;
                            }

                            break;
                        }
                }
            }

            //操作後の待機
            if (testSet.OperationWait != string.Empty)
            {
                // OperationWait is 'what,max seconds,parameter', with max defaulting to 15. A
                // RendererWatcher.TYPE name waits for that event, a nonzero number is a fixed
                // delay, and anything else is waited on as a game object name. '1.5' sleeps 1.5 s;
                // 'RENDERER,10' waits up to 10 s.
                string[] waitTarget = testSet.OperationWait.Split(',');
                float waitMaxTime = 15;
                if (waitTarget.Length > 1 && waitTarget[1] != string.Empty)
                {
                    waitMaxTime = float.Parse(waitTarget[1]);
                }

                if (Enum.IsDefined(typeof(RendererWatcher.TYPE), waitTarget[0]))
                {
                    RendererWatcher.TYPE waitTargetType = (RendererWatcher.TYPE)Enum.Parse(typeof(RendererWatcher.TYPE), waitTarget[0]);
                    string waitParameter = string.Empty;
                    if (waitTarget.Length > 2 && waitTarget[2] != string.Empty)
                    {
                        waitParameter = waitTarget[2];
                    }
                    yield return StartCoroutine(GameStateWatcher.WaitEvent(waitTargetType, waitMaxTime, waitParameter));
                }
                else
                {
                    float waitTime = 0;
                    float.TryParse(waitTarget[0], out waitTime);

                    if (waitTime != 0)
                    {
                        yield return new WaitForSecondsRealtime(waitTime);
                    }
                    else
                    {
                        yield return StartCoroutine(GameStateWatcher.WaitEvent(RendererWatcher.TYPE.GAME_OBJECT, waitMaxTime, waitTarget[0]));
                    }
                }

                // A failed wait marks the scene as interrupted for the rest of its cases.
                if (!GameStateWatcher.Result)
                {
                    testProgress = false;
                }
            }

            // Only the first comma field of ResultType is used; an interrupted case is saved as
            // テスト中断 instead.
            string[] resultType = testSet.ResultType.Split(',');
            if (!testProgress)
            {
                resultType = new string[] { "テスト中断" };
            }

            if (testSet.TestNo != string.Empty)
            {
                yield return TestTool.SaveResult(resultType[0], testSet.TestNo);

                // The recorded file is TestNo.png for スクリーンショット, TestNo-NG.txt for an interruption
                // and TestNo-OK.txt otherwise; the value pairs it with elapsed seconds,
                // tab-separated.
                string resultFile = testSet.TestNo + "-OK.txt";
                if (resultType[0] == "スクリーンショット")
                {
                    resultFile = testSet.TestNo + ".png";
                }
                else if (resultType[0] == "テスト中断")
                {
                    resultFile = testSet.TestNo + "-NG.txt";
                }

                //操作ログ
                string operationLogString = string.Empty;
                foreach (string operationLog in operationLogList)
                {
                    operationLogString += operationLog + "\t";
                }

                TestResultList.Add(logkey, "'" + operationLogString + "'");
                TestResultList.Add(resultkey, "'" + resultFile + "\t" + Stopwatch.ElapsedMilliseconds / 1000f + "'");
                // Written after every case, so results so far are on disk before the next case
                // starts.
                WriteResults();
            }
        }
    }

    void SetScene(TestSetTSV testSet)
    {
        //前に開いていたシーンを削除
        GameObject sceneTransitionObj = GameObject.Find("SceneTransition");
        if (sceneTransitionObj != null)
        {
            Destroy(sceneTransitionObj);
        }

        //演出が止まったとき用、Fader
        GameObject faderObj = GameObject.Find("FadeScreen(Clone)");
        if (faderObj != null)
        {
            Destroy(faderObj);
        }


        // Save data is wiped on every scene row, so each scene starts only with the state its
        // UserData lists.
        PlayerPrefs.DeleteAll();
        if (testSet.UserData.Contains("全ステージクリア"))
        {
            PlayerPrefs.SetInt("ClearStage", 23);
        }

        if (testSet.UserData.Contains("全ステージヒント解放"))
        {
            for (int ii = 1; ii <= 23; ii++)
            {
                StageDataManager.OpenHint(StageDataManager.HINT_TYPE.STAGE, ii, 2);
            }
        }

        // Per-stage hints are |-separated entries such as ステージヒント解放-1-1, meaning stage 1, with the
        // last number lowered by one before OpenHint.
        if (testSet.UserData.Contains("ステージヒント解放-"))
        {
            //ステージヒント解放-1-1
            string[] subSetList = testSet.UserData.Split('|');
            foreach (string subSet in subSetList)
            {
                if (subSet.Contains("ステージヒント解放-"))
                {
                    string[] dataList = subSet.Split('-');
                    StageDataManager.OpenHint(StageDataManager.HINT_TYPE.STAGE, int.Parse(dataList[1]), int.Parse(dataList[2]) - 1);
                }
            }


        }

        if (testSet.UserData.Contains("全ワーカー解放"))
        {
            //ワーカー解放
            for (int ii = 1; ii <= 15; ii++)
            {
                StageDataManager.OpenCharacterData(ii);
            }
        }

        if (testSet.UserData.Contains("全ワーカーヒント解放"))
        {
            //ワーカーヒント解放
            for (int ii = 1; ii <= 15; ii++)
            {
                StageDataManager.OpenHint(StageDataManager.HINT_TYPE.CHARACTER, ii, 1);
            }
        }

        //チュートリアル
        if (testSet.UserData.Contains("ワーカーチュートリアル"))
        {
            PlayerPrefs.SetInt("ShowTutorialWorker", 1);
        }

        // A substring check, so ワーカーチュートリアル and 移動チュートリアル also set ShowTutorial.
        if (testSet.UserData.Contains("チュートリアル"))
        {
            PlayerPrefs.SetInt("ShowTutorial", 1);
        }

        if (testSet.UserData.Contains("移動チュートリアル"))
        {
            PlayerPrefs.SetInt("ShowTutorialMove", 1);
        }

        //オープニング
        if (testSet.UserData.Contains("オープニング"))
        {
            PlayerPrefs.SetInt("ShowOpeningl", 1);
        }

        PlayerPrefs.Save();

        int selectedStage = 1;
        //ステージは番号を抽出
        if (testSet.Scene.Contains("ステージ") && testSet.Scene != "ステージ選択")
        {
            selectedStage = int.Parse(testSet.Scene.Replace("ステージ", string.Empty));
            testSet.Scene = "ステージ";
        }
        // Scenes other than numbered stages keep stage 1.
        StageDataManager.SelectedStageNum = selectedStage;

        //シーン遷移
        SceneManager.LoadScene(UnitTestCommon.SceneTable[testSet.Scene]);
    }

    /// <summary>
    /// One tab-separated row of the testdata resource; an empty string marks an unused column.
    /// </summary>
    class TestSetTSV
    {
        public string Category;
        public string Scene;
        public string UserData;
        public string TestType;
        public string TestNo;

        public string Operation;
        public string OperationTarget;
        public string OperationWait;

        public string TestTargetLabel;
        public string OperationLabel;
        public string ResultType;

        public TestSetTSV(string[] fieldList)
        {
            SetField(fieldList);
        }

        public void SetField(string[] fieldList)
        {
            // Fixed column order; a row with fewer than 11 fields, such as an empty line, throws
            // IndexOutOfRangeException.
            int index = 0;
            Category = fieldList[index++];
            Scene = fieldList[index++];
            UserData = fieldList[index++];
            OperationLabel = fieldList[index++];
            Operation = fieldList[index++];
            OperationTarget = fieldList[index++];
            OperationWait = fieldList[index++];
            TestNo = fieldList[index++];
            TestType = fieldList[index++];
            TestTargetLabel = fieldList[index++];
            ResultType = fieldList[index++];
        }
    }
}
