/*
 * Opens dialog prefabs by index, tracks the open ones and pauses the game while any are shown in
 * the MainStage scene. Every StartDialog overload funnels into the three-argument version, which
 * instantiates Dialog[index] under Parent and hands value and sound to its DialogController.
 * OnDialogClosed removes a dialog and restores the time scale once none remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogBuilder : MonoBehaviour
{
    private List<GameObject> ShowingDialog = new List<GameObject>();

    public GameObject[] Dialog;
    public GameObject Parent;

    /// <summary>
    /// These indices must match the order of prefabs assigned to the Dialog array.
    /// </summary>
    public const int DIALOG_INDEX_DEFAULT = 0;
    public const int DIALOG_INDEX_CLEAR = 1;
    public const int DIALOG_INDEX_GAME_OVER = 2;
    public const int DIALOG_INDEX_HINT_LIST = 3;
    public const int DIALOG_INDEX_HINT_MOVIE = 4;
    public const int DIALOG_INDEX_ITEM = 5;
    public const int DIALOG_INDEX_DEBUG = 6;
    public const int DIALOG_INDEX_TUTORIAL = 7;
    public const int DIALOG_INDEX_SETTING = 8;
    public const int DIALOG_INDEX_WORKER_LIST = 9;
    public const int DIALOG_INDEX_WARNING = 10;
    public const int DIALOG_INDEX_ITEM_DISABLE = 11;
    public const int DIALOG_INDEX_CONTINUE = 12;
    public const int DIALOG_INDEX_TUTORIAL_WORKER = 13;
    public const int DIALOG_INDEX_TUTORIAL_MOVE = 14;
    public const int DIALOG_INDEX_REVIEW = 15;
    public const int DIALOG_INDEX_WORKER_MAX = 16;
    public const int DIALOG_INDEX_SHARE = 17;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject StartDialog(int index, int value)
    {
        return StartDialog(index, value, null);
    }

    public void StartDialog(int index)
    {
        StartDialog(index, 0);
    }

    public void StartDialog(int index, string sound)
    {
        StartDialog(index, 0, sound);
    }

    public GameObject StartDialogFromScript(int index)
    {
        return StartDialog(index, 0);
    }

    public GameObject StartDialog(int index, int value, string sound)
    {
        // create new dialog
        GameObject dialog = Instantiate(Dialog[index], Parent.transform, false);
        ShowingDialog.Add(dialog);

        // set value I want to send
        DialogController controller = dialog.GetComponent<DialogController>();
        controller.DialogValue = value;

        // set Sound
        controller.VoiceName = sound;

        // pause game
        if (IsPlayingGame())
        {
            // A timeScale of 0 pauses the game until OnDialogClosedDelayed restores it.
            Time.timeScale = 0;
        }
        return dialog;
    }

    public void StartHintDialog()
    {
        StartHintDialog(StageDataManager.HINT_TYPE.STAGE, StageDataManager.SelectedStageNum);
    }

    public void StartHintDialog(StageDataManager.HINT_TYPE type, int value)
    {
        GameObject dialog = StartDialogFromScript(DIALOG_INDEX_HINT_LIST);
        // The controller's Awake has already run inside Instantiate, but its Start has not, so
        // type and hintTargetNum are set before Start sees them.
        StageHintController controller = dialog.GetComponent<StageHintController>();
        controller.type = type;
        controller.hintTargetNum = value;
    }

    public void StartDialog()
    {
        StartDialog(DIALOG_INDEX_DEFAULT);
    }

    public void OnDialogClosed(DialogController dialog)
    {
        ShowingDialog.Remove(dialog.gameObject);

        // StartCoroutine needs an active component, so an inactive builder resets the time scale
        // directly, even while other dialogs stay open.
        if (isActiveAndEnabled)
        {
            StartCoroutine("OnDialogClosedDelayed");
        }
        else
        {
            Utility.ResetTimeScale();
        }
    }

    System.Collections.IEnumerator OnDialogClosedDelayed()
    {
        // Unity runs a coroutine up to its first yield inside StartCoroutine, so this check
        // happens at once; the time scale stays 0 while another dialog remains.
        if (!IsShowing() && IsPlayingGame())
        {
            Utility.ResetTimeScale();
        }

        yield return null;
    }

    public void CloseAllDialog()
    {
        // Destroys the newest dialogs first; Reverse reorders the tracked list itself.
        ShowingDialog.Reverse();
        foreach (var dialog in ShowingDialog)
        {
            Destroy(dialog);
        }
    }

    public bool IsShowing()
    {
        return ShowingDialog.Count > 0;
    }

    bool IsPlayingGame()
    {
        return SceneManager.GetActiveScene().name == "MainStage";
    }
}
