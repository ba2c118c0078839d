// The example host's scene builder: creates what each scene would hold in the editor and wires
// the inspector fields, mostly with the game's prefabs from Resources. No game logic lives here.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Build is the hook Host.Start installs as EngineLoop.SceneBuilder and is called with the name
    /// of each scene that loads. Every scene first gets the common camera, event system, sounds and
    /// canvas, then its own objects on that canvas. Prefabs, sprites and clips are loaded by path
    /// from Resources, so a renamed resource leaves a null field rather than raising an error here.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>Prefabs of DialogBuilder's index list; index 0 depends on the scene.</summary>
        static readonly string[] DialogNames = {
            null, "ClearDialog", "GameOverDialog", "HintList", null, "ItemDialog", null, "TutorialDialog",
            "SettingDialog", "WorkerDialog", "Warning", "ItemDisable", "ContinueDialog", "TutorialWorkerDialogCanvas",
            "TutorialMove", "ReviewDialogCanvas", "WorkerMaxDialogCanvas", "ShareDialogCanvas"
        };

        public static void Build(string scene)
        {
            Transform canvas = BuildCommon();
            // A DontDestroyObject surviving from an earlier scene makes a new one unnecessary, but
            // Title always builds one; Share relies on that duplicate removing itself.
            if (GameObject.Find("DontDestroyObject") == null || scene == "Title")
            {
                BuildDontDestroyObject();
            }
            switch (scene)
            {
                case "Title": BuildTitle(canvas); break;
                case "StageSelect": BuildStageSelect(canvas); break;
                case "MainStage": BuildMainStage(canvas); break;
                case "DailyReport": BuildDailyReport(canvas); break;
                case "Ending": BuildEnding(canvas); break;
                // This is thrown after BuildCommon has already created its objects.
                default: throw new ArgumentException("Unknown scene " + scene);
            }
        }

        static GameObject Make(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            // SetParent with worldPositionStays false keeps local values, so positions set later
            // are relative to the parent.
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        static GameObject MakeUI(string name, Transform parent, float x, float y, float width, float height, params Type[] components)
        {
            GameObject go = Make(name, parent);
            // Adding a RectTransform replaces the plain Transform before the listed components go
            // on. Positions are in the parent's units: under the canvas, which is scaled 0.01, y =
            // 500 sits five world units above its centre.
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.localPosition = new Vector3(x, y, 0);
            rect.sizeDelta = new Vector2(width, height);
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        static Button MakeButton(string name, Transform parent, float x, float y, string labelKey, UnityAction onClick)
        {
            // Every button is 300 by 120 canvas units.
            GameObject go = MakeUI(name, parent, x, y, 300, 120, typeof(Image), typeof(Button));
            Button button = go.GetComponent<Button>();
            button.onClick.AddListener(onClick);
            if (labelKey != null)
            {
                // The label fills the whole button; a null key, as for StageSelect's Left and
                // Right, leaves the button without a label.
                MakeUI("Label", go.transform, 0, 0, 300, 120, typeof(LocalizedText)).GetComponent<LocalizedText>().key = labelKey;
            }
            return button;
        }

        static void MakeSound(string name, string clip)
        {
            AudioSource source = Make(name, null, typeof(AudioSource)).GetComponent<AudioSource>();
            // These are root objects that stay silent until something plays them; a missing clip
            // leaves clip null.
            source.playOnAwake = false;
            source.clip = Resources.Load<AudioClip>(clip);
        }

        /// <summary>Every scene: camera with Utility, event system, the UI sounds and the dialogs' canvas.</summary>
        static Transform BuildCommon()
        {
            GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(Utility));
            // The MainCamera tag is what Camera.main finds, which Host's screen projections and
            // BuildDailyReport depend on.
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.GetComponent<Camera>().orthographicSize = 9.6f;
            // No input module is added; Host delivers clicks itself, through ExecuteEvents and
            // raycasts on EventSystem.current.
            Make("EventSystem", null, typeof(EventSystem));
            MakeSound("ClickSound", "Sound/se001");
            MakeSound("ClickSound2", "Sound/se002");
            MakeSound("CloseSound", "Sound/se003");
            // The canvas follows the camera, 100 canvas units to a world unit.
            GameObject canvas = Make("Canvas", camera.transform, typeof(Canvas));
            // At local z 10 under a camera at z -10, the canvas lies at world z 0. Its 1080 by
            // 1920 units at scale 0.01 make 10.8 by 19.2 world units, the height being twice the
            // camera's orthographicSize of 9.6.
            canvas.transform.localPosition = new Vector3(0, 0, 10);
            canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            // The Canvas component brings a RectTransform with it, which this GetComponent relies
            // on.
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
            return canvas.transform;
        }

        /// <summary>
        /// Fills an array of DialogNames' length, 18: slots with a null name stay null, and slot 0
        /// takes dialog0, e.g. "MenuDialog" in MainStage or "EndingScreen" in Ending. Each prefab
        /// loads from Resources under Prefabs/.
        /// </summary>
        static void SetDialogs(DialogBuilder builder, Transform parent, string dialog0)
        {
            // The dialogs are parented to the canvas passed in, not to the builder's own object.
            builder.Parent = parent.gameObject;
            builder.Dialog = new GameObject[DialogNames.Length];
            for (int i = 0; i < DialogNames.Length; i++)
            {
                string name = i == 0 ? dialog0 : DialogNames[i];
                if (name != null) builder.Dialog[i] = Resources.Load<GameObject>("Prefabs/" + name);
            }
        }

        static void BuildDontDestroyObject()
        {
            // It carries a looping BGM source and the initializer, ad, review and share
            // components; Share finds this object by its name.
            GameObject keep = Make("DontDestroyObject", null);
            AudioSource bgm = keep.AddComponent<AudioSource>();
            bgm.clip = Resources.Load<AudioClip>("Sound/bgm1");
            bgm.loop = true;
            keep.AddComponent<GameInitializer>();
            keep.AddComponent<AdManager>();
            keep.AddComponent<ReviewManager>();
            keep.AddComponent<ShareSNS>();
        }

        static GameManager BuildGameManager(Transform canvas, int stageNum, string dialog0)
        {
            // The root is named GameManager because Host finds it by that name for its event state
            // and sound.
            GameObject managerObject = Make("GameManager", null, typeof(AudioSource));
            GameManager manager = managerObject.AddComponent<GameManager>();
            // Title passes 24 and Ending 25, the positions, counting from one, of the opening and
            // ending entries in StageDataList.STAGES_DATA_JSON; MainStage passes 0.
            managerObject.AddComponent<StageMaker>().StageNum = stageNum;
            DialogBuilder builder = canvas.gameObject.AddComponent<DialogBuilder>();
            SetDialogs(builder, canvas, dialog0);
            manager.DialogBldr = builder;
            manager.CommentPrefab = Resources.Load<GameObject>("Prefabs/Comment");
            GameObject subtitleRoot = MakeUI("SubtitleRoot", canvas, 0, 0, 1080, 200);
            manager.Subtitle = MakeUI("Subtitle", subtitleRoot.transform, 0, 0, 1000, 150, typeof(Text)).GetComponent<Text>();
            return manager;
        }

        static void BuildTitle(Transform canvas)
        {
            GameManager manager = BuildGameManager(canvas, 24, "StageDialog");
            DialogBuilder builder = manager.DialogBldr;

            GameObject titleCanvas = MakeUI("TitleCanvas", canvas, 0, 0, 1080, 1920, typeof(Canvas), typeof(Animator));
            // Built disabled, so Show hides its texts and buttons and Click refuses them until the
            // game enables the canvas.
            titleCanvas.GetComponent<Canvas>().enabled = false;
            MakeUI("Logo", titleCanvas.transform, 0, 500, 900, 300, typeof(Image));
            // The lambdas capture the builder, but Share looks up ShareSNS only when a share
            // button is clicked.
            MakeButton("Setting", titleCanvas.transform, -360, -800, "button_Setting_1", () => builder.StartDialog(DialogBuilder.DIALOG_INDEX_SETTING));
            MakeButton("Tutorial", titleCanvas.transform, 0, -800, "button_Tutorial_1", () => builder.StartDialog(DialogBuilder.DIALOG_INDEX_TUTORIAL));
            MakeButton("Twitter", titleCanvas.transform, 360, -800, "button_Twitter_Square_1", () => Share().ShareSNS_Common(true));
            MakeButton("LINE", titleCanvas.transform, 360, -650, "button_LINE_Square_1", () => Share().ShareSNS_Common(false));

            // GameObject33 is the name that the opening entry of the stage data taps to move to
            // StageSelect. Its collider spans 10.8 by 6 world units, the canvas width, and starts
            // disabled, so Host.Tap refuses it until it is enabled.
            GameObject start = Make("GameObject33", manager.transform, typeof(SpriteRenderer), typeof(GameElementController));
            BoxCollider2D collider = start.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(10.8f, 6);
            collider.enabled = false;
        }

        /// <summary>The kept DontDestroyObject's ShareSNS (a second one made by Title destroys itself).</summary>
        static ShareSNS Share()
        {
            // Looked up by name at click time, not at build time.
            return GameObject.Find("DontDestroyObject").GetComponent<ShareSNS>();
        }

        static void BuildStageSelect(Transform canvas)
        {
            GameObject background = MakeUI("BackGround", canvas, 0, 0, 1080, 1920, typeof(Image));
            // With raycastTarget off, the full-screen background never counts as covering the
            // buttons in Host's reachability test.
            background.GetComponent<Image>().raycastTarget = false;
            GameObject listObject = MakeUI("ButtonListMaker", canvas, 0, 100, 900, 1200);
            DialogBuilder builder = listObject.AddComponent<DialogBuilder>();
            // This builder and the WorkerButtons one below each have their own dialog array,
            // differing in slot 0.
            SetDialogs(builder, canvas, "StageDialog");

            ButtonListMaker list = listObject.AddComponent<ButtonListMaker>();
            list.ButtonPrefab = Resources.Load<GameObject>("Prefabs/StageButton");
            list.BackGround = background.GetComponent<Image>();
            list.BackGroundSprite = new Sprite[4];
            // Four sprites, UI/bg_StageSelect1 to UI/bg_StageSelect4.
            for (int i = 0; i < 4; i++) list.BackGroundSprite[i] = Resources.Load<Sprite>("UI/bg_StageSelect" + (i + 1));
            // The page buttons move by -1 and +1 and have no label.
            list.LeftButton = MakeButton("Left", canvas, -400, -650, null, () => list.OnClickPageMoveButton(-1));
            list.RightButton = MakeButton("Right", canvas, 400, -650, null, () => list.OnClickPageMoveButton(1));
            list.PageNumberLabel = MakeUI("PageNumber", canvas, 0, -650, 200, 80, typeof(Image)).GetComponent<Image>();

            Button guide = MakeButton("CharacterGuideButton", canvas, 0, -820, "button_WorkerGuide_1", () => builder.StartDialog(DialogBuilder.DIALOG_INDEX_WORKER_LIST));
            MakeUI("Progress", guide.transform, 200, 0, 160, 80, typeof(Text));
            MakeUI("NewLabel", guide.transform, -200, 50, 120, 60, typeof(Image));
            list.CharacterGuideButton = guide.gameObject;

            // Worker buttons (ButtonController) whose parent's builder opens their dialogs: the comic
            // (value 16) in the worker dialog, dialog 0; a locked worker's hint list.
            GameObject workers = MakeUI("WorkerButtons", canvas, 0, 820, 1080, 150);
            SetDialogs(workers.AddComponent<DialogBuilder>(), canvas, "WorkerDialog");
            GameObject comic = MakeUI("ComicButton", workers.transform, 400, 0, 200, 120, typeof(Image), typeof(Button), typeof(ButtonController));
            ButtonController comicButton = comic.GetComponent<ButtonController>();
            // 16 is the workerID of the character entry whose images are the three comic pages.
            comicButton.ButtonValue = 16;
            comicButton.NewLabel = MakeUI("NewLabel", comic.transform, -80, 40, 80, 40, typeof(Image));
            comic.GetComponent<Button>().onClick.AddListener(comicButton.OnClickWorkerButton);
            GameObject worker = MakeUI("WorkerButton", workers.transform, 160, 0, 200, 120, typeof(Image), typeof(Button), typeof(ButtonController));
            ButtonController workerButton = worker.GetComponent<ButtonController>();
            workerButton.ButtonValue = 1;
            // The locked worker's button is wired to the Closed handler instead.
            worker.GetComponent<Button>().onClick.AddListener(workerButton.OnClickWorkerButtonClosed);
        }

        static void BuildMainStage(Transform canvas)
        {
            GameManager manager = BuildGameManager(canvas, 0, "MenuDialog");

            GameObject itemList = Make("ItemList", null);
            // The item list is a root object scaled like the canvas, so the five slots at x = -400
            // + 200 i sit at -4, -2, 0, 2 and 4 world units.
            itemList.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            GameObject back = MakeUI("ItemListBackGround", itemList.transform, 0, -860, 1080, 200, typeof(Image));
            back.GetComponent<Image>().raycastTarget = false;
            GameObject listObject = Make("ItemListManager", itemList.transform);
            ItemListManager items = listObject.AddComponent<ItemListManager>();
            items.ItemListBackGround = back;
            // Five slots, the count Show prints in its items line.
            items.ItemList = new GameObject[5];
            GameObject slot = Resources.Load<GameObject>("Prefabs/ItemSlot");
            for (int i = 0; i < items.ItemList.Length; i++)
            {
                GameObject item = UnityEngine.Object.Instantiate(slot, listObject.transform);
                item.transform.localPosition = new Vector3(-400 + 200 * i, 0, 0);
                // Each slot is handed the manager directly rather than looking it up.
                item.GetComponent<ItemInListController>().GameMgr = manager;
                items.ItemList[i] = item;
            }
            manager.ItemListMgr = items;

            DialogBuilder builder = manager.DialogBldr;
            // StartDialog is called here without an index.
            MakeButton("MenuButton", canvas, 390, 880, "button_Menu_1", () => builder.StartDialog());
            GameObject bgm = Make("BGMButton", manager.transform, typeof(SpriteRenderer), typeof(GameElementController));
            bgm.tag = "ChildOfDialog";
            // Scaled to zero, with its collider disabled, so it neither shows nor takes taps.
            bgm.transform.localScale = Vector3.zero;
            bgm.AddComponent<BoxCollider2D>().enabled = false;

            BuildLoadingIndicator(canvas);
        }

        /// <summary>The indicator ShareSNS shows while a tweet's image downloads.</summary>
        static void BuildLoadingIndicator(Transform canvas)
        {
            GameObject loading = Make("LoadingIndicator", canvas);
            // The indicator is inactive until something activates it.
            MakeUI("Indicator", loading.transform, 0, 0, 200, 200, typeof(Image), typeof(Loading)).SetActive(false);
        }

        static void BuildDailyReport(Transform canvas)
        {
            GameObject reportObject = Make("DailyReport", canvas);
            AudioSource typing = reportObject.AddComponent<AudioSource>();
            typing.clip = Resources.Load<AudioClip>("Sound/se004b");
            typing.loop = true;
            DailyReportController report = reportObject.AddComponent<DailyReportController>();
            // Camera.main resolves because BuildCommon has already made the tagged camera.
            report.util = Camera.main.GetComponent<Utility>();
            report.ReportImage = new GameObject[2];
            report.ReportImage[0] = MakeUI("ReportImage", canvas, 0, -200, 900, 900, typeof(Image));
            report.ReportImage[1] = MakeUI("ReportImageAd", canvas, 0, -200, 900, 900, typeof(Image));
            report.DailyReportTextUI = MakeUI("DailyReportText", canvas, 0, -200, 800, 800, typeof(Text)).GetComponent<Text>();
            MakeUI("Writing", canvas, 0, 800, 600, 100, typeof(LocalizedText)).GetComponent<LocalizedText>().key = "daily_report_1";

            // The instance is renamed without "(Clone)" so Host can find it as StageDialog;
            // Instantiate throws if the prefab fails to load.
            GameObject dialog = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/StageDialog"), canvas);
            dialog.name = "StageDialog";
            dialog.transform.localPosition = new Vector3(0, 400, 0);
        }

        static void BuildEnding(Transform canvas)
        {
            // Stage 25, with EndingScreen as dialog 0.
            BuildGameManager(canvas, 25, "EndingScreen");
            BuildLoadingIndicator(canvas);
        }
    }
}
