/*
 * Shows one of two pages of five finished-tournament thumbnails, mapping each slot onto a
 * twelve-entry cycle counted back from the current event day. OnEnable, pressNextButton and
 * pressPrevButton each run the same per-slot refresh. It picks the thumbnail sprite, greys out and
 * disables slots for days not yet reached, and shows a reward icon where the player's stored round
 * for that cycle entry matches and its reward flag is set. mCurrentPage and IndexCup are shared
 * state: IndexCup is the slot offset (0 or 5) of the shown page, and Update mirrors the page into
 * the two labels each frame.
 */
using UnityEngine;

public class FinishIndexGUI : MonoBehaviour 
{
	/// <summary>
	/// Number of pages; OnEnable and pressNextButton wrap the page back to 0 when it reaches this
	/// value.
	/// </summary>
	private const int FinishIndexPageMax = 2;
	
	/// <summary>
	/// Slots per page; also the size of the filter and rewardIcon arrays, which are indexed by
	/// slot.
	/// </summary>
	public const int FinishTournamentIndexMax = 5;
	private int mCurrentPage = 0;
	[SerializeField]
	private UnityEngine.UI.Text m_MaxPageText = null;
	[SerializeField]
	private UnityEngine.UI.Text m_CurrentPageText = null;
	/// <summary>
	/// Offset added to the slot number for the shown page: 0 on page 0 and 5 on page 1.
	/// </summary>
	private int IndexCup = 0;
	
	private int[] mCapCount = {0,1,2,3,4,5,6,7,8,9};

	/// <summary>
	/// Prefix of the thumbnail sprite names, completed as prefix + two-digit cycle index + "_jp".
	/// </summary>
	private const string capThemeScriptName = "tour_thum_";

	/// <summary>
	/// Per-slot overlay shown over thumbnails whose event is not available yet.
	/// </summary>
	[SerializeField]
	private GameObject[] filter = new GameObject[FinishTournamentIndexMax];

	// 報酬受け取り前のアイコン
	[SerializeField]
	private GameObject[] rewardIcon = new GameObject[FinishTournamentIndexMax];

	private void Start ()
	{
	}

