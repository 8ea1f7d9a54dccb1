/*
 * Fills a grid of twelve trophy sprites and count labels from tournament results. For each
 * tournament index it picks a texture number and then the best medal won, checking gold, then
 * silver, then bronze, and otherwise none. It builds a sprite name such as trophy_02_gold from
 * these and shows a ×N label only when that medal was won more than once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrophyTab : MonoBehaviour
{
	private const int TournamentMax = 12;
	public tk2dSprite[] m_Trophy;
	public Text[] m_TrophyNum;

	public TrophyTab()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Sets the trophy data.
	/// </summary>
	public void setTrophyData()
	{
		for (int i = 0; i < TournamentMax; i++)
		{
			// Indices 0–5 map to 0–5 and indices 6–11 map to 0–5; the overrides below then reorder
			// the second half.
			int num = (i < (TournamentMax/2)) ? i : i - (TournamentMax/2);

			// テクスチャ並び順調整
			num = (i == 7)? 2:num;
			num = (i == 8)? 0:num;
			num = (i == 9)? 4:num;
			num = (i == 10)? 5:num;
			// After the overrides the second half maps as 6→0, 7→2, 8→0, 9→4, 10→5 and 11→1, so i
			// = 9 with a gold medal gives trophy_04_gold.
			num = (i == 11)? 1:num;

			string trophyName = "trophy_";
			trophyName += num.ToString("D2") + "_";

			if (Singleton<Game>.Instance.TournamentData.getGoldTrophyNum(i) > 0)
			{
				trophyName += "gold";
				m_TrophyNum[i].text = "×" + Singleton<Game>.Instance.TournamentData.getGoldTrophyNum(i).ToString();
				// A count of exactly one clears the label, so only repeat wins show a multiplier.
				if (Singleton<Game>.Instance.TournamentData.getGoldTrophyNum(i) == 1)
				{
					m_TrophyNum[i].text = "";
				}
			}
			else if (Singleton<Game>.Instance.TournamentData.getSilverTrophyNum(i) > 0)
			{
				trophyName += "silver";
				m_TrophyNum[i].text = "×" + Singleton<Game>.Instance.TournamentData.getSilverTrophyNum(i).ToString();
				if (Singleton<Game>.Instance.TournamentData.getSilverTrophyNum(i) == 1)
				{
					m_TrophyNum[i].text = "";
				}
			}
			else if (Singleton<Game>.Instance.TournamentData.getBronzeTrophyNum(i) > 0)
			{
				trophyName += "bronze";
				m_TrophyNum[i].text = "×" + Singleton<Game>.Instance.TournamentData.getBronzeTrophyNum(i).ToString();
				if (Singleton<Game>.Instance.TournamentData.getBronzeTrophyNum(i) == 1)
				{
					m_TrophyNum[i].text = "";
				}
			}
			else
			{
				trophyName += "non";
				m_TrophyNum[i].text = "";
			}

			m_Trophy[i].SetSprite(trophyName);

		}
	}

}
