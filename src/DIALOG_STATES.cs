/// <summary>
/// ReviewManager が開くダイアログの番号（DialogBuilder の Dialog 配列のインデックス）。
/// </summary>
public enum DIALOG_STATES
{
    COMMUNITY_DIALOG = DialogBuilder.DIALOG_INDEX_REVIEW
}
