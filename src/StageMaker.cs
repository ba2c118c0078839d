// The game's stage builder: makes a stage's objects from its data and starts it.
using UnityEngine;

/// <summary>
/// ステージデータから画面のオブジェクトを生成し、INIT イベントを発生させる。
/// GameManager と同じオブジェクトに付ける。
/// </summary>
public class StageMaker : MonoBehaviour
{
    /// <summary>
    /// 画面Nと画面N+1のX方向の距離
    /// </summary>
    public static float secondScreenOffset = 20.0f;

    /// <summary>
    /// 0 は選択中のステージ。タイトルは 24、エンディングは 25。
    /// </summary>
    public int StageNum;

    /// <summary>
    /// Awake runs before this component's Start, so a non-zero StageNum sets CurrentStageData
    /// before Start reads it. With 0, the stage selected earlier is built.
    /// </summary>
    void Awake()
    {
        if (StageNum != 0)
        {
            StageDataManager.SetStageNum(StageNum);
        }
    }

    void Start()
    {
        GameManager gameMgr = GetComponent<GameManager>();
        GameObject stage = new GameObject("Stage");
        stage.transform.SetParent(transform, false);

        GameObject prefab = Resources.Load<GameObject>("Prefabs/GameElement");
        StageDataManager.UI_Data[] uiList = StageDataManager.CurrentStageData.ui;
        for (int i = 0; i < uiList.Length; i++)
        {
            StageDataManager.UI_Data data = uiList[i];
            GameObject element = Instantiate(prefab, stage.transform);
            // Names follow the position in the ui array from 1, not the element id.
            element.name = "GameObject" + (i + 1);
            // For example, screen 2 with x 1.5 and an offset of 20 gives local x 21.5.
            element.transform.localPosition = new Vector3(secondScreenOffset * (data.screen - 1) + data.position.x, data.position.y, 0);
            element.transform.localScale = data.scale;

            SpriteRenderer renderer = element.GetComponent<SpriteRenderer>();
            renderer.sprite = Utility.GetResourceSprite("StageData/" + data.fileName);
            renderer.sortingOrder = data.sortingOrder;

            GameElementController controller = element.GetComponent<GameElementController>();
            // Links the element to its UI_Data id, which GetUI_Data looks up.
            controller.UI_num = data.id;
            if (data.text != string.Empty)
            {
                controller.SetText(data.text);
            }
            if (data.tag != string.Empty)
            {
                element.tag = data.tag;
            }
            if (data.collider != Vector2.zero)
            {
                // false keeps the collider in world units rather than canvas units.
                Utility.SetCollider(element, data, false);
            }
            gameMgr.GameObjectList.Add(element);
        }

        // INIT is raised only after every element has been created and added to GameObjectList.
        gameMgr.StartEvent(GameManager.ACTION.INIT);
    }
}
