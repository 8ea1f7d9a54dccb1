/*
 * Populates the hole introduction screen with the course name, hole number, par, yardage and wind
 * level, then a row of hole-number badges whose count, layout and labels depend on game mode,
 * match number and tournament number. Open picks the badge count first, hides unused badges,
 * writes 1-based hole numbers from the game's hole order and swaps the frame sprite of the badge
 * for the current hole. WindSet later refreshes only the wind text.
 */
using UnityEngine;
using UI = UnityEngine.UI;
using Text = System.Text;
using System;

public class HoleIntroductionGuiManager : MonoBehaviour {

	/// <summary>
	/// Pairs a hole badge's frame sprite with its number text so both are shown, hidden and moved
	/// together.
	/// </summary>
	[Serializable]
	public class HoleNumber {
		public tk2dSprite frameHole;
		public UI.Text holeNum;
		public void SetActive(bool flag) {
			this.frameHole.gameObject.SetActive(flag);
			this.holeNum.gameObject.SetActive(flag);
		}
		/// <summary>
		/// The frame takes the whole position, while the text takes only x and keeps its own y and
		/// z, so the number stays at its vertical offset within the badge.
		/// </summary>
		public void SetLocalPosition(Vector3 pos) {
			this.frameHole.transform.localPosition = pos;
			var holeNumPos = this.holeNum.transform.localPosition;
			holeNumPos.x = pos.x;
			this.holeNum.transform.localPosition = holeNumPos;
		}
	}

	public UI.Text m_HoleNumber;
	public UI.Text m_ParNumber;
	public UI.Text m_YardNumber;
	public UI.Text m_WindSpeed;
	[SerializeField] AutoTextSetter courseNameText;
    [SerializeField] HoleNumber[] hole;
    /// <summary>
    /// Alternative badge positions used when only six badges are shown; those layouts index it from
    /// 0 to 5, so it needs at least six entries.
    /// </summary>
    [SerializeField] Transform[] matchPlayPosition;

    public void Open() {
		var courseIndex = Singleton<Game>.Instance.CurrentCourseIndex;
		var holeIndex = Singleton<Game>.Instance.CurrentHoleIndex;
		this.courseNameText.LoadText(Singleton<Game>.Instance.CurrentCourseIndex, Utility.GetCourseTextPath());
		this.m_HoleNumber.text = ( holeIndex + 1 ).ToString();
		var par = Utility.FindParTable().GetHolePar( Singleton<Game>.Instance.CurrentCourseIndex, holeIndex );
		this.m_ParNumber.text = par.ToString();
		var yardTable = Utility.FindYardTable();
		var yard = yardTable.GetYard( courseIndex, holeIndex );
		this.m_YardNumber.text = yard.ToString();

		float speed = yardTable.CalcSinglePlayAverageWindSpeed( courseIndex, holeIndex );

		// Tutorial always shows wind level 2 regardless of the wind manager.
		if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tutorial) {
			this.m_WindSpeed.text = "2";
		} else {
			this.m_WindSpeed.text = Singleton<StageFlowBase>.Instance.PlayerPlayer.WindManager.WindSpeedLevel.ToString();
		}

		UnityEngine.Random.seed = System.Environment.TickCount;
		var WeatherIndex = 0;
		UnityEngine.Debug.Log( "WeatherIndex = " + WeatherIndex );

        // Badge count is 3 for match 0 of match play, 6 for match 1 and 9 otherwise; tournaments
        // 3, 9 and 11 then override it to 6.
        var counts = (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.MatchPlay && Singleton<Game>.Instance.CurrentMatchNo == 0) ? 3 :
            (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.MatchPlay && Singleton<Game>.Instance.CurrentMatchNo == 1) ? 6 :9;
		counts = (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tournament &&
				  (Singleton<Game>.Instance.CurrentTournamentNo == 3 ||
				   Singleton<Game>.Instance.CurrentTournamentNo == 9 ||
				   Singleton<Game>.Instance.CurrentTournamentNo == 11)) ? 6 : counts;

