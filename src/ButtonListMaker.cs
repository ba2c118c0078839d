/*
 * Builds a paged grid of stage-select buttons under this object's RectTransform and drives the
 * page arrows, page label and background. Awake fixes the grid (one column, five rows, twenty
 * buttons), opens the page holding the next unplayed stage, then runs UpdatePageInfo and
 * UpdateButtonList. The page arrows call OnClickPageMoveButton, which reruns those two methods
 * through a coroutine. PageIdx is 1-based and shared by all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonListMaker : MonoBehaviour
{

    int BUTTON_MAX_IN_PAGE_X;
    int BUTTON_MAX_IN_PAGE_Y;
    int BUTTON_MAX_IN_PAGE;
    int BUTTON_MAX_ALL;
    int PageIdx;

    public GameObject ButtonPrefab;
    public Button LeftButton;
    public Button RightButton;
    public Image PageNumberLabel;
    public GameObject CharacterGuideButton;

    public Image BackGround;
    public Sprite[] BackGroundSprite;

    // Use this for initialization
    void Awake()
    {
        BUTTON_MAX_IN_PAGE_X = 1; //１ページにつき、何個ボタンを表示するか
        BUTTON_MAX_IN_PAGE_Y = 5; //１ページにつき、何個ボタンを表示するか
        BUTTON_MAX_IN_PAGE = BUTTON_MAX_IN_PAGE_X * BUTTON_MAX_IN_PAGE_Y; //１ページにつき、何個ボタンを表示するか
        BUTTON_MAX_ALL = 20;//何個表示するか
        int currentStage = StageDataManager.GetClearStageNum() + 1;
        // Integer division picks the page of the next stage: 7 stages cleared gives currentStage
        // 8, so (8 - 1) / 5 + 1 = page 2.
        PageIdx = (currentStage - 1) / BUTTON_MAX_IN_PAGE + 1;
        // With all 20 cleared, currentStage is 21, which would give page 5, so the last page is
        // used instead.
        if (currentStage > BUTTON_MAX_ALL)
        {
            PageIdx = GetLastPageIdx();
        }

        // キャラクター図鑑未クリア度を表示
        Utility.SetCharacterGuideProgress(CharacterGuideButton);

        UpdatePageInfo();
        UpdateButtonList();
    }

    // Update is called once per frame
    void Update()
    {

    }

    int GetLastPageIdx()
    {
        // Rounds the page count up: (20 - 1) / 5 + 1 = 4.
        return (BUTTON_MAX_ALL - 1) / BUTTON_MAX_IN_PAGE + 1;
    }
    void UpdatePageInfo()
    {
        int LastPageIdx = GetLastPageIdx();
        // Disabling the arrows at page 1 and at the last page keeps PageIdx inside 1..last,
        // because the page move adds direction with no bounds check.
        if (PageIdx == 1)
        {
            LeftButton.interactable = false;
        }
        else
        {
            LeftButton.interactable = true;
        }
        if (PageIdx == LastPageIdx)
        {
            RightButton.interactable = false;
        }
        else
        {
            RightButton.interactable = true;
        }
        PageNumberLabel.sprite = Utility.GetResourceSprite("UI/label_Page" + PageIdx);
        BackGround.sprite = BackGroundSprite[PageIdx-1];
    }

        void UpdateButtonList()
        {
        // Destroy is deferred to the end of the frame, so looping by childCount still reaches
        // every old button.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        int currentStage = StageDataManager.GetClearStageNum() + 1;

        // Cells tile the rect around a centred pivot: for a 400 by 500 rect, the first button sits
        // at (0, 200) and the fifth at (0, -200).
        float LeftX = -(GetComponent<RectTransform>().sizeDelta.x / 2);
        float WidthX = GetComponent<RectTransform>().sizeDelta.x / BUTTON_MAX_IN_PAGE_X;
        float TopY = GetComponent<RectTransform>().sizeDelta.y / 2;
        float WidthY = GetComponent<RectTransform>().sizeDelta.y / BUTTON_MAX_IN_PAGE_Y;

        // Stage numbers are 1-based: page 2 starts from 5, so its first button after the increment
        // is stage 6.
        int buttonNum = (PageIdx - 1) * BUTTON_MAX_IN_PAGE;

        for (int y = 1; y <= BUTTON_MAX_IN_PAGE_Y ; y++)
        {
            for (int x = 1; x <= BUTTON_MAX_IN_PAGE_X; x++)
            {
                buttonNum += 1;
                if (buttonNum > BUTTON_MAX_ALL)
                {
                    return;
                }
                //ホーム1-1から生成
                var button = Instantiate(ButtonPrefab);
                button.transform.SetParent(transform);
                button.transform.localPosition = new Vector2(LeftX + WidthX * (x - 1) + WidthX / 2, TopY - WidthY * (y - 1) - WidthY / 2);
                button.transform.localScale = Vector3.one;

                ButtonController buttonController = button.GetComponent<ButtonController>();
                buttonController.ButtonValue = buttonNum; //決められたdistrictNumにスッポプできるように。
                StageDataManager.StageData data =  StageDataManager.GetStageData(buttonNum);
                // A stage with no title data, or an empty first title, is half-transparent and
                // can't be pressed; the lock check below doesn't undo this.
                if (data.title == null || data.title[0] == string.Empty)
                {
                    Color tmpColor = buttonController.ButtonIllust.GetComponent<Image>().color;
                    tmpColor.a = 0.5f;
                    buttonController.ButtonIllust.GetComponent<Image>().color = tmpColor;
                    button.GetComponent<Button>().interactable = false;
                }
                buttonController.ButtonIllust.GetComponent<Image>().sprite = Utility.GetResourceSprite("StageButton/Stg" + buttonNum);
                // Stages up to the next unplayed one drop the lock overlay; later ones keep it and
                // are disabled.
                if (buttonNum <= currentStage)
                {
                    buttonController.ButtonIllustLocked.SetActive(false); //Lockはいらない
                }
                else
                {
                    button.GetComponent<Button>().interactable = false;
                }

            }
        }
    }

    public void OnClickPageMoveButton(int direction)
    {
        Utility.PlayClickSound();
        StartCoroutine("OnClickPageMoveButtonAsync", direction);
    }

    IEnumerator OnClickPageMoveButtonAsync(int direction)
    {
        // The page change and rebuild wait until the end of the frame in which the arrow was
        // clicked.
        yield return new WaitForEndOfFrame();
        PageIdx += direction;
        UpdatePageInfo();
        UpdateButtonList();
        yield break;
    }

}
