/*
 * Fills the shot-info footer with the 1-based hole number, the hole's par and the stroke count,
 * and on the player's first shot adds two NPC layers to the bird's-eye camera.
 */
using UnityEngine;

public class HoleInfoGuiManager : MonoBehaviour {

	#region const
	const int NPC1LayerNo = 23;
	const int NPC2LayerNo = 24;
	#endregion const

	[SerializeField] private Camera m_BirdViewCamera;//? 上から見る画像に人物が写るようにするため

	[SerializeField] UnityEngine.UI.Text textFotterHole;
	[SerializeField] UnityEngine.UI.Text strokeLimit;
	[SerializeField] UnityEngine.UI.Text stroke;
	bool isInCourse = false;
	public void setShotInfo() {
		this.textFotterHole.text = ( Singleton<Game>.Instance.CurrentHoleIndex + 1 ).ToString();
		this.strokeLimit.text = Utility.FindParTable().GetHolePar( Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.CurrentHoleIndex ).ToString();
		int shotCount =Singleton<StageFlowBase>.Instance.PlayerPlayer.ShotCount;
		// A count of 0 is shown as 1, so the footer reads stroke 1 before any shot is taken.
		if ( shotCount == 0 )
		{
			shotCount = 1;
		}
		this.stroke.text = shotCount.ToString();

		//Hit後カメラにNPCを表示させる
		if (Singleton<StageFlowBase>.Instance.IsPlayerFirstShot) {
			// OR-ing keeps the existing mask bits; nothing here clears layers 23 and 24 again.
			m_BirdViewCamera.cullingMask |= (1 << NPC1LayerNo) | (1 << NPC2LayerNo);
		}
	}
}
