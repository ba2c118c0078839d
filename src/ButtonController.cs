/*
 * Handles clicks on a menu button whose ButtonValue identifies a stage or a worker, opening
 * dialogs through the DialogBuilder on its parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour {

    public int ButtonValue;
    public GameObject DateTimeText;
    public GameObject ButtonIllust;
    public GameObject ButtonIllustLocked;
    public GameObject NewLabel;

    DialogBuilder DialogBuilder;

	// Use this for initialization
	void Start () {

        // The parent object must carry a DialogBuilder, or the click handlers fail on a null
        // reference.
        DialogBuilder = transform.parent.gameObject.GetComponent<DialogBuilder>();
	}

    // Update is called once per frame
    void Update()
    {
    }

    public void OnClickStageButton()
    {
        GameObject.Find("ClickSound").GetComponent<AudioSource>().Play();

        // The selected stage is stored before the dialog opens.
        StageDataManager.SetStageNum(ButtonValue);
        DialogBuilder.StartDialog();
    }

    public void OnClickWorkerButton()
    {
        DialogBuilder.StartDialog(DialogBuilder.DIALOG_INDEX_DEFAULT, ButtonValue);
        // Marks the worker as viewed in PlayerPrefs and hides its new label.
        PlayerPrefs.SetInt("WorkerState" + ButtonValue, (int)StageDataManager.WORKER_STATUS.VIEW);
        PlayerPrefs.Save();
        NewLabel.SetActive(false);
    }

    public void OnClickWorkerButtonClosed()
    {
        DialogBuilder.StartHintDialog(StageDataManager.HINT_TYPE.CHARACTER, ButtonValue);
    }
}
