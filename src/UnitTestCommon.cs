/*
 * Drives and records automated UI tests on Android. WriteoutObjectPosition scans the active
 * scene's Buttons and 2D colliders into a table from name to screen position and logs that table
 * to a text file. Click and Drag look targets up in this table, then raycast the UI or hit-test
 * colliders and send click or mouse messages. Results are written under FolderPath as screenshots,
 * taken through an Android Java object, and as text files, and GetLogCaseName numbers the log
 * files per case through CaseName and CaseLogCnt. RequirePermission creates that Java object, so
 * it must run before TakeScreenShot or HasPermission.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnitTestCommon : MonoBehaviour
{
    public static string FolderPath;
    /// <summary>
    /// The current case and how many log files it has produced so far; only GetLogCaseName changes
    /// them.
    /// </summary>
    private string CaseName = string.Empty;
    private int CaseLogCnt;

    private AndroidJavaObject AndroidUtility;
    /// <summary>
    /// Maps a result type to the scene name it expects, and SaveResult treats any type found among
    /// these keys as a scene check.
    /// </summary>
    public static IDictionary<string, string> SceneTable = new Dictionary<string, string>{
        {"タイトル","Title"},
        {"エンディング","Ending"},
        {"ステージ選択","StageSelect"},
        {"ステージ","MainStage"}
    };

    public IEnumerator SaveResult(string type, string caseName)
    {
        // An empty caseName reuses the current case.
        if (caseName == string.Empty) caseName = CaseName;
        string resultFile = string.Empty;
        bool resultOK = false;
        string resultDetail = string.Empty;

        //スクリーンショットかセリフは画像のみ出力
        if (type == "スクリーンショット" || type == "セリフ")
        {
            yield return TakeScreenShot("Results", caseName);
            resultFile = caseName + ".png";
        }
        else if (type == "テスト中断")
        {
            //テスト中断はなにもしない
            resultDetail = "操作対象が存在しないためテスト中断";
        }
        //シーン切り替えならログ画像の出力。PassFail判定のためログも出力
        else if (SceneTable.ContainsKey(type))
        {
            // Passes only if the active scene is the mapped one, so "タイトル" passes only in "Title".
            // "テスト中断" never sets resultOK, so it always ends in -NG.
            resultOK = SceneManager.GetActiveScene().name == SceneTable[type];
            resultDetail = "Scene=" + SceneManager.GetActiveScene().name;
        }
        // Any type that produced a detail text gets a numbered Log screenshot and a Results text
        // file named with -OK or -NG. Types that match no branch write nothing.
        if(resultDetail != string.Empty)
        {
            yield return TakeScreenShot("Log", GetLogCaseName(caseName));
            resultFile = caseName + (resultOK ? "-OK" : "-NG");
            SaveText("Results", resultFile, resultDetail);
            resultFile += ".txt";
        }
    }

    public bool Click(string objectName, string caseName, int loopCnt)
    {
        Debug.Log("(UnitTest)Click " + objectName);

        // Keys in the table carry a "Button:" or "Collider:" prefix, so objectName must be given
        // in that form. The lookup also rewrites the Log position file.
        IDictionary<string, Vector2> positionDic = WriteoutObjectPosition(caseName, new string[] { objectName });
        if (!positionDic.ContainsKey(objectName))
        {
            return false;
        }
        Vector2 position = positionDic[objectName];
        Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);
        if (!screenRect.Contains(position))
        {
            return false;
        }

        bool clicked = false;
        GameObject tappedObject = null;

        // Each iteration tries both the collider tap and the UI click, and the return value
        // reflects only the last iteration.
        for (int i = 0; i < loopCnt; i++)
        {
            tappedObject = TapObject(objectName, position, true);
            clicked = ClickUIObject(objectName, position);
        }

        Debug.Log("(UnitTest)Click " + positionDic[objectName] + " " + (clicked || (tappedObject != null) && objectName.Contains(tappedObject.name)));
        return clicked || ((tappedObject != null) && objectName.Contains(tappedObject.name));
    }

    /// <summary>
    /// Only the topmost raycast hit is used. If that hit is not a Button, the nearest parent Button
    /// takes its place, so a click on a button's label still reaches the button.
    /// </summary>
    public bool ClickUIObject(string objectName, Vector2 position)
    {
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        List<RaycastResult> raycastResults = new List<RaycastResult>();

        pointer.position = position;
        pointer.button = PointerEventData.InputButton.Left;
        EventSystem.current.RaycastAll(pointer, raycastResults);
        if (raycastResults.Count == 0)
        {
            return false;
        }
        GameObject targetObj = raycastResults[0].gameObject;
        if (targetObj.GetComponent<Button>() == null)
        {
            Button targetButton = targetObj.GetComponentInParent<Button>();
            if (targetButton != null)
            {
                targetObj = targetButton.gameObject;
            }
        }
        // Matches by containment, so "Button:Menu/Start" matches an object named "Start".
        if (objectName.Contains(targetObj.name))
        {
            // Invokes the click handler directly, without separate pointer-down or pointer-up
            // events.
            ExecuteEvents.Execute<IPointerClickHandler>(targetObj, pointer, (handler, eventData) => handler.OnPointerClick(((PointerEventData)eventData)));
            return true;
        }
        return false;
    }

    public GameObject TapObject(string objectName, Vector2 position, bool up)
    {
        if (GameObject.Find("GameManager") == null)
        {
            return null;
        }
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Gating applies only while the game runs; when timeScale is 0, taps go through whatever
        // the event state is.
        if (Time.timeScale > 0)
        {
            if (gameManager.EventState == "Waiting" || !(gameManager.TouchEventAcceptable))
            {
                return null;
            }
        }
        Vector2 worldPosition = Camera.main.ScreenToWorldPoint(position);
        // Only the first collider at the point is considered. DontRequireReceiver keeps objects
        // without mouse handlers from raising errors.
        Collider2D[] results = Physics2D.OverlapPointAll(worldPosition);
        if (results.Length > 0 && objectName.Contains(results[0].gameObject.name))
        {
            results[0].gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            if (up)
            { 
                results[0].gameObject.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                results[0].gameObject.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
            }
            return results[0].gameObject;
        }
        return null;
    }
    /// <summary>
    /// objectName[0] is the object to drag and objectName[1] is the destination. Unlike TapObject,
    /// a paused game refuses the drag.
    /// </summary>
    public GameObject Drag(string[] objectName, string caseName)
    {
        Debug.Log("(UnitTest)Drag " + objectName[0] + " to " + objectName[1]);

        if (GameObject.Find("GameManager") == null)
        {
            return null;
        }
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        if ((Time.timeScale == 0) || (gameManager.EventState == "Waiting") || !(gameManager.TouchEventAcceptable))
        {
            return null;
        }

        IDictionary<string, Vector2> positionDic = WriteoutObjectPosition(caseName, objectName);
        if (!positionDic.ContainsKey(objectName[0]) || !positionDic.ContainsKey(objectName[1]))
        {
            return null;
        }

        // Sends only OnMouseDown, then moves the object to the destination's world point; the
        // release is left to MouseUp.
        GameObject targetObject = TapObject(objectName[0], positionDic[objectName[0]],false);
        if (targetObject != null)
        {
            if(!objectName[0].Contains(targetObject.name))
            {
                return null;
            }
            targetObject.transform.position = Camera.main.ScreenToWorldPoint(positionDic[objectName[1]]);
        }
        return targetObject;
    }
    public bool MouseUp(GameObject target)
    {
        target.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
        // Returns true when the object has deactivated itself in response to the release.
        return !target.activeSelf;
    }

    public IEnumerator TakeScreenShot(string folder, string caseName)
    {
        string dirName= FolderPath + folder + "/";
        if (!System.IO.Directory.Exists(dirName))
        {
            System.IO.Directory.CreateDirectory(dirName);
        }
        string filename = caseName + ".png";
        string filePath = dirName + filename;
        Debug.Log("(UnitTest)TakeScreenShot " + filePath);
        // Freezes the game during capture and restores the previous scale afterwards. If the game
        // was already paused, the saved scale stays 0, so nothing is restored.
        float timeScale = 0.0f;
        if (Time.timeScale > 0)
        {
            timeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        yield return new WaitForEndOfFrame();
        // Uses the Java object created by RequirePermission.
        AndroidUtility.CallStatic<bool>("saveScreenShot", filePath);
        yield return new WaitForEndOfFrame();
        if (timeScale > 0)
        {
            Time.timeScale = timeScale;
        }
    }

    /// <summary>
    /// Returns null when the file is missing; otherwise ImageConversion.LoadImage decodes the whole
    /// file into a texture.
    /// </summary>
    private Texture2D GetTexture2D(string filePath)
    {
        if (!File.Exists(filePath)) return null;
        FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        BinaryReader bin = new BinaryReader(fileStream);
        byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);
        bin.Close();

        Texture2D texture = new Texture2D(Screen.width, Screen.height);
        ImageConversion.LoadImage(texture, values);

        return texture;
    }

    /// <summary>
    /// Log screenshots are skipped. A 0.2-second unscaled wait precedes reading the image back. The
    /// image is then compared pixel by pixel with a reference image whose path has "/Result/"
    /// replaced, and the method writes a _diff.png that is black where pixels match and red where
    /// they differ.
    /// </summary>
    private IEnumerator SaveDiffImage(string filePath)
    {
        if (filePath.Contains("/Log/"))
        {
            yield break;
        }

        float time = 0.0f;
        while (time < 0.2f)
        {
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        Texture2D currentImage = GetTexture2D(filePath);
        Texture2D expectedImage = GetTexture2D(filePath.Replace("/Result/", "/Result_v108/"));

        if (currentImage == null || expectedImage == null)
        {
            Debug.Log("(UnitTest)TakeScreenShot Error-GetImage");
            yield break;
        }

        Color[] currentResult = currentImage .GetPixels();
        Color[] expectedResult =  expectedImage.GetPixels();
        int samePixels = 0;
        Color[] resultDiff = new Color[currentResult.Length];
        for (int i = 0; i < currentResult.Length; i++)
        {
            if (currentResult[i] == expectedResult[i])
            {
                samePixels++;
                resultDiff[i] = Color.black;
            }
            else
            {
                resultDiff[i] = Color.red;
            }
        }
        Texture2D diffImage = new Texture2D(Screen.width, Screen.height);
        diffImage.SetPixels(resultDiff);
        byte[] data = diffImage.EncodeToPNG();
        File.WriteAllBytes(filePath.Replace(".png", "_diff.png"), data);
        // For example, 900 matching pixels out of 1000 logs 90%.
        Debug.Log("(UnitTest)TakeScreenShot " + " " + samePixels + "/" + currentResult.Length + " " + ((float)samePixels / currentResult.Length) * 100 + "%");
    }
    public IDictionary<string, Vector2> WriteoutObjectPosition(string caseName, string[] targetNames)
    {
        Scene scene = SceneManager.GetActiveScene();
        // Covers every root object's children, and GetComponentsInChildren skips inactive ones.
        // The dictionary holds every object found, while targetNames appears only in the log
        // header.
        List<GameObject> rootGameObjects = new List<GameObject>(scene.rootCount);
        scene.GetRootGameObjects(rootGameObjects);
        IDictionary<string, Vector2> result = new Dictionary<string, Vector2>();
        System.Text.StringBuilder logMessage = new System.Text.StringBuilder("Target - " + string.Join(",", targetNames) + "\n");
        //ゲームに依存するのでUnitTestと分離するべき
        float zoomRatio = (100.0f / Utility.GetCanvasRatio());
        foreach (GameObject gameObject in rootGameObjects)
        {
            Button[] buttons = gameObject.GetComponentsInChildren<Button>();

            foreach (Button button in buttons)
            {
                string parentName = button.transform.parent != null ? button.transform.parent.name + "/" : string.Empty;

                Vector3[] worldCorners = new Vector3[4];
                button.transform.GetComponent<RectTransform>().GetWorldCorners(worldCorners);
                // The button's center is the midpoint of world corner 0 (bottom-left) and corner 2
                // (top-right).
                Vector2 worldPosition = new Vector2(worldCorners[0].x / 2 + worldCorners[2].x / 2, worldCorners[0].y / 2 + worldCorners[2].y / 2);
                worldPosition.x -= Camera.main.transform.position.x;
                // Only the camera's x is subtracted. With zoomRatio 100 on a 1080x1920 screen, the
                // relative world point (1.5, -2) maps to (690, 760).
                Vector2 screenPosition = new Vector2(worldPosition.x * zoomRatio + Screen.width / 2f, worldPosition.y * zoomRatio + Screen.height / 2f);
                string objName = "Button:" + parentName + button.name;
                int cnt = 2;
                string baseName = objName;
                // Duplicate names get suffixes starting at 2, so a second "Button:Menu/OK" becomes
                // "Button:Menu/OK2".
                while (result.ContainsKey(objName))
                {
                    objName = baseName + cnt;
                    cnt++;
                }
                logMessage.Append(objName + "\t" + worldPosition + "\t" + screenPosition + "\n");
                result.Add(objName, screenPosition);
            }

            Collider2D[] collider2Ds = gameObject.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D collider in collider2Ds)
            {
                Vector2 worldPosition = collider.bounds.center;
                worldPosition.x -= Camera.main.transform.position.x;
                Vector2 screenPosition = new Vector2(worldPosition.x * zoomRatio + Screen.width / 2f, worldPosition.y * zoomRatio + Screen.height / 2f);
                string objName = "Collider:" + collider.name;
                int cnt = 2;
                string baseName = objName;
                while (result.ContainsKey(objName))
                {
                    objName = baseName + cnt;
                    cnt++;
                }
                result.Add(objName, screenPosition);
                logMessage.Append(objName + "\t" + worldPosition + "\t" + screenPosition + "\n");
            }
        }
        SaveText("Log", caseName, logMessage.ToString());
        return result;
    }

    public string SaveText(string folder, string caseName, string text)
    {
        string dirName = FolderPath + "/" + folder + "/";
        if (!System.IO.Directory.Exists(dirName))
        {
            System.IO.Directory.CreateDirectory(dirName);
        }
        // Log files take a numbered name, and this call advances the case's counter.
        if (folder == "Log")
        {
            caseName = GetLogCaseName(caseName);
        }
        string filePath = dirName + caseName + ".txt";
        // An existing file is replaced, not appended to.
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
        var sw = System.IO.File.CreateText(filePath);
        sw.WriteLine(text);
        sw.Flush();
        sw.Close();
        return caseName + ".txt";
    }

    public string GetLogCaseName(string caseName)
    {
        // A new non-empty name restarts the count, and an empty name continues the current case.
        // For example, "A" gives "A-001", "A" again gives "A-002", then "B" gives "B-001", and ""
        // gives "B-002".
        if (caseName != string.Empty && CaseName != caseName)
        {
            CaseName = caseName;
            CaseLogCnt = 0;
        }
        CaseLogCnt++;
        return CaseName + "-" + CaseLogCnt.ToString("000");
    }

    public void RequirePermission()
    {
        // The Java helper is created only once and reused by TakeScreenShot and HasPermission.
        if (AndroidUtility == null)
        {
            AndroidUtility = new AndroidJavaObject("com.zalrito.autotest.AutoTestUtility");
        }
        AndroidUtility.CallStatic("requirePermission");
    }

    public bool HasPermission()
    {
        // Depends on RequirePermission having created AndroidUtility.
        return AndroidUtility.CallStatic<bool>("hasPermission");
    }
}
