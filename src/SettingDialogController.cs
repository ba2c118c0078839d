/*
 * Settings dialog that switches all game sound through AudioListener.pause, saves the choice and
 * swaps the ON and OFF button sprites to match; Start runs the base dialog setup and then syncs
 * the buttons to the current pause state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingDialogController : DialogController
{
    // Use this for initialization
    void Start()
    {
        // 継承元の初期化を呼び出し
        base.Start ();

        ChangeButtonView ();
    }

    // サウンドの設定をステータスごと変更
    public void OnSoundSettingChanged(bool soundON)
    {
        // Returns when the requested state already holds, so repeated presses play no click and
        // write nothing.
        if (AudioListener.pause == (!soundON)) 
        {
            return;
        }
        Utility.PlayClickSound ();
        AudioListener.pause = !soundON;
        // Saved as 1 for on and 0 for off.
        PlayerPrefs.SetInt ("SettingSound", soundON ? 1 : 0);

        ChangeButtonView ();
    }

    // ボタンの状態を元にして画像を変更する
    private void ChangeButtonView()
    {
        // サウンドがONかOFF化でボタンの見た目をかえる
        if (AudioListener.pause == false) 
        {
            ButtonON.GetComponent<Image>().sprite = ButtonON_Active;
            // The highlighted button gets no tint transition; the other keeps ColorTint as the
            // pressable choice.
            ButtonON.transition = Selectable.Transition.None;
            ButtonOFF.GetComponent<Image>().sprite = ButtonOFF_NoActive;
            ButtonOFF.transition = Selectable.Transition.ColorTint;
        }
        else 
        {
            ButtonON.GetComponent<Image>().sprite = ButtonON_NoActive;
            ButtonON.transition = Selectable.Transition.ColorTint;
            ButtonOFF.GetComponent<Image>().sprite = ButtonOFF_Active;
            ButtonOFF.transition = Selectable.Transition.None;
        }
    }

    public Button ButtonON;
    public Button ButtonOFF;

    public Sprite ButtonON_Active;
    public Sprite ButtonON_NoActive;
    public Sprite ButtonOFF_Active;
    public Sprite ButtonOFF_NoActive;
}
