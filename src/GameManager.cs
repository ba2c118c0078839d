/*
 * Runs a stage as a queue of scripted actions. SetEvent matches touches and flag changes against
 * the current stage's condition table and appends the matching action list to ActionList.
 * StartEvent then drains that queue through EventProcess, which has one switch case per action
 * name. Timed effects run as coroutines: PrepareCoroutine takes the rest of the queue aside and
 * PostprocessCoroutine puts it back and resumes draining, so later actions wait for the effect
 * unless the action's state is "NoWait". EventFlags is a 64-bit set that conditions require and
 * that actions change, so every flag edit decides which conditions can match next.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public ItemListManager ItemListMgr;
	public DialogBuilder DialogBldr;
	public GameObject CommentPrefab;
	public Text Subtitle;

	public enum ACTION
	{
		INIT,
		TAP,
		TAP_DOWN,
		DRAG,
		HIT,
		FLAG_CHANGE
	}

	/// <summary>
	/// Scene objects that actions refer to; action parameters address them 1-based, so parameter
	/// "1" means element 0.
	/// </summary>
	public List<GameObject> GameObjectList = new List<GameObject>();
	/// <summary>
	/// Pending actions, run front-first by EventProcess; a starting coroutine may move the tail out
	/// and append it back when it ends.
	/// </summary>
	public List<StageDataManager.ActionData> ActionList = new List<StageDataManager.ActionData>();
	/// <summary>
	/// Copied from each action's state before the action runs. "NoWait" lets later actions keep
	/// running past a coroutine. Any value containing "Waiting" stops StartEvent's loop. Exactly
	/// "Waiting" also makes SetEvent refuse touches.
	/// </summary>
	public string EventState = string.Empty;
	/// <summary>
	/// Bit n is flag n as numbered by SetFlags; a condition matches only when every bit of its mask
	/// is set here.
	/// </summary>
	public long EventFlags;
	/// <summary>
	/// Cleared by activate_touch or by a matched condition that ends in "result"; while false,
	/// SetEvent ignores TAP, TAP_DOWN and DRAG.
	/// </summary>
	public bool TouchEventAcceptable = true;
	/// <summary>
	/// Clips keyed by the part of the file name before the first underscore, plus "item_get".
	/// </summary>
	Dictionary<string, AudioClip> AudioList = new Dictionary<string, AudioClip>();
	/// <summary>
	/// Queue of boss lines added by start_event_sp 4; start_event_sp 5 removes and shows one line
	/// per call.
	/// </summary>
	List<string> BossComment = new List<string>();
	string BossName = "社長";
	/// <summary>
	/// Indent for continuation lines of a boss comment, one full-width space per character of
	/// BossName plus one; rebuilt by start_event_sp 6.
	/// </summary>
	string BossCommentTitle = "　　　";
	/// <summary>
	/// Sprite animation objects created by start_animation_sprite, removed again by
	/// stop_animation_sprite.
	/// </summary>
	List<GameObject> SpriteAnimList = new List<GameObject>();
	/// <summary>
	/// Object pairs collected by start_event_sp 8 and shuffled by start_event_sp 9, so entries 0, 2
	/// and 4 are the pair heads.
	/// </summary>
	List<GameObject> GameObjectListSP = new List<GameObject>();
	/// <summary>
	/// Coroutines from start_event_sp 10, kept so that start_event_sp 11 can stop them all.
	/// </summary>
	List<IEnumerator> CoroutineListSP = new List<IEnumerator>();
	/// <summary>
	/// The one speech bubble on screen; a new comment, a stop_comment action or a touch on a
	/// non-comment object removes it.
	/// </summary>
	GameObject LastComment;

	void Awake()
	{
		// Flags start empty for every stage before the stage data is refreshed.
		EventFlags = 0;
		StageDataManager.UpdateStageData();

		// 音源を事前に読み込んでおく
		AudioList.Add("item_get", Resources.Load<AudioClip>("Sound/se002_02_decision4"));
		// Every clip under Sound is keyed by its prefix, so a clip named se011b_click is stored as
		// se011b. Prefixes must be unique, because Dictionary.Add throws on a duplicate key.
		AudioClip[] clips = Resources.LoadAll<AudioClip>("Sound");
		foreach(AudioClip clip in clips)
		{
			string soundName = clip.name.Split('_')[0];
			AudioList.Add(soundName, clip);
		}
	}

	void Start()
	{
		// DebugMenuからの復帰時は何もしない
		if(SceneManager.GetActiveScene().name != "MainStage")
		{
			return;
		}

		//静も動いている状態にしておく
		Utility.ResetTimeScale();

		// チュートリアル用特殊処理
		int stageNum = StageDataManager.SelectedStageNum;
		// Stage number kept for the daily report before any stage-specific setup runs.
		DailyReportController.NextStageNum = stageNum;
		switch(stageNum)
		{
		case 1:
			if(PlayerPrefs.GetInt("ShowTutorial", 0) == 0)
			{
				DialogBldr.StartDialog(DialogBuilder.DIALOG_INDEX_TUTORIAL);
			}
			break;
		case 4:
			if(PlayerPrefs.GetInt("ShowTutorialMove", 0) == 0)
			{
				DialogBldr.StartDialog(DialogBuilder.DIALOG_INDEX_TUTORIAL_MOVE);
				// Saved at once, so the stage 4 movement tutorial is shown only the first time.
				PlayerPrefs.SetInt("ShowTutorialMove", 1);
				PlayerPrefs.Save();
			}
			break;
		case 15:
			// s015で音源のピッチを上げる
			GameObject dontDestroyObject = GameObject.Find("DontDestroyObject");
			if(dontDestroyObject != null)
			{
				// Raises the pitch of the shared audio object; OnDestroy sets it back to 1.0.
				dontDestroyObject.GetComponent<AudioSource>().pitch = 1.5f;
			}
			break;
		}

		StageDataManager.NewWorkerList.Clear();

		// Reference time for the elapsed seconds sent with the stage result analytics.
		StartTime = Time.time;
	}

	/// <summary>
	/// Undoes stage-specific changes on the shared audio object when this manager goes away: the
	/// stage 15 pitch change, and for stage 18 the pause that StartTimer applies.
	/// </summary>
	void OnDestroy()
	{
		int stageNum = StageDataManager.SelectedStageNum;

		GameObject dontDestroyObject = GameObject.Find("DontDestroyObject");
		if(dontDestroyObject != null)
		{
			AudioSource audio = dontDestroyObject.GetComponent<AudioSource>();

			switch(stageNum)
			{
			case 15:
				// s015で変更した音源のピッチを元に戻す
				audio.pitch = 1.0f;
				break;
			case 18:
				// s018で一時停止された音源を再開する
				audio.UnPause();
				break;
			}
		}
	}

	/// <summary>
	/// Pops and runs one action. Parameter 0 is the 1-based primary object index, parameter 1 is an
	/// optional second index, and parameters 2 onward depend on the action.
	/// </summary>
	void EventProcess()
	{
		if(ActionList.Count > 0)
		{
			StageDataManager.ActionData actionSet = ActionList[0];
			ActionList.RemoveAt(0);
			Debug.Log("actionSet.action=" + actionSet.action + " EventState=" + actionSet.state);
			// int.Parse throws when parameter 0 is not a number, so every action needs a numeric
			// first parameter even when it uses no object.
			int move1 = int.Parse(actionSet.parameters[0]) - 1;
			int move2 = 0;
			// A non-numeric or empty parameter 1 leaves move2 at 0, which becomes -1;
			// settext_object reads -1 as "no source object".
			int.TryParse(actionSet.parameters[1], out move2);
			move2 -= 1;

			// Must be set before the switch: coroutines started below read it in PrepareCoroutine
			// to decide whether to hold back the rest of the queue.
			EventState = actionSet.state;

			switch(actionSet.action)
			{
			case "delete_object":
				Destroy(GameObjectList[move1]);
				break;

			case "set_trigger":
				bool enableCollider = bool.Parse(actionSet.parameters[2]);
				SetTrigger(GameObjectList[move1], enableCollider);
				break;

			case "activate_object":
				GameObjectList[move1].SetActive(bool.Parse(actionSet.parameters[2]));
				break;

			case "activate_touch":
				TouchEventAcceptable = bool.Parse(actionSet.parameters[2]);
				break;

			case "change_position":
				CopyTransform(GameObjectList[move1], GameObjectList[move2]);
				break;

			case "move_object":
				// Parameter 2 is the fraction of the move done per second and parameter 3 is a
				// sound key ("none" for silence).
				StartCoroutine(MoveWithScaling(new GameObject[] {GameObjectList[move1], GameObjectList[move2]}, float.Parse(actionSet.parameters[2]), actionSet.parameters[3]));
				break;

			case "move_object_easing":
				StartCoroutine(MoveWithEasing(new GameObject[] {GameObjectList[move1], GameObjectList[move2]}, float.Parse(actionSet.parameters[2])));
				break;

			case "move_object_to_touchpoint":
				Vector3 mousePos = Utility.GetMousePosition();
				// The touch point's z is dropped so that the object stays on the z = 0 plane.
				GameObjectList[move1].transform.position = new Vector3(mousePos.x, mousePos.y, 0);
				break;

			case "fadeout_object":
				StartCoroutine(FadeOut(GameObjectList[move1], bool.Parse(actionSet.parameters[2])));
				break;

			case "fadein_object":
				StartCoroutine(FadeIn(GameObjectList[move1]));
				break;

			case "setalpha_object":
				SetAlpha(GameObjectList[move1], float.Parse(actionSet.parameters[2]));
				break;

			case "changecolor_object":
				Color color = new Color(float.Parse(actionSet.parameters[2]), float.Parse(actionSet.parameters[3]), float.Parse(actionSet.parameters[4]));
				GameObjectList[move1].GetComponent<Renderer>().material.color = color;
				break;

			case "settext_object":
				string text;
				bool isCommonData;
				// With a source object, copies the text already shown on it; otherwise parameter 1
				// is a text key.
				if(move2 >= 0)
				{
					// apply after move_object
					text = GameObjectList[move2].GetComponentInChildren<TextMesh>().text;
					isCommonData = false;
				}
				else
				{
					text = actionSet.parameters[1];
					isCommonData = true;

					// switch text corresponding to game progress
					if(text == "Stg16_201")
					{
						// If none of these flag bits are set the generic Common_1 text is used; if
						// any are set and the 1024 bit is among them, Stg16_202 is used; otherwise
						// Stg16_201 stays.
						long desiredFlags = 64L | 128L | 1024L
							| 65536L | 1048576L | 67108864L
							| 1073741824L | 68719476736L | 1099511627776L;
						if((EventFlags & desiredFlags) == 0)
						{
							text = "Common_1";
						}
						else
						{
							if((EventFlags & 1024L) > 0)
							{
								text = "Stg16_202";
							}
						}
					}
				}
				GameObjectList[move1].GetComponent<GameElementController>().SetText(text, isCommonData);
				// SetText then applies colour, position and size to the child TextMesh from
				// parameters 2 to 4.
				SetText(GameObjectList[move1].GetComponentInChildren<TextMesh>().gameObject, actionSet);
				break;

			case "addtext_object":
				TextMesh textmesh = GameObjectList[move1].GetComponentInChildren<TextMesh>();
				GameObject textBoxObject = Instantiate(textmesh.gameObject, GameObjectList[move1].transform);	// タグは継承不可
				// The copy keeps the style of the existing text, so SetText only has to adjust
				// colour, position and size.
				textBoxObject.GetComponent<TextMesh>().text = LanguageManager.Get(actionSet.parameters[1]);
				SetText(textBoxObject, actionSet);
				break;

			case "typetext_object":
				StartCoroutine(TypeText(GameObjectList[move1], actionSet.parameters[2]));
				break;

			case "setimage_object":
				StageDataManager.UI_Data data = StageDataManager.GetUI_Data(int.Parse(actionSet.parameters[2]));
				GameObjectList[move1].GetComponent<SpriteRenderer>().sprite = Utility.GetResourceSprite("StageData/" + data.fileName);
				break;

			case "setfont_object":
				TextMesh textmesh2 = GameObjectList[move1].GetComponentInChildren<TextMesh>();
				string currentFontName = actionSet.parameters[2];
				// The font is swapped only in Japanese and only when it differs from the current
				// one; the material is replaced with it so the new glyphs render.
				if(LanguageManager.IsJapanese() && currentFontName != textmesh2.font.name)
				{
					Font font = Resources.Load<Font>("Fonts/" + actionSet.parameters[2]);
					textmesh2.font = font;
					textmesh2.GetComponent<Renderer>().sharedMaterial = font.material;
				}
				if(actionSet.parameters[3] == "center")
				{
					textmesh2.anchor = TextAnchor.MiddleCenter;
					textmesh2.alignment = TextAlignment.Center;
				}
				else if(actionSet.parameters[3] == "left")
				{
					textmesh2.anchor = TextAnchor.MiddleLeft;
					textmesh2.alignment = TextAlignment.Left;
				}
				else if(actionSet.parameters[3] == "upper")
				{
					textmesh2.anchor = TextAnchor.UpperLeft;
					textmesh2.alignment = TextAlignment.Left;
				}
				break;

			case "get_item":
				int id = int.Parse(actionSet.parameters[2]);
				// If the item cannot be added, the queue is cleared, so the rest of this event
				// does not run after the refusal dialog.
				bool itemGet = ItemListMgr.SetItem(id);
				if(itemGet)
				{
					DialogBldr.StartDialog(DialogBuilder.DIALOG_INDEX_ITEM, id);
					GetComponent<AudioSource>().PlayOneShot(AudioList["item_get"]);
				}
				else
				{
					DialogBldr.StartDialog(DialogBuilder.DIALOG_INDEX_ITEM_DISABLE);
					ActionList.Clear();
				}
				break;

			case "get_chara":
				int itemID = int.Parse(actionSet.parameters[2]);
				StageDataManager.OpenCharacterData(itemID);
				break;

			case "wait":
				float seconds = float.Parse(actionSet.parameters[2]);
				// Started by name so that stop_coroutine, and SetEvent when a result is reached,
				// can cancel it with StopCoroutine("Wait").
				StartCoroutine("Wait", seconds);
				break;

			case "wait2":
				float seconds2 = float.Parse(actionSet.parameters[2]);
				StartCoroutine("Wait2", seconds2);
				break;

			case "move_screen":
				int screenNo = int.Parse(actionSet.parameters[2]);
				int mode = int.Parse(actionSet.parameters[3]);

				// Screens lie side by side on x. If secondScreenOffset were 20 and the camera were
				// at x 0, screen 3 gives a target of 40 and a move of 40.
				float posiX_new = StageMaker.secondScreenOffset * (screenNo - 1);
				float moveDistance = posiX_new - Camera.main.transform.localPosition.x;

				switch(mode)
				{
				case 1:
					// Mode 1 jumps at once, and the item list moves with the camera so that it
					// stays on screen.
					Camera.main.transform.Translate(new Vector2(moveDistance, 0));
					ItemListMgr.transform.Translate(new Vector2(moveDistance, 0));
					break;
				case 2:
					StartCoroutine(MoveCamera(moveDistance));
					// Set after MoveCamera has already taken or left the queue using the action's
					// own state, so draining continues here whatever state the action had.
					EventState = "NoWait";
					break;
				}
				break;

			case "play_sound":
				PlaySound(actionSet.parameters[2]);
				break;

			case "stop_sound":
				GetComponent<AudioSource>().Stop();
				break;

			case "result":
				bool success = bool.Parse(actionSet.parameters[2]);
				int stageNum = StageDataManager.SelectedStageNum;

				GameObject dontDestroyObject = GameObject.Find("DontDestroyObject");
				// GameObject.Find must succeed here; a missing DontDestroyObject throws before any
				// result handling.
				AudioSource audio = dontDestroyObject.GetComponent<AudioSource>();
				if(stageNum == 18)
				{
					// s018で一時停止された音源を再開する
					audio.UnPause();
				}

				// Computed before StageClear raises ClearStage, so it tells whether this stage is
				// beaten for the first time.
				bool firstClear = (stageNum > PlayerPrefs.GetInt("ClearStage", 0));
				string analyticsDataString;
				if(success)
				{
					if(firstClear)
					{
						analyticsDataString = "StageClear - First";
					}
					else
					{
						analyticsDataString = "StageClear - NotFirst";
					}
				}
				else
				{
					analyticsDataString = "StageFault";
				}
				AnalyticsManager.SendStageEventData(analyticsDataString, stageNum, EventFlags, (Time.time - StartTime).ToString("F2"));

				// Stage 24 is played inside the title screen. Success tears down the stage objects
				// and filter and restores the title canvas; failure reloads the title scene.
				if(stageNum == 24)
				{
					if(success)
					{
						PlayerPrefs.SetInt("ShowOpeningl", 1);
						PlayerPrefs.Save();
						// All stage objects share one parent, so destroying the parent of element
						// 0 removes them all; the list is cleared so that no later action uses
						// destroyed entries.
						Destroy(GameObjectList[0].transform.parent.gameObject);
						GameObjectList.Clear();
						Destroy(GameObject.Find("FilterCanvas(Clone)"));
						GameObject.Find("TitleCanvas").GetComponent<Canvas>().enabled = true;
						GameObject.Find("GameObject33").GetComponent<Collider2D>().enabled = true;
						GameObject.Find("TitleCanvas").GetComponent<Animator>().SetTrigger("OpeningHasEnd");
					}
					else
					{
						Utility.LoadSceneStatic("Title");
					}
				}
				else if(success)
				{
					// Progress is saved before any scene change or dialog below.
					StageClear();

					switch(stageNum)
					{
					case 20:
					case 21:
					case 22:
						// Stages 20 to 22 chain straight into the next stage without a clear
						// dialog.
						StageDataManager.SelectedStageNum += 1;
						Utility.LoadSceneStatic("MainStage", SceneTransition.TRANS_ROLLING);
						break;

					case 23:
						Utility.LoadSceneStatic("Ending");
						break;

					case 25:
						DialogBldr.StartDialog(DialogBuilder.DIALOG_INDEX_DEFAULT, actionSet.parameters[3]);
						break;

					default:
						DialogBldr.StartDialog(DialogBuilder.DIALOG_INDEX_CLEAR, actionSet.parameters[3]);
						break;
					}
				}
				else
				{
					DialogBldr.StartDialog(DialogBuilder.DIALOG_INDEX_GAME_OVER, actionSet.parameters[3]);
				}
				break;

			case "comment":
				// Only one bubble exists at a time; its pending auto-clear is stopped before it is
				// destroyed.
				if(LastComment != null)
				{
					StopCoroutine("ClearComment");
					Destroy(LastComment);
				}
				GameObject baseObject;
				// An index beyond the list falls back to a scene object named "GameObject" plus
				// the 1-based index.
				if(GameObjectList.Count > move1)
				{
					baseObject = GameObjectList[move1];
				}
				else
				{
					baseObject = GameObject.Find("GameObject" + (move1 + 1));
				}
				LastComment = Instantiate(CommentPrefab, baseObject.transform);
				Animator anim = LastComment.GetComponent<Animator>();
				int pictureNum = int.Parse(actionSet.parameters[3]);
				// The tens digit of parameter 3 picks the bubble style and the ones digit picks
				// its flip. For example, 24 plays CommentAnimation2, uses se035, divides the text
				// size by 10, enlarges the bubble by 1.25 and flips it on both axes.
				anim.Play("CommentAnimation" + pictureNum / 10);
				LastComment.SetActive(true);	// anim.Playの呼び出しでタグが１つになるらしい
				float scale = 0.7f / baseObject.transform.lossyScale.x;	// 親のスケールによって変化しないようにする
				switch(pictureNum / 10)
				{
				case 1:
					PlaySound("se034");
					LastComment.GetComponentInChildren<TextMesh>().characterSize /= 8;
					break;
				case 2:
					PlaySound("se035");
					LastComment.GetComponentInChildren<TextMesh>().characterSize /= 10;
					scale *= 1.25f;
					break;
				}
				switch(pictureNum % 10)	// 反転させるだけ
				{
				case 2:
					LastComment.GetComponent<SpriteRenderer>().flipX = true;
					break;
				case 3:
					LastComment.GetComponent<SpriteRenderer>().flipY = true;
					break;
				case 4:
					LastComment.GetComponent<SpriteRenderer>().flipX = true;
					LastComment.GetComponent<SpriteRenderer>().flipY = true;
					break;
				}
				char[] delim = {','};
				string[] comment_pos = actionSet.parameters[4].Split(delim);
				// Parameter 4 is "x,y" with an optional ",scale". z is placed one unit in front of
				// the parent.
				Vector3 pos = new Vector3(float.Parse(comment_pos[0]), float.Parse(comment_pos[1]), (-baseObject.transform.position.z - 1));
				if(comment_pos.Length >= 3)
				{
					scale *= float.Parse(comment_pos[2]);
				}
				// 0.7 divided by the parent's world x-scale keeps the bubble the same size on
				// screen; under a parent scaled 2 it becomes 0.35, which is 0.7 in the world.
				LastComment.transform.localScale = new Vector3(scale, scale, scale);
				Vector2 bubbleSize = new Vector2(LastComment.GetComponent<SpriteRenderer>().bounds.extents.x * scale, LastComment.GetComponent<SpriteRenderer>().bounds.extents.y * scale);
				// Each coordinate is pushed outward by the bubble's half size in the direction of
				// its sign, so the bubble's corner rather than its centre sits at the given point.
				if(pos.x >= 0)
				{
					pos.x += bubbleSize.x;
				}
				else
				{
					pos.x -= bubbleSize.x;
				}
				if(pos.y >= 0)
				{
					pos.y += bubbleSize.y;
				}
				else
				{
					pos.y -= bubbleSize.y;
				}
				LastComment.transform.localPosition = pos;
				LastComment.GetComponent<GameElementController>().SetText(actionSet.parameters[2]);
				// Started by name so that the next comment action can stop it via
				// StopCoroutine("ClearComment").
				StartCoroutine("ClearComment", LastComment);
				break;

			case "stop_comment":
				// Only a bubble parented to this object is found; LastComment is cleared only when
				// it was that same bubble.
				Transform comment = GameObjectList[move1].transform.Find("Comment(Clone)");
				if(comment != null)
				{
					Destroy(comment.gameObject);
					if(comment.gameObject == LastComment)
					{
						LastComment = null;
					}
				}
				break;

			case "start_animation":
				List<StageDataManager.ActionData> actionList = new List<StageDataManager.ActionData>();
				// Unless the action is "NoWait", the rest of the queue goes to the animation
				// controller with the animation instead of running now.
				if(EventState != "NoWait")
				{
					actionList = new List<StageDataManager.ActionData>(ActionList);
					ActionList.Clear();
				}
				GameObject parentObject = GameObjectList[move1].transform.parent.gameObject;
				// The animated object gets an intermediate parent that copies its local transform.
				// Animation then moves the child while CopyTransform and MoveWithScaling move the
				// wrapper, which they detect by this name.
				if(parentObject.name != "GameElementParent")
				{
					parentObject = new GameObject("GameElementParent");
					Transform move1transform = GameObjectList[move1].transform;
					Transform parentTransform = parentObject.transform;
					parentTransform.SetParent(GameObjectList[move1].transform.parent);
					parentTransform.localPosition = move1transform.localPosition;
					parentTransform.localScale = move1transform.localScale;
					parentTransform.localRotation = move1transform.localRotation;
					// worldPositionStays keeps the object where it was after it moves under the
					// wrapper.
					move1transform.SetParent(parentTransform, true);
				}
				GameObjectList[move1].GetComponent<Animator>().enabled = true;
				GameObjectList[move1].GetComponent<GameElementController>().SetAnimationSpeed(float.Parse(actionSet.parameters[3]));
				GameObjectList[move1].GetComponent<GameElementController>().StartAnimation(actionSet.parameters[2], actionList);
				break;

			case "start_animation_sp":
				string prefabName = actionSet.parameters[2];
				// The Chinese staff roll uses its own prefab; stop_animation_sp applies the same
				// substitution so it finds the clone by name.
				if(LanguageManager.IsChinese() && prefabName == "StaffRollCanvas")
				{
					prefabName = "StaffRollCanvasZh";
				}
				GameObject spriteAnimationCanvas = Instantiate(Resources.Load<GameObject>("Prefabs/" + prefabName), GameObjectList[move1].transform, false);
				spriteAnimationCanvas.transform.localPosition = Vector3.zero;	// Canvasに親が適用されないっぽい
				SpriteRenderer spriteRenderer = spriteAnimationCanvas.GetComponent<SpriteRenderer>();
				if(spriteRenderer != null)
				{
					spriteRenderer.sortingOrder = 210;
				}
				break;

			case "start_animation_sprite":
				actionList = new List<StageDataManager.ActionData>();
				if(EventState != "NoWait")
				{
					actionList = new List<StageDataManager.ActionData>(ActionList);
					ActionList.Clear();
				}
				// An existing sprite animation under the object is reused, so repeated starts do
				// not pile up clones.
				Transform existingObject = GameObjectList[move1].transform.Find("SpriteAnimation(Clone)");
				GameObject spriteAnimObject;
				if(existingObject != null)
				{
					spriteAnimObject = existingObject.gameObject;
				}
				else
				{
					spriteAnimObject = Instantiate(Resources.Load<GameObject>("Prefabs/SpriteAnimation"), GameObjectList[move1].transform, false);
					SpriteAnimList.Add(spriteAnimObject);
				}
				spriteAnimObject.transform.localPosition = Vector3.zero;
				spriteRenderer = spriteAnimObject.GetComponent<SpriteRenderer>();
				if(spriteRenderer != null)
				{
					// Drawn one order above its owner so that the animation shows on top of the
					// owner's sprite.
					spriteRenderer.sortingOrder = GameObjectList[move1].GetComponent<SpriteRenderer>().sortingOrder + 1;
				}
				spriteAnimObject.GetComponent<GameElementController>().StartAnimation(actionSet.parameters[2], actionList);
				break;

			case "stop_animation":
				GameObjectList[move1].GetComponent<GameElementController>().StopAnimation();
				break;

			case "stop_animation_sp":
				string prefabName2 = actionSet.parameters[2];
				if(LanguageManager.IsChinese() && prefabName2 == "StaffRollCanvas")
				{
					prefabName2 = "StaffRollCanvasZh";
				}
				// Find looks for the Unity clone name, so the prefab must have been instantiated
				// by start_animation_sp under this same object.
				GameObject obj = GameObjectList[move1].transform.Find(prefabName2 + "(Clone)").gameObject;
				Destroy(obj);
				break;

			case "stop_animation_sprite":
				Transform trans = GameObjectList[move1].transform.Find("SpriteAnimation(Clone)");
				if(trans == null)
				{
					break;
				}
				SpriteAnimList.Remove(trans.gameObject);		// なくても処理上は全く問題ないが、Spriteアニメの数が多すぎて処理落ちしないように
				Destroy(trans.gameObject);
				break;

			case "set_flag":
				bool isOn = bool.Parse(actionSet.parameters[3]);
				char[] flagDelim = {'|'};
				// Parameter 2 lists flag numbers separated by "|"; for example "3|5" with
				// parameter 3 "true" sets bits 3 and 5.
				string[] allFlags = actionSet.parameters[2].Split(flagDelim);
				foreach(string f in allFlags)
				{
					SetFlags(int.Parse(f), isOn);
				}
				break;

			case "start_event":
				// Parameter 2 must be an ACTION name, such as FLAG_CHANGE, or Enum.Parse throws.
				ACTION action = (ACTION)System.Enum.Parse(typeof(ACTION), actionSet.parameters[2]);
				StartEvent(action);
				break;

			case "vibrate":
				StartCoroutine("Vibrate", int.Parse(actionSet.parameters[2]));
				break;

			case "stop_coroutine":
				// Works only on coroutines started by name, such as Wait, Wait2, Vibrate,
				// ClearComment or StartStage17.
				StopCoroutine(actionSet.parameters[2]);
				break;

			case "show_dialog":
				DialogBldr.StartDialog(int.Parse(actionSet.parameters[2]), int.Parse(actionSet.parameters[3]));
				break;

			case "move_scene":
				Utility.LoadSceneStatic(actionSet.parameters[2]);
				break;

			case "show_subtitle":
				// Subtitles are shown only for non-Japanese languages. Parameter 3 holds "x,y"
				// relative to the object and parameter 4 holds "x,y,z" rotation in degrees.
				if(!LanguageManager.IsJapanese())
				{
					Subtitle.transform.parent.position = GameObjectList[move1].transform.position;
					string[] transform = actionSet.parameters[3].Split(',');
					Subtitle.transform.localPosition = new Vector2(float.Parse(transform[0]), float.Parse(transform[1]));
					string[] angle = actionSet.parameters[4].Split(',');
					// Rotate adds to the current rotation, so each subtitle turns the text further
					// rather than setting an absolute angle.
					Subtitle.transform.Rotate(new Vector3(float.Parse(angle[0]), float.Parse(angle[1]), float.Parse(angle[2])));
					Subtitle.text = LanguageManager.Get(actionSet.parameters[2]);
				}
				break;

			case "start_event_sp":
				switch(int.Parse(actionSet.parameters[2]))
				{
				case 1:
					// Needs a live bubble. The tag lets SetEvent accept taps on this object
					// without destroying the bubble it now sits in.
					GameObjectList[move1].transform.SetParent(LastComment.transform, false);
					GameObjectList[move1].tag = "ChildOfComment";
					GameObjectList[move1].GetComponent<Animator>().enabled = false;
					Vector3 moveTranspos = GameObjectList[move1].transform.localPosition;
					if(!LanguageManager.IsJapanese())
					{
						moveTranspos.x = 1.5f;
						moveTranspos.y = 0.47f;
					}
					moveTranspos.z = -2;
					GameObjectList[move1].transform.localPosition = moveTranspos;
					GameObjectList[move1].GetComponent<SpriteRenderer>().sortingOrder = 220;
					GameObjectList[move1].GetComponent<Collider2D>().enabled = true;
					break;
				case 2:
					GameObject.Find("MenuButton").GetComponent<Button>().enabled = false;
					GameObjectList[move1].GetComponent<SpriteRenderer>().sortingOrder = 220;
					break;
				case 3:
					GameObject.Find("MenuButton").GetComponent<Button>().enabled = true;
					break;
				case 4:
					BossComment.Add(LanguageManager.Get(actionSet.parameters[1]));
					break;
				case 5:
					// An empty queue does nothing. Otherwise flag 1 is cleared while the line
					// types, and "Waiting" halts the queue and refuses touches until SetComments
					// resumes it.
					if(BossComment.Count > 0)
					{
						SetFlags(1, false);
						StartCoroutine(SetComments(new GameObject[] {GameObjectList[move1], GameObjectList[move2]}, BossComment[0]));
						BossComment.RemoveAt(0);
						EventState = "Waiting";
					}
					break;
				case 6:
					BossName = LanguageManager.Get(actionSet.parameters[1]);
					// For a two-character name the title becomes three full-width spaces, matching
					// the width of the name plus the opening bracket.
					BossCommentTitle = Regex.Replace(BossName, ".", "　");
					BossCommentTitle += "　";
					break;
				case 7:
					GameObjectList[move1].GetComponent<Animator>().enabled = false;
					Vector3 transpos = GameObjectList[move1].transform.position;
					transpos.z = -2;
					GameObjectList[move1].transform.position = transpos;
					GameObjectList[move1].GetComponent<SpriteRenderer>().sortingOrder = 250;
					// The tag lets taps on this object through while a dialog is showing; the zero
					// scale hides it until something scales it up.
					GameObjectList[move1].tag = "ChildOfDialog";
					GameObjectList[move1].transform.localScale = Vector3.zero;
					break;
				case 8:
					// Each call adds one pair: the object, and the next list entry that will
					// become its child in case 9.
					GameObjectListSP.Add(GameObjectList[move1]);
					GameObjectListSP.Add(GameObjectList[move1 + 1]);
					GameObjectList[move1 + 1].GetComponent<SpriteRenderer>().sortingOrder = 50;
					SetFlags(1, true);
					SetFlags(2, false);
					SetFlags(3, false);
					break;
				case 9:
					string[] texts = actionSet.parameters[1].Split(',');
					System.Random rand = new System.Random();
					int randNum = rand.Next(3);
					for(int i = 0; i < 3; ++i)
					{
						// The three texts are rotated across the pair heads. With randNum 1, texts
						// 0, 1 and 2 go to entries 2, 4 and 0; the slots are then renamed
						// GameObject12, 14 and 16 in text order. Six entries from three case 8
						// calls are needed.
						GameObject spObject = GameObjectListSP[(randNum + i) % 3 * 2];
						spObject.GetComponent<GameElementController>().SetText(texts[i]);
						spObject.name = "GameObject" + (12 + i * 2);
						GameObjectListSP[i * 2 + 1].transform.SetParent(spObject.transform, false);
					}
					// Flag 1 is cleared again only when the 32768 bit is set.
					long desiredFlags = 32768L;
					if((EventFlags & desiredFlags) == desiredFlags)
					{
						SetFlags(1, false);
					}
					break;
				case 10:
					float warpSpeed = 0.094f;	// 2.5f * 60 / 1600
					IEnumerator mwScalingCoroutine = MoveWithScaling(new GameObject[] {GameObjectList[move1], GameObjectList[move2]}, warpSpeed, "none");
					StartCoroutine(mwScalingCoroutine);
					// Kept so that case 11 can stop every warp move started this way.
					CoroutineListSP.Add(mwScalingCoroutine);
					break;
				case 11:
					foreach(IEnumerator coroutine in CoroutineListSP)
					{
						StopCoroutine(coroutine);
					}
					break;
				case 12:
					CounterSP++;
					SetFlags(CounterSP + 10, true);	// 1から始まるように
					StartEvent(ACTION.FLAG_CHANGE);
					break;
				case 13:
					SpriteRenderer renderer = GameObjectList[move1].GetComponent<SpriteRenderer>();
					renderer.drawMode = SpriteDrawMode.Tiled;
					// Tiled mode repeats the sprite over a 210 by 5 area instead of stretching it.
					renderer.size = new Vector2(210, 5);
					break;
				case 14:
					if(PlayerPrefs.GetInt("ShowOpeningl", 0) == 0)
					{
						GameObjectList[move1].SetActive(false);
					}
					break;
				case 15:
					CounterSP++;
					// Shares CounterSP with cases 12 and 17 to 25; flag 3 is set from the twelfth
					// call on.
					if(CounterSP >= 12)
					{
						SetFlags(3, true);
					}
					break;
				case 16:
					StartCoroutine("StartStage17");
					break;
				case 17:
					// Cases 17 to 24 step one digit of a four-digit counter down (odd cases) or up
					// (even cases) and briefly tint the pressed button.
					SetNumberStg17(0, -1, GameObjectList[move1]);
					StartCoroutine(TapEffect(GameObjectList[move2]));
					break;
				case 18:
					SetNumberStg17(0, 1, GameObjectList[move1]);
					StartCoroutine(TapEffect(GameObjectList[move2]));
					break;
				case 19:
					SetNumberStg17(1, -1, GameObjectList[move1]);
					StartCoroutine(TapEffect(GameObjectList[move2]));
					break;
				case 20:
					SetNumberStg17(1, 1, GameObjectList[move1]);
					StartCoroutine(TapEffect(GameObjectList[move2]));
					break;
				case 21:
					SetNumberStg17(2, -1, GameObjectList[move1]);
					StartCoroutine(TapEffect(GameObjectList[move2]));
					break;
				case 22:
					SetNumberStg17(2, 1, GameObjectList[move1]);
					StartCoroutine(TapEffect(GameObjectList[move2]));
					break;
				case 23:
					SetNumberStg17(3, -1, GameObjectList[move1]);
					StartCoroutine(TapEffect(GameObjectList[move2]));
					break;
				case 24:
					SetNumberStg17(3, 1, GameObjectList[move1]);
					StartCoroutine(TapEffect(GameObjectList[move2]));
					break;
				case 25:
					// reset st17
					CounterSP = 0;
					// A value of 0 redraws the digit sprites without sound after the counter is
					// zeroed.
					SetNumberStg17(0, 0, GameObjectList[move1]);	// 0を初期表示
					SetNumberStg17(1, 0, GameObjectList[move2]);
					SetNumberStg17(2, 0, GameObjectList[move1]);
					SetNumberStg17(3, 0, GameObjectList[move2]);
					break;
				}
				break;

			case "set_layer_order":
				// The object is placed relative to another: move2's order plus parameter 2, so "1"
				// puts it just above move2.
				int parentOrder = GameObjectList[move2].GetComponent<SpriteRenderer>().sortingOrder;
				parentOrder += int.Parse(actionSet.parameters[2]);
				GameObjectList[move1].GetComponent<SpriteRenderer>().sortingOrder = parentOrder;
				break;

			case "start_timer":
				if(PreTimer != null)
				{
					StopCoroutine(PreTimer);
				}
				// A running timer is replaced. "InterruptibleWaiting" stops the queue but, not
				// being exactly "Waiting", still lets touches through.
				PreTimer = StartTimer(GameObjectList[move1], float.Parse(actionSet.parameters[2]), float.Parse(actionSet.parameters[3]));
				EventState = "InterruptibleWaiting";
				StartCoroutine(PreTimer);
				PlaySound("se007");
				break;

			case "stop_timer":
				if(PreTimer != null)
				{
					StopCoroutine(PreTimer);
				}
				// Removes the looping clip that StartTimer set up on this object's source.
				GetComponent<AudioSource>().clip = null;
				GetComponent<AudioSource>().loop = false;
				break;
			}
		}
	}

	/// <summary>
	/// Set in Start; the result action subtracts it from Time.time.
	/// </summary>
	float StartTime;

	/// <summary>
	/// Styles a TextMesh from the action's parameters: 2 is "r,g,b,a", 3 is the local "x,y", and 4
	/// is "characterSize,fontSize" with an optional ",lineSpacing".
	/// </summary>
	void SetText(GameObject textmeshObj, StageDataManager.ActionData actionSet)
	{
		TextMesh textMesh = textmeshObj.GetComponent<TextMesh>();
		char delim = ',';
		string[] color = actionSet.parameters[2].Split(delim);
		textMesh.color = new Color(float.Parse(color[0]), float.Parse(color[1]), float.Parse(color[2]), float.Parse(color[3]));
		string[] textPos = actionSet.parameters[3].Split(delim);
		textmeshObj.transform.localPosition = new Vector2(float.Parse(textPos[0]), float.Parse(textPos[1]));
		Vector3 parentScale = textmeshObj.transform.parent.localScale;
		float flipY = parentScale.y < 0 ? -1 : 1;
		// Cancels the parent's uneven scale so the text is not stretched. Under a parent of (2,1)
		// the text gets (0.5,1), which is (1,1) in the world; under (2,-1) the text gets (0.5,-1),
		// which still reads upright.
		textMesh.gameObject.transform.localScale = new Vector2(parentScale.y / parentScale.x * flipY, flipY);
		string[] fontSize = actionSet.parameters[4].Split(delim);
		textMesh.characterSize = float.Parse(fontSize[0]);
		textMesh.fontSize = int.Parse(fontSize[1]);
		if(fontSize.Length > 2)
		{
			textMesh.lineSpacing = float.Parse(fontSize[2]);
		}
		// Drawn one order above the parent sprite; the parent must have a SpriteRenderer.
		textMesh.GetComponent<MeshRenderer>().sortingOrder = textMesh.transform.parent.GetComponent<SpriteRenderer>().sortingOrder + 1;
	}

	/// <summary>
	/// Types a localised string into the object's child TextMesh one character every 0.05 seconds,
	/// with four dark copies behind it as an outline; the held-back queue resumes when typing ends.
	/// </summary>
	IEnumerator TypeText(GameObject background, string inputKey)
	{
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();

		string input = LanguageManager.Get(inputKey);
		GameObject textBoxObject = background.GetComponentInChildren<TextMesh>().gameObject;
		if(!LanguageManager.IsJapanese())
		{
			textBoxObject.GetComponent<TextMesh>().fontSize += 2;	// 英語は文字が細いのでサイズを強調する
		}
		List<TextMesh> textBoxList = new List<TextMesh>();
		Color outlineColor = new Color(0.2f, 0.2f, 0.2f, 1);
		textBoxList.Add(textBoxObject.GetComponent<TextMesh>());
		// The copies are offset by 0.05 diagonally in all four directions, which makes a thin dark
		// border around the main text.
		textBoxList.Add(Instantiate(textBoxObject, background.transform, false).GetComponent<TextMesh>());
		textBoxList[1].transform.Translate(new Vector2(-0.05f, -0.05f));
		textBoxList[1].color = outlineColor;
		textBoxList.Add(Instantiate(textBoxObject, background.transform, false).GetComponent<TextMesh>());
		textBoxList[2].transform.Translate(new Vector2(0.05f, 0.05f));
		textBoxList[2].color = outlineColor;
		textBoxList.Add(Instantiate(textBoxObject, background.transform, false).GetComponent<TextMesh>());
		textBoxList[3].transform.Translate(new Vector2(0.05f, -0.05f));
		textBoxList[3].color = outlineColor;
		textBoxList.Add(Instantiate(textBoxObject, background.transform, false).GetComponent<TextMesh>());
		textBoxList[4].transform.Translate(new Vector2(-0.05f, 0.05f));
		textBoxList[4].color = outlineColor;
		// The main text is hidden for one frame, as the existing note below explains.
		textBoxList[0].GetComponent<MeshRenderer>().enabled = false;
		yield return new WaitForEndOfFrame();	// 本文が画面外にいるときに1文字目のディレィが終了するとカックンなるの防止
		textBoxList[0].GetComponent<MeshRenderer>().enabled = true;
		// The loop runs from 0 to Length inclusive, so a 20-character string takes 21 steps and
		// about 1.05 seconds and ends on the full text.
		for(int i = 0; i <= input.Length; ++i)
		{
			foreach(TextMesh textmesh in textBoxList)
			{
				textmesh.text = input.Substring(0, i);
			}
			yield return new WaitForSeconds(0.05f);
		}

		PostprocessCoroutine("TypeText", nextActions);
	}

	/// <summary>
	/// Changes one decimal digit of CounterSP by -1, 0 or +1, wrapping 9 to 0 and 0 to 9 without
	/// carry, shows that digit's sprite, and mirrors all four digits into EventFlags.
	/// </summary>
	void SetNumberStg17(int index, int value, GameObject numberObject)
	{
		if(value != 0)
		{
			PlaySound("se011b");
		}
		int[] digits = new int[4];
		digits[0] = CounterSP % 10;
		digits[1] = (CounterSP / 10) % 10;
		digits[2] = (CounterSP / 100) % 10;
		digits[3] = (CounterSP / 1000) % 10;
		// Example: CounterSP 1239 with index 0 and +1 gives 10, which wraps to 0, so the counter
		// becomes 1230, not 1240.
		digits[index] += value;
		if(digits[index] == -1)
		{
			digits[index] = 9;
		}
		if(digits[index] == 10)
		{
			digits[index] = 0;
		}
		// The digit picks a UI data entry counted from 355, so the entries for 0 to 9 must be
		// consecutive.
		StageDataManager.UI_Data data = StageDataManager.GetUI_Data(355 + digits[index]);
		numberObject.GetComponent<SpriteRenderer>().sprite = Utility.GetResourceSprite("StageData/" + data.fileName);

		// Keeps only bits 48 to 63 and clears bits 0 to 47. The digits then set one flag each: the
		// ones digit at 0 to 9, the tens at 10 to 19, the hundreds at 20 to 29 and the thousands
		// at 30 to 39. For 1235 those are bits 5, 13, 22 and 31.
		EventFlags = (EventFlags >> 32 & 0xFFFF0000) << 32;	//数字を再現させる上位ビットを残して初期化
		SetFlags(digits[0], true);
		SetFlags(digits[1] + 10, true);
		SetFlags(digits[2] + 20, true);
		SetFlags(digits[3] + 30, true);
		CounterSP = digits[0] + digits[1] * 10 + digits[2] * 100 + digits[3] * 1000;
		// Fires FLAG_CHANGE so that conditions waiting on a particular code are checked right
		// away.
		StartEvent(ACTION.FLAG_CHANGE);
	}

	/// <summary>
	/// Greys the button for 0.2 seconds as press feedback.
	/// </summary>
	IEnumerator TapEffect(GameObject button)
	{
		button.GetComponent<SpriteRenderer>().color = new Color(0.78f, 0.78f, 0.78f);
		yield return new WaitForSeconds(0.2f);
		button.GetComponent<SpriteRenderer>().color = Color.white;
	}

	/// <summary>
	/// Replaces the clip on this object's AudioSource and loops it; a missing key throws, unlike
	/// PlaySound.
	/// </summary>
	void PlaySoundLoop(string soundName)
	{
		AudioSource audio = GetComponent<AudioSource>();
		audio.loop = true;
		audio.clip = AudioList[soundName];
		audio.Play();
	}

	/// <summary>
	/// Returns true only when a clip played. The key "none" fails silently, while other unknown
	/// keys are logged as errors.
	/// </summary>
	public bool PlaySound(string soundName)
	{
		if(AudioList.ContainsKey(soundName))
		{
			GetComponent<AudioSource>().PlayOneShot(AudioList[soundName]);
            return true;
		}
		else if(soundName != "none")
		{
            Debug.LogError("PlaySound not sound <" + soundName + ">");
        }
        return false;
    }

	/// <summary>
	/// Snaps move1 onto move2's position, scale and rotation, using the GameElementParent wrappers
	/// when present, then copies the sorting order and keeps the child text one order above.
	/// </summary>
	void CopyTransform(GameObject move1, GameObject move2)
	{
		Transform transform1 = move1.transform;
		GameObject parentObject = transform1.parent.gameObject;
		if(parentObject.name == "GameElementParent")
		{
			transform1 = parentObject.transform;
		}
		Transform transform2 = move2.transform;
		parentObject = transform2.parent.gameObject;
		if(parentObject.name == "GameElementParent")
		{
			transform2 = parentObject.transform;
		}
		transform1.position = transform2.position;
		// The target's world scale is written as local scale, which yields the same world size
		// only when the moved object's parent is unscaled.
		transform1.localScale = transform2.lossyScale;
		transform1.localRotation = transform2.localRotation;
		move1.GetComponent<SpriteRenderer>().sortingOrder = move2.GetComponent<SpriteRenderer>().sortingOrder;
		move1.GetComponentInChildren<MeshRenderer>().sortingOrder = move1.GetComponent<SpriteRenderer>().sortingOrder + 1;
	}

	/// <summary>
	/// Sets the material alpha of a sprite. A negative value flips it instead, so 0.3 becomes 0.7
	/// and 0 becomes 1.
	/// </summary>
	void SetAlpha(GameObject target, float alphaValue)
	{
		SpriteRenderer renderer = target.GetComponent<SpriteRenderer>();
		Color color = renderer.material.color;
		if(alphaValue < 0)									// -1になることがごく稀にあったので
		{
			alphaValue = 1 - color.a;
		}
		color.a = alphaValue;
		renderer.material.color = color;
	}

	/// <summary>
	/// Enables or disables every 2D collider on the object and the collider of its sprite animation
	/// child, so a playing animation cannot be tapped when the object is switched off.
	/// </summary>
	public void SetTrigger(GameObject target, bool enableCollider)
	{
		foreach(var col in target.GetComponents<Collider2D>())
		{
			col.enabled = enableCollider;
		}
		Transform animTrans = target.transform.Find("SpriteAnimation(Clone)");
		if(animTrans != null)
		{
			Collider2D collider = animTrans.gameObject.GetComponent<Collider2D>();
			if(collider != null)
			{
				collider.enabled = enableCollider;
			}
		}
	}

	/// <summary>
	/// flagNum must stay within 0 to 63; C# masks a long shift count to six bits, so 64 would act
	/// on bit 0.
	/// </summary>
	void SetFlags(int flagNum, bool flagOn)
	{
		long orFlag = 1L << flagNum;
		if(flagOn)
		{
			EventFlags |= orFlag;
		}
		else
		{
			EventFlags &= ~orFlag;
		}
	}

	/// <summary>
	/// Re-queues a returned list of actions and resumes draining, like a coroutine finishing; a
	/// null list does nothing.
	/// </summary>
	public void OnEndEventProcess(List<StageDataManager.ActionData> nextActions)
	{
		if(nextActions != null)
		{
			PostprocessCoroutine(string.Empty, nextActions);
		}
	}

	/// <summary>
	/// Runs when a coroutine starts, inside StartCoroutine, before EventProcess returns. Unless the
	/// state is "NoWait", it moves the rest of the queue out so that StartEvent's loop ends and
	/// those actions wait for the coroutine.
	/// </summary>
	List<StageDataManager.ActionData> PrepareCoroutine()
	{
		List<StageDataManager.ActionData> nextActions = new List<StageDataManager.ActionData>(); 
		if(EventState != "NoWait")
		{
			nextActions = new List<StageDataManager.ActionData>(ActionList);
			ActionList.Clear();
		}
		return nextActions;
	}

	/// <summary>
	/// Marks the state "NoWait" so the returned actions are not stopped by the old state, appends
	/// them after anything queued meanwhile, and drains again.
	/// </summary>
	void PostprocessCoroutine(string coroutine, List<StageDataManager.ActionData> nextActions)
	{
		Debug.Log("EndCoroutine-" + coroutine);
		EventState = "NoWait";
		ActionList.AddRange(nextActions);
		StartEvent();
	}

	/// <summary>
	/// Plays a stage title card over a black fade screen. Real-time waits keep it running when the
	/// time scale is changed.
	/// </summary>
	IEnumerator StartStage17()
	{
		GameObject screen = Instantiate(Resources.Load("Prefabs/FadeScreen") as GameObject);
		SpriteRenderer sprenderer = screen.GetComponent<SpriteRenderer>();
		sprenderer.color = Color.black;
		yield return StartCoroutine(FadeIn(screen));
		SceneTransition.SetStageTitle(screen, true);
		yield return new WaitForSecondsRealtime(1);
		TextMesh textmesh = screen.transform.Find("StageTitle").GetComponent<TextMesh>();
		textmesh.text = string.Empty;
		yield return new WaitForSecondsRealtime(0.5f);
		yield return StartCoroutine(FadeOut(screen, true));
	}

	/// <summary>
	/// After one second the bar on the object shrinks on x from maxSize to 0 over the remaining
	/// time, while the shared music is paused and se024 loops. Example: time 6 and maxSize 4 leave
	/// 5 seconds, and 2.5 seconds in the width is (1 - 2.5/5) * 4 = 2.
	/// </summary>
	IEnumerator StartTimer(GameObject effect, float time, float maxSize)
	{
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		effect.GetComponent<Animator>().enabled = false;
		Vector3 scale = effect.transform.localScale;
		scale.x = maxSize;
		effect.transform.localScale = scale;
		yield return new WaitForSeconds(1);
		time--;
		GameObject dontDestroyObject = GameObject.Find("DontDestroyObject");
		AudioSource audio = dontDestroyObject.GetComponent<AudioSource>();
		audio.Pause();
		PlaySoundLoop("se024");
		float totalTime = 0;
		while(totalTime <= time)
		{
			totalTime += Time.deltaTime;
			scale.x = (1.0f - totalTime / time) * maxSize;
			effect.transform.localScale = scale;
			yield return null;
		}
		scale.x = 0;
		effect.transform.localScale = scale;
		PostprocessCoroutine("StartTimer", nextActions);
	}

	/// <summary>
	/// Vibrates once per second, num times; does nothing on devices without vibration.
	/// </summary>
	IEnumerator Vibrate(int num)
	{
		if(!SystemInfo.supportsVibration)
		{
			yield break;
		}
		for(int i = 0; i < num; ++i)
		{
			Handheld.Vibrate();
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Removes the bubble after two seconds and releases the actions held back while it was shown.
	/// </summary>
	IEnumerator ClearComment(GameObject comment)
	{
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		yield return new WaitForSeconds(2);

		// 予期しないタイミングでコメントが消えないように
		if(comment != null && comment.activeSelf)
		{
			Destroy(comment);
		}
		PostprocessCoroutine("ClearComment", nextActions);
	}

	/// <summary>
	/// Moves, scales and turns target 0 (or its wrapper) onto target 1 (or its wrapper) over
	/// 1/speed seconds, optionally with a sound, then snaps to the exact end pose and copies target
	/// 1's sorting order.
	/// </summary>
	IEnumerator MoveWithScaling(GameObject[] target, float speed, string soundName)
	{
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		// 親オブジェクトがある場合はターゲットの親に自身を書込む
		GameObject move1 = target[0];
		GameObject parent = move1.transform.parent.gameObject;
		if(parent.name == "GameElementParent")
		{
			move1 = parent;
		}
		GameObject move2 = target[1];
		parent = move2.transform.parent.gameObject;
		if(parent.name == "GameElementParent")
		{
			move2 = parent;
		}
		Vector2 dst = move2.transform.position;
		Vector2 src = move1.transform.position;		// 値は右から取る
		Vector3 additionalPos = dst - src;
		Vector3 srcScale = move1.transform.localScale;
		Vector3 additionalScale = move2.transform.lossyScale - move1.transform.lossyScale;
		Vector3 additionalRotation = move2.transform.localRotation.eulerAngles - move1.transform.localRotation.eulerAngles;
		// speed is the fraction done per second, so 0.5 gives a 2-second move.
		float totalTime = 1 / speed;
		float timeCount = 0;
		bool hasBGM = PlaySound(soundName);
		while(true)
		{
			timeCount += Time.deltaTime;
			if(totalTime <= timeCount)
			{
				break;
			}
			float rate = timeCount / totalTime;
			move1.transform.position = new Vector3(src.x, src.y, 0) + additionalPos * rate;
			move1.transform.localScale = srcScale + additionalScale * rate;
			// Rotation is added in per-frame slices of the total difference, so rounding can
			// drift; the snap after the loop removes the drift.
			move1.transform.Rotate(additionalRotation * Time.deltaTime / totalTime);
			yield return null;
		}
		// Stop halts every clip on this object's AudioSource, not only the one PlaySound started.
		if(hasBGM)
		{
			GetComponent<AudioSource>().Stop();
		}
		move1.transform.position = move2.transform.position;
		move1.transform.localScale = srcScale + additionalScale;
		move1.transform.localRotation = move2.transform.localRotation;
		target[0].GetComponent<SpriteRenderer>().sortingOrder = target[1].GetComponent<SpriteRenderer>().sortingOrder;
		target[0].GetComponentInChildren<MeshRenderer>().sortingOrder = target[1].GetComponent<SpriteRenderer>().sortingOrder + 1;
		PostprocessCoroutine("MoveWithScaling", nextActions);
	}

	/// <summary>
	/// Eases target 0 toward where target 1 was at the start. Each 60 fps frame closes speed times
	/// 10 percent of the remaining gap, so speed 2 closes 20 percent per frame, and the move snaps
	/// once within 0.05 units.
	/// </summary>
	IEnumerator MoveWithEasing(GameObject[] target, float speed)
	{
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		Vector3 dst = target[1].transform.position;
		float easing = speed * 0.1f;
		while(true)
		{
			Vector3 diff = dst - target[0].transform.position;
			if(diff.magnitude < 0.05f)
			{
				break;
			}
			float fpsRatio = 60 * Time.deltaTime;
			Vector3 move = diff * easing * fpsRatio;
			target[0].transform.position += move;
			yield return null;
		}
		target[0].transform.position = dst;
		PostprocessCoroutine("MoveWithEasing", nextActions);
	}

	/// <summary>
	/// Guards MoveCamera; a second camera move started while one runs exits at once and leaves the
	/// queue untouched.
	/// </summary>
	bool CameraMoving = false;
	/// <summary>
	/// Eases the camera and item list by 20 percent of the remaining gap per 60 fps frame, then
	/// snaps both to their start positions plus the distance.
	/// </summary>
	IEnumerator MoveCamera(float moveDistance)
	{
		if(CameraMoving)
		{
			yield break;
		}
		CameraMoving = true;
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		Vector3 distance = new Vector3(moveDistance, 0, 0);
		Vector3 target = Camera.main.transform.position + distance;

		Vector3 orgPosCamera = Camera.main.transform.position;
		Vector3 orgPosItemList = ItemListMgr.transform.position;

		while(true)
		{
			Vector3 diff = target - Camera.main.transform.position;
			if(diff.magnitude < 0.05f)
			{
				break;
			}
			float fpsRatio = 60 * Time.deltaTime;
			Vector3 speed = diff * 0.2f * fpsRatio;
			Camera.main.transform.position += speed;
			ItemListMgr.transform.position += speed;
			yield return null;
		}

		// 動きが止まらないように終了時に座標を固定する
		Camera.main.transform.position = orgPosCamera + distance;
		ItemListMgr.transform.position = orgPosItemList + distance;

		PostprocessCoroutine("MoveCamera", nextActions);
		// Cleared only after PostprocessCoroutine, so a mode 2 move_screen run by the resumed
		// actions still sees the flag set and is skipped.
		CameraMoving = false;
	}

	/// <summary>
	/// Fades the sprite's material alpha from 1 to 0 in steps of 0.1, one step per frame whatever
	/// the frame time; alpha is forced to exactly 0 afterward because float steps may stop short.
	/// </summary>
	IEnumerator FadeOut(GameObject target, bool kill)
	{
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		SpriteRenderer renderer = target.GetComponent<SpriteRenderer>();
		Color c = renderer.material.color;
		for(float f = 1; f >= 0.0f; f -= 0.1f)
		{
			c.a = f;
			renderer.material.color = c;
			yield return null;
		}
		c.a = 0;
		renderer.material.color = c;
		// kill also disables the object's 2D colliders, so the faded object can no longer be
		// tapped.
		if(kill)
		{
			foreach(var col in target.GetComponents<Collider2D>())
			{
				col.enabled = false;
			}
		}
		PostprocessCoroutine("FadeOut", nextActions);
	}

	/// <summary>
	/// Same stepping as FadeOut in reverse, ending at exactly alpha 1.
	/// </summary>
	IEnumerator FadeIn(GameObject target)
	{
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		SpriteRenderer renderer = target.GetComponent<SpriteRenderer>();
		Color c = renderer.material.color;
		for(float f = 0; f <= 1.0f; f += 0.1f)
		{
			c.a = f;
			renderer.material.color = c;
			yield return null;
		}
		c.a = 1;
		renderer.material.color = c;
		PostprocessCoroutine("FadeIn", nextActions);
	}

	/// <summary>
	/// Holds back the rest of the queue for the given seconds. Wait and Wait2 differ only in name,
	/// so each can be stopped separately through stop_coroutine.
	/// </summary>
	IEnumerator Wait(float seconds)
	{
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		yield return new WaitForSeconds(seconds);
		PostprocessCoroutine("Wait", nextActions);
	}

	IEnumerator Wait2(float seconds)
	{
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		yield return new WaitForSeconds(seconds);
		PostprocessCoroutine("Wait2", nextActions);
	}

	/// <summary>
	/// Shows one boss line split on newlines, up to three lines revealed a second apart with a blip
	/// each; with four or more lines only the first two are shown. target[1] stays invisible until
	/// typing ends.
	/// </summary>
	IEnumerator SetComments(GameObject[] target, string comment)
	{
		SetAlpha(target[1], 0);
		List<StageDataManager.ActionData> nextActions = PrepareCoroutine();
		TextMesh textmesh = target[0].GetComponentInChildren<TextMesh>();
		char[] delimiterChars = { '\n' };
		string[] commentArray = comment.Split(delimiterChars);
		// A temporary AudioSource plays the blips without touching the main source's clip; it is
		// destroyed at the end.
		AudioSource audio = gameObject.AddComponent<AudioSource>();
		AudioClip clip = AudioList["se004b"];
		if(commentArray.Length == 1)
		{ 
			textmesh.text = BossName + "「" + commentArray[0] + "」\n\n";
		}
		else
		{ 
			textmesh.text = BossName + "「" + commentArray[0] + "\n\n";
			audio.PlayOneShot(clip);
			yield return new WaitForSeconds(1);
			if(commentArray.Length == 2)
			{ 
				textmesh.text = BossName + "「" + commentArray[0] + "\n" + BossCommentTitle + commentArray[1] + "」\n";
			}
			else
			{ 
				textmesh.text = BossName + "「" + commentArray[0] + "\n" + BossCommentTitle + commentArray[1] + "\n";
				audio.PlayOneShot(clip);
				yield return new WaitForSeconds(1);
				if(commentArray.Length == 3)
				{ 
					textmesh.text = BossName + "「" + commentArray[0] + "\n" + BossCommentTitle + commentArray[1] + "\n" 
					                    + BossCommentTitle + commentArray[2] + "」";
				}
			}
		}
		audio.PlayOneShot(clip);
		yield return new WaitForSeconds(0.5f);
		SetAlpha(target[1], 1);
		Destroy(audio);
		PostprocessCoroutine("SetComments", nextActions);
		// When the last queued line has been shown, flag 1 is set and a FLAG_CHANGE event lets
		// conditions react to the end of the speech.
		if(BossComment.Count == 0)
		{
			SetFlags(1, true);
			StartEvent(ACTION.FLAG_CHANGE);
		}
	}

	/// <summary>
	/// Saves stage progress. For stage 23 it first sends play time and which of the listed workers
	/// are still locked.
	/// </summary>
	public void StageClear()
	{
		int stageNum = StageDataManager.SelectedStageNum;
		if(stageNum == 23)
		{
			IDictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("time", Time.realtimeSinceStartup.ToString("F2"));
			int[] workerNums = {2, 4, 6, 8, 15};
			foreach(int wn in workerNums)
			{
				int state = PlayerPrefs.GetInt("WorkerState" + wn, 0);
				dic.Add("locked_worker" + wn, (state == 0));
			}
			AnalyticsManager.SendEventData("GameClear", dic);
		}
		if(stageNum > PlayerPrefs.GetInt("ClearStage", 0))	// StageDataの順番が狂っているところもあるのでindex値によるチェック
		{
			// If the stage is not in the list, IndexOf returns -1 and the first entry is used as
			// the next one.
			int currentIndex = System.Array.IndexOf<int>(StageDataManager.StageDataIndexList, stageNum);
			int nextIndex = currentIndex + 1;
			if(nextIndex < StageDataManager.StageDataIndexList.Length)				// クリア後はインスペクターの始まりの数字に設定する
			{
				// Example: with index list {1, 4, 9}, clearing stage 4 stores 8, one less than the
				// next entry. The last stage stores its own number.
				stageNum = StageDataManager.StageDataIndexList[nextIndex] - 1;
			}
			PlayerPrefs.SetInt("ClearStage", stageNum);
			PlayerPrefs.Save();
			StageDataManager.UpdateStageData();
		}
	}

	/// <summary>
	/// Replaces anything pending with a single action and runs it at once.
	/// </summary>
	public void StartAction(StageDataManager.ActionData data)
	{
		ActionList.Clear();
		ActionList.Add(data);
		StartEvent();
	}

	public bool StartEvent(ACTION action)
	{
		return StartEvent(action, string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// The queue is drained even when no condition matched, so actions already pending still run.
	/// </summary>
	public bool StartEvent(ACTION action, string target, string data, string tag)
	{
		bool ret = SetEvent(action, target, data, tag);
		StartEvent();
		return ret;
	}

	/// <summary>
	/// Drains the queue until it is empty or an action leaves a state containing "Waiting".
	/// </summary>
	public void StartEvent()
	{
		while(ActionList.Count > 0)
		{
			EventProcess();
			// アニメーション待ちの場合は次にBGがクリックされるまでActionListの後続処理はまだ行われない
			if(EventState.Contains("Waiting"))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Appends the actions of the first condition that matches the action, target, data and flag
	/// mask. Touch-type actions are dropped while a dialog shows (unless tagged ChildOfDialog),
	/// while touch is off, during a transition or while the state is exactly "Waiting".
	/// </summary>
	public bool SetEvent(ACTION action, string target, string data, string tag)
	{
		Debug.Log("StartEvent action=" + action + " target=" + target + " data=" + data + " EventState=" + EventState);
		if(action == ACTION.TAP || action == ACTION.TAP_DOWN || action == ACTION.DRAG)
		{
			if(DialogBldr.IsShowing() && tag != "ChildOfDialog")
			{
				return false;
			}
			if(!TouchEventAcceptable)
			{
				return false;
			}
			if(Utility.InTransition)
			{
				return false;
			}
			if(EventState == "Waiting")
			{
				return false;
			}
			// A touch on anything not tagged ChildOfComment removes the current bubble before the
			// touch is matched.
			if(LastComment != null && tag != "ChildOfComment")
			{
				Destroy(LastComment);
			}
		}
		StageDataManager.ConditionActionSet[] set = StageDataManager.CurrentStageData.conditionActionSet;
		foreach(StageDataManager.ConditionActionSet cas in set)
		{
			string[] condition = cas.condition;
			// The condition table ends at its first entry with an empty action name; entries after
			// it are never checked.
			if(condition[0] == string.Empty)
			{
				break;
			}
			ACTION actionCondition = (ACTION)System.Enum.Parse(typeof(ACTION), condition[0]);
			// condition[3] is the decimal flag mask; "0" matches at any flag state.
			long desiredFlags = long.Parse(condition[3]);
			if(action == actionCondition && condition[1] == target && condition[2] == data && (desiredFlags & EventFlags) == desiredFlags)
			{
				ActionList.AddRange(cas.actionList);
				// A set ending in "result" cancels the waits and the timer, shuts touch off and
				// closes dialogs, so nothing interrupts the ending.
				bool result = (cas.actionList[cas.actionList.Length - 1].action == "result");
				if(result)
				{
					StopCoroutine("Wait");
					StopCoroutine("Wait2");
					if(PreTimer != null)
					{
						StopCoroutine(PreTimer);
					}
					TouchEventAcceptable = false;	// 2goodDlgからのスプライトアニメ開始直後にちんたら終了したので対処。
													// いつeventがstopしても勝手にactionList消されないようにしておく
					DialogBldr.CloseAllDialog();
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The running timer coroutine, kept so start_timer, stop_timer and a matched result can stop
	/// it.
	/// </summary>
	IEnumerator PreTimer;

	/// <summary>
	/// Shared counter for the stage-specific start_event_sp cases 12, 15 and the four-digit code in
	/// cases 17 to 25.
	/// </summary>
	int CounterSP;
}
