/*
 * Rotates the object by -45 degrees about Z each time more than 0.075 seconds of unscaled time
 * accumulate, so it keeps turning even when timeScale is zero.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	private float TotalTime;
	// トータル経過時間（計算用）カウント用
	void Update()
	{
		// トータル経過時間をカウント（フレーム表示秒数を加算）
		TotalTime += Time.unscaledDeltaTime;

		// 最大経過時間と比較
		if (TotalTime > 0.075f)
		{
			// 上記の時間を超えれば処理を行う
			// 回転処理を行う
			transform.Rotate(0, 0, -45);
			// トータル時間を初期化
			TotalTime = 0;
		}
	}
}
