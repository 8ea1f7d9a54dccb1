/*
 * Drives the first-start character setup screen, where the player picks gender, character, hair
 * type, hair colour and tops before the tutorial begins. OnEnable loads the saved gender and worn
 * parts into SelectNum and SelectMoveNum, and fills a per-gender copy for each gender so that
 * switching gender restores that gender's picks. It then hooks the tk2d buttons. Each button
 * handler steps a position with SwitchMove, applies the part to the CustomizeScreen model and
 * refreshes the labels through UpdatePage. GoToMenu writes the picks back to the owned-item data,
 * clears FirstStartUp, saves and starts the tutorial.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class FirstStartUpChara : MonoBehaviour
{
	delegate void Layer();

	const string BUTTON_ON_SPRITE_SUFFIX = "_on";
	const string BUTTON_OFF_SPRITE_SUFFIX = "_off";

	//性別
	const int SEXSIZE = 2;
	//キャラ数
	const int CHARACTERSIZE = 6;
	//髪の種類
	const int HAIRTYPESIZE = 2;
	//髪の色数
	const int HAIRCOLORSIZE = 4;
	//服装
	const int TOPSSIZE = 3;

	/// <summary>
	/// Holds the pulse bounds for the next button: index 0 is 1.2 and index 1 is 1. scaleCounter
	/// picks which one is the target.
	/// </summary>
	readonly ReadOnlyCollection<float> scaleBoundArray = Array.AsReadOnly(new[] {1.2f, 1f});
	/// <summary>
	/// Slots are 0 gender, 1 character, 2 hair type, 3 hair colour and 4 tops. Here a slot holds
	/// the item index that GetItemId returned, while SelectMoveNum holds the stepped button
	/// position for the same slot.
	/// </summary>
	private int[] SelectNum = new int[5];
	/// このScript内でのみ使用()
	private int[] SelectMoveNum = new int[5];
	/// <summary>
	/// Holds the last picks for each gender. ChangeSexSprite copies the chosen gender's array back
	/// in, and slot 0 of each array holds that gender's number (0 here, 1 for the girl array).
	/// </summary>
	private int[] SelectMoveNumMan = new int[5];
	private int[] SelectMoveNumGirl = new int[5] { 1, 0, 0, 0, 0 };
	[SerializeField]
	private CustomizeScreen customScreen;
	/// キャラ変更ボタン
	[SerializeField]
	GameObject[] charaWindow = null;
	/// <summary>
	/// 性別 0 == 男
	/// </summary>
	int SexNum = 1;
	[SerializeField]
	AutoTextSetter charaText = null;
	[SerializeField]
	tk2dSprite[] MFButton = null;
	[SerializeField]
	AutoTextSetter MFText = null;
	[SerializeField]
	tk2dSprite[] hairTypeButton = null;
	[SerializeField]
	AutoTextSetter hairTypeText = null;
	[SerializeField]
	tk2dSprite[] hairColorButton = null;
	[SerializeField]
	AutoTextSetter hairColorText = null;
	[SerializeField]
	tk2dSprite[] topsButton = null;
	[SerializeField]
	AutoTextSetter topsText = null;
	[SerializeField]
	FastStartUpName nameScreen = null;
	[SerializeField]
	GameObject[] buyWindow = null;
	[SerializeField]
	GameObject buyButton = null;
	[SerializeField]
	Text price = null;
	[SerializeField]
	int parameterNum = 0;
	[SerializeField]
	private GameObject commentUI = null;
	[SerializeField]
	private tk2dButton nextButton;
	[SerializeField]
	private tk2dButton nextFilterButton;
	[SerializeField]
	private AutoTextSetter commentUIText = null;
	[SerializeField]
	private GameObject characterCreat = null;
	[SerializeField]
	private Camera Camera;
	/// <summary>
	/// Serves as a wear-part slot while OnEnable reads data (8 character, 7 hair, 2 tops); after a
	/// button press it holds the item type that was changed.
	/// </summary>
	int TypeNum = 0;
	/// <summary>
	/// Runs once per Update; it is LayerChange until the fade ends, then Null.
	/// </summary>
	Layer layer;
	readonly string[ ] sexTypeSpriteName = new string[ ] { "button_male", "button_female" };
	/// <summary>
	/// Counts NextChange calls and is passed to GetNextStatus after each one.
	/// </summary>
	int textCount = 0;
	/// <summary>
	/// Collects the selector buttons so that OnSelect and OnBackButtonPressed can disable them all
	/// at once.
	/// </summary>
	List<tk2dButton> button = new List<tk2dButton>();
	/// <summary>
	/// NextButton変わる際のタイマー
	/// </summary>
	float nextButtonTimer = 0f;
	/// <summary>
	/// NextButtonのサイズ指定に使用
	/// </summary>
	float nextButtonAnimationTime = 0f;
	/// <summary>
	/// NextButtonのサイズ指定に使用
	/// </summary>
	int scaleCounter = 0;
	/// <summary>
	/// NextButtonのサイズ指定に使用
	/// </summary>
	bool nextButtonMoveFlag = true;
	bool nextButtonColorFlag = false;
	StatusMove statusMove;
	//詰みに確認
	int[] stackNum = new int[5];
	//現時点での現在の性別
	int NowSexNum = 1;
	delegate void StatusMove();

	void OnEnable()
	{
        layer = LayerChange;

		// Slot 8 is read as the character part; later blocks read slot 7 for hair and slot 2 for
		// tops.
		TypeNum = 8;
		// Gender feeds the display, the selection arrays and the model at once, so they all agree
		// at start.
		NowSexNum = SexNum = SelectMoveNum[0] = SelectNum[0] = Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
		customScreen.Gender = (Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
		SelectMoveNum[1] = SelectNum[1] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[TypeNum];
		customScreen.currentTriedParts[TypeNum] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[TypeNum];

		TypeNum = 7;
		SelectMoveNum[2] = SelectNum[2] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[TypeNum];
        customScreen.currentTriedParts[TypeNum] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[TypeNum];

        SelectMoveNum[3] = SelectNum[3] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex(customScreen.Gender);

		TypeNum = 2;
		SelectMoveNum[4] = SelectNum[4] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[TypeNum];
        customScreen.currentTriedParts[TypeNum] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[TypeNum];

        customScreen.currentDisplayItemType = CustomizeScreen.ItemDisplayTypes.CHARACTER;

		// Cleared first because OnEnable can run again, and the list would otherwise gather
		// duplicates; each selector is assumed to have two buttons, left and right.
		button.Clear();
		for ( int i = 0; i < 2; i++ )
		{
			button.Add(MFButton[i].GetComponent<tk2dButton>());
			button.Add(charaWindow[i].GetComponent<tk2dButton>());
			if ( hairTypeButton.Length != 0 )
			{
				button.Add(hairTypeButton[i].GetComponent<tk2dButton>());
			}
			if ( hairColorButton.Length != 0 )
			{
				button.Add(hairColorButton[i].GetComponent<tk2dButton>());
			}
			if ( topsButton.Length != 0 )
			{
				button.Add(topsButton[i].GetComponent<tk2dButton>());
			}
		}
		// Stores the loaded picks as the current gender's memory before the other gender's memory
		// is filled.
		if ( customScreen.Gender == Player.Gender.Man )
		{
            Array.Copy(SelectMoveNum, SelectMoveNumMan, SelectMoveNum.Length);
		}
		else
		{
            Array.Copy(SelectMoveNum, SelectMoveNumGirl, SelectMoveNum.Length);
		}

		int[] saveNum = new int[5];
		if ( customScreen.Gender != Player.Gender.Man )
		{
			// saveNum refers to the other gender's array, so the writes below fill that array
			// directly; its slot 0 gives the gender whose saved parts are read.
			saveNum = SelectMoveNumMan;
		}
		else
		{
			saveNum = SelectMoveNumGirl;
		}

		TypeNum = 8;
		saveNum[1] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)saveNum[0])[TypeNum];
		TypeNum = 7;
		saveNum[2] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)saveNum[0])[TypeNum];
		saveNum[3] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex((Player.Gender)saveNum[0]);
		TypeNum = 2;
		saveNum[4] = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)saveNum[0])[TypeNum];
		// Buttons are hooked before ChangeSexSprite and UpdatePage run, so the first labels
		// already reflect the loaded state.
		AttachButtonEvent(charaWindow);
		ChangeSexSprite();
		UpdatePage();
		// Only on first start is the comment flow set up: text 0, name input as the first step,
		// and the pulse speed taken from the tutorial manager.
		if ( Singleton<Game>.Instance.SystemData.FirstStartUp )
		{
			commentUIText.LoadText(0);
			statusMove = NextNameInput;
			nextButtonAnimationTime = Singleton<TutorialDirectionManager>.Instance.nextButtonAnimationTime;
		}
		AdMobManager.instance.hideNormal();
		AdMobInterstitialManager.Instance.ShowOff(null);
	}

	/// <summary>
	/// 画面の状態を更新（服装見た目のみ）
	/// </summary>
	void UpdatePage()
	{
		AdMobManager.instance.hideNormal();
		// Windows 0 to parameterNum-1 are refreshed, so parameterNum must not exceed 5.
		for ( int i = 0; i < parameterNum; i++ )
		{
			CharacterScrollUpdate(i);
		}

		if ( buyButton )
		{
			buyButton.SetActive(!stackNum.SequenceEqual(SelectMoveNum));
		}
	}

	/// <summary>
	/// 各キャラの更新（キャラ・服装の見た目）
	/// </summary>
	/// <param name="windowNum">0～</param>
	void CharacterScrollUpdate(int windowNum)
	{
		AutoTextSetter textSetter = null;

		// windowNum must be 0 to 4; any other value leaves textSetter null. The label text index
		// is the window's stepped position.
		if ( windowNum == 0 )
		{
			textSetter = MFText;
		}
		if ( windowNum == 1 )
		{
			textSetter = charaText;
		}
		if ( windowNum == 2 )
		{
			textSetter = hairTypeText;
		}
		if ( windowNum == 3 )
		{
			textSetter = hairColorText;
		}
		if ( windowNum == 4 )
		{
			textSetter = topsText;
		}
		textSetter.LoadText(SelectMoveNum[windowNum]);
	}
	/// <summary>
	/// カスタム画面の処理更新
	/// </summary>
	void Update()
	{
		AdMobManager.instance.hideNormal();
		layer();
		UpdateNextButton();
	}
	void LayerChange()
	{
		// Waits while the fade flag is set, then swaps in Null so later frames do nothing here.
		if ( !Singleton<Fade>.Instance.fadeflag )
		{
			for ( int i = 0; i < charaWindow.Length; i++ )
			{

			}
			layer = Null;
		}
	}
	void Null()
	{
	}
	/// <summary>
	/// 次のオブジェクトにキャラクター作成画像を表示
	/// </summary>
	void GotoCharacterCreate()
	{
		characterCreat.SetActive(true);
	}
	void NextNameInput()
	{
		nameScreen.gameObject.SetActive(true);
		nameScreen.GetComponent<FastStartUpName>().InFocus();
	}
	void Next()
	{
		if (commentUI.activeInHierarchy)
		{
			nextButton.onPush = true;
		}
	}
	/// <summary>
	/// NextButtonテクスチャの拡大縮小
	/// </summary>
	void UpdateNextButton()
	{
		if ( nextButton )
		{
			// Holding either next button freezes the scale. Otherwise the button scale goes from
			// one bound to the other.
			if ( nextFilterButton.ButtonDown || nextButton.ButtonDown )
			{
				nextButtonMoveFlag = false;
			}
			else
			{
				// With scaleCounter at 0 the scale runs from 1 up to 1.2; at 1 it runs from 1.2
				// down to 1.
				Vector3 fromSize = new Vector3(scaleBoundArray[scaleCounter != 0 ? 0 : 1], scaleBoundArray[scaleCounter != 0 ? 0 : 1], 1);
				Vector3 toSize = new Vector3(scaleBoundArray[scaleCounter], scaleBoundArray[scaleCounter], 1);
				// Each frame adds a thirtieth of nextButtonAnimationTime, so a value of 1 finishes
				// a swing in 30 frames. If that value stays 0, outside first start, the scale
				// stays at the starting bound.
				nextButtonTimer += nextButtonAnimationTime * 0.03333334f;
				nextButton.transform.localScale = Vector3.Lerp(fromSize, toSize, nextButtonTimer);
				if ( nextButtonTimer >= 1.0f )
				{
					// Flips the direction and restarts the swing.
					scaleCounter = scaleCounter != 0 ? 0 : 1;
					nextButtonTimer = 0.0f;
				}
			}
		}
	}
	void Next_GotoMenuMenu()
	{
		GoToMenu();
	}

	/// <summary>
	/// count 0 selects the character-create step and count 1 the name input; other counts leave
	/// statusMove unchanged.
	/// </summary>
	void GetNextStatus(int count)
	{
		if ( count == 0 )
		{
			statusMove = GotoCharacterCreate;
		}
		if ( count == 1 )
		{
			statusMove = NextNameInput;
		}
	}
	void ChangeSexSprite()
	{
		int changeSex = customScreen.Gender == Player.Gender.Man ? 0 : 1;
		// Loads the chosen gender's remembered picks into both arrays, then forces slot 0 to match
		// the gender.
		Array.Copy((customScreen.Gender == Player.Gender.Man) ? SelectMoveNumMan : SelectMoveNumGirl, SelectMoveNum, SelectMoveNum.Length);
		Array.Copy((customScreen.Gender == Player.Gender.Man) ? SelectMoveNumMan : SelectMoveNumGirl, SelectNum, SelectNum.Length);
		SelectMoveNum[0] = (customScreen.Gender == Player.Gender.Man) ? 0 : 1;
		// The snapshot keeps the committed gender in slot 0, so picking the other gender shows the
		// buy button.
		Array.Copy(SelectMoveNum, stackNum, SelectMoveNum.Length);
		stackNum[0] = NowSexNum;
		UpdatePage();
	}
	void ChangeMale()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		// The sound plays even when the gender is already male and nothing else changes.
		if ( customScreen.Gender == Player.Gender.Man )
		{
			return;
		}
		SelectNum[0] = 0;
		// The model is reset and rebuilt for the new gender before ChangeSexSprite swaps the
		// selection arrays.
		customScreen.Gender = Player.Gender.Man;
		customScreen.GetModelCustom().ResetPos();
		customScreen.SetVisibleGender();
		customScreen.SetAnimation();
		customScreen.InitModel();
		UpdatePage();
		ChangeSexSprite();
	}
	void ChangFemale()
	{
		// SelectNum[0] is set before the early return, so it becomes 1 even when the gender was
		// already female.
		SelectNum[0] = 1;
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if ( customScreen.Gender == Player.Gender.Girl )
		{
			return;
		}
		customScreen.Gender = Player.Gender.Girl;
		customScreen.GetModelCustom().ResetPos();
		customScreen.SetVisibleGender();
		customScreen.SetAnimation();
		customScreen.InitModel();
		UpdatePage();
		ChangeSexSprite();
	}
	void AttachButtonEvent(GameObject[] windows)
	{
		//クリック時の動作を登録
		foreach ( var window in windows )
		{
			if ( window != null )
			{
				var button = window;
				if ( button )
				{
					var tkButton = button.GetComponent<tk2dButton>();
					// Removing the handler before adding it keeps a repeated OnEnable from running
					// the handler twice per press.
					tkButton.ButtonPressedEvent -= PressCharaChangeButton;
					tkButton.ButtonPressedEvent += PressCharaChangeButton;
				}
			}
		}

		foreach ( var window in MFButton )
		{
			tk2dButton button = window.GetComponent<tk2dButton>();
			button.ButtonPressedEvent -= SexChangeButton;
			button.ButtonPressedEvent += SexChangeButton;
		}
		// hairColorButton and topsButton are indexed with hairTypeButton's length, so they need at
		// least as many entries.
		for ( int num = 0; num < hairTypeButton.Length; num++ )
		{
			if ( hairTypeButton[num] != null )
			{
				var hairWindow = hairTypeButton[num];
				if ( hairWindow )
				{
					var hairTypeTK2DButton = hairWindow.GetComponent<tk2dButton>();
					hairTypeTK2DButton.ButtonPressedEvent -= PressHairTypeChangeButton;
					hairTypeTK2DButton.ButtonPressedEvent += PressHairTypeChangeButton;
				}
			}
			if ( hairColorButton[num] != null )
			{
				var hairWindow = hairColorButton[num];
				if ( hairWindow )
				{
					var hairColorTK2DButton = hairWindow.GetComponent<tk2dButton>();
					hairColorTK2DButton.ButtonPressedEvent -= PressHairColorChangeButton;
					hairColorTK2DButton.ButtonPressedEvent += PressHairColorChangeButton;
				}
			}
			if ( topsButton[num] != null )
			{
				var topsWindow = topsButton[num];
				if ( topsWindow )
				{
					var topsTK2DButton = topsWindow.GetComponent<tk2dButton>();
					topsTK2DButton.ButtonPressedEvent -= PressTopsChangeButton;
					topsTK2DButton.ButtonPressedEvent += PressTopsChangeButton;
				}
			}
		}
	}
	void OnSelectButtonPressed0()
	{
	}
	void OnSelectButtonPressed1()
	{
	}
	void SexChangeButton(tk2dButton source)
	{
		for ( int num = 0; num < MFButton.Length; num++ )
		{
			if ( source.gameObject == MFButton[num].gameObject )
			{
				// Button 0 steps by -1 and button 1 by +1, wrapping within 0 to SEXSIZE-1; with
				// two genders either button toggles, for example 1 - 1 = 0 gives male.
				int i = num;
				if ( num == 0 )
				{
					i = -1;
				}
				SexNum += i;
				if ( SexNum >= SEXSIZE )
				{
					SexNum = 0;
				}
				if ( SexNum <= -1 )
				{
					SexNum = SEXSIZE - 1;
				}
				if ( SexNum == 0 )
				{
					ChangeMale();
				}
				else
				{
					ChangFemale();
				}
			}
		}
	}

	/// <summary>
	/// Button index 0 moves back one step and any other index i moves forward by i, wrapping at the
	/// ends. For example, moveNum 0 with i 0 and maxPage 6 goes to -1 and wraps to 5, while 5 with
	/// i 1 goes to 6 and wraps to 0.
	/// </summary>
	static int SwitchMove(int i, int moveNum, int maxPage)
	{
		var moveIndexer = i;
		if ( i == 0 )
		{
			moveIndexer = -1;
		}
		moveNum += moveIndexer;
		if ( moveNum >= maxPage )
		{
			moveNum = 0;
		}
		if ( moveNum <= -1 )
		{
			moveNum = maxPage - 1;
		}
		return moveNum;
	}
	void PushSelectChara()
	{
	}
	void PressCharaChangeButton(tk2dButton source)
	{
		customScreen.currentDisplayItemType = CustomizeScreen.ItemDisplayTypes.CHARACTER;
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		for ( int num = 0; num < charaWindow.Length; num++ )
		{
			PlayerModelCustom playerModelCustom = customScreen.GetModelCustom();
			if ( charaWindow[num].gameObject == source.gameObject )
			{
				// The position cycles through the CHARACTERSIZE positions; GetItemId maps it to an
				// item type and index.
				SelectMoveNum[1] = SwitchMove(num, SelectMoveNum[1], CHARACTERSIZE);
				ItemTypes type;
				int index;

				// If GetItemId fails, the position has already moved but the model and SelectNum
				// stay as they were.
				if ( customScreen.GetItemId(out type, out index, SelectMoveNum[1]) )
				{
					customScreen.currentTriedParts[( int )type] = index;

					var itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(customScreen.Gender)[(int)type][index];
					customScreen.ChangePart(playerModelCustom, type, itemInfo.ModelIndex, itemInfo.TextureIndex);

					TypeNum = ( int )type;
					SelectNum[1] = index;
					UpdatePage();
					break;
				}
			}
		}
	}

	void PressHairTypeChangeButton(tk2dButton source)
	{
		customScreen.currentDisplayItemType = CustomizeScreen.ItemDisplayTypes.HAIR_AND_SKIN;
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		for ( int num = 0; num < hairTypeButton.Length; num++ )
		{
			PlayerModelCustom playerModelCustom = customScreen.GetModelCustom();
			if ( hairTypeButton[num].gameObject == source.gameObject )
			{
                SelectMoveNum[2] = SwitchMove(num, SelectMoveNum[2], HAIRTYPESIZE);
				ItemTypes type;
				int index;
				if( customScreen.GetItemId( out type, out index, SelectMoveNum[2] ) )
				{
					customScreen.currentTriedParts[( int )type] = index;

					var itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables( customScreen.Gender )[( int )type][index];
					// The current hair colour SelectNum[3] is passed as the texture, so changing
					// the hair type keeps the colour.
					customScreen.ChangePart(playerModelCustom, type, itemInfo.ModelIndex, SelectNum[3]);

					TypeNum = ( int )type;
					SelectNum[2] = index;
					UpdatePage();
				}
			}
		}
	}
	void PressHairColorChangeButton(tk2dButton source)
	{
		customScreen.currentDisplayItemType = CustomizeScreen.ItemDisplayTypes.HAIR_AND_SKIN;
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		for ( int num = 0; num < hairTypeButton.Length; num++ )
		{
			PlayerModelCustom playerModelCustom = customScreen.GetModelCustom();
			if ( hairColorButton[num].gameObject == source.gameObject )
			{
				ItemTypes type = ItemTypes.HAIR;
                SelectMoveNum[3] = SwitchMove(num, SelectMoveNum[3], HAIRCOLORSIZE);

				// The hair colour is applied to the committed hair type SelectNum[2], and the
				// colour position (0 to 3) is used as the texture index.
				var itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables( customScreen.Gender )[( int )type][SelectNum[2]];
				customScreen.ChangePart(playerModelCustom, type, itemInfo.ModelIndex, SelectMoveNum[3]);

				TypeNum = ( int )type;
				SelectNum[3] = SelectMoveNum[3];
				UpdatePage();
			}
		}
	}
	void PressTopsChangeButton(tk2dButton source)
	{
		customScreen.currentDisplayItemType = CustomizeScreen.ItemDisplayTypes.TOPS;
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		for ( int num = 0; num < topsButton.Length; num++ )
		{
			PlayerModelCustom playerModelCustom = customScreen.GetModelCustom();
			if ( topsButton[num].gameObject == source.gameObject )
			{
                // Cycles the tops position among TOPSSIZE positions, then applies the part the
                // same way as a character change.
                SelectMoveNum[4] = SwitchMove(num, SelectMoveNum[4], TOPSSIZE);
				ItemTypes type;
				int index;

				if(customScreen.GetItemId( out type, out index, SelectMoveNum[4] ))
				{
					customScreen.currentTriedParts[( int )type] = index;
					var itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables( customScreen.Gender )[( int )type][index];
					customScreen.ChangePart( playerModelCustom, type, itemInfo.ModelIndex, itemInfo.TextureIndex );
					TypeNum = ( int )type;
					SelectNum[4] = index;
					UpdatePage();
				}
			}
		}
	}
	void OnItemPurchaseButtonPressed()
	{
		ItemInfoTable.ItemInfo[][] itemInfoTables = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables((Player.Gender)SelectNum[1]);
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		buyWindow[0].transform.parent.gameObject.SetActive(true);
		string genderTag = SelectNum[0] == 0 ? "m_" : "ｇ_";
		// The thumbnail name is built from the gender tag and the two-digit character position;
		// for example, position 3 for a male gives "thum_m_skin_03_00".
		buyWindow[0].transform.FindChild("ItemThumnail").GetComponent<tk2dSprite>().SetSprite("thum_" + genderTag + "skin_" + SelectMoveNum[1].ToString("00") + "_00");
		int index = 8;
		// The price comes from item table 8, the same slot used for the character part.
		price.text = itemInfoTables[index][SelectNum[1]].Price.ToString();
		buyWindow[0].SetActive(true);
	}
	void OnConfirmationDialogYesButtonPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		buyWindow[0].SetActive(false);
		ItemInfoTable.ItemInfo[][] itemInfoTables = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables((Player.Gender)SelectNum[1]);
		int index = 8;
		price.text = itemInfoTables[index][SelectNum[1]].Price.ToString();
		// When money falls short, the dialog at index 2 opens and nothing is saved or charged.
		if ( itemInfoTables[index][SelectNum[1]].Price > Singleton<Game>.Instance.PlayerMoney )
		{
			buyWindow[2].SetActive(true);
			return;
		}
		Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender = ( int )customScreen.Gender;
		Singleton<Game>.Instance.OwnedItemsData.SetIsOwned(customScreen.Gender, ( ItemTypes )index, SelectNum[1], true);
		// Commits the bought character as worn, then saves before the success dialog opens.
		Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[index] = SelectNum[1];
		if ( !Singleton<Game>.Instance.SystemData.FastSaveFlag )
		{
			Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
		}
		Singleton<Game>.Instance.Save();
		buyWindow[1].SetActive(true);
		string genderTag = SelectNum[0] == 0 ? "m_" : "ｇ_";
		buyWindow[1].transform.FindChild("ItemThumnail").GetComponent<tk2dSprite>().SetSprite("thum_" + genderTag + "skin_" + SelectMoveNum[1].ToString("00") + "_00");
		Singleton<Game>.Instance.PlayerMoney -= 100;
		// Re-taking the snapshot makes SelectMoveNum match it again, which hides the buy button on
		// the UpdatePage below.
		Array.Copy(SelectNum, stackNum, SelectMoveNum.Length);
		NowSexNum = SelectNum[0];
		stackNum[0] = NowSexNum;
		// Stores the picks as the memory of the gender that was just committed.
		if ( Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == 0 )
		{
			Array.Copy(SelectMoveNum, SelectMoveNumMan, SelectMoveNum.Length);
		}
		else
		{
			Array.Copy(SelectMoveNum, SelectMoveNumGirl, SelectMoveNum.Length);
		}
		UpdatePage();
	}
	void CloseConfirmationDialog()
	{
		// Closes the dialog's parent and each of its child windows.
		buyWindow[0].transform.parent.gameObject.SetActive(false);
		foreach ( var window in buyWindow )
		{
			window.SetActive(false);
		}
	}

	void OnSelect()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		// Disables the selectors while the comment text is shown.
		foreach ( var buttons in button )
		{
			buttons.enabled = false;
		}
		nextButtonMoveFlag = true;
		commentUI.SetActive(true);
		characterCreat.SetActive(false);
		commentUIText.LoadText(1);
	}
	void NextChange()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		commentUI.SetActive(false);
		// The first call runs the step set in OnEnable; textCount then becomes 1, so statusMove
		// stays NextNameInput.
		statusMove();
		textCount++;
		GetNextStatus(textCount);        
	}

	public void GoToMenu()
	{
		Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender = (int)customScreen.Gender;
		// Writes every pick to its wear slot (8 character, 7 hair, 2 tops) and stores the hair
		// colour.
		Singleton<Game>.Instance.OwnedItemsData.SetIsOwned(customScreen.Gender, ItemTypes.SKIN, SelectNum[1], true);
		Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[8] = SelectNum[1];
		Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[7] = SelectNum[2];
		Singleton<Game>.Instance.OwnedItemsData.SetCurrentHairColorIndex(customScreen.Gender, SelectNum[3]);
		Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(customScreen.Gender)[2] = SelectNum[4];
		// Clearing FirstStartUp before the save means a later OnEnable skips the comment setup.
		Singleton<Game>.Instance.SystemData.FirstStartUp = false;
		Singleton<Game>.Instance.Save();
		Singleton<TutorialDirectionManager>.Instance.GoToTutorial();
	}
	void OnBackButtonPressed()
	{
		// Raises this camera's depth to 2 and disables the selectors before loading the customize
		// scene.
		Camera.depth = 2;
		foreach ( var buttons in button )
		{
			buttons.enabled = false;
		}
		Singleton<SoundManager>.Instance.PlaySE("Cancel");
		Singleton<Game>.Instance.LoadNextScene("NewCustomizeScreenTest");
	}
}