		#region MatchPlay
		if (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.MatchPlay)
        {
            if (Singleton<Game>.Instance.CurrentMatchNo == 0)
            {
                // Match 0 keeps only badges 3 to 5 visible and writes the first three holes of the
                // order into them, e.g. an order starting 4, 5, 6 labels them 5, 6 and 7.
                for (int i = 0; i < this.hole.Length; i++)
                {
                    if (i < counts || i > counts + 2)
                    {
                        this.hole[i].SetActive(false);
                    }                    
                }

                for (int i = counts; i < counts * 2; i++)
                {
                    this.hole[i].holeNum.text = (Singleton<Game>.Instance.GetHoleNumber(i - counts) + 1).ToString();
                    if (Singleton<Game>.Instance.GetHoleNumber(i - counts) == Singleton<Game>.Instance.CurrentHoleIndex)
                    {
                        this.hole[i].frameHole.SetSprite("flame_icon_enviroment01");
                    }
                }
            }
            else if (Singleton<Game>.Instance.CurrentMatchNo == 1)
            {
                // Hides every badge from index counts to the end, walking down from the last, so
                // with six badges only indices 0 to 5 stay visible.
                for (int i = this.hole.Length; i > counts; i--)
                {
                    this.hole[i-1].SetActive(false);
                }
                for (int i = 0; i < counts; i++)
                {
                    this.hole[i].holeNum.text = (Singleton<Game>.Instance.GetHoleNumber(i) + 1).ToString();
                    this.hole[i].SetLocalPosition( this.matchPlayPosition[i].transform.localPosition);
                    if (Singleton<Game>.Instance.GetHoleNumber(i) == Singleton<Game>.Instance.CurrentHoleIndex)
                    {
                        this.hole[i].frameHole.SetSprite("flame_icon_enviroment01");
                    }
                }

            }         
        }
        #endregion MatchPlay
        #region StrokePlay
        else if (Singleton<Game>.Instance.ModeInfomation != Game.ModeInfo.Tournament)
        {
			// For a back-nine current hole, plus shifts front-nine hole numbers up by 9; once any
			// hole number in the order is 9 or more, plus drops to 0 and stays 0 for the remaining
			// badges. E.g. current hole index 12 with order 0 to 8 labels the badges 10 to 18 and
			// highlights the one whose number plus 9 equals 12, the fourth.
			int plus = 0;
			if (Singleton<Game>.Instance.CurrentHoleIndex >= 9)
				plus = 9;

			for (int i = 0; i < counts; i++)
            {
				if (Singleton<Game>.Instance.GetHoleNumber(i) >= 9)
					plus = 0;

                this.hole[i].holeNum.text = (Singleton<Game>.Instance.GetHoleNumber(i) + 1 + plus).ToString();
                if (Singleton<Game>.Instance.GetHoleNumber(i) + plus == Singleton<Game>.Instance.CurrentHoleIndex)
                {
                    this.hole[i].frameHole.SetSprite("flame_icon_enviroment01");
                }
            }
        }
        #endregion StrokePlay
        #region Tournament
        else if (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tournament)
        {
            // Even-numbered tournaments other than 4 and 10, plus tournament 5, use the same
            // nine-badge labelling as stroke play.
            if ((Singleton<Game>.Instance.CurrentTournamentNo % 2 == 0 || Singleton<Game>.Instance.CurrentTournamentNo == 5) &&
                Singleton<Game>.Instance.CurrentTournamentNo != 10  &&
                Singleton<Game>.Instance.CurrentTournamentNo != 4)
            {
				int plus = 0;
				if (Singleton<Game>.Instance.CurrentHoleIndex >= 9)
					plus = 9;

				for (int i = 0; i < counts; i++)
                {
					if (Singleton<Game>.Instance.GetHoleNumber(i) >= 9)
						plus = 0;

                    this.hole[i].holeNum.text = (Singleton<Game>.Instance.GetHoleNumber(i) + 1 + plus).ToString();
                    if (Singleton<Game>.Instance.GetHoleNumber(i) + plus == Singleton<Game>.Instance.CurrentHoleIndex)
                    {
                        this.hole[i].frameHole.SetSprite("flame_icon_enviroment01");
                    }
                }
            }
            else
            {
                // Tournaments 3, 9 and 11 show six badges at the match-play positions; the other
                // tournaments reaching this branch show nine badges in their default places,
                // labelled straight from the hole order.
                if (Singleton<Game>.Instance.CurrentTournamentNo == 3 ||
                    Singleton<Game>.Instance.CurrentTournamentNo == 9 ||
					Singleton<Game>.Instance.CurrentTournamentNo == 11)
				{
                    for (int i = this.hole.Length; i > counts; i--)
                    {
                        this.hole[i-1].SetActive(false);
                    }
                }

				for (int i = 0; i < counts; i++)
                {
                    if (Singleton<Game>.Instance.CurrentTournamentNo == 3 ||
                        Singleton<Game>.Instance.CurrentTournamentNo == 9 ||
						Singleton<Game>.Instance.CurrentTournamentNo == 11)
					{
                        this.hole[i].SetLocalPosition(this.matchPlayPosition[i].transform.localPosition);
                    }

                    this.hole[i].holeNum.text = (Singleton<Game>.Instance.GetHoleNumber(i)+1).ToString();
                    if (Singleton<Game>.Instance.GetHoleNumber(i) == Singleton<Game>.Instance.CurrentHoleIndex)
                    {
                        this.hole[i].frameHole.SetSprite("flame_icon_enviroment01");
                    }
                }
            }
        }
		#endregion Tournament
	}

	/// <summary>
	/// Tutorial mode ignores windLevel and always shows 2, matching Open.
	/// </summary>
	public void WindSet(int windLevel) {
		if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tutorial) {
			this.m_WindSpeed.text = "2";
		} else {
			this.m_WindSpeed.text = windLevel.ToString();
		}
	}

	void Awake() {
	}

	void Update() {
	
	}
}
