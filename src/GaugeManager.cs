/*
 * Drives a stamina bar from CurrentValue and MaxValue each time InnerUpdate is called. It scales
 * the bar by the clamped ratio, snaps it to a fixed minimum once the ratio falls to a debug
 * threshold, swaps in one of four sprites by band, and writes a rounded current/max label.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


/// <summary>
/// スタミナゲージを管理するクラス
/// </summary>
public class GaugeManager : MonoBehaviour {
	/// <summary>
	/// 現在の値
	/// </summary>
	public float CurrentValue { get; set; }
	/// <summary>
	/// 最大値
	/// </summary>
	public float MaxValue { get; set; }

	[SerializeField,Tooltip("伸び縮みさせるバーです")]
	private tk2dSprite horizontalBar;
	[SerializeField,Tooltip("ゲージ0～パワー減るレベル（例えば1割以下）の時のバーのスケール値（min）と、ゲージ満タンの時のバーのスケール値（max）。一定以下まで減ると見た目の上ではゲージの長さが変わらなくなる仕様")]
	private RangeF barScaleRange;
	[Tooltip("27/99 といった感じに数字を表示するテキスト")]
	[SerializeField]
	private Text text;

	private bool InitFlag;

	public void InnerUpdate()
    {

            float raitoV = Mathf.Clamp01(CurrentValue / MaxValue);                  //現在値の割合（0～1）

            // Example: with max 100 and current 25, the ratio is 0.25 and the scale is 0.25 times
            // barScaleRange.max.
            float scaleX = Mathf.Lerp(0, barScaleRange.max, raitoV);  //伸び縮みバーの現在のSetScaleX値
            //下限値より小さくなる場合は下限値を使う
            if (raitoV <= Singleton<DebugManager>.Instance.DebugParams.lowStaminaThreshold) {
                scaleX = barScaleRange.min;
            }
            horizontalBar.transform.SetLocalScaleX(scaleX);



        
           
            // The checks run in order and later ones overwrite earlier ones, so a ratio of 0.25
            // ends on bar_stamina_02, 0.15 on 01 and 0.05 on 00.
            if(raitoV >= 0.3f)
            {
                horizontalBar.SetSprite("bar_stamina_03");
           }
            if(raitoV < 0.3f)
            {
                 horizontalBar.SetSprite("bar_stamina_02");
            }
            if(raitoV <0.2f)
            {
                     horizontalBar.SetSprite("bar_stamina_01");
            }
            if (raitoV<0.1f)
            {
               horizontalBar.SetSprite("bar_stamina_00");
            }



            int current = (int)System.Math.Round((double)CurrentValue, System.MidpointRounding.AwayFromZero);
            int max     = (int)System.Math.Round((double)   MaxValue, System.MidpointRounding.AwayFromZero);
            // Values round half away from zero: current 0.4 becomes 0 and is lifted to 1, and a
            // max of 5 prints as "05", giving "1/05".
            current = Mathf.Clamp(current, 1, max);     //マイナスや0が表示されないよう補正
            text.text = current + "/" + max.ToString("00");


    }
}
