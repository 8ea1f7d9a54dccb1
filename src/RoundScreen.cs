/*
 * Shows the detail panel for one career round, picked by index. Open stores the index, fills
 * sprites and labels from the matching m_CarrierInfo entry and the saved best records, then
 * activates the object. The back button hides the panel and reopens careerScreen. The wind unit
 * label switches between yards and metres per second by language.
 */
using UnityEngine;

public class RoundScreen : MonoBehaviour 
{
	[SerializeField] private CareerScreen careerScreen;
	/// <summary>
	/// Set by Open and read back through getSelectButtonNo, so it holds the last opened round until
	/// Open is called again.
	/// </summary>
	int selectButtonNo;

	[System.Serializable]
	public class CarrierInfomation
	{
		public string	 	 m_RoundNoTextureName;
		public string	 	 m_SubTitleTextureName;
		public string 	 	 m_CourseNameText;
		public string 	 	 m_CourseTypeText;
		public string 	     m_HoleNumText;
		public string 	     m_ParNumText;
		public string 	     m_SumYardText;
		public string 	     m_WindSpeed;
		public string[]      m_RewardText;
	}

	/// <summary>
	/// Indexed by round number. Every index passed to Open must exist here.
	/// </summary>
	public CarrierInfomation[] m_CarrierInfo;
	// ui
	public AutoTextSetter m_LimitText;
	public AutoTextSetter m_HallDescriptionText;
	public tk2dSprite 	m_RoundNo;
	public tk2dSprite 	m_SubTitle;
	
	public AutoTextSetter m_CourseName;
	public UnityEngine.UI.Text 	m_CourseType;	
	public UnityEngine.UI.Text 	m_HoleNum;	
	public UnityEngine.UI.Text 	m_ParNum;	
	public UnityEngine.UI.Text 	m_SumYard;	
	public UnityEngine.UI.Text 	m_WindSpeed;
	public UnityEngine.UI.Text[] m_RewardRank;
	public UnityEngine.UI.Text 	m_WindText;
	public UnityEngine.UI.Text m_BestRank;
	public UnityEngine.UI.Text m_BestScore;
	public UnityEngine.UI.Text m_BronzeTrophy;
	public UnityEngine.UI.Text m_SilverTrophy;
	public UnityEngine.UI.Text m_GoldTrophy;

	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	public void Open(int no)
	{
		selectButtonNo = no;
		// Labels are filled while the object is still inactive, so the panel shows up already
		// populated.
		setCarrierRoundInfo(no);
		gameObject.SetActive(true);
	}

	//どのボタンが押されたかを取得
	public int getSelectButtonNo()
	{
		return selectButtonNo;
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	//back button
	public void OnBackButtonPressed()
	{
		Singleton<SoundManager>.Instance. PlaySE("Cancel");
		Close();
		careerScreen.Open();
	}

	public void setCarrierRoundInfo(int index)
	{
		m_RoundNo.SetSprite(m_CarrierInfo[index].m_RoundNoTextureName);
		m_SubTitle.SetSprite(m_CarrierInfo[index].m_SubTitleTextureName);
		// The text file name is built from the index, so index 2 gives "career_overview_2".
		m_LimitText.setTextFileName("career_overview_"+index.ToString(),0);
		m_HallDescriptionText.setTextFileName("career_description_"+index.ToString(),0);
		m_CourseName.setTextFileName(m_CarrierInfo[index].m_CourseNameText,0);
		m_CourseType.text=m_CarrierInfo[index].m_CourseTypeText;
		m_HoleNum.text=m_CarrierInfo[index].m_HoleNumText;
		m_ParNum.text=m_CarrierInfo[index].m_ParNumText;
		m_SumYard.text=m_CarrierInfo[index].m_SumYardText;
		m_WindSpeed.text=m_CarrierInfo[index].m_WindSpeed;

		// The unit label only changes; m_WindSpeed shows the configured string as it stands.
		if(Application.isEditor)
		{
			if(Application.systemLanguage == SystemLanguage.English)//英語なら
			{
				m_WindText.text = "yd/s";
			}
			else//そのほかの言語なら
			{
				m_WindText.text = "m/s";
			}
		}
		else
		{
			AndroidJavaObject Language = new AndroidJavaObject ("jp.raldatia.language.CheckLanguage");
			if (Language != null) 
			{
	
				// Only a return value of 1 selects yards; any other value selects metres.
				int  language = Language.Call <int> ("GetLanguage");
				if( language==1)
				{
					m_WindText.text = "yd/s";
				}
				else//そのほかの言語なら
				{
					m_WindText.text = "m/s";
				}
			} 
			else //現在の言語が英語か調べる
			{
				if(Application.systemLanguage == SystemLanguage.English)//英語なら
				{
					m_WindText.text = "yd/s";
				}
				else//そのほかの言語なら
				{
					m_WindText.text = "m/s";
				}
			}
		}


		// The loop runs over m_RewardRank, so each m_RewardText needs at least as many entries as
		// there are rank labels.
		for(int i=0;i<m_RewardRank.Length;i++)
		{
			m_RewardRank[i].text = m_CarrierInfo[index].m_RewardText[i];
		}
		// int.MaxValue from getBestRank marks a round with no recorded result, shown as "-".
		if(Singleton<Game>.Instance.CarrierData.getBestRank(index) != int.MaxValue)
		{
			m_BestRank.text = Singleton<Game>.Instance.CarrierData.getBestRank(index).ToString();
		}
		else
		{
			m_BestRank.text = "-";
		}

		// The score also depends on the rank check, so score and rank show "-" together.
		if(Singleton<Game>.Instance.CarrierData.getBestRank(index) != int.MaxValue)
		{
			m_BestScore.text = Singleton<Game>.Instance.CarrierData.getBestScore(index).ToString();
		}
		else
		{
			m_BestScore.text = "-";
		}
		m_BronzeTrophy.text = Singleton<Game>.Instance.CarrierData.getBronzTrophyNum(index).ToString();
		m_SilverTrophy.text = Singleton<Game>.Instance.CarrierData.getSilverTrophyNum(index).ToString();
		m_GoldTrophy.text = Singleton<Game>.Instance.CarrierData.getGoldTrophyNum(index).ToString();
	}
}
