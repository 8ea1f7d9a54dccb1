/*
 * Relays a victory-pose animation event to the game-end camera settings table, passing the
 * grandparent Player's animation number as the setting index.
 */
using UnityEngine;

public class PlayerAnimationEventListener : MonoBehaviour  // チャ太郎の勝利ポーズのアニメーションのイベント迂回用クラス
{
	[SerializeField] private GameEndCamera gameEndCamera;
	
	public GameEndCamera GameEndCamera_
	{
		get{ return gameEndCamera; }
		set{ gameEndCamera = value; }
	}

	// チャ太郎の勝利ポーズのアニメーションイベントから呼ばれるメソッド
	public void SetGameEndCameraSettingIndex( int cameraSettingIndex )
	{
		// The event's own argument is discarded and replaced here, so this object must sit two
		// levels below a Player.
		cameraSettingIndex = transform.parent.parent.GetComponent<Player>().EventAnimationNum;

		if ( Singleton<GameEndCameraSettingTable>.Instance != null && gameEndCamera != null )
		{
			Singleton<GameEndCameraSettingTable>.Instance.SetCameraOffset( cameraSettingIndex, gameEndCamera );
		}
	}
}
