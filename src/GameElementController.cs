/*
 * Gives a stage element its tap and collision behaviour. Press-downs, taps and trigger hits are
 * forwarded to the parent GameManager as events, and overlapping list items record this element's
 * name in their TriggerItem list. GameManager can play an Animator state on the element and hand
 * over the actions to run next. An animation event then calls OnEndAnimationFromAnimation, which
 * passes those actions back and clears them. The element also shows localized text on a child
 * TextMesh and detaches the children of comment bubbles when they are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameElementController : MonoBehaviour
{
    public GameManager GameMgr;

    //ゲーム開始時アニメーション
    Animator AnimCtr;

    //UIの順番
    public int UI_num;

    //表示するテキスト用のstringKey
    public string string_key;

    /// <summary>
    /// Holds the actions handed back to GameManager when the current animation reports its end.
    /// Each StartAnimation call replaces them, and the end notification sets them to null.
    /// </summary>
    [SerializeField]
    private List<StageDataManager.ActionData> nextActions = new List<StageDataManager.ActionData>();

    private void Awake()
    {
        // GameManager is found by searching the parent hierarchy. If none is found, trigger
        // handling is skipped.
        GameMgr = GetComponentInParent<GameManager>();
        AnimCtr = GetComponent<Animator>();

        // Only the first child TextMesh gets the language's default font, and its renderer gets
        // that font's material so the glyphs draw from the matching font texture.
        TextMesh text = GetComponentInChildren<TextMesh>();
        if (text != null)
        {
            text.font = LanguageManager.GetDefaultFont();
            text.GetComponent<Renderer>().sharedMaterial = LanguageManager.GetDefaultFont().material;
        }
    }

    /// <summary>
    /// 当たり判定
    /// </summary>
    /// <param name="coll"></param>
    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Hits on elements outside the screen currently shown are ignored.
        if (Utility.InSameScreen(transform.position) == false)
        {
            return;
        }

        if (GameMgr == null)
        {
            return;
        }

        GameObject other = coll.gameObject;
        //Cut演出をするドラッガブルコントローラー
        if (StageDataManager.SelectedStageNum == 15)
        {
            // For stage 15 only, a hit tries to set a HIT event keyed by the other object's name,
            // "Item" plus UI_num, and this tag. For example, UI_num 3 gives "Item3".
            string a_name = other.name;

            // A sprite-animation child stands in for its parent, so the parent's name is used as
            // the event key.
            if (a_name == "SpriteAnimation(Clone)")
            {
                a_name = other.transform.parent.gameObject.name;
            }
            // Once the event is set, the other collider is disabled so the hit cannot fire again,
            // and the overlap is not recorded.
            if (GameMgr.SetEvent(GameManager.ACTION.HIT, a_name, "Item" + UI_num, gameObject.tag))
            {
                other.GetComponent<Collider2D>().enabled = false;
                GameMgr.StartEvent();
                return;
            }
        }

        // When no event fired, an overlapping list item records this element's name, and
        // OnTriggerExit2D removes it again.
        ItemInListController itemInList = other.GetComponent<ItemInListController>();
        if (itemInList != null)
        {
            itemInList.TriggerItem.Add(gameObject.name);
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        GameObject other = coll.gameObject;
        ItemInListController itemInList = other.GetComponent<ItemInListController>();
        if (itemInList != null)
        {
            // Remove drops one occurrence of the name, matching the single Add made on enter.
            itemInList.TriggerItem.Remove(gameObject.name);
        }
    }

    /// <summary>
    /// タップダウン処理
    /// </summary>
    private void OnMouseDown()
    {
        // Press-down is reported with no second target name. Unlike a tap, it has no off-screen
        // check.
        GameMgr.StartEvent(GameManager.ACTION.TAP_DOWN, gameObject.name, string.Empty, gameObject.tag);
    }

    /// <summary>
    /// タップアップ処理
    /// </summary>
    private void OnMouseUp()
    {

    }

    /// <summary>
    /// タップ処理
    /// </summary>
    private void OnMouseUpAsButton()
    {
        Debug.Log("Tap\tCollider:" + transform.parent.name + "/" + gameObject.name);
        if (Utility.InSameScreen(transform.position) == false)
        {
            return;
        }

        // A tapped comment bubble is destroyed instead of raising a TAP event, and OnDestroy then
        // detaches its children.
        if(gameObject.name == "Comment(Clone)")
        {
            Destroy(gameObject);
            return;
        }

        

        GameMgr.StartEvent(GameManager.ACTION.TAP, gameObject.name, string.Empty, gameObject.tag);

    }

    //-----アニメーション制御用追加メソッド-----

    /// <summary>
    /// アニメーションを再生する
    /// </summary>
    public void StartAnimation(string name, List<StageDataManager.ActionData> nextActions)
    {
        Debug.Log("StartAnimation");
        // Playing from normalized time 0 on layer 0 restarts the state even if it is already
        // playing.
        AnimCtr.Play(name, 0, 0f);
        this.nextActions = nextActions;
    }
    /// <summary>
    /// アニメーションを停止させる
    /// </summary>
    public void StopAnimation( )
    {
        // Stopping is done by playing the state named Empty, not by disabling the Animator.
        AnimCtr.Play("Empty");
    }
    /// <summary>
    /// アニメーションをスローモーションにする
    /// </summary>
    public void SetAnimationSpeed(float speed)
    {
        // The value multiplies playback speed; for example, 0.5 plays at half speed.
        AnimCtr.speed = speed;
    }

    //  アニメーションから以下のメソッドをイベントによって呼んでもらう
    /// <summary>
    /// アニメーションの終了通知
    /// </summary>
    public void OnEndAnimationFromAnimation( )
    {
        // The stored actions are passed on and then cleared, so a repeated end event passes null.
        GameMgr.OnEndEventProcess(nextActions);
        nextActions = null;
    }

    /// <summary>
    /// アニメーションから任意のタイミングでサウンドを鳴らす
    /// </summary>
    /// <param name="soundName">サウンドオブジェクトの名前</param>
    public void OnPlaySound( string soundName )
    {
        GameMgr.PlaySound(soundName);
    }

    /// <summary>
    /// 自分自身を消す関数
    /// </summary>
    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    public void OnDestroy()
    {
        if(gameObject.name == "Comment(Clone)")
        {
            // Children whose names contain "GameObject" move to this object's parent, keeping
            // their local transform values, and are deactivated so they outlive the bubble.
            // Counting down from the last index keeps the remaining indices valid as children
            // leave.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Transform item = transform.GetChild(i);
                if (item.gameObject.name.Contains("GameObject"))
                {
                    item.SetParent(transform.parent,false);
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnLoop1stEnd()
    {

    }

    public void SetText(string key)
    {
        SetText(key, true);
    }

    public void SetText(string text, bool isKey)
    {
        // When isKey is true, the text is a key resolved through LanguageManager. Otherwise it is
        // shown as given.
        if (isKey)
        {
            text = LanguageManager.Get(text);
        }

        //テキスト表示に関しての処理
        TextMesh textMesh = GetComponentInChildren<TextMesh>(true);
        // The search includes inactive children, so a hidden text object is found here and then
        // activated.
        textMesh.text = text;
        textMesh.gameObject.SetActive(true);
        // The text renderer is drawn one sorting order above this sprite; for example, sprite
        // order 5 puts the text at 6.
        GetComponentInChildren<MeshRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder + 1;
    }

    //-----------------------------------------------------------------------

}