	void OnEnable()
	{
		// IndexCup is derived before the wrap check, so a page set to 2 through SetCurrentPage is
		// reset to page 0 with offset 0.
		this.IndexCup = this.mCurrentPage * 5;
		if( mCurrentPage == FinishIndexPageMax )
		{
			mCurrentPage = 0;
			IndexCup = 0;
		}
		
		int index = 0;
		for (int i = 0; i < FinishTournamentIndexMax; i ++ )
		{
			// Counts back from the day before EventCourseDay, wrapped into 0..11; with
			// EventCourseDay 7, page 0 gives indices 6,5,4,3,2 and page 1 (offset 5) gives
			// 1,0,11,10,9. The added 12 keeps the operand non-negative before the modulo.
			index = (Singleton<NCMBEventManager>.Instance.EventCourseDay -1  - i - IndexCup + 12) % 12 ;

			// For index 6 this yields "tour_thum_06_jp"; the slot objects are looked up as Event01
			// to Event05.
			string capNumStr = capThemeScriptName + string.Format("{0, 0}",index).PadLeft(2, '0') + "_jp";
			Transform child0 = this.transform.FindChild("Event" + string.Format("{0, 0}",(i+1)).PadLeft(2, '0'));
			if(child0 != null)
			{
				Transform child1 = child0.transform.FindChild("Event_thum");
				if( child1 != null )
				{
					child1.GetComponent<tk2dSprite>().SetSprite(capNumStr);
				}
			}

			// A slot whose position i + IndexCup is at or past EventCourseDay has no finished
			// event yet, e.g. slots 3 and 4 of page 0 when EventCourseDay is 3; its tap collider
			// is disabled and the filter shown.
			if( Singleton<NCMBEventManager>.Instance.EventCourseDay <= i + IndexCup )
			{
				Transform child2 = child0.transform.FindChild("Event_thum");
				if( child2 != null )
				{
					child2.GetComponent<BoxCollider>().enabled = false;
					this.filter[i].SetActive(true);
				}
			}
			else
			{
				Transform child2 = child0.transform.FindChild("Event_thum");
				if( child2 != null )
				{
					child2.GetComponent<BoxCollider>().enabled = true;
					this.filter[i].SetActive(false);
				}
			}

			// Number of full 12-entry cycles back to this slot's event, by integer division; with
			// EventCourseDay 15 and index 2 this is (14 - 2) / 12 = 1.
			int round = (Singleton<NCMBEventManager>.Instance.EventCourseDay - 1 - index)/12;


			// The icon appears only when the stored round for this cycle entry equals the computed
			// round and that entry's reward flag is set, so an entry from an earlier cycle shows
			// no icon.
			if (Singleton<Game>.Instance.CommunicationData.TournamentRound[index] == round && Singleton<Game>.Instance.CommunicationData.TournamentRewardFlag[index] == true)
			{
				this.rewardIcon[i].SetActive(true);
			}
			else
			{
				this.rewardIcon[i].SetActive(false);
			}




		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Labels are rewritten every frame, with the page shown 1-based.
		m_MaxPageText.text = (FinishIndexPageMax).ToString();
		m_CurrentPageText.text = (mCurrentPage+1).ToString();
	}
	
	private void pressNextButton()
	{
		this.mCurrentPage ++;
		// The offset is set for page 1 and reset to 0 together with the page when it wraps past
		// the last page.
		this.IndexCup = 5;
		if( mCurrentPage == FinishIndexPageMax )
		{
			mCurrentPage = 0;
			IndexCup = 0;
		}
		
		int index = 0;

		for( int i = 0 ; i < FinishTournamentIndexMax ; i ++ )
		{
		  
		  	// Same slot refresh as OnEnable, using the offset just set.
		  	index = (Singleton<NCMBEventManager>.Instance.EventCourseDay -1 - i - IndexCup + 12) % 12 ;

			string capNumStr = capThemeScriptName + string.Format("{0, 0}",index).PadLeft(2, '0') + "_jp";
			Transform child0 = this.transform.FindChild("Event" + string.Format("{0, 0}",(i+1)).PadLeft(2, '0'));
			if(child0 != null)
			{
				Transform child1 = child0.transform.FindChild("Event_thum");
				if( child1 != null )
				{
					child1.GetComponent<tk2dSprite>().SetSprite(capNumStr);
				}
			}

			if( Singleton<NCMBEventManager>.Instance.EventCourseDay <= i + IndexCup )
			{
				Transform child2 = child0.transform.FindChild("Event_thum");
				if( child2 != null )
				{
					child2.GetComponent<BoxCollider>().enabled = false;
					this.filter[i].SetActive(true);
				}
			}
			else
			{
				Transform child2 = child0.transform.FindChild("Event_thum");
				if( child2 != null )
				{
					child2.GetComponent<BoxCollider>().enabled = true;
					this.filter[i].SetActive(false);
				}
			}

			int round =  (Singleton<NCMBEventManager>.Instance.EventCourseDay -1  - index)/12;


			if (Singleton<Game>.Instance.CommunicationData.TournamentRound[index] == round && Singleton<Game>.Instance.CommunicationData.TournamentRewardFlag[index] == true)
			{
				this.rewardIcon[i].SetActive(true);
			}
			else
			{
				this.rewardIcon[i].SetActive(false);
			}
		}
		
	}
	
	private void pressPrevButton()
	{
		this.mCurrentPage --;
		// Stepping back from page 0 wraps to page 1 with offset 5.
		this.IndexCup = 0;
		if( mCurrentPage < 0 )
		{
			mCurrentPage = 1;
			IndexCup = 5;
		}
		
		int index = 0;
		for (int i = 0; i < 5; i ++ )
		{
			index = (Singleton<NCMBEventManager>.Instance.EventCourseDay -1  - i - IndexCup + 12) % 12 ;
			
			string capNumStr = capThemeScriptName + string.Format("{0, 0}",index).PadLeft(2, '0') + "_jp";
			
			Transform child0 = this.transform.FindChild("Event" + string.Format("{0, 0}",(i+1)).PadLeft(2, '0'));
			if(child0 != null)
			{
				Transform child1 = child0.transform.FindChild("Event_thum");
				if(child1 != null)
				{
					child1.GetComponent<tk2dSprite>().SetSprite(capNumStr);
				}
			}

			if( Singleton<NCMBEventManager>.Instance.EventCourseDay <= i + IndexCup )
			{
				Transform child2 = child0.transform.FindChild("Event_thum");
				if( child2 != null )
				{
					child2.GetComponent<BoxCollider>().enabled = false;
					this.filter[i].SetActive(true);
				}
			}
			else
			{
				Transform child2 = child0.transform.FindChild("Event_thum");
				if( child2 != null )
				{
					child2.GetComponent<BoxCollider>().enabled = true;
					this.filter[i].SetActive(false);
				}
			}
			int round =  (Singleton<NCMBEventManager>.Instance.EventCourseDay -1  - index)/12;


			if (Singleton<Game>.Instance.CommunicationData.TournamentRound[index] == round && Singleton<Game>.Instance.CommunicationData.TournamentRewardFlag[index] == true)
			{
				this.rewardIcon[i].SetActive(true);
			}
			else
			{
				this.rewardIcon[i].SetActive(false);
			}
		}
	}
	
	public int getCurrentPage()
	{
		return mCurrentPage;
	}
	
	/// <summary>
	/// Stores the page without a range check; the next OnEnable derives IndexCup from it.
	/// </summary>
	public void SetCurrentPage(int page)
	{
		mCurrentPage = page;
	}

	void OnGUI()
	{
		// Debug-only overlay laid out on a 540 by 960 reference screen and scaled to the real
		// screen size.
		if( Debug.isDebugBuild )
		{
			float rx = Screen.width / 540.0f;
			float ry = Screen.height/ 960.0f;

			ValueOffsetter valAdd 	= new ValueOffsetter(100 , 0 );

			{
				int col = 0 ;

				string buttonText =  "ON";
				// The label shows the state a press switches to: OFF while forcing is on, ON while
				// it is off.
				if( Singleton<DebugManager>.Instance.DebugParams.TournamentRewardFlag  ) buttonText = "OFF";

				if(GUI.Button(new Rect(240*rx , (0+48*col++)*ry , 300*rx , 40*ry) , "強制トーナメント報酬" + buttonText ) )  Singleton<DebugManager>.Instance.DebugParams.TournamentRewardFlag = !Singleton<DebugManager>.Instance.DebugParams.TournamentRewardFlag ;

				if( Singleton<DebugManager>.Instance.DebugParams.TournamentRewardFlag )
				{
					if(GUI.Button(new Rect(440*rx , (0+48*col)*ry , 100*rx , 40*ry) , "順位++:" + Singleton<DebugManager>.Instance.DebugParams.TournamentRewardNum.ToString() ) ) 
					{
						Singleton<DebugManager>.Instance.DebugParams.TournamentRewardNum += 1;
						// The forced reward rank is kept within 1 to 100 after each press.
						Singleton<DebugManager>.Instance.DebugParams.TournamentRewardNum  = UnityEngine.Mathf.Clamp( Singleton<DebugManager>.Instance.DebugParams.TournamentRewardNum , 1 , 100 );
					}

					col+=1;

					if(GUI.Button(new Rect(440*rx , (0+48*col)*ry , 100*rx , 40*ry) , "順位--:" + Singleton<DebugManager>.Instance.DebugParams.TournamentRewardNum.ToString() ) ) 
					{
						Singleton<DebugManager>.Instance.DebugParams.TournamentRewardNum -= 1;
						Singleton<DebugManager>.Instance.DebugParams.TournamentRewardNum = UnityEngine.Mathf.Clamp( Singleton<DebugManager>.Instance.DebugParams.TournamentRewardNum , 1 , 100 );
					}


				}



			}
		}
	}
}
