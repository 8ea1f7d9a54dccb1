/*
 * Keeps the club-selection UI in step with the player's ClubSelecter. When the selecter's club
 * changes, it updates the idle motion and the club sprite. Whenever OnChange runs, it also decides
 * whether the previous/next buttons should be shown. The previous and next presses step the
 * ClubSelecter first, then call OnChange, and then refresh the trajectory preview.
 */
using System;
using UnityEngine;

public class ClubSelect : MonoBehaviour
{
	public bool ClubHasChanged { get; set; }

	public Club.Type CurrentClubType
	{
		get
		{
			return this.mSelectType;
		}
	}

	private void Awake()
	{
		this.ClubHasChanged = false;
	}

	/// <summary>
	/// Caches the ClubSelecter from the player's children. OnChange repeats this lookup if the
	/// cache is still null when it runs.
	/// </summary>
	private void Start()
	{
		global::Player player = null;
		player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;
		if (player != null)
		{
			this.clubSelecter = player.GetComponentInChildren<ClubSelecter>();
		}
	}

	/// <summary>
	/// Requires a player with a ClubSelecter child, because clubSelecter is dereferenced even if
	/// the lookup fails. Sprite names follow the golfclub_image_NN_xx pattern in enum order. Num
	/// has no case, so it leaves the sprite unchanged.
	/// </summary>
	public void OnChange(int clubSetNum)
	{
		if (this.clubSelecter == null)
		{
			global::Player player = null;
			player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;
			if (player != null)
			{
				this.clubSelecter = player.GetComponentInChildren<ClubSelecter>();
			}
		}
		if (this.clubSelecter.CurrentClubType != this.mSelectType)
		{
			this.mSelectType = this.clubSelecter.CurrentClubType;
			this.ClubHasChanged = true;
			Singleton<StageFlowBase>.Instance.PlayerPlayer.ChangeIdleMotion(this.mSelectType);
			GameObject gameObject = this.transform.FindChild("ClubSprite").gameObject;
			tk2dSprite component = gameObject.GetComponent<tk2dSprite>();
			switch (this.mSelectType)
			{
			case Club.Type.Wood1:
				component.SetSprite("golfclub_image_01_1w", false);
				break;
			case Club.Type.Wood3:
				component.SetSprite("golfclub_image_02_3w", false);
				break;
			case Club.Type.Wood5:
				component.SetSprite("golfclub_image_03_5w", false);
				break;
			case Club.Type.Iron3:
				component.SetSprite("golfclub_image_04_3i", false);
				break;
			case Club.Type.Iron4:
				component.SetSprite("golfclub_image_05_4i", false);
				break;
			case Club.Type.Iron5:
				component.SetSprite("golfclub_image_06_5i", false);
				break;
			case Club.Type.Iron6:
				component.SetSprite("golfclub_image_07_6i", false);
				break;
			case Club.Type.Iron7:
				component.SetSprite("golfclub_image_08_7i", false);
				break;
			case Club.Type.Iron8:
				component.SetSprite("golfclub_image_09_8i", false);
				break;
			case Club.Type.Iron9:
				component.SetSprite("golfclub_image_10_9i", false);
				break;
			case Club.Type.Ironpw:
				component.SetSprite("golfclub_image_11_pw", false);
				break;
			case Club.Type.Ironsw:
				component.SetSprite("golfclub_image_12_sw", false);
				break;
			case Club.Type.Patter:
				component.SetSprite("golfclub_image_13_pt", false);
				break;
			}
		}
		// Steps the selecter once as a test. If the club type stays the same, the buttons are
		// hidden. Otherwise they are shown, and the type recorded before the step is passed to
		// ChangeClub with clubSetNum.
		Club.Type currentClubType = this.clubSelecter.CurrentClubType;
		this.PressNextClubTest();
		if (this.clubSelecter.CurrentClubType == currentClubType)
		{
			this.SetButtonActive(false);
		}
		else
		{
			this.SetButtonActive(true);
			this.clubSelecter.ChangeClub(currentClubType, clubSetNum);
		}
	}

	private void PressNextClubTest()
	{
		if (this.clubSelecter != null)
		{
			this.clubSelecter.NextClub();
		}
	}

	/// <summary>
	/// NextClub runs before OnChange, so OnChange sees the new club. The parabola and zoom-grid
	/// updates then follow the change.
	/// </summary>
	public void PressNextClub()
	{
		if (this.clubSelecter != null)
		{
			this.clubSelecter.NextClub();
			this.OnChange(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.clubSetNum);
			Singleton<IdleGuiManager>.Instance.UpdateParabolaTrail();
			Singleton<IdleGuiManager>.Instance.SetZoomGridPosition();
		}
	}

	public void PressPrevClub()
	{
		if (this.clubSelecter != null)
		{
			this.clubSelecter.PrevClub();
			this.OnChange(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.clubSetNum);
			Singleton<IdleGuiManager>.Instance.UpdateParabolaTrail();
			Singleton<IdleGuiManager>.Instance.SetZoomGridPosition();
		}
	}

	/// <summary>
	/// Sets mSelectType without touching the sprite. The next OnChange compares the selecter's club
	/// against this value, and if they differ, the sprite and idle motion are updated.
	/// </summary>
	public void ChangeClub(Club.Type type)
	{
		this.mSelectType = type;
		Singleton<Game>.Instance.LastUseClub = type;
	}

	public void SetButtonActive(bool active)
	{
		this.previousButton.SetActive(active);
		this.nextButton.SetActive(active);
	}

	[SerializeField]
	private GameObject previousButton;

	[SerializeField]
	private GameObject nextButton;

	private Club.Type mSelectType;

	private ClubSelecter clubSelecter;
}
