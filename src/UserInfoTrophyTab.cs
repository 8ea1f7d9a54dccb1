/*
 * Shows twelve tournament trophy slots from the selected profile's trophy data. Each stored value
 * holds the grade in its ten-thousands place and the count in its lowest three digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoTrophyTab : MonoBehaviour {
	
	private const int TournamentMax = 12;

	public tk2dSprite[] m_Trophy;
	public Text[] m_TrophyNum;
	
	// Update is called once per frame
	void Update () {	
	}

	public void setTrophyData () {
		for (int i = 0; i < TournamentMax; i++) {
			// Slots 0 to 5 use their own sprite index, and slots 6 to 11 map to 0, 2, 0, 4, 5 and
			// 1.
			int index = (i < 6) ? i : i - 6;
			index = (i == 7) ? 2 : index;
			index = (i == 8) ? 0 : index;
			index = (i == 9) ? 4 : index;
			index = (i == 10) ? 5 : index;
			index = (i == 11) ? 1 : index;
			string trophyStr = "trophy_";
			trophyStr = trophyStr + index.ToString("D2") + "_";
			// Grade 1 is gold, 2 is silver and 3 is bronze; anything else gives "non" with no
			// count. For example, 10003 at slot 0 gives "trophy_00_gold" with "×3", and a count of
			// 1 leaves the label empty.
			if(Singleton<Game>.Instance.SelectProfile.TorophyData.torophyNum[i] / 10000 == 1){
				trophyStr = trophyStr + "gold";
				m_TrophyNum[i].text = "×" + (Singleton<Game>.Instance.SelectProfile.TorophyData.torophyNum[i] % 1000).ToString();
				if(Singleton<Game>.Instance.SelectProfile.TorophyData.torophyNum[i] % 1000 == 1){
					m_TrophyNum[i].text = string.Empty;
				}
			}else if(Singleton<Game>.Instance.SelectProfile.TorophyData.torophyNum[i] / 10000 == 2){
				trophyStr = trophyStr + "silver";
				m_TrophyNum[i].text = "×" + (Singleton<Game>.Instance.SelectProfile.TorophyData.torophyNum[i] % 1000).ToString();
				if(Singleton<Game>.Instance.SelectProfile.TorophyData.torophyNum[i] % 1000 == 1){
					m_TrophyNum[i].text = string.Empty;
				}
			}else if(Singleton<Game>.Instance.SelectProfile.TorophyData.torophyNum[i] / 10000 == 3){
				trophyStr = trophyStr + "bronze";
				m_TrophyNum[i].text = "×" + (Singleton<Game>.Instance.SelectProfile.TorophyData.torophyNum[i] % 1000).ToString();
				if(Singleton<Game>.Instance.SelectProfile.TorophyData.torophyNum[i] % 1000 == 1){
					m_TrophyNum[i].text = string.Empty;
				}
			}else{
				trophyStr = trophyStr + "non";
				m_TrophyNum[i].text = string.Empty;
			}
			
			m_Trophy[i].SetSprite(trophyStr);

		}
	}
}
