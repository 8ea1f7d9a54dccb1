/*
 * Adds rewardCoin only while SystemData.BenefitsRewardFlag is unset, then sets the flag and saves
 * it together with the coins. The dialog hides whether or not coins were given.
 */
using UnityEngine;

/// <summary>
/// リリース記念の特典ダイアログ。タイトルで表示され、OKで特典コインを渡して閉じる（一度だけ）。
/// </summary>
public class BenefitsReward : MonoBehaviour
{
	[SerializeField]
	private int rewardCoin;		// 特典のコイン数

	// OKボタン（tk2dButton から呼ばれる）
	public void OnDecideButtonPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		Game game = Singleton<Game>.Instance;
		if (!game.SystemData.BenefitsRewardFlag)
		{
			game.PlayerMoney += rewardCoin;
			game.SystemData.BenefitsRewardFlag = true;
			game.Save();
		}
		gameObject.SetActive(false);
	}
}
