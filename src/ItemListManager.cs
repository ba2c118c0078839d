/*
 * Sets up a fixed set of item slots. Start centres this object over the item list background, with
 * the background's top edge extended by the ad banner height in world units. SetItem fills the
 * first inactive slot with a stage item's sprite, name and fresh trigger colliders, and returns
 * false when every slot is already active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemListManager : MonoBehaviour
{
    [SerializeField, Header("アイテム")]
    public GameObject[] ItemList;

    [SerializeField, Header("アイテム一覧の裏")]
    public GameObject ItemListBackGround;

    // Use this for initialization
    void Start()
    {
        int height = AdManager.GetAdbannerHeightDp();
        float bannerHeightDp = Utility.ConvertPixelDp(height, false);
        //バナーの高さ
        float deviceHeight = Camera.main.ScreenToWorldPoint(new Vector3(0, bannerHeightDp, 0)).y - Camera.main.ScreenToWorldPoint(Vector3.zero).y;

        //アイテム一覧の画像
        Vector3[] Corners = new Vector3[4];
        ItemListBackGround.GetComponent<RectTransform>().GetWorldCorners(Corners);
        Corners[2].y += deviceHeight;
        // Corners 0 and 2 are bottom-left and top-right, so raising the top by the banner height
        // moves the centre up by half that height.
        this.transform.position = (Corners[0] + Corners[2]) / 2;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool SetItem(int num)
    {
        StageDataManager.UI_Data data = StageDataManager.GetUI_Data(num, false);

        foreach (GameObject item in ItemList)
        {
            if (item.activeSelf == false)
            {
                item.SetActive(true);
                // For example, num 3 names the slot "Item3".
                item.name = "Item" + num;
                Sprite sprite = Utility.GetResourceSprite("StageData/" + data.fileName);
                item.GetComponent<Image>().sprite = sprite;

                //以前のコライダーは削除
                Collider2D[] cols = item.GetComponents<Collider2D>();
                foreach (Collider2D col in cols)
                {
                    // Destroy takes effect at the end of the frame, so the old colliders still
                    // exist until then.
                    Destroy(col);
                }

                //ドラッグ用のコライダー
                BoxCollider2D drag = item.AddComponent<BoxCollider2D>();
                drag.isTrigger = true;
                drag.size = new Vector2(2, 2);

                //アニメ用のコライダー
                Collider2D trigger = Utility.SetCollider(item, data, true);
                trigger.isTrigger = true;

                return true;
            }
        }
        return false;
    }
}
