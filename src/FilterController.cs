/*
 * Backs a dialog with a full-screen filter image. Clicking the filter destroys the linked dialog.
 * For three dialog prefabs, the image is tinted black at 75% opacity.
 */
using SWorker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FilterController : MonoBehaviour
{
    private DialogController dialog;

    // Use this for initialization
    void Start()
    {
        // SetDialog must run before Start, because the dialog's name is read here with no null
        // check. Other dialog names keep the image's existing color.
        switch (dialog.gameObject.name)
        {
            case "WorkerMaxDialogCanvas(Clone)":
            case "TutorialWorkerDialogCanvas(Clone)":
            case "WorkerDialog(Clone)":
                GetComponent<Image>().color = new Color(0, 0, 0, 0.75f);
                break;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickFilter()
    {
        if(dialog != null)
        {
            dialog.DestroySelf();
        }
    }

    public void SetDialog(DialogController dialog)
    {
        this.dialog = dialog;
    }
}
