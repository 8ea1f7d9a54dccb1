/*
 * Fills the banner sprites with consecutive entries from a rotating list of in-house ads and opens
 * the matching page when a banner is pressed. Change reads the saved start index, sets the
 * banners, then advances the index by the banner count and saves it. PressAdButton works back from
 * that advanced index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OwnCompanyAdsCirculation : MonoBehaviour {
	[SerializeField]
	private int			totalAdsCount = 7;
	[SerializeField]
	private tk2dSprite[]	ads;
	private int			nextDisplayAdsIndex;

	public void Change()
	{
		// The banners are hidden when upgraded, yet the rotation still advances and is saved.
		if( Singleton<Game>.Instance.IsUpgrade )
		{
			for( int i = 0; i < ads.Length; i++ )
			{
				ads[i].gameObject.SetActive( false );
			}
		}

		nextDisplayAdsIndex	= Singleton<Game>.Instance.SystemData.NextDisplayOwnCompanyAdIndex;

		SetAdsSprites();
		CirculateAdsIndex();
	}

	void CirculateAdsIndex()
	{
		// Wraps within totalAdsCount; e.g. index 6 with two banners and 7 in total becomes 1.
		nextDisplayAdsIndex = ( nextDisplayAdsIndex + ads.Length ) % totalAdsCount;
		Singleton<Game>.Instance.SystemData.NextDisplayOwnCompanyAdIndex	= nextDisplayAdsIndex;
		Singleton<Game>.Instance.Save();
	}

	string MakeAdsSpriteNameRuntimePlatform( int adsIndex )
	{
		// Sprite number 2 is skipped: indices 0 and 1 map to ad00 and ad01, and 2 maps to ad03.
		// Index 6 becomes 7, equal to totalAdsCount, and uses the more-games sprite.
		adsIndex	= ( adsIndex <= 1 ? adsIndex : adsIndex + 1 );

		string spriteName	= "ad" + string.Format( "{0:D2}", adsIndex) + "_en";

		if( adsIndex == totalAdsCount ) {

		spriteName	= "moregames_en";

		}		
		
		return spriteName;
	}

	string MakeAdsSpriteName( int adsIndex )
	{
		string spriteName	= "ad" + string.Format( "{0:D2}", adsIndex ) + "_en";
		return spriteName;
	}

	void SetAdsSprites()
	{
		for( int i = 0; i < ads.Length; i++ )
		{
				ads[i].SetSprite( MakeAdsSpriteNameRuntimePlatform( ( nextDisplayAdsIndex + i ) % totalAdsCount ) );
		}
	}

	public void PressAdButton0()
	{
		PressAdButton( 0 );
	}

	public void PressAdButton1()
	{
		PressAdButton( 1 );
	}
	
	private void PressAdButton( int num )
	{
		string[] urls	= new string[]
		{	
				"apps/android_bass_",
				"apps/android_gt_",
				"apps/android_fly_",
				"apps/android_gt2_",
				"apps/android_bass2_",
				"apps/android_bowling_",
				"apps/gp"
		};
		urls[ urls.Length - 1 ]= ( !SystemInfo.deviceModel.Contains( "iPad" ) ?  urls[ urls.Length - 1 ] : "apps/ipad" );

		// This runs after the iPad check, so the flag wins.
		urls[ urls.Length - 1 ]= ( !Singleton<DebugManager>.Instance.DebugParams.amazonAppFlag ?  urls[ urls.Length - 1 ] : "apps/amazon" );

		// Subtracting 2 undoes Change's advance for two banners: after showing 6 and 0 the saved
		// index is 1, so button 0 gives (7+1+0-2)%7 = 6.
		int urlIndex	= ( totalAdsCount + Singleton<Game>.Instance.SystemData.NextDisplayOwnCompanyAdIndex + num - 2 ) % totalAdsCount;
		string url		= "http://www.games-studio.example/";
				url += urls[ urlIndex ];
		
		if( urlIndex == urls.Length - 1 )
		{
			if(LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
			{
				url	+= "_jp";
			}
			url	+= ".html";
		} else
		{
			if(LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
			{
				url	+= "jp";
			} else
			{
				url	+= "en";
			}
			url	+= ".html";
		}

		Application.OpenURL( url );
	}
}
