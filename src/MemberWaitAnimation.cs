/*
 * Delays the reveal of a member screen by a timer read from the debug parameters. While waitFlag
 * is set, Update runs the normal or tournament completion routine each frame. That routine keeps
 * the NPC animations stopped and counts the timer down. Once the timer expires, it swaps the
 * active screen objects and restarts the NPC cameras and animations. It then lowers the shared
 * sync-connecting count by one and re-enables touch. Callers must assign the display arrays and
 * screen objects before setting waitFlag.
 */
using UnityEngine;

public class MemberWaitAnimation : MonoBehaviour {

	//平常版プロフィール
	[System.NonSerialized]
	public DisplayUserInfo[] npcDisplay = null;
	//トーナメント版プロフィール
	[System.NonSerialized]
	public DisplayUserInfoTournament[] npcDisplayTournament = null;

	private float mStartTimer = 2.0f;

	[System.NonSerialized]
	public GameObject mainTrans = null;
	[System.NonSerialized]
	public GameObject oldTrans = null;
	[System.NonSerialized]
	public GameObject oldTrans2 = null;
	[System.NonSerialized]
	public GameObject oldTrans3 = null;

	[System.NonSerialized]
	public bool waitFlag = false;

	private bool animeFlag = false;

	[System.NonSerialized]
	public bool tournamentFlag = false;

	// Use this for initialization
	void Awake () 
	{
		mStartTimer = Singleton<DebugManager>.Instance.DebugParams.waitAnimationTime;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Both routines clear waitFlag when they finish, so the completion work runs once each
		// time a caller raises the flag.
		if(waitFlag)
		{
			if(tournamentFlag)
			{
				Tournament_Trans();
			}
			else
			{
				Normal_Trans();
			}
		}
	}

	//通常待機用
	void Normal()
	{
		if(mStartTimer<= 0.0f)
		{
			if(animeFlag)
			{
				for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
				{
					npcDisplay[i].ResumptionAnimation();
				}
				animeFlag = false;
			}
		}
		else
		{
			if(!animeFlag)
			{
				for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
				{
					npcDisplay[i].StopAnimation();
				}
				animeFlag = true;
			}

			mStartTimer -= Time.deltaTime;
		}
	}

	//トーナメント用表示
	void Tournament()
	{
		if(mStartTimer<= 0.0f)
		{
			if(animeFlag)
			{
				for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
				{
					npcDisplayTournament[i].ResumptionAnimation();
				}
				animeFlag = false;
			}
		}
		else
		{
			if(!animeFlag)
			{
				for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
				{
					npcDisplayTournament[i].StopAnimation();
				}
				animeFlag = true;
			}
			
			mStartTimer -= Time.deltaTime;
		}
	}



	//待機完了後処理
	private void Normal_Trans()
	{
		// The timer is never reset here. If waitFlag is raised again later, completion happens on
		// the very next frame.
		if(mStartTimer<= 0.0f)
		{
			mainTrans.SetActive(true);
			oldTrans.SetActive(false);
			oldTrans2.SetActive(false);
			oldTrans3.SetActive(false);

			for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
			{
				npcDisplay[i].CameraActive(true);
				npcDisplay[i].ResumptionAnimation();
				
			}

			//待機カウントを減らす
			Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(-1);
			waitFlag = false;
			//タッチ可能にする
			Singleton<Fade>.Instance.EnableTouch();
		}
		else
		{
			// Stopping every frame keeps the NPCs frozen for the whole wait. For example, 2.0
			// seconds at 60 fps is about 120 stopped frames.
			for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
			{
				npcDisplay[i].StopAnimation();
			}
			mStartTimer -= Time.deltaTime;
		}
	}

	//待機完了後処理
	private void Tournament_Trans()
	{
		// Only mainTrans and oldTrans are switched on this path, so oldTrans2 and oldTrans3 may
		// stay unassigned for tournaments.
		if(mStartTimer<= 0.0f)
		{
			mainTrans.SetActive(true);
			oldTrans.SetActive(false);
			
			//待機カウントを減らす
			Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(-1);
			
			for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
			{
				npcDisplayTournament[i].CameraActive(true);
				npcDisplayTournament[i].ResumptionAnimation();

			}
			waitFlag = false;
			//タッチ可能にする
			Singleton<Fade>.Instance.EnableTouch();
		}
		else
		{
			for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
			{
				npcDisplayTournament[i].StopAnimation();
			}
			mStartTimer -= Time.deltaTime;
		}
	}
}
