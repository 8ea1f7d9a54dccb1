/*
 * Handles a tap on one finished-tournament thumbnail by turning the slot and the index screen's
 * current page into a 12-entry cycle index and round, requesting that event's data and the
 * player's rank, then waiting for the requests before opening the detail screen. The reward screen
 * opens too when a reward is pending or forced in debug builds. Using the same arithmetic as
 * FinishIndexGUI keeps the opened event in step with the thumbnail shown.
 */
using UnityEngine;
using System.Collections;

public class FinishTournamentButton : MonoBehaviour 
{
	[SerializeField]
	private GameObject m_FinishIndexScreenGUI;
	[SerializeField]
	private GameObject m_RewardScreenGUI;
	[SerializeField]
	private GameObject m_EndTournamentDetailScreen;
	[SerializeField]
	public int m_FinishIndex;
	
	private void tournamentThumPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		// Slot position across pages, e.g. slot 2 on page 1 is 7; mapped as in FinishIndexGUI,
		// with EventCourseDay 15 slot 0 of page 0 becomes index 2, round 1 and event number 2 + 1
		// * 12 = 14.
		int index = m_FinishIndex+m_FinishIndexScreenGUI.GetComponent<FinishIndexGUI>().getCurrentPage()*5;
		 index = (Singleton<NCMBEventManager>.Instance.EventCourseDay -1  - index + 12) % 12 ;
		int round = (Singleton<NCMBEventManager>.Instance.EventCourseDay -1 - index)/12;
		Singleton<NCMBEventManager>.Instance.GetEventData(index + round * 12, 20);
		Singleton<NCMBEventManager>.Instance.GetEventOwnRank(index + round * 12);
		
		Singleton<Game>.Instance.finalTournamentEventNum = index + round * 12;
		Singleton<Game>.Instance.finalTournamentNum = index;
		
		// Started by name, so renaming the coroutine method breaks this call.
		StartCoroutine("waitPrepareNextScreen");
	}
	
	private IEnumerator waitPrepareNextScreen()
	{
		// Polls each frame until the requests started in tournamentThumPressed finish.
		while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting() == true)
		{
			yield return null;
		}
		
		if (Singleton<NCMBEventManager>.Instance.IsConnectError() == true)
		{
			Singleton<NCMBEventManager>.Instance.OpenErrorWindow(0, null);
			yield break;
		}
		// Index and round are worked out again from the current page rather than passed in.
		int index = m_FinishIndex+m_FinishIndexScreenGUI.GetComponent<FinishIndexGUI>().getCurrentPage()*5;
		 index = (Singleton<NCMBEventManager>.Instance.EventCourseDay -1  - index + 12) % 12 ;
		int round = (Singleton<NCMBEventManager>.Instance.EventCourseDay -1 - index)/12;
		
		
		m_FinishIndexScreenGUI.SetActive(false);
		m_EndTournamentDetailScreen.SetActive(true);
		m_EndTournamentDetailScreen.GetComponent<TournamentDetailScreen>().Open(index,1,round);
		m_EndTournamentDetailScreen.GetComponent<TournamentDetailScreen>().SetLanguageText();

		bool OpenFlag = false;
		if( Debug.isDebugBuild )
		{
			// デバッグパラメータによる報酬受け取りが有効になっている場合は強制的に開く
			if( Singleton<DebugManager>.Instance.DebugParams.TournamentRewardFlag )	
			{
				OpenFlag = true;
			}
		}

		// && binds tighter than ||, so the debug flag alone opens the reward screen.
		if (Singleton<Game>.Instance.CommunicationData.TournamentRound[index] == round && Singleton<Game>.Instance.CommunicationData.TournamentRewardFlag[index] == true || OpenFlag )
		{
			m_RewardScreenGUI.SetActive(true);
			//報酬の受取
			m_RewardScreenGUI.GetComponent<TournamentReward>().tournamentThumPressed(index);
		}
	}
}
