// The example host's commands: start a run, tap, click, drag, wait and show, each followed by
// frames until the effects settle. Tests drive the game through the same commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Holds no state of its own: every command works on the engine and scene that Start set up,
    /// and objects are looked up by hierarchy path on each call, never cached. Tap, Click and Drag
    /// end with Settle, so the next command sees a scene at rest, while Wait only advances time. A
    /// name that no longer matches makes Find throw an ArgumentException, which Program prints as
    /// an error.
    /// </summary>
    public static class Host
    {
        /// <summary>A fresh engine with the save data in dataPath; starts in the given scene.</summary>
        public static void Start(string dataPath, SystemLanguage language, bool autotest, string scene = "Title")
        {
            // Invariant culture makes the numbers that Show builds with string.Format and
            // concatenation use a dot, e.g. 2.5 rather than 2,5, whatever the machine's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The reset comes before every setting below and before the scene load, so whatever it
            // clears, the values set here survive it.
            EngineLoop.Reset();
            // A relative dataPath resolves against the working directory, so Program's default
            // "save" becomes a save folder under the directory the player was started from.
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            Application.systemLanguage = language;
            // Comes after systemLanguage is assigned; Program passes only Japanese or simplified
            // Chinese here.
            LanguageManager.SetLanguage();
            // Installed before LoadScene, so even the first scene is built by SceneBuilder.Build,
            // which throws ArgumentException for any scene name it does not know.
            EngineLoop.SceneBuilder = SceneBuilder.Build;
            if (autotest)
            {
                // The runner is kept across scene loads by DontDestroyOnLoad, so the test keeps
                // going while the game changes scenes; Program then watches for its
                // AutoTestEndCanvas instead of reading commands.
                GameObject runner = new GameObject("UnitTest");
                runner.AddComponent<UnitTestInUnity>();
                runner.AddComponent<RendererWatcher>();
                UnityEngine.Object.DontDestroyOnLoad(runner);
            }
            // Settling after the load means the caller, and Program's first Show, see the scene
            // after its starting frames and any fade or dialog have played out.
            SceneManager.LoadScene(scene);
            Settle();
        }

        /// <summary>
        /// Runs a second and a half of frames, then on while a scene change, a new object's Start, a
        /// fade, a dialog's slide or clip or a "Waiting" event is under way, for at most ten seconds.
        /// </summary>
        public static void Settle()
        {
            // The fixed second and a half runs even when nothing is busy, so every settling
            // command costs at least that much game time; Busy is consulted only afterwards.
            EngineLoop.Run(1.5f);
            // Busy is checked before each frame; reaching 600 frames just ends the loop without an
            // error, so the command returns with the game in whatever state it has then.
            for (int frame = 0; frame < 600 && Busy(); frame++) EngineLoop.RunFrame();
        }

        static bool Busy()
        {
            // Returns at the first busy sign; GameObject.Find only sees active objects, so a
            // FadeScreen that deactivates or destroys itself counts as finished.
            if (EngineLoop.SceneLoadPending || EngineLoop.StartPending || GameObject.Find("FadeScreen(Clone)") != null) return true;
            foreach (DialogController dialog in FindAll<DialogController>())
            {
                Animator animator = dialog.GetComponent<Animator>();
                // A normalizedTime below 1 means the dialog's layer-0 state has not completed one
                // pass; a looping state passes 1 after its first cycle and stops counting, and a
                // dialog without an Animator depends on IsShowing and IsClosing alone.
                if (dialog.IsShowing || dialog.IsClosing || (animator != null && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)) return true;
            }
            // Scenes built without a GameManager object, such as StageSelect and DailyReport, have
            // no event state and count as idle here.
            GameObject manager = GameObject.Find("GameManager");
            // "Waiting" is the same string the stage data gives as the state of its wait actions,
            // so a stage's scripted pause keeps Settle running.
            return manager != null && manager.GetComponent<GameManager>().EventState == "Waiting";
        }

        /// <summary>
        /// Searches only the active scene's root objects and, with GetComponentsInChildren's
        /// default, only active objects. Results come root by root, depth first, in hierarchy
        /// order, which Find's "last match" and Show's button numbering both rely on. Objects moved
        /// to the DontDestroyOnLoad scene are not reached.
        /// </summary>
        static List<T> FindAll<T>()
        {
            List<T> list = new List<T>();
            List<GameObject> roots = new List<GameObject>();
            SceneManager.GetActiveScene().GetRootGameObjects(roots);
            foreach (GameObject root in roots) list.AddRange(root.GetComponentsInChildren<T>());
            return list;
        }

        /// <summary>
        /// The last active object (topmost) whose path ends with the given name or path; "NAME#n"
        /// takes the n-th such object, as show lists them.
        /// </summary>
        public static GameObject Find(string path)
        {
            // With no "#n" suffix, index stays 0 and the last match is taken; mark > 0 keeps a
            // path that starts with '#' whole. A non-numeric suffix makes int.Parse throw
            // FormatException, which Program reports as an error.
            int index = 0;
            int mark = path.LastIndexOf('#');
            if (mark > 0)
            {
                // For "Setting#2", index becomes 2 and path "Setting"; a zero or negative n acts
                // like no suffix and picks the last match.
                index = int.Parse(path.Substring(mark + 1));
                path = path.Substring(0, mark);
            }
            List<GameObject> found = new List<GameObject>();
            foreach (Transform t in FindAll<Transform>())
            {
                string full = PathOf(t.gameObject);
                // The leading slash keeps one name from matching the tail of another: "Label"
                // matches "Main Camera/Canvas/TitleCanvas/Setting/Label" but not an object named
                // "MyLabel".
                if (full == path || full.EndsWith("/" + path)) found.Add(t.gameObject);
            }
            // This fallback reaches active objects outside the active scene's roots, such as
            // DontDestroyObject or the UnitTest runner. It is used only when the scene search
            // found nothing, so a scene object wins a name clash.
            GameObject kept = GameObject.Find(path);
            if (found.Count == 0 && kept != null) found.Add(kept);
            // n counts from 1: with three matches "#3" returns found[2] and "#4" throws.
            if (found.Count == 0 || index > found.Count) throw new ArgumentException("No active object " + path);
            return index > 0 ? found[index - 1] : found[found.Count - 1];
        }

        /// <summary>
        /// Builds the path root first, joined by slashes: the label MakeButton puts under Title's
        /// Setting button yields "Main Camera/Canvas/TitleCanvas/Setting/Label", because the UI
        /// canvas is a child of the camera.
        /// </summary>
        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>
        /// Projects the transform's pivot, not the collider's or sprite's centre, through the
        /// camera tagged MainCamera, which BuildCommon creates for every scene.
        /// </summary>
        static Vector3 ScreenPoint(GameObject go)
        {
            return Camera.main.WorldToScreenPoint(go.transform.position);
        }

        /// <summary>Mouse down, up and up-as-button on an object with an enabled collider, as UnitTestCommon taps.</summary>
        public static void Tap(string name)
        {
            GameObject target = Find(name);
            // Only an enabled Collider2D is required; the object need not be topmost or uncovered,
            // since no raycast is made.
            Collider2D collider = target.GetComponent<Collider2D>();
            // Title's GameObject33 is built with a disabled collider, so tapping it fails here
            // until something enables that collider.
            if (collider == null || !collider.enabled) throw new ArgumentException(name + " cannot be tapped");
            Input.PressMouseButton(ScreenPoint(target));
            // The messages go straight to the object in the order a real click raises them;
            // DontRequireReceiver lets objects without such handlers pass silently.
            target.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
            Settle();
        }

        /// <summary>A click through the event system on a Button found by name or path, refused when other objects cover all of it.</summary>
        public static void Click(string path)
        {
            GameObject target = Find(path);
            // The Button must sit on the found object itself, so the path of a button's Label
            // child is refused.
            if (target.GetComponent<Button>() == null) throw new ArgumentException(path + " is not a button");
            // This is the same reachability test Show uses to decide which buttons to list.
            Vector3? point = PressPoint(target);
            if (point == null)
            {
                // Used only for the error text: it names whatever the raycast finds at the
                // button's pivot, or "nothing" when no graphic there takes raycasts.
                GameObject top = Reached(ScreenPoint(target));
                throw new ArgumentException(path + " is covered by " + (top == null ? "nothing" : top.name));
            }
            Input.PressMouseButton(point.Value);
            // A new PointerEventData is a left-button event, which Button.OnPointerClick requires;
            // a button that is not interactable or not active ignores the click without an error.
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.position = point.Value;
            // ExecuteEvents.Execute delivers only to handlers on the target object itself; the
            // click is not passed up to parents.
            ExecuteEvents.Execute<IPointerClickHandler>(target, pointer, (handler, data) => handler.OnPointerClick((PointerEventData)data));
            Settle();
        }

        /// <summary>
        /// A screen point of the button's rectangle where a tap reaches it: its centre first, else
        /// the points of a 9 by 9 grid over it; null when others cover them all.
        /// </summary>
        static Vector3? PressPoint(GameObject go)
        {
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners[0]
            // and corners[2] span the rectangle. The cast needs a RectTransform, which every
            // Button built by SceneBuilder has.
            Vector3[] corners = new Vector3[4];
            ((RectTransform)go.transform).GetWorldCorners(corners);
            for (int step = 0; step < 81; step++)
            {
                // Offsetting by 40 starts at the middle cell: step 0 gives cell 40, column 4 and
                // row 4, a fraction (4 + 0.5) / 9 = 0.5 across and up. The walk then goes on
                // through cells 41 to 80 and wraps to 0 to 39.
                int cell = (step + 40) % 81;
                // Each cell is sampled at its centre, so cell 0 lies 1/18 of the width in from the
                // left and 1/18 of the height up from the bottom.
                float x = corners[0].x + (corners[2].x - corners[0].x) * (cell % 9 + 0.5f) / 9;
                float y = corners[0].y + (corners[2].y - corners[0].y) * (cell / 9 + 0.5f) / 9;
                Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(x, y, corners[0].z));
                // Reached folds a hit on the button's own child graphic, such as its label, into
                // the button, so such hits still count as reaching it.
                if (Reached(point) == go) return point;
            }
            return null;
        }

        /// <summary>
        /// What a tap at the screen point reaches, as UnitTestCommon clicks: the topmost raycast
        /// hit, a graphic inside a button counting as the button.
        /// </summary>
        static GameObject Reached(Vector3 point)
        {
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.position = point;
            List<RaycastResult> hits = new List<RaycastResult>();
            // RaycastAll goes through the scene's raycasters and sorts the hits nearest first, so
            // hits[0] is what a real tap would land on.
            EventSystem.current.RaycastAll(pointer, hits);
            if (hits.Count == 0) return null;
            // GetComponentInParent starts at the hit object itself, so the nearest Button on it or
            // above it wins.
            Button button = hits[0].gameObject.GetComponentInParent<Button>();
            return button != null ? button.gameObject : hits[0].gameObject;
        }

        /// <summary>Down on the item, move it onto the target, a frame for the hit, then up.</summary>
        public static void Drag(string item, string target)
        {
            GameObject dragged = Find(item);
            GameObject onto = Find(target);
            // The pointer starts at the dragged item's pivot and moves to the target's pivot
            // before OnMouseDrag. The target object itself is sent no message.
            Input.mousePosition = ScreenPoint(dragged);
            dragged.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            EngineLoop.RunFrame();
            Input.mousePosition = ScreenPoint(onto);
            dragged.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
            // One frame runs after the press and two after the move, all before the release.
            EngineLoop.RunFrame();
            EngineLoop.RunFrame();
            // The release still goes to the dragged item, with the pointer left over the target.
            dragged.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
            Settle();
        }

        public static void Wait(float seconds)
        {
            // No Settle follows, so this advances exactly the given game time even while a fade or
            // dialog is still running.
            EngineLoop.Run(seconds);
        }

        /// <summary>Scene, time scale, open dialogs, texts, item slots and what can be pressed or tapped.</summary>
        public static string Show()
        {
            StringBuilder text = new StringBuilder();
            // Sections come in a fixed order: scene, dialogs, texts, item slots, buttons, tappable
            // colliders, stage objects, then sound. Each draws on FindAll, so inactive objects and
            // objects outside the active scene never appear.
            text.AppendLine("scene: " + SceneManager.GetActiveScene().name + "  timeScale: " + Time.timeScale);
            List<string> dialogs = new List<string>();
            // Lists every active DialogController by name, whether or not it is showing.
            foreach (DialogController dialog in FindAll<DialogController>()) dialogs.Add(dialog.name);
            text.AppendLine("dialogs: " + string.Join(", ", dialogs));
            foreach (Text label in FindAll<Text>())
            {
                // Newlines become a literal backslash-n, so every text stays on one output line;
                // empty or disabled texts and texts under a disabled canvas are left out.
                if (label.enabled && label.text != string.Empty && Visible(label.gameObject)) text.AppendLine("  " + PathOf(label.gameObject) + ": " + label.text.Replace("\n", "\\n"));
            }
            foreach (TextMesh mesh in FindAll<TextMesh>())
            {
                MeshRenderer renderer = mesh.GetComponent<MeshRenderer>();
                // The font note appears only when the mesh's font is set and differs from the
                // language's default font, so a text switched to another font is marked.
                string font = mesh.font != null && mesh.font != LanguageManager.GetDefaultFont() ? " (font " + mesh.font.name + ")" : string.Empty;
                if (mesh.text != string.Empty && (renderer == null || renderer.enabled)) text.AppendLine("  " + PathOf(mesh.gameObject) + ": " + mesh.text.Replace("\n", "\\n") + font);
            }
            foreach (ItemListManager items in FindAll<ItemListManager>())
            {
                List<string> slots = new List<string>();
                // Slot positions are kept: an inactive slot prints "-", so five slots with only
                // the first one active read as that slot's name followed by four dashes.
                foreach (GameObject slot in items.ItemList) slots.Add(slot.activeSelf ? slot.name : "-");
                text.AppendLine("items: " + string.Join(", ", slots));
            }
            List<string> buttons = new List<string>();
            List<string> paths = new List<string>();
            // All button paths are collected first, in the same hierarchy order Find uses, so the
            // numbering can count duplicates before any button is filtered out.
            foreach (Button button in FindAll<Button>()) paths.Add(PathOf(button.gameObject));
            int n = 0;
            foreach (Button button in FindAll<Button>())
            {
                string path = paths[n++];
                int count = paths.FindAll(p => p == path).Count;
                // Only paths shared by several buttons get a number, counted among the first n
                // paths: two buttons at one path become PATH#1 and PATH#2, which Find resolves to
                // the same objects when no other object shares that path. Hidden buttons still
                // count, so a button keeps its number when its twin drops out of the list.
                string number = count > 1 ? "#" + paths.GetRange(0, n).FindAll(p => p == path).Count : string.Empty;
                // A button is listed only when it is interactable, enabled, not under a disabled
                // canvas and PressPoint finds a reachable spot, the conditions for a Click to take
                // effect; each PressPoint can cost up to 81 raycasts.
                if (button.interactable && button.enabled && Visible(button.gameObject) && PressPoint(button.gameObject) != null) buttons.Add(path + number);
            }
            text.AppendLine("buttons: " + string.Join(", ", buttons));
            List<string> tappable = new List<string>();
            foreach (Collider2D collider in FindAll<Collider2D>())
            {
                // Names are deduplicated, so several colliders sharing a name appear once, and Tap
                // on that name takes the last one. Trigger colliders are left out here, although
                // Tap accepts them.
                if (collider.enabled && !collider.isTrigger && !tappable.Contains(collider.name)) tappable.Add(collider.name);
            }
            text.AppendLine("tappable: " + string.Join(", ", tappable));
            text.AppendLine("objects:");
            foreach (GameElementController element in FindAll<GameElementController>())
            {
                SpriteRenderer sprite = element.GetComponent<SpriteRenderer>();
                string path = PathOf(element.gameObject);
                // Only sprite-bearing elements whose path runs through a Stage object are listed,
                // comment bubbles excluded. The part up to and including "/Stage/" (7 characters)
                // is dropped, so "X/Stage/GameObject1" prints as "GameObject1".
                if (sprite == null || element.name == "Comment(Clone)" || !path.Contains("/Stage/")) continue;
                path = path.Substring(path.IndexOf("/Stage/") + 7);
                Vector3 position = element.transform.position;
                // Coordinates keep at most two decimals: -2.333 prints as -2.33 and 2.5 as 2.5.
                text.Append(string.Format("  {0} at ({1:0.##}, {2:0.##}) sprite {3} order {4}", path, position.x, position.y, sprite.sprite != null ? sprite.sprite.name : "-", sprite.sortingOrder));
                Color color = sprite.material.color;
                // The colour appears only when the material's colour differs from pure white.
                if (color != Color.white) text.Append(string.Format(" color {0:0.##},{1:0.##},{2:0.##},{3:0.##}", color.r, color.g, color.b, color.a));
                Animator animator = element.GetComponent<Animator>();
                // Only the first current clip of layer 0 is reported; a disabled or missing
                // Animator reports none.
                AnimatorClipInfo[] clips = animator != null && animator.enabled ? animator.GetCurrentAnimatorClipInfo(0) : new AnimatorClipInfo[0];
                if (clips.Length > 0) text.Append(" anim " + clips[0].clip.name);
                text.AppendLine();
            }
            GameObject manager = GameObject.Find("GameManager");
            AudioSource source = manager != null ? manager.GetComponent<AudioSource>() : null;
            // The sound line comes only from the GameManager's AudioSource while it plays, so
            // scenes without a GameManager never print one.
            if (source != null && source.isPlaying) text.AppendLine("sound: " + (source.clip != null ? source.clip.name : "-") + (source.loop ? " (loop)" : string.Empty));
            return text.ToString();
        }

        /// <summary>Not under a switched-off canvas.</summary>
        static bool Visible(GameObject go)
        {
            // Starts at the object itself, so a Canvas on the object counts too. Any disabled
            // Canvas up the chain hides it, as with Title's TitleCanvas, which SceneBuilder builds
            // disabled.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
            }
            return true;
        }
    }
}
