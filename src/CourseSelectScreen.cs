/*
 * Opening the screen advances the own-company ad circulation.
 */
using UnityEngine;

public class CourseSelectScreen : MonoBehaviour {
	[SerializeField]
	private OwnCompanyAdsCirculation ownCompanyAds;
	public void Open()
	{
		ownCompanyAds.Change();
	}

}
