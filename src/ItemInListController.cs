/*
 * Lets an item be dragged by pointer and snaps it back to its starting local position on release.
 * On release it tries each collider name in TriggerItem, in descending order, as a drag event
 * target on GameMgr. The first accepted target hides the item and starts the event, and no further
 * names are tried.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemInListController : MonoBehaviour
{

    public GameManager GameMgr;

    private int TriggerItemLayerNum;
    /// <summary>
    /// 当たったアイテム
    /// </summary>
    public List<string> TriggerItem = new List<string>();

    /// <summary>
    /// ドラッグ開始時の座標
    /// </summary>
    private Vector3 FirstPosition;

    /// <summary>
    /// 初期の座標
    /// </summary>
    private Vector3 LocalPosition;

    /// <summary>
    /// 触った位置によるギャップ
    /// </summary>
    private Vector3 GapFromTouch;

    // Use this for initialization
    void Start()
    {
        //デフォルト座標
        LocalPosition = this.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnMouseDown()
    {
        FirstPosition = this.transform.position;
        TriggerItem.Clear();

        Vector3 position = GetMousePosition();
        // The offset keeps the item from jumping so its centre sits under the pointer; z is zeroed
        // so depth comes only from the item.
        GapFromTouch = this.FirstPosition - position;
        this.GapFromTouch.z = 0;
    }

    private void OnMouseDrag()
    {
        Vector3 position = GetMousePosition();
        // Keeps the item on its own depth plane while it follows the pointer.
        position.z = this.transform.position.z;
        this.transform.position = position + GapFromTouch;
    }

    private void OnMouseUp()
    {
        //位置を戻す
        this.transform.localPosition = LocalPosition;

        //降順ソートし、奥のコライダーを優先する
        TriggerItem.Sort();
        // String order, so names "A" and "B" are tried as "B" then "A"; "Item9" is tried before
        // "Item10".
        TriggerItem.Reverse();

        //当たり判定を行う
        foreach (string collider in TriggerItem)
        {
            if (GameMgr.SetEvent(GameManager.ACTION.DRAG, collider, this.gameObject.name, this.gameObject.tag))
            {
                this.gameObject.SetActive(false);
                GameMgr.StartEvent();
                Debug.Log("Drag" + "\t" + "Collider:" + this.transform.parent.name + "/" + this.gameObject.name + ",Collider:" + GameObject.Find(collider).transform.parent.name + "/" + collider);
                break;
            }
        }
    }

    private Vector3 GetMousePosition()
    {
        return Utility.GetMousePosition();
    }
}
