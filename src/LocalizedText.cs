/*
 * A UI Text that on Start replaces its text with the LanguageManager entry for key, then sets its
 * font: the Resources font named by j_font in Japanese, otherwise LanguageManager's default font.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : Text
{
  public string j_font = string.Empty;
  public string key;
  private void Start()
  {
    base.Start();
    // 言語キーが設定されている場合
    if (key != string.Empty)
    {
      // 言語キーからLanguageManager経由でテキストを取得して設定
      text = LanguageManager.Get(key);
    }
    // 日本語の場合でフォント指定がある時は、日本語フォントにする。それ以外はLanguageManagerの取得結果を設定。
    if (LanguageManager.IsJapanese() && j_font != string.Empty)
    {
      // The path is relative to a Resources folder, so j_font must name an asset under Fonts.
      font = Resources.Load<Font>("Fonts/" + j_font);
    }
    else
    {
      font = LanguageManager.GetDefaultFont();
    }
  }
}
