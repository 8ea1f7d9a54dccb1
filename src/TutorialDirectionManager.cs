/*
 * Keeps a single instance across scene loads and drives entering and leaving the tutorial.
 * GoToTutorial sets the game state for course 0, saves the player's consumable counts and the
 * first two worn parts, and zeroes those parts. It then switches to tutorial mode and starts the
 * game. The stage's TutorialManager registers through SetStageTutorialManager, and StartEvent
 * reparents it and fires its first event. Close restores the saved parts and counts, clears the
 * tutorial flag with a save if the flag was set, resumes time, loads the menu and destroys the
 * stage tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialDirectionManager : Singleton<TutorialDirectionManager>
{
	[SerializeField] private YardTable yardTable;
	private TutorialManager stageTutorial;

	private HoleInfo[] currentCourseInfos;

	private int clubNum;
	private int ballNum;

	/// <summary>
	/// Snapshot of the owned consumable counts; CopyTo throws unless the source has at most 99
	/// entries.
	/// </summary>
	private int[] ItemStack = new int[99];

	[SerializeField]
	public float nextButtonAnimationTime;
	[SerializeField]
	public float nextButtonWaitTime;

	public TutorialDirectionManager()
	{}

	void Start()
	{
		TutorialDirectionManager[] self = FindObjectsOfType<TutorialDirectionManager>();

		// FindObjectsOfType includes this object, so a result of two or more means another copy
		// from an earlier scene already exists, and this one removes itself.
		if (self.Length >= 2)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(transform.gameObject);
	}

	// Update is called once per frame
	void Update()
	{
	
	}

	public void GoToTutorial()
	{
		Singleton<Game>.Instance.CourseIntroduction = true;
		Singleton<Game>.Instance.ScreenTransitionHistory.Push(ScreenTransitionInfo.MakeSimple(Screens.ApplicationStart));

		currentCourseInfos = yardTable.Course0Infos;

		Singleton<Game>.Instance.StageCourseNum = 0;
		Singleton<Game>.Instance.StageNo = 0;
		Singleton<Game>.Instance.PlayerNo = Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
		Singleton<Game>.Instance.FirstCameraNo = 0;
		Singleton<Game>.Instance.CurrentCourseType = CourseSelect.CourseTypes.Zero;
		Singleton<Game>.Instance.CurrentHoleIndex = 0;
		Singleton<Game>.Instance.StartHoleIndex = 0;
		Singleton<Game>.Instance.PlayerOderIndex = 0;
		Singleton<Game>.Instance.InitializeHoleList(currentCourseInfos);

		Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount.CopyTo(ItemStack, 0);

		// Worn part 0 is saved in clubNum and part 1 in ballNum, and both are then set to 0 for
		// the tutorial; Close writes them back.
		clubNum = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0];
		Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0] = 0;

		ballNum = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1];
		Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1] = 0;

		Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.Tutorial;
		Singleton<Game>.Instance.GameMode = GameModes.Tutorial;

		if (Singleton<ScoreManager>.Instance)
		{
			Singleton<ScoreManager>.Instance.InitTutorialScore();
		}

		Singleton<Game>.Instance.GameStart();
	}

	public void SetStageTutorialManager(TutorialManager manager)
	{
		stageTutorial = manager;
		// Points the close button's target at this persistent object instead of the stage object.
		manager.closeButton.targetObject = transform.gameObject;
	}

	public void StartEvent()
	{
		// Reparenting under this object, which is kept with DontDestroyOnLoad, carries the
		// tutorial through scene loads, so Close destroys it explicitly after loading the menu.
		stageTutorial.transform.parent = transform;
		stageTutorial.FirstEvent();
	}

	public TutorialManager GetStageTutorialManager()
	{
		return stageTutorial;
	}

	public void Close()
	{
		// These restores run before the save below, so the saved data holds the player's own parts
		// and not the zeroed tutorial ones.
		Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0] = clubNum;
		Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1] = ballNum;

		// Restores the saved consumables before the save, so the file keeps the player's own kit.
		ItemStack.CopyTo(Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount, 0);

		if(Singleton<Game>.Instance.SystemData.TutorialFlag)
		{
			Singleton<Game>.Instance.SystemData.TutorialFlag = false;
			Singleton<Game>.Instance.Save();
		}

		// ゲーム再生
		Time.timeScale = 1f;
		Singleton<Game>.Instance.LoadMenuScene();

		Destroy(stageTutorial.transform.gameObject);
	}
}
