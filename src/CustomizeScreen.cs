/*
 * Runs the customize screen. It pages through the current gender's item tables three rows at a
 * time and maps each visible row to an item type and a table index. Each row's thumbnail, name,
 * price and Buy/Try/Wear/Takeoff buttons are filled from the ownership and wear data on
 * Singleton<Game>. Try previews a part on the model through ChangePart and records it in
 * currentTriedParts; buying goes through a confirmation dialog, charges PlayerMoney, updates
 * ownership or consumable counts, makes the tried part worn and saves. Clubs, balls and
 * consumables use their own windows instead of the rows, and a set of *_Display aliases is
 * switched between the equipment and character views so every dialog method writes to whichever
 * set is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CustomizeScreen : MonoBehaviour
{
	/// <summary>
	/// Signature shared by OnCharacter and OnEquipment; changeType holds the view to open next, and
	/// each of the two methods stores the other one, so invoking the delegate alternates between
	/// them.
	/// </summary>
	private delegate void ChangeType();

	/* 表示するもの */
	#region ItemDisplayTypes

	public enum ItemDisplayTypes
	{
		/// <summary>
		/// The order of these values matters: OnItemTypeButtonPressed casts the pressed button's
		/// array index to this enum, so the category buttons must be laid out CLUB, BALL,
		/// OTHER_ITEM and so on. NUM_ITEM_TYPES maps to no ItemTypes in ConvertEnumList, and
		/// CHARACTER, which sits after it, has no button and maps to SKIN.
		/// </summary>
		CLUB,
		BALL,
		OTHER_ITEM,
		TOPS,
		BOTTOMS,
		GLOVE,
		HATS,
		GLASSES,
		HAIR_AND_SKIN,
		NUM_ITEM_TYPES,

		CHARACTER,
	}

	#endregion

	/// <summary>
	/// Selects which debug panel SelectMotionTexture draws: none, the motion buttons or the face
	/// texture buttons. Pressing the same toggle a second time returns to NULL.
	/// </summary>
	private enum SELECTDEBUGMT
	{
		NULL,
		MOTION,
		Texture,
	}

	/// <summary>
	/// Sub-panel of the motion debug panel. RESULT and FINAL are 1 and 2, and ResultMotion and
	/// FinalResultMotion index debugName with motionState - 1, so these values also choose the
	/// animation name prefix.
	/// </summary>
	private enum SELECTDEBUGMTMOTION
	{
		NULL,
		RESULT,
		FINAL,
		WAIT,
	}

	/// <summary>
	/// Rows per page. GetItemId turns a page and a row into a running number as page * NUM_ROWS +
	/// row, so page 2 row 1 is item 7.
	/// </summary>
	private static readonly int NUM_ROWS = 3;
	private static readonly string BUTTON_ON_SPRITE_SUFFIX = "_on";
	private static readonly string BUTTON_OFF_SPRITE_SUFFIX = "_off";
	/// <summary>
	/// The hair and skin category first shows numHairs hair items, two per page, and only then the
	/// skin rows. numHairPages is CeilToInt(6 / 2f) = 3, so pages 0 to 2 are hair pages and page 3
	/// onward uses three rows.
	/// </summary>
	private static readonly int numHairs = 6;
	private static readonly int numHairRows = 2;
	private static readonly int numHairPages =
		Mathf.CeilToInt(numHairs / (float)numHairRows /* 一画面に表示する行数で割る */);

	/// <summary>
	/// Upper bound for ball and consumable counts. The confirmation path clamps to it, and OnEnable
	/// copies it into MAXSize when the inspector value is zero or less.
	/// </summary>
	private static readonly int ItemMaxNum = 99;
	private static readonly int GolfBallAddNum = 9;		// ゴルフボールの追加個数
	private static readonly int ConsumptionItemsAddNum = 3;	// 消費アイテムの追加個数（その他アイテム）
	private static readonly int PerfectPotionAddNum = 5;	// パーフェクトポーションの追加個数

	/// <summary>
	/// ResultMotion appends the entry picked by the ResultAnimationType value to the debugName
	/// prefix to form the state name it plays.
	/// </summary>
	private readonly string[] ResultMotionName = { "Happiest", "Happier", "Happy", "Bad", "Mortifying", "Worse" };
	/// <summary>
	/// The three final-result variants. signNum indexes this array and FinalResultMotionNameName
	/// together and wraps at this array's length, so both arrays must stay the same length.
	/// </summary>
	private readonly string[] FinalResultMotionName = { "A", "B", "C" };
	private readonly string[] FinalResultMotionNameName = { "喜び:", "普通:", "悲しみ:" };

	private readonly string[] debugName = { "Result.", "FinalResult." };

	private static readonly float defaultParameterNumber = 0.4167f;

	// 言語選択
	private static readonly string select_Japanese = "jp";
	private static readonly string select_English = "en";
	// テキストフォルダへのパス
	private static readonly string itemTextDirectory = "Text/";
	// テキスト名
	private static readonly string itemNameText = "item_name_";
	/// <summary>
	/// Awake loads description texts as itemTextDirectory + language + "/" + one of these prefixes
	/// + index, for example "Text/jp/item_description_0".
	/// </summary>
	private static readonly string itemDescriptionText = "item_description_";
	private static readonly string clubsetDescription = "clubset_description_";
	private static readonly string ballDescription = "ball_description_";

	/// <summary>
	/// 身に付けていないアイテムを表示可能なものかどうか調べる
	/// </summary>
	/// <param name="itemType"></param>
	/// <returns></returns>
	private bool PartCanTakeoff(ItemTypes itemType)
	{
		// Only hats and glasses may be left empty. UpdateButtonType offers Takeoff for a worn item
		// of these types and shows the Wearing label for a worn item of any other type.
		bool possible = itemType == ItemTypes.HATS || itemType == ItemTypes.GLASSES;

		return possible;
	}

	#region 設定変更

	[SerializeField]
	GameObject equipmentDisplay;
	[SerializeField]
	GameObject charaDisplay;
	[SerializeField]
	GameObject firstDisplay;
	[SerializeField]
	GameObject EquipmentClub;
	[SerializeField]
	GameObject EquipmentItem;
	[SerializeField]
	GameObject[] Coin;
	[SerializeField]
	GameObject confirmScreen;
	[SerializeField]
	GameObject playerRotationDragAndFlickArea;
	public NumberCounter ownedMoneyNumberDisplay;

	[SerializeField]
	Text maxPageNumberDisplay;
	[SerializeField]
	Text currentPageNumberDisplay;

	[SerializeField]
	Text charaMaxPageNumberDisplay;
	[SerializeField]
	Text charaCurrentPageNumberDisplay;

	// 現在表示しているウィンドウに対しての参照
	Text displayMaxPageNumber;
	/// <summary>
	/// These two point at either the equipment or the character page labels and are switched by
	/// InitEquipment, InitCharacter and OnEnable. OnPageChangeButtonPressed parses the max label's
	/// text as the page count, so that label must always hold a number.
	/// </summary>
	Text displayCurrentPageNumber;

	// チェンジするときはcharaに対する参照を持っていないといけない

	ItemTypes purchaseItemType;
	/// <summary>
	/// Item picked by the last purchase button and its price. They are set when a purchase dialog
	/// opens and read again when its Yes button is pressed, so they carry state between the two
	/// calls.
	/// </summary>
	int purchaseItemIndex;
	int dialogItemPrice;

	/// <summary>
	/// Scale for the club stat bars, computed in Awake as 1 / (largest correction + 10), so the
	/// strongest stat of any club plus its base of 10 fills a bar exactly to 1.
	/// </summary>
	private float clubCorrection;

	#endregion

	#region 画面遷移

	/// <summary>
	/// Category on screen. ConvertEnumList turns it into the table that GetItemId,
	/// UpdateMaxPageNumberDisplay and UpdatePage read.
	/// </summary>
	public ItemDisplayTypes currentDisplayItemType;
	[SerializeField]
	tk2dButton[] itemTypeButtons;
	[SerializeField]
	tk2dButton[] girlItemTypeButtons;
	[SerializeField]
	GameObject[] itemWindows;
	[SerializeField]
	GameObject[] charaWindows;
	/// <summary>
	/// Row windows currently in use. SwitchWindows, InitCharacter, InitEquipment and OnEnable swap
	/// it, and UpdatePage and the row button handlers index it by row.
	/// </summary>
	GameObject[] itemWindowsArray;

	[SerializeField]
	GameObject[] majorityItemWindows;
	[SerializeField]
	GameObject[] hairWindows;
	[SerializeField]
	GameObject[] clubsetWindows;
	[SerializeField]
	GameObject[] ballWindows;
	[SerializeField]
	GameObject[] other_itemWindows;

	[SerializeField]
	GameObject hairColorWindow;
	[SerializeField]
	GameObject[] hairColorButtons;
	[SerializeField]
	GameObject selectedHairColorBackground;

	[SerializeField]
	tk2dButton pagePreviousButton;
	[SerializeField]
	tk2dButton pageNextButton;

	[SerializeField]
	tk2dSprite changeButton;
	[SerializeField]
	tk2dSprite maleButton;
	[SerializeField]
	tk2dSprite FemaleButton;

	[SerializeField]
	GameObject dialog0;
	[SerializeField]
	GameObject dialog0_Chara;
	/// <summary>
	/// Each *_Display field aliases either the equipment dialog or its _Chara counterpart. The
	/// purchase and close methods only touch the aliases, so they reach whichever set the current
	/// view uses.
	/// </summary>
	GameObject dialog0_Display;

	[SerializeField]
	GameObject dialog1;
	[SerializeField]
	GameObject dialog1_Chara;
	GameObject dialog1_Display;

	[SerializeField]
	GameObject dialogMoneyIsInsufficient;
	[SerializeField]
	GameObject dialogMoneyIsInsufficient_Chara;
	GameObject dialogMoneyIsInsufficient_Display;
	#endregion

	#region その他

	[SerializeField]
	string animationStateName;

	[SerializeField]
	tk2dUIProgressBar powerBar;
	[SerializeField]
	tk2dUIProgressBar impactBar;
	[SerializeField]
	tk2dUIProgressBar controlBar;

	#endregion
	#region 消さないとエラー
	/// <summary>
	/// Set by OnDisable on the confirm screen and consumed by OnEnable, which then reopens the ball
	/// category and clears it.
	/// </summary>
	bool returnFlag = false;

	/// <summary>
	/// Zero-based page. On the club category it doubles as the club index, since each page shows a
	/// single club.
	/// </summary>
	int currentPageIndex;
	[SerializeField]
	Player player;
	[SerializeField]
	Player playerGirl;

	private Player.Gender gender;

	[SerializeField]
	GameObject confirmationDialog;
	[SerializeField]
	GameObject confirmationDialog_Chara;
	GameObject confirmationDialog_Display;

	int selectedItemThumnailSpriteId;
	int selectedItemNameSpriteId;
	int clubIndex;

	[SerializeField]
	float dragRotationSpeed;
	[SerializeField]
	float flickRotationSpeed;
	[SerializeField]
	float flickDecelerationScale;
	/// <summary>
	/// Flick spin in degrees per frame. Update applies it, then multiplies it by
	/// flickDecelerationScale on every frame so the spin dies out.
	/// </summary>
	float rot = 0.0f;
	/// <summary>
	/// Index into FinalResultMotionName for the debug panel, cycled 0, 1, 2, 0 by the sign button.
	/// </summary>
	int signNum = 0;
	#endregion


	SELECTDEBUGMT debugState = SELECTDEBUGMT.NULL;
	SELECTDEBUGMTMOTION motionState = SELECTDEBUGMTMOTION.NULL;
	//ゴルフ用品変更
	public GameObject m_GUIClubWindow;
	public GameObject m_GUIClubBuyButton;
	public GameObject m_GUIClubEquipButton;
	public GameObject m_GUIClueEquipSprite;
	public GameObject m_GUIEquipmentClub;
	public GameObject m_GUIEquipmentBall;

	public Text m_GUIPlayerMoneyText;
	public Text m_GUIPurchaseDialogPriceText;		// 購入時に表示する値段
	public Text m_GUIPurchaseDialogPriceText_Chara;		// 購入時に表示する値段
	Text m_GUIPurchaseDialogPriceText_Display;		// 購入時に表示する値段

	public Text[] m_GUIBallPriceText;

	public GameObject[] m_GUIWindowButton;
	public GameObject[] m_CharaGUIWindowButton;

	public GameObject[] m_GUIBallWindow;
	/// <summary>
	/// Per ball row pair of objects, the Equip button and the in-use marker. setActiveEquipBall
	/// always shows at most one of them.
	/// </summary>
	[System.Serializable]
	public struct GUIBallEquip
	{
		public GameObject mGUIBallEquip;
		public GameObject mGUIInstalling;
	}
	public GUIBallEquip[] m_GUIBallButton;

	public GameObject[] m_GUIOtherItemWindow;
	/// <summary>
	/// For balls it holds the row instead. openBoughtDialog builds the icon name from it in both
	/// cases.
	/// </summary>
	int	mOtherItemIndex;							// 購入画面に表示するの消費アイテムの配列添字を持つ

	public GameObject[] m_GUIItemDialog;

	//購入確認のゴルフボール用
	public GameObject m_GUIItemBuyDialog;
	public GameObject m_GUIItemBoughtDialog;
	public GameObject m_GUIItemCoinNotDialog;
	public GameObject m_GUIItemEnoughDialodg;

	public GameObject m_ClubHoseiTable;

	/// <summary>
	/// Description texts loaded in Awake. Each list holds one inner list per language in load
	/// order, jp first and then en, indexed by item, club or ball number, and is read through
	/// getLangaugeIndex().
	/// </summary>
	List<List<string>> mItemMessage = new List<List<string>>();
	List<List<string>> mClubMessage = new List<List<string>>();
	List<List<string>> mGolfBallMessage = new List<List<string>>();

	/// <summary>
	/// Count limit checked by OnItemDialogYesButtonPressed; OnEnable replaces values of zero or
	/// less with ItemMaxNum.
	/// </summary>
	public int MAXSize = 0;

	public GameObject m_RewardMoveButton;

	public Text[] mBallNam;

	private Text ItemEnough_Message;

	/// <summary>
	/// ChangePart clears this so that the next Update resynchronizes all animators once through
	/// SetAnimationPlay.
	/// </summary>
	private bool animeFlg = false;

	/// <summary>
	/// True while the character view is open. SwitchWindows reads it to choose the row windows, and
	/// ChangeSpriteGender reads it to skip selecting a default category.
	/// </summary>
	bool typeChangeFlag = false;
	ChangeType changeType;

	/// <summary>
	/// Holds the bought-dialog icon position while openBoughtDialog has the icon moved for a club,
	/// so that CloseBoughtDialog can put it back.
	/// </summary>
	Vector3 stackItemIconPos = Vector3.zero;

	/// <summary>
	/// Silences the Decide sound on the next OnItemTypeButtonPressed. It starts true and is set
	/// true again when OnEnable reopens the ball category.
	/// </summary>
	bool inFastLocker = true;

	/// <summary>
	/// Window buttons of the current view, switched by InitCharacter and InitEquipment;
	/// setActiveWindowButton loops over this array.
	/// </summary>
	GameObject[] m_GUIWindowButtonDisplay = null;

	// 選択したキャラの着せ替え設定を格納している（一時的なもの）
	public int[] currentTriedParts = new int[10];

	#region アイテム Get系
	/// <summary>
	/// 現在表示している装備アイテムのタイプを取得する
	/// </summary>
	/// <param name="idt"></param>
	/// <returns></returns>
	private List<ItemTypes> ConvertEnumList(ItemDisplayTypes idt)
	{
		// Returns at most one type. Each display category maps to one ItemTypes and CHARACTER maps
		// to SKIN. NUM_ITEM_TYPES gives an empty list, which makes GetItemId fail for every row.
		List<ItemTypes> types = new List<ItemTypes>();
		if (idt == ItemDisplayTypes.GLOVE)
		{
			types.Add(ItemTypes.GLOVE);
		}
		else if (idt == ItemDisplayTypes.TOPS)
		{
			types.Add(ItemTypes.TOPS);
		}
		else if (idt == ItemDisplayTypes.BOTTOMS)
		{
			types.Add(ItemTypes.BOTTOMS);
		}
		else if (idt == ItemDisplayTypes.HAIR_AND_SKIN)
		{
			types.Add(ItemTypes.HAIR);
		}
		else if (idt == ItemDisplayTypes.HATS)
		{
			types.Add(ItemTypes.HATS);
		}
		else if (idt == ItemDisplayTypes.GLASSES)
		{
			types.Add(ItemTypes.GLASSES);
		}
		else if (idt == ItemDisplayTypes.BALL)
		{
			types.Add(ItemTypes.BALL);
		}
		else if (idt == ItemDisplayTypes.CLUB)
		{
			types.Add(ItemTypes.CLUB);
		}
		else if (idt == ItemDisplayTypes.OTHER_ITEM)
		{
			types.Add(ItemTypes.OTHER_ITEM);			
		}

		if (idt == ItemDisplayTypes.CHARACTER)
		{
			types.Add(ItemTypes.SKIN);
		}

		return types;
	}

	/// <summary>
	/// 現在のページの表示数を取得する
	/// </summary>
	/// <param name="currentGroupItemTotalCount"></param>
	/// <param name="windowCount"></param>
	/// <returns></returns>
	private int GetCurrentPageWindowCount(int currentGroupItemTotalCount, int windowCount)
	{
		// Ceiling division. Seven items in rows of 3 give 7 / 3 = 2 with remainder 1, so 3 pages;
		// six items give 2; zero items give 0, which OnPageChangeButtonPressed treats as staying
		// on page 0.
		int currentPageWindowCount = currentGroupItemTotalCount / windowCount;
		int maxPageCount = currentPageWindowCount;
		if (currentGroupItemTotalCount % windowCount != 0)
		{
			maxPageCount++;
		}

		return maxPageCount;
	}

	/// <summary>
	///  該当ウィンドウIDから装備の該当部位情報(ItemType, index)を取得する<br/>
	///  index：externalItemInfoasset/item_infoInfoの[ItemType]のindex行を取得する
	/// </summary>
	public bool GetItemId(out ItemTypes itemType, out int index, int row)
	{
		// Resolves a visible row to an item. It computes the running number for the page and row
		// and walks the category's display tables until the number falls inside one. It returns
		// that table's entry, which is an index into the gender's ItemInfo table. When the number
		// is past the end it returns false with NUM_ITEM_TYPES and -1, and UpdatePage then hides
		// the row.
		List<ItemTypes> itemTypeList = ConvertEnumList(currentDisplayItemType);

		// 現在のタイプの総アイテム数を計算する
		// 頭 + 上着 + 下着 などが作られる
		int[][] totalItemDisplayTable = new int[itemTypeList.Count][];
		ItemInfoTable.ItemInfo[][] totalItemInfoTables = new ItemInfoTable.ItemInfo[itemTypeList.Count][];
		for (int i = 0; i < itemTypeList.Count; i++)
		{
			// The tables stay null when ItemInfoTable_ is missing. The loop below skips null
			// tables, so every row then resolves to false.
			if (Singleton<Game>.Instance.ItemInfoTable_ != null)
			{
				totalItemInfoTables[i] = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender)[(int)itemTypeList[i]];
				totalItemDisplayTable[i] = Singleton<Game>.Instance.ItemInfoTable_.GetItemDisplayTables(this.gender)[(int)itemTypeList[i]];
			}
		}

		// 改善　ここで面内、面内連番、全体連番などの考え方を使ってリンクしている処理
		int renbanNumber = currentPageIndex * NUM_ROWS + row;
		// Hair pages have two rows, so their running numbers come from a separate calculation.
		if (currentDisplayItemType == ItemDisplayTypes.HAIR_AND_SKIN)
		{
			renbanNumber = ComputeHairAndSkinRenban(row);
		}
		int countCheck = 0;

		for (int i = 0; i < totalItemDisplayTable.Length; i++)
		{

			// 初回起動時に、ユーザーの性別がnullのままCharacterSelect以外に遷移した場合
			// 予期しない場所に飛んだ時に、GirlUserのリストを参照して落ちることを防止する
			if (totalItemDisplayTable[i] != null)
			{
				// With one table of 8 entries, page 2 row 1 gives 7, which is below 0 + 8, so the
				// index is table[7]. Page 2 row 2 gives 8, and that row is empty.
				if (renbanNumber < countCheck + totalItemDisplayTable[i].Length)
				{
					// 対象アイテムGroup内の開始添字へ補正する
					renbanNumber -= countCheck;
					itemType = itemTypeList[i];
					index = totalItemDisplayTable[i][renbanNumber];
					return true;
				}
				else
				{
					// 対象アイテムGroup以外と判正された場合
					countCheck += totalItemDisplayTable[i].Length;
				}
			}

		}
		itemType = ItemTypes.NUM_ITEM_TYPES;
		index = -1;
		return false;
	}

	/// <summary>
	/// 髪・肌ページでの連番を計算する
	/// </summary>
	/// <param name="row">行</param>
	/// <returns></returns>
	private int ComputeHairAndSkinRenban(int row)
	{
		int renbanNumber = 0;
		// Pages below numHairPages hold two hairs each, so page 1 row 1 is item 3. Later pages
		// hold three items each after the six hairs, so page 3 row 2 is 0 * 3 + 2 + 6 = 8. Any
		// other category returns 0.
		if (currentDisplayItemType == ItemDisplayTypes.HAIR_AND_SKIN)
		{
			if (currentPageIndex < numHairPages)
			{
				renbanNumber = currentPageIndex * numHairRows + row;
			}
			else
			{
				renbanNumber = (currentPageIndex - numHairPages) * NUM_ROWS + row;
				renbanNumber += numHairs;
			}
		}

		return renbanNumber;
	}

	#endregion
	#region GUI名称
	/// <summary>
	/// 部位Indexとモデル・テクスチャ番号から、該当する名前スプライトを設定する。
	/// </summary>
	/// <param name="itemType">部位Index</param>
	/// <param name="modelIndex">テーブル二次元目</param>
	/// <param name="textureIndex">テーブル三次元目</param>
	/// <param name="row">連番</param>
	private void UpdateNameSprite(ItemTypes itemType, int modelIndex, int textureIndex, int row)
	{
		// Builds the name sprite from the gender's base name, the two-digit model index and a
		// fixed _jp suffix. Model 3 gives base + "03_00_jp"; hair inserts its texture index,
		// giving "03_02_jp". Non-hair rows also get a colour sprite "color_" + texture index when
		// the window has a Name_color child, while hair hides that child.
		GameObject nameObject = itemWindowsArray[row].transform.FindChild("Name").gameObject;
		tk2dSprite nameSprite = nameObject.GetComponent<tk2dSprite>();
		string[] nameImageNames = Singleton<Game>.Instance.ItemInfoTable_.GetNameSpriteNameBases(gender);

		string spriteName = null;
		if (itemType != ItemTypes.HAIR)
		{
			spriteName = nameImageNames[(int)itemType] + modelIndex.ToString("00") + "_00_jp";
		}
		else
		{
			spriteName = nameImageNames[(int)itemType] + modelIndex.ToString("00") + "_" + textureIndex.ToString("00") + "_jp";
		}
		nameSprite.SetSprite(spriteName);

		if (itemType == ItemTypes.HAIR)
		{
			nameObject = itemWindowsArray[row].transform.FindChild("Name_color").gameObject;
			nameSprite = nameObject.GetComponent<tk2dSprite>();
			nameSprite.GetComponent<MeshRenderer>().enabled = false;

			return;
		}

		// 色を名前の横に表示する
		if (itemWindowsArray[row].transform.FindChild("Name_color"))
		{
			nameObject = itemWindowsArray[row].transform.FindChild("Name_color").gameObject;
			nameSprite = nameObject.GetComponent<tk2dSprite>();
			nameSprite.GetComponent<MeshRenderer>().enabled = true;
			string colorHeader = "color_";
			spriteName = colorHeader + textureIndex.ToString("00") + "_jp";
			nameSprite.SetSprite(spriteName);
		}
	}
	#endregion
	#region value更新
	/// <summary>
	/// 値段帯設定
	/// </summary>
	/// <param name="itemType"></param>
	/// <param name="itemIndex"></param>
	/// <param name="row"></param>
	private void UpdatePrice(ItemTypes itemType, int itemIndex, int row)
	{
		ItemInfoTable.ItemInfo[][] itemInfo;
		itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(gender);
		int price = itemInfo[(int)itemType][itemIndex].Price;
		GameObject priceNumber = itemWindowsArray[row].transform.FindChild("Price/PriceNumber/Canvas/Kurai1/TextKurai").gameObject;

		// 値段背景画像非表示設定
		GameObject priceCoin = itemWindowsArray[row].transform.FindChild("Price/Coin").gameObject;

		// A free or owned item hides the coin and the price. Skins are the exception and always
		// show their price.
		if (price == 0 || Singleton<Game>.Instance.OwnedItemsData.IsOwned(gender, itemType, itemIndex))
		{
			//肌なら以下の処理を行わない。
			if (itemType != ItemTypes.SKIN)
			{
				priceCoin.SetActive(false);
				priceNumber.SetActive(false);
				return;
			}
		}

		priceCoin.SetActive(true);
		priceNumber.SetActive(true);
		priceNumber.GetComponent<Text>().text = price.ToString();
	}

	private void UpdateButtonType(ItemTypes itemType, int itemIndex, int row)
	{
		// Decides which of Buy, Try, Wear, Takeoff or the Wearing label a non-ball row shows,
		// based on ownership, the worn index and currentTriedParts. Ball rows go to
		// setActiveEquipBall instead.
		if (itemType != ItemTypes.BALL)
		{
			GameObject buyButton = itemWindowsArray[row].transform.FindChild("BuyButton").gameObject;
			GameObject tryButton = itemWindowsArray[row].transform.Find("TryButton").gameObject;
			GameObject takeoffButton = itemWindowsArray[row].transform.Find("TakeoffButton").gameObject;
			GameObject wearButton = itemWindowsArray[row].transform.Find("WearButton").gameObject;
			GameObject wearing = itemWindowsArray[row].transform.Find("Wearing").gameObject;

			//currentTriedPartsが規定値以上だと着用中と表示がかぶるので非表示処理
			wearing.SetActive(false);

			// 購入済なら購入ボタンは非表示
			bool isOwned = Singleton<Game>.Instance.OwnedItemsData.IsOwned(gender, itemType, itemIndex);

			if (isOwned)
			{
				buyButton.SetActive(false);
				tryButton.SetActive(false);

				// 現在着用中のアイテムインデックス番号
				if (Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(gender)[(int)itemType] == itemIndex
						&& currentTriedParts[(int)itemType] == -1)
				{
					if (PartCanTakeoff(itemType))
					{
						takeoffButton.SetActive(true);
						wearButton.SetActive(false);
					}
					else
					{
						takeoffButton.SetActive(false);
						wearButton.SetActive(false);
						wearing.SetActive(true);
					}
				}
				else
				{
					// In the character view an owned skin that is not the worn one still shows the
					// Wearing label.
					if (currentDisplayItemType == ItemDisplayTypes.CHARACTER)
					{
						wearing.SetActive(true);
					}
					else
					{
						takeoffButton.SetActive(false);
						wearButton.SetActive(true);
					}
				}
			}
			else
			{
				takeoffButton.SetActive(false);
				wearButton.SetActive(false);
				
				// 試着ボタンと購入ボタンの切り替え処理
				if (itemIndex == currentTriedParts[(int)itemType])
				{
					buyButton.SetActive(true);
					tryButton.SetActive(false);
				}
				else
				{
					buyButton.SetActive(false);
					tryButton.SetActive(true);
				}
			}
		}
		else if (itemType == ItemTypes.BALL)
		{
			setActiveEquipBall(row);
		}
	}

	private void UpdateMaxPageNumberDisplay()
	{
		// Writes the page count for the current category into the active max-page label, summing
		// the lengths of its display tables first.
		List<ItemTypes> itemTypeList = ConvertEnumList(currentDisplayItemType);
		int currentGroupItemTotalCount = 0;
		// 現在の表示のアイテム総数を計算する
		for (int i = 0; i < itemTypeList.Count; i++)
		{
			int itemTypeIndex = (int)itemTypeList[i];
			int[] totalItemDisplayTable = Singleton<Game>.Instance.ItemInfoTable_.GetItemDisplayTables(gender)[itemTypeIndex];
			currentGroupItemTotalCount += totalItemDisplayTable.Length;
		}
		// For hair and skin with 10 entries, the 4 entries after the six hairs need ceil(4 / 3) =
		// 2 pages, and adding the 3 hair pages gives 5.
		if (currentDisplayItemType == ItemDisplayTypes.HAIR_AND_SKIN)
		{
			int currentPageWindowCount = GetCurrentPageWindowCount(currentGroupItemTotalCount - numHairs, NUM_ROWS);
			displayMaxPageNumber.text = (numHairPages + currentPageWindowCount).ToString();
		}
		else
		{
			displayMaxPageNumber.text = GetCurrentPageWindowCount(currentGroupItemTotalCount, NUM_ROWS).ToString();
		}
	}
	#endregion
	#region male・female
	/// <summary>
	/// Shows one gender's category buttons and hides the other set. Outside the character view it
	/// then selects TOPS through OnItemTypeButtonPressed, which also resets the page.
	/// </summary>
	private void ChangeSpriteGender(Player.Gender gen)
	{
		//ボタン画像変更　//_off			//_on
		if (gen == Player.Gender.Man)
		{
			for (int l = 0; l < itemTypeButtons.Length; l++)
			{
				itemTypeButtons[l].gameObject.SetActive(true);
			}
			for (int m = 0; m < girlItemTypeButtons.Length; m++)
			{
				girlItemTypeButtons[m].gameObject.SetActive(false);
			}
		}
		else
		{
			for (int n = 0; n < itemTypeButtons.Length; n++)
			{
				if (itemTypeButtons[n])
					itemTypeButtons[n].gameObject.SetActive(false);
			}
			for (int o = 0; o < girlItemTypeButtons.Length; o++)
			{
				if (girlItemTypeButtons[o])
					girlItemTypeButtons[o].gameObject.SetActive(true);
			}
		}

		if (!typeChangeFlag)
			OnItemTypeButtonPressed(GetItemTypeButtons()[(int)ItemDisplayTypes.TOPS]);
	}

	/// <summary>
	/// Confirm-screen variant. It performs the same button swap, but the default category is BALL.
	/// </summary>
	private void ChangeSpriteGender_Confirm(Player.Gender gen)
	{
		//ボタン画像変更　//_off			//_on
		if (gen == Player.Gender.Man)
		{
			for (int i = 0; i < itemTypeButtons.Length; i++)
			{
				if (itemTypeButtons[i])
					itemTypeButtons[i].gameObject.SetActive(true);
			}
			for (int j = 0; j < girlItemTypeButtons.Length; j++)
			{
				if (girlItemTypeButtons[j])
					girlItemTypeButtons[j].gameObject.SetActive(false);
			}
		}
		else
		{
			for (int k = 0; k < itemTypeButtons.Length; k++)
			{
				if (itemTypeButtons[k])
					itemTypeButtons[k].gameObject.SetActive(false);
			}
			for (int l = 0; l < girlItemTypeButtons.Length; l++)
			{
				if (girlItemTypeButtons[l])
					girlItemTypeButtons[l].gameObject.SetActive(true);
			}
		}

		if (!typeChangeFlag)
			OnItemTypeButtonPressed(GetItemTypeButtons()[(int)ItemDisplayTypes.BALL]);
	}

	/// <summary>
	/// Both the default selection and OnItemTypeButtonPressed index this array by ItemDisplayTypes
	/// value, so the male and girl arrays must share that layout.
	/// </summary>
	private tk2dButton[] GetItemTypeButtons()
	{
		if (gender == Player.Gender.Man)
		{
			return itemTypeButtons;
		}

		return girlItemTypeButtons;
	}
	#endregion

	/// <summary>
	/// Derives clubCorrection from the largest power, impact or control correction of any club,
	/// then loads the jp and en description texts. A largest correction of 30 gives 1 / 40 = 0.025,
	/// so that stat's bar reads 0.025 * (30 + 10) = 1.
	/// </summary>
	void Awake()
	{
		float maxClubCorrection = 0.0f;
		for (int i = 0; i < m_ClubHoseiTable.GetComponent<ClubSetHoseiTable>().GetClubSetHoseiLength(); i++)
		{
			ClubSetHosei club = m_ClubHoseiTable.GetComponent<ClubSetHoseiTable>().GetClubSetHosei(i);
			if (maxClubCorrection < club.powerHosei)
			{
				maxClubCorrection = club.powerHosei;
			}
			if (maxClubCorrection < club.impactHosei)
			{
				maxClubCorrection = club.impactHosei;
			}
			if (maxClubCorrection < club.controlHosei)
			{
				maxClubCorrection = club.controlHosei;
			}
		}

		//アマゾンビルドの場合はリワード広告に飛ぶボタンを非表示にする
		if (m_RewardMoveButton)
		{
			if (Singleton<DebugManager>.Instance.DebugParams.amazonAppFlag)
			{
				m_RewardMoveButton.SetActive(false);
			}
		}
		clubCorrection = 1.0f / (maxClubCorrection + 10.0f);

		string textfile = null;
		int itemIndex = 0;
		string langue = select_Japanese;
		// Two passes, jp and then en. The item descriptions must start at index 0; if that file is
		// missing, Awake returns here without loading anything further and without setting
		// changeType.
		for (int languageEnd = 0; languageEnd < 2; languageEnd++)
		{
			textfile = itemTextDirectory + langue + "/" + itemDescriptionText;
			List<string> messageItem = new List<string>();

			// 読込む予定のファイルが存在しているか
			if (!Resources.Load(textfile + itemIndex.ToString()))
			{
				return;
			}

			TextAsset textAsset; 

			// The do-while adds the current file before testing the next one, so each list holds
			// files 0 to n-1, where n is the first missing index.
			do
			{
				textAsset = Resources.Load(textfile + itemIndex.ToString()) as TextAsset;
				// 要素を追加
				messageItem.Add(textAsset.text);

				// 次のテキスト準備
				itemIndex++;
			} while (Resources.Load(textfile + itemIndex.ToString()) as TextAsset);

			// 言語保持
			mItemMessage.Add(messageItem);

			// 初期化
			itemIndex = 0;


			// 上記を参照
			textfile = itemTextDirectory + langue + "/" + clubsetDescription;
			List<string> messageClub = new List<string>();
			TextAsset text2;
			// The club and ball lists have no existence check before the loop, so file 0 of each
			// must exist or text2 is null.
			do
			{
				text2 = Resources.Load(textfile + itemIndex.ToString()) as TextAsset;
				messageClub.Add(text2.text);
				itemIndex++;
			} while (Resources.Load(textfile + itemIndex.ToString()) as TextAsset);

			mClubMessage.Add(messageClub);

			itemIndex = 0;

			// 上記を参照
			textfile = itemTextDirectory + langue + "/" + ballDescription;
			List<string> messageBall = new List<string>();
			TextAsset text3;
			do
			{
				text3 = Resources.Load(textfile + itemIndex.ToString()) as TextAsset;
				messageBall.Add(text3.text);

				// 次のテキスト準備
				itemIndex++;
			} while (Resources.Load(textfile + itemIndex.ToString()) as TextAsset);

			mGolfBallMessage.Add(messageBall);

			// 使用する言語を切り替え
			langue = select_English;

			itemIndex = 0;
		}
		// The equipment view is shown after loading, so the next view switch goes to the character
		// view.
		changeType = OnCharacter;
	}

	/// <summary>
	/// Resets every display alias to the equipment set, loads the localized 'enough items' message
	/// and restarts the model's idle animation. On first start-up it opens the first display on the
	/// CHARACTER category with the club, item and coin markers hidden. Start calls this method
	/// again once its events are wired.
	/// </summary>
	public void OnEnable()
	{
		m_GUIItemDialog[0].SetActive(true);

		m_GUIPurchaseDialogPriceText_Display = m_GUIPurchaseDialogPriceText;
		dialogMoneyIsInsufficient_Display = dialogMoneyIsInsufficient;
		dialog0_Display = dialog0;
		dialog1_Display = dialog1;
		confirmationDialog_Display = confirmationDialog;

		m_GUIWindowButtonDisplay = m_GUIWindowButton;

		itemWindowsArray = itemWindows;

		changeType = OnCharacter;

		displayMaxPageNumber = maxPageNumberDisplay;
		displayCurrentPageNumber = currentPageNumberDisplay;

		//消費アイテムの上限数規定値
		if (MAXSize <= 0)
		{
			MAXSize = ItemMaxNum;
		}

		ItemEnough_Message = m_GUIItemEnoughDialodg.transform.FindChild("Frame").FindChild("ItemWindowCanvas").FindChild("Message").GetComponent<Text>();
		// Any language other than Japanese uses the en text.
		string fileName = "en/";
		if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
		{
			fileName = "jp/";
		}
		string textfile = itemTextDirectory + fileName + "common/Item_Enough";
		TextAsset text = Resources.Load(textfile) as TextAsset;

		ItemEnough_Message.text = text.text;

		SetAnimation();
			
		// ★初回起動だけ通る
		if (Singleton<Game>.Instance.SystemData.FirstStartUp)
		{
			equipmentDisplay.SetActive(false);
			firstDisplay.SetActive(true);

			// 初回起動時はキャラクターのアイテム表示に映す
			currentDisplayItemType = CustomizeScreen.ItemDisplayTypes.CHARACTER;
			this.EquipmentClub.SetActive(false);
			this.EquipmentItem.SetActive(false);

			// ゴルフボールのコイン表示をオフに
			for (int i = 0; i < Coin.Length; i++)
			{
				this.Coin[i].SetActive(false);
			}
		}

		// ゴルフボール使用後、再度カスタマイズにバックしたバグ修正
		if (confirmScreen && returnFlag)
		{
			// Reopening the ball category here should not play a sound, so inFastLocker is armed
			// first.
			inFastLocker = true;
			OnItemTypeButtonPressed(GetItemTypeButtons()[(int)ItemDisplayTypes.BALL]);
			returnFlag = false;
		}
	}

	public void OnDisable()
	{
		// ゴルフボール使用後、再度カスタマイズにバックしたバグ修正
		if (confirmScreen)
		{
			returnFlag = true;
		}
	}

	#region プレイヤー取得系

	private Player GetPlayer()
	{
		// The gender field decides which of the two serialized players every model, animation and
		// rotation call works on.
		if(this.gender == Player.Gender.Man)
		{
			return this.player;
		}

		return this.playerGirl;
	}

	/// <summary>
	/// 現在ビジュアル表示をしているプレイヤーを返す
	/// </summary>
	/// <returns></returns>
	public PlayerModelCustom GetModelCustom()
	{
		Player p = GetPlayer();

		return this.GetModelCustom(p);
	}

	private PlayerModelCustom GetModelCustom(Player p)
	{
		// For both genders the customizable model is the player's child named mancustom.
		Transform trans = p.transform.FindChild("mancustom");
		PlayerModelCustom pmc = trans.gameObject.GetComponent<PlayerModelCustom>();

		return pmc;
	}
	public Player.Gender Gender
	{
		get { return this.gender; }
		set { this.gender = value; }
	}

	private void SetVisible(Player p, bool visible)
	{
		GetModelCustom(p).SetVisible(visible);
	}

	/// <summary>
	/// 現在の性別のプレイヤーだけを表示する
	/// </summary>
	public void SetVisibleGender()
	{
		// The shadows follow the same choice as the models, so the hidden model leaves no shadow.
		if (this.gender == Player.Gender.Man)
		{
			SetVisible(this.player, true);
			MainMenuScreen.SetVisibleShadow(GetModelCustom(this.player), true);
			SetVisible(this.playerGirl, false);
			MainMenuScreen.SetVisibleShadow(GetModelCustom(this.playerGirl), false);
		}
		else
		{
			SetVisible(this.player, false);
			MainMenuScreen.SetVisibleShadow(GetModelCustom(this.player), false);
			SetVisible(this.playerGirl, true);
			MainMenuScreen.SetVisibleShadow(GetModelCustom(this.playerGirl), true);
		}
	}

	#endregion
	#region ボタン・アイテム系
	/// <summary>ボタンの呼び出し単位</summary>
	private void OnHairColorButtonPressed0()
	{
		OnHairColorButtonPressed(0);
	}
	private void OnHairColorButtonPressed1()
	{
		OnHairColorButtonPressed(1);
	}
	private void OnHairColorButtonPressed2()
	{
		OnHairColorButtonPressed(2);
	}
	private void OnHairColorButtonPressed3()
	{
		OnHairColorButtonPressed(3);
	}
	/// <summary>
	/// Stores and saves the colour index, then moves the highlight to that button. It then
	/// recolours the hair being previewed, or the worn hair when nothing is tried. hairColorButtons
	/// needs an entry for each index passed here.
	/// </summary>
	private void OnHairColorButtonPressed(int hairColorIndex)
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		Singleton<Game>.Instance.OwnedItemsData.SetCurrentHairColorIndex(this.gender, hairColorIndex);
		Vector3 newPosition = selectedHairColorBackground.transform.position;
		newPosition.x = hairColorButtons[hairColorIndex].transform.position.x;
		newPosition.y = hairColorButtons[hairColorIndex].transform.position.y;
		selectedHairColorBackground.transform.position = newPosition;

		int itemIndex = this.currentTriedParts[(int)ItemTypes.HAIR];
		if (itemIndex == -1)
		{
			itemIndex = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(this.gender)[(int)ItemTypes.HAIR];
		}

		ItemInfoTable.ItemInfo itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender)[(int)ItemTypes.HAIR][itemIndex];
		ChangePart(this.GetModelCustom(), ItemTypes.HAIR, itemInfo.ModelIndex, hairColorIndex);

		Singleton<Game>.Instance.Save();
	}

	/// <summary>ボタンの呼び出し単位	/// </summary>
	public void OnItemTakeoffButtonPressed0()
	{
		OnItemTakeoffButtonPressed(0);
	}
	public void OnItemTakeoffButtonPressed1()
	{
		OnItemTakeoffButtonPressed(1);
	}
	public void OnItemTakeoffButtonPressed2()
	{
		OnItemTakeoffButtonPressed(2);
	}
	/// <summary>
	/// Sets the slot in the saved wear parts to -1, saves and strips the part from the model.
	/// UpdatePage then redraws the rows, so the row switches from Takeoff to Wear.
	/// </summary>
	public void OnItemTakeoffButtonPressed(int row)
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		ItemTypes itemType;
		int itemIndex;
		if (GetItemId(out itemType, out itemIndex, row))
		{
			// Saving changed parts
			int itemTypeIndex = (int)itemType;
			// -1 marks an empty slot. InitModel and OnPageChangeButtonPressed pass it straight to
			// ChangePart instead of looking it up in the table.
			Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(this.gender)[itemTypeIndex] = -1; //unWear
			Singleton<Game>.Instance.Save();
			// Takeoff resolves the same row again, which gives the same item because the page has
			// not changed between the two calls.
			Takeoff(row);
		}

		UpdatePage();
	}
	//ここまで

	/// <summary>ボタンの呼び出し単位	/// </summary>
	public void OnItemWearButtonPressed0()
	{
		OnItemWearButtonPressed(0);
	}
	public void OnItemWearButtonPressed1()
	{
		OnItemWearButtonPressed(1);
	}
	public void OnItemWearButtonPressed2()
	{
		OnItemWearButtonPressed(2);
	}
	/// <summary>
	/// Writes the item as worn, saves and dresses the model. It then clears any preview of that
	/// type so UpdateButtonType treats the item as worn.
	/// </summary>
	public void OnItemWearButtonPressed(int row)
	{
		ItemTypes itemType;
		int itemIndex;
		if (GetItemId(out itemType, out itemIndex, row))
		{
			Singleton<SoundManager>.Instance.PlaySE("Decide");

			// Saving changed parts
			int itemTypeIndex = (int)itemType;
			Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(this.gender)[itemTypeIndex] = itemIndex; //Wear
			Singleton<Game>.Instance.Save();
			Wear(row);
			currentTriedParts[itemTypeIndex] = -1;
		}

		UpdatePage();
	}
	//ここまで

	public void OnClubEquipButtonPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		// Writes slot 0, the same slot OnItemTypeButtonPressed reads to reopen the club page. On
		// the club category the page index is the club index.
		Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(this.gender)[0] = currentPageIndex;
		Singleton<Game>.Instance.Save();
		UpdatePage();
	}
	private void Takeoff(int row)
	{
		PlayerModelCustom pmc = GetModelCustom();
		ItemTypes itemType;
		int itemIndex;
		if (GetItemId(out itemType, out itemIndex, row))
		{
			ChangePart(pmc, itemType, -1, -1);
		}
	}	
	private void Wear(int row)
	{
		PlayerModelCustom pmc = GetModelCustom();
		ItemTypes itemType;
		int itemIndex;
		if (GetItemId(out itemType, out itemIndex, row))
		{
			ItemInfoTable.ItemInfo itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender)[(int)itemType][itemIndex];
			// Hair uses the saved colour index instead of the table's texture index, so the chosen
			// colour survives model changes.
			if (itemType == ItemTypes.HAIR)
			{
				ChangePart(
					pmc,
					itemType,
					itemInfo.ModelIndex,
					Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex(this.gender)
				);
			}
			else
			{
				ChangePart(pmc, itemType, itemInfo.ModelIndex, itemInfo.TextureIndex);
			}
		}
	}

	public void OnItemTryButtonPressed0()
	{
		this.OnItemTryButtonPressed(0);
	}
	public void OnItemTryButtonPressed1()
	{
		this.OnItemTryButtonPressed(1);
	}
	public void OnItemTryButtonPressed2()
	{
		this.OnItemTryButtonPressed(2);
	}
	public void OnItemTryButtonCharaPressed2()
	{
		this.OnItemTryButtonPressed(2);
	}
	public void OnItemTryButtonPressed(int row)
	{
	}
	
	/// <summary>試着でボタンが押された</summary>
	private void OnPutOnButtonPressed(tk2dButton source)
	{
		// Registered on every TryButton by AttachTryButtonEvent. It finds the row whose TryButton
		// sent the event, previews that item on the model and records it in currentTriedParts, so
		// UpdatePage turns that row's Try into Buy. Previews are not saved, and any page change
		// clears them.
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		PlayerModelCustom pmc = GetModelCustom();
		
		for (int i = 0; i < itemWindowsArray.Length; ++i)
		{
			if (itemWindowsArray[i].transform.FindChild("TryButton").gameObject == source.gameObject)
			{
				ItemTypes itemType;
				int itemIndex;
				if (GetItemId(out itemType, out itemIndex, i))
				{
					ItemInfoTable.ItemInfo itemInfo =
						Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender)[(int)itemType][itemIndex];
					if (itemType == ItemTypes.HAIR)
					{
						ChangePart(
							pmc,
							itemType,
							itemInfo.ModelIndex,
							Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex(this.gender)
							);
					}
					else
					{
						ChangePart(pmc, itemType, itemInfo.ModelIndex, itemInfo.TextureIndex);
					}

					currentTriedParts[(int)itemType] = itemIndex;
					UnityEngine.Debug.Log("試着" + itemType + "の" + itemIndex + "を試し中");
					break;
				}
			}
		}

		UpdatePage();
	}
	/// <summary>ボタンの呼び出し単位</summary>
	public void OnItemPurchaseButtonPressed0()
	{
		this.OnItemPurchaseButtonPressed(0);
	}
	public void OnItemPurchaseButtonPressed1()
	{
		this.OnItemPurchaseButtonPressed(1);
	}
	public void OnItemPurchaseButtonPressed2()
	{
		this.OnItemPurchaseButtonPressed(2);
	}
	public void OnItemPurchaseButtonPressed3()
	{
		this.OnItemPurchaseButtonPressed(3);
	}
	public void OnItemPurchaseButtonPressed(int row)
	{
		// Fills the purchase fields from the row and opens one of two dialogs. Clothing and skins
		// use the confirmation dialog with thumbnail, name and price. Balls and consumables use
		// the item buy dialog with icon, name, price, description and count.
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if (!GetItemId(out purchaseItemType, out purchaseItemIndex, row))
		{
			Debug.LogError("購入ボタンが押されましたが値が無効です");
		}

		if (purchaseItemType == ItemTypes.BALL)
		{
			// For balls, the thumbnail and name come from the ball window of the same row.
			mOtherItemIndex = row;
			selectedItemThumnailSpriteId = m_GUIBallWindow[row].transform.FindChild("Thumnail").gameObject.GetComponent<tk2dSprite>().spriteId;
			selectedItemNameSpriteId = m_GUIBallWindow[row].transform.FindChild("Name").gameObject.GetComponent<tk2dSprite>().spriteId;
		}
		else if (purchaseItemType == ItemTypes.OTHER_ITEM)
		{
			// 表示ページから、消費アイテムの配列添字を計算している
			int pageCheck = (3 * currentPageIndex);
			if (pageCheck < 0)
			{
				pageCheck = 0;
			}
			// Row 2 on page 1 gives consumable index 5. Row is then replaced by that index, so the
			// description below is looked up by item rather than by row.
			mOtherItemIndex = row + pageCheck;
			
			selectedItemThumnailSpriteId = m_GUIOtherItemWindow[row].transform.FindChild("Thumnail").gameObject.GetComponent<tk2dSprite>().spriteId;
			selectedItemNameSpriteId = m_GUIOtherItemWindow[row].transform.FindChild("Name").gameObject.GetComponent<tk2dSprite>().spriteId;

			row = mOtherItemIndex;
		}
		else
		{
			selectedItemThumnailSpriteId = itemWindowsArray[row].transform.FindChild("Thumnail").gameObject.GetComponent<tk2dSprite>().spriteId;
			selectedItemNameSpriteId = itemWindowsArray[row].transform.FindChild("Name").gameObject.GetComponent<tk2dSprite>().spriteId;
		}

		ItemInfoTable.ItemInfo[][] itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender);
		if (purchaseItemType == ItemTypes.OTHER_ITEM)
		{
			// Consumables cost 90% of the table price, rounded with Mathf.Round, so 500 becomes
			// 450. otherItemUpdate shows the same figure on the row.
			dialogItemPrice = (int)Mathf.Round(itemInfo[(int)purchaseItemType][purchaseItemIndex].Price * 0.9f);
		}
		else
		{
			dialogItemPrice = itemInfo[(int)purchaseItemType][purchaseItemIndex].Price;
		}
		
		// マッチするゲームオブジェクトが無いケースがある↓
		if (purchaseItemType != ItemTypes.BALL && purchaseItemType != ItemTypes.OTHER_ITEM)
		{
			if (confirmationDialog_Display.transform.FindChild("ItemThumnail"))
			{
				confirmationDialog_Display.transform.FindChild("ItemThumnail").gameObject.GetComponent<tk2dSprite>().SetSprite(selectedItemThumnailSpriteId);
			}
			else
			{
				confirmationDialog_Display.transform.FindChild("Dialog0/ItemThumnail").gameObject.GetComponent<tk2dSprite>().SetSprite(selectedItemThumnailSpriteId);
				confirmationDialog_Display.transform.FindChild("Dialog1/ItemThumnail").gameObject.GetComponent<tk2dSprite>().SetSprite(selectedItemThumnailSpriteId);
			}

			if (confirmationDialog_Display.transform.FindChild("ItemName"))
			{
				confirmationDialog_Display.transform.FindChild("ItemName").gameObject.GetComponent<tk2dSprite>().SetSprite(selectedItemNameSpriteId);
			}
			
			m_GUIPurchaseDialogPriceText_Display.text = this.dialogItemPrice.ToString();
			confirmationDialog_Display.SetActive(true);
			dialog0_Display.SetActive(true);
			dialog1_Display.gameObject.SetActive(false);
			dialogMoneyIsInsufficient_Display.gameObject.SetActive(false);
		}
		else
		{
			for (int i = 0; i < m_GUIItemDialog.Length; i++)
			{
				m_GUIItemDialog[i].SetActive(true);
			}

			m_GUIItemBuyDialog.SetActive(true);

			m_GUIItemBuyDialog.transform.FindChild("Frame/ItemIcon").GetComponent<tk2dSprite>().SetSprite(selectedItemThumnailSpriteId);
			m_GUIItemBuyDialog.transform.FindChild("Frame/ItemName").GetComponent<tk2dSprite>().SetSprite(selectedItemNameSpriteId);
			m_GUIItemBuyDialog.transform.FindChild("Frame/ItemWindowCanvas/PriceNumber").GetComponent<Text>().text = dialogItemPrice.ToString();
			int getPurchaseCount = 0;
			//ゴルフボールは値段が面毎に同じ
			if (purchaseItemType == ItemTypes.BALL)
			{
				// Ball descriptions are indexed by row, which for balls equals the ball index.
				getPurchaseCount = GolfBallAddNum;
				m_GUIItemBuyDialog.transform.FindChild("Frame/ItemWindowCanvas/ItemExplanationText").GetComponent<Text>().text =
					mGolfBallMessage[(int)Singleton<Game>.Instance.getLangaugeIndex()][row];
			}
			else if (purchaseItemType == ItemTypes.OTHER_ITEM)
			{
				// The count shown is the product table's count for the consumable index.
				getPurchaseCount = Singleton<Game>.Instance.SyouhiItemProductTable.ProductTable[row].count;
				if (row == 1) // パーフェクトポーションだけ獲得数が違うので場合分けしてます
				{
					// 数は触らないでください
					getPurchaseCount = Singleton<Game>.Instance.SyouhiItemProductTable.ProductTable[row].count;
				}
				m_GUIItemBuyDialog.transform.FindChild("Frame/ItemWindowCanvas/ItemExplanationText").GetComponent<Text>().text =
					mItemMessage[(int)Singleton<Game>.Instance.getLangaugeIndex()][row];
			}
			m_GUIItemBuyDialog.transform.FindChild("Frame/ItemWindowCanvas/ItemCountText").GetComponent<Text>().enabled = true;
			m_GUIItemBuyDialog.transform.FindChild("Frame/ItemWindowCanvas/ItemCountText").GetComponent<Text>().text = "×" + getPurchaseCount.ToString();
		}
	}
	//ここまで

	/// <summary>
	/// クラブ購入ボタンが押されたとき
	/// </summary>
	public void OnClubPurchaseButtonPressed()
	{
		// Club purchase uses the page index as the club index, and the sprite names are built from
		// it. Page 3 gives "thum_club_03" and "club_03_jp" or "club_03_en". The confirm screen
		// uses the Frame/ paths and the item dialog with its count hidden; otherwise the
		// confirmation dialog opens.
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		string filename = "thum_club_" + currentPageIndex.ToString("D2");
		string objectPath = confirmScreen ? "Frame/ItemIcon" : "ItemThumnail";
		confirmationDialog_Display.transform.FindChild(objectPath).gameObject.GetComponent<tk2dSprite>().SetSprite(filename);
		
		this.clubIndex = currentPageIndex;
		string itemName = "club_" + currentPageIndex.ToString("D2");
		switch (LanguageManager.Instance.inLanguage)
		{
			case SystemLanguage.Japanese:
				itemName += "_jp";
				break;
			default:
				itemName += "_en";
				break;
		}
		objectPath = confirmScreen ? "Frame/ItemName" : "ItemName";
		confirmationDialog_Display.transform.FindChild(objectPath).gameObject.GetComponent<tk2dSprite>().SetSprite(itemName);
		purchaseItemType = ItemTypes.CLUB;

		ItemInfoTable.ItemInfo[][] itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender);
		int itemPrice = itemInfo[(int)purchaseItemType][currentPageIndex].Price;

		m_GUIPurchaseDialogPriceText_Display.text = itemPrice.ToString();
		dialogItemPrice = itemPrice;
		dialog0_Display.SetActive(true);

		if (!confirmScreen)
		{
			dialog1_Display.SetActive(false);
			confirmationDialog_Display.SetActive(true);
			dialogMoneyIsInsufficient_Display.gameObject.SetActive(false);
		}
		else
		{
			m_GUIItemDialog[1].SetActive(true);

			m_GUIItemBuyDialog.transform.FindChild("Frame/ItemWindowCanvas/ItemCountText").GetComponent<Text>().enabled = false;
			m_GUIItemBuyDialog.transform.FindChild("Frame/ItemWindowCanvas/ItemExplanationText").GetComponent<Text>().text =
				mClubMessage[(int)Singleton<Game>.Instance.getLangaugeIndex()][currentPageIndex];
		}
	}
	//ここまで

	#endregion

	#region ダイアログ

	#region ダイアログ ボタンイベンド

	public void OnConfirmationDialogYesButtonPressed()
	{
		// Completes a purchase when PlayerMoney covers dialogItemPrice. It deducts the price,
		// shows the bought dialog and records the item by type. It then writes the type's tried
		// index as worn, clears the preview, saves and redraws. Otherwise it shows the
		// insufficient-money dialog of the current screen.
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		// dialog0 is hidden first, in every outcome.
		this.dialog0_Display.gameObject.SetActive(false);
		if (Singleton<Game>.Instance.PlayerMoney >= this.dialogItemPrice)
		{
			Singleton<Game>.Instance.PlayerMoney -= this.dialogItemPrice;
			if (!confirmScreen)
			{
				dialog1_Display.SetActive(true);
			}
			else
			{
				this.openBoughtDialog();
			}

			// 購入に成功し、ゴルフの開始が行われていない状態なら
			if (!Singleton<Game>.Instance.SystemData.FastSaveFlag)
			{
				Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
			}

			if ((int)purchaseItemType == (int)ItemTypes.CLUB)
			{
				// Clubs become owned by both genders at once, and the page's club is put into
				// currentTriedParts so the write below equips it.
				currentTriedParts[(int)purchaseItemType] = currentPageIndex;
				Singleton<Game>.Instance.OwnedItemsData.SetIsOwned(Player.Gender.Man, purchaseItemType, currentPageIndex, true);
				Singleton<Game>.Instance.OwnedItemsData.SetIsOwned(Player.Gender.Girl, purchaseItemType, currentPageIndex, true);
			}
			else if (purchaseItemType == ItemTypes.BALL)
			{
				// 使用回数を更新する
				Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[purchaseItemIndex] += GolfBallAddNum;
				if (Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[purchaseItemIndex] >= ItemMaxNum)
				{
					// 数を固定する
					Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[purchaseItemIndex] = ItemMaxNum;
				}
				currentTriedParts[(int)purchaseItemType] = purchaseItemIndex;
			}
			else if (purchaseItemType == ItemTypes.OTHER_ITEM)
			{
				int getPurchaseCount = ConsumptionItemsAddNum;
				// パーフェクトポーションは個数が違うので、処理を書き分けています
				if ( mOtherItemIndex == 1 )
				{
					// 獲得可能数
					getPurchaseCount = PerfectPotionAddNum;
				}
				// 獲得可能数
				Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[mOtherItemIndex] += getPurchaseCount;
				if (Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[mOtherItemIndex] >= ItemMaxNum)
				{
					Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[mOtherItemIndex] = ItemMaxNum;
				}
			}
			else
			{
				// キャラクター画面で買ったら、他は未購入にする
				if (currentDisplayItemType == ItemDisplayTypes.CHARACTER)
				{
					// Clears ownership of every skin index up to the length of GirlSkinTable
					// before granting the bought one, so the bought skin is the only owned index
					// in that range.
					for (int i = 0; i < Singleton<Game>.Instance.OwnedItemsData.GirlSkinTable.Length; i++)
					{
						Singleton<Game>.Instance.OwnedItemsData.SetIsOwned(gender, purchaseItemType, i, false);
					}
				}
				Singleton<Game>.Instance.OwnedItemsData.SetIsOwned(gender, purchaseItemType, purchaseItemIndex, true);
			}
			// For clubs and balls this equips the item just bought. For other types it writes
			// whatever is being tried of that type, which is -1 if nothing is.
			Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(gender)[(int)purchaseItemType] =
				currentTriedParts[(int)purchaseItemType];
			currentTriedParts[(int)purchaseItemType] = -1;

			Singleton<Game>.Instance.Save();
			UpdatePage();
		}
		else if (!confirmScreen)
		{
			this.dialogMoneyIsInsufficient_Display.gameObject.SetActive(true);
		}
		else
		{
			// 消費アイテムもあるので改名
			this.m_GUIItemCoinNotDialog.SetActive(true);
		}
	}

	public void OnItemDialogYesButtonPressed()
	{
		// Yes on the item buy dialog. Balls and consumables are refused with the 'enough' dialog
		// when the new count would pass MAXSize, rather than being clamped: 95 + 9 = 104 > 99 is
		// refused. On the confirm screen, clubs are handed to
		// OnConfirmationDialogYesButtonPressed, and this method returns before the buy dialog is
		// hidden at the end.
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if (Singleton<Game>.Instance.PlayerMoney >= dialogItemPrice)
		{
			if ( purchaseItemType == ItemTypes.BALL )
			{
				if (Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[purchaseItemIndex] + GolfBallAddNum > this.MAXSize)
				{
					this.m_GUIItemEnoughDialodg.SetActive(true);
				}
				else
				{
					Singleton<Game>.Instance.PlayerMoney -= dialogItemPrice;

					// 使用回数を更新する
					Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[purchaseItemIndex] += GolfBallAddNum;
					this.openBoughtDialog();
				}
				// This is set even when the purchase is refused, so the write below equips that
				// ball either way.
				currentTriedParts[(int)purchaseItemType] = purchaseItemIndex;
			}
			else if ( purchaseItemType == ItemTypes.OTHER_ITEM)
			{
				int getPurchaseCount = Singleton<Game>.Instance.SyouhiItemProductTable.ProductTable[mOtherItemIndex].count;
				// パーフェクトポーションは個数が違うので、処理を書き分けています
				if ( mOtherItemIndex == 1 )
				{
					getPurchaseCount = Singleton<Game>.Instance.SyouhiItemProductTable.ProductTable[mOtherItemIndex].count;
				}
				// 獲得可能数
				if (Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[mOtherItemIndex] + getPurchaseCount > this.MAXSize)
				{
					this.m_GUIItemEnoughDialodg.SetActive(true);
				}
				else
				{
					Singleton<Game>.Instance.PlayerMoney -= dialogItemPrice;
					Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[mOtherItemIndex] += getPurchaseCount;
					this.openBoughtDialog();
				}

			}
			// クラブなら以下の処理を呼ぶ　ゴルフボール、その他アイテムは呼ばない
			if (confirmScreen && (int)purchaseItemType == (int)ItemTypes.CLUB)
			{
				OnConfirmationDialogYesButtonPressed();
				return;
			}

			Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(gender)[(int)purchaseItemType] =
				currentTriedParts[(int)purchaseItemType];
			currentTriedParts[(int)purchaseItemType] = -1;

			Singleton<Game>.Instance.Save();
			UpdatePage();
		}
		else
		{
			this.m_GUIItemCoinNotDialog.SetActive(true);
		}

		m_GUIItemBuyDialog.SetActive(false);
	}
	#endregion
	private void openBoughtDialog()
	{
		// Fills the bought dialog with the name sprite, the count and an icon named prefix plus
		// two-digit index: ball row 2 gives "thum_ball_02" and consumable 5 gives "item_thum_05".
		// For a club on the confirm screen the icon is moved to x = 0 and its old position kept in
		// stackItemIconPos. The FastSaveFlag is raised here as well.
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		string nameImage = null;
		Vector3 position;
		if (confirmScreen && (int)purchaseItemType == (int)ItemTypes.CLUB)
		{
			nameImage = "club_" + this.clubIndex.ToString("D2");
			switch (LanguageManager.Instance.inLanguage)
			{
				case SystemLanguage.Japanese:
					nameImage += "_jp";
					break;
				default:
					nameImage += "_en";
					break;
			}
			m_GUIItemBoughtDialog.transform.FindChild("ItemName").gameObject.GetComponent<tk2dSprite>().SetSprite(nameImage);
			position = this.stackItemIconPos = m_GUIItemBoughtDialog.transform.FindChild("Frame/ItemIcon").transform.position;
			position.x = 0.0f;
			m_GUIItemBoughtDialog.transform.FindChild("Frame/ItemIcon").transform.position = position;
		}
		else
		{
			m_GUIItemBoughtDialog.transform.FindChild("ItemName").GetComponent<tk2dSprite>().SetSprite(this.selectedItemNameSpriteId);
		}

		string filename = string.Empty;
		switch (purchaseItemType)
		{
			case ItemTypes.BALL: filename = "thum_ball_"; break;
			case ItemTypes.OTHER_ITEM: filename = "item_thum_"; break;
		}
		if (confirmScreen && purchaseItemType == ItemTypes.CLUB)
		{
			filename = "thum_club_";
		}

		if (confirmScreen && (int)purchaseItemType == (int)ItemTypes.CLUB)
		{
			filename += this.clubIndex.ToString("D2");
		}
		else
		{
			filename += mOtherItemIndex.ToString("D2");
		}

		m_GUIItemBoughtDialog.transform.FindChild("Frame/ItemIcon").GetComponent<tk2dSprite>().SetSprite(filename);
		int getPurchaseCount = 0;
		//ゴルフボールは値段が面毎に同じ
		if (purchaseItemType == ItemTypes.BALL)
		{
			getPurchaseCount = GolfBallAddNum;
		}
		else if (purchaseItemType == ItemTypes.OTHER_ITEM)
		{
			getPurchaseCount = Singleton<Game>.Instance.SyouhiItemProductTable.ProductTable[mOtherItemIndex].count;
			if (mOtherItemIndex == 1) // パーフェクトポーションだけ獲得数が違うので場合分けしてます
			{
				// 数は触らないでください
				getPurchaseCount = Singleton<Game>.Instance.SyouhiItemProductTable.ProductTable[mOtherItemIndex].count;
			}
		}

		m_GUIItemBoughtDialog.transform.FindChild("Frame/ItemWindowCanvas/ItemCountText").GetComponent<Text>().enabled = true;

		if (confirmScreen && (int)purchaseItemType == (int)ItemTypes.CLUB)
		{
			m_GUIItemBoughtDialog.transform.FindChild("Frame/ItemWindowCanvas/ItemCountText").GetComponent<Text>().enabled = false;
		}
		else
		{
			m_GUIItemBoughtDialog.transform.FindChild("Frame/ItemWindowCanvas/ItemCountText").GetComponent<Text>().text = "×" + getPurchaseCount.ToString();
		}

		// ゴルフ開始のセーブフラグ
		if (!Singleton<Game>.Instance.SystemData.FastSaveFlag)
		{
			Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
		}

		m_GUIItemBoughtDialog.SetActive(true);
	}

	public void CloseConfirmationDialog()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		confirmationDialog_Display.SetActive(false);
	}

	public void CloseConfirmationNoDialog()
	{
		Singleton<SoundManager>.Instance.PlaySE("Cancel");

		confirmationDialog_Display.SetActive(false);
	}

	private void CloseBoughtDialog()
	{
		// Closes every item dialog layer. The confirm screen then re-shows layer 0 as its base
		// and, after a club purchase, restores the icon position saved by openBoughtDialog.
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		// ゴルフボール購入で開いたダイアログ
		for (int i = 0; i < m_GUIItemDialog.Length; i++)
		{
			m_GUIItemDialog[i].SetActive(false);
		}
		m_GUIItemBoughtDialog.SetActive(false);

		if (confirmScreen)
		{
			m_GUIItemDialog[0].SetActive(true);
		}

		if (confirmScreen && (int)purchaseItemType == (int)ItemTypes.CLUB)
		{
			m_GUIItemBoughtDialog.transform.FindChild("Frame/ItemIcon").transform.position = stackItemIconPos;
		}
	}

	// コインがないとき
	private void CloseNotCoinDialog()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		for (int i = 0; i < m_GUIItemDialog.Length; i++)
		{
			m_GUIItemDialog[i].SetActive(false);
		}
		m_GUIItemCoinNotDialog.SetActive(false);
	}

	// 消費アイテム所持可能数オーバー
	private void CloseEnoughDialog()
	{
		for (int i = 0; i < m_GUIItemDialog.Length; i++)
		{
			m_GUIItemDialog[i].SetActive(false);
		}
		m_GUIItemEnoughDialodg.SetActive(false);
	}

	// 閉じるときに使ってください
	private void CloseItemDialog()
	{
		Singleton<SoundManager>.Instance.PlaySE("Cancel");
		for (int i = 0; i < m_GUIItemDialog.Length; i++)
		{
			m_GUIItemDialog[i].SetActive(false);
		}
	}
	#endregion

	#region アイテム候補ウィンドウのX軸変更系処理
	/// <summary>
	/// ウィンドウ変更を行うボタンの押下した場合のイベント
	/// </summary>
	public void OnItemTypeButtonPressed(tk2dButton source)
	{
		// Switches category. The pressed button gets the _on sprite suffix and the others lose it
		// ("x_on" becomes "x"), and its array index becomes currentDisplayItemType. The page count
		// is recomputed and the page reset to 0.
		if (!inFastLocker)
		{
			Singleton<SoundManager>.Instance.PlaySE("Decide");
		}
		else
		{
			inFastLocker = false;
		}

		for (int i = 0; i < GetItemTypeButtons().Length; ++i)
		{
			tk2dButton itemTypeButton = GetItemTypeButtons()[i];
			
			// 男性向けのキャラから女性向けのキャラに変更したときに処理がおちることの防止
			if (itemTypeButton == null)
			{
				continue;
			}

			if (itemTypeButton != source)
			{
				tk2dSprite thisButtonSprite = itemTypeButton.gameObject.GetComponent<tk2dSprite>();
				string sprite = thisButtonSprite.CurrentSprite.name;
				if (sprite.EndsWith(BUTTON_ON_SPRITE_SUFFIX))
				{
					thisButtonSprite.SetSprite(sprite.Remove(sprite.Length - BUTTON_ON_SPRITE_SUFFIX.Length));
				}
			}
			else
			{
				tk2dSprite thisButtonSprite = itemTypeButton.gameObject.GetComponent<tk2dSprite>();
				string sprite = thisButtonSprite.CurrentSprite.name;
				if (!sprite.EndsWith(BUTTON_ON_SPRITE_SUFFIX))
				{
					thisButtonSprite.SetSprite(sprite + BUTTON_ON_SPRITE_SUFFIX);
				}
				currentDisplayItemType = (ItemDisplayTypes)i;
				SwitchWindows(currentDisplayItemType == ItemDisplayTypes.HAIR_AND_SKIN);
			}
		}

		// ボタンを押して他のページを見る時に、基本は１ページ目を表示し直すようにリセットする
		// ページの数値の増減でコントロールしたのでわかりにくくなっている
		UpdateMaxPageNumberDisplay();
		// Passing -currentPageIndex always lands on page 0. OnPageChangeButtonPressed then clears
		// previews and redraws.
		OnPageChangeButtonPressed(-currentPageIndex);
		
		// バグ修正　クラブ表記ページに遷移し、
		// 現在着ているクラブのページが何ページ目なのかを再度取得してページを表示し直す
		if (confirmScreen && (int)currentDisplayItemType == (int)ItemDisplayTypes.CLUB)
		{
			// The page then moves forward by the equipped club index, so with club 2 equipped it
			// lands on page 2.
			OnPageChangeButtonPressed(Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(gender)[0]);
		}
		// ここまで
	}
	private  void ChangeMale()
	{
		// Switches to the male model. It hides the current model, changes gender, resets and shows
		// the new model, restarts its idle animation and saves the choice. It then reopens the
		// character category at page 0 with matching buttons. When already male it only plays the
		// sound.
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if (this.gender == Player.Gender.Man)
		{
			return;
		}
		GetModelCustom().gameObject.SetActive(false);
		gender = Player.Gender.Man;
		GetModelCustom().ResetPos();
		SetVisibleGender();
		GetModelCustom().gameObject.SetActive(true);

		SetAnimation();

		Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender = (int)gender;
		Singleton<Game>.Instance.Save();

		currentDisplayItemType = ItemDisplayTypes.CHARACTER;	// キャラビューの数値を入れる
		UpdateMaxPageNumberDisplay();
		OnPageChangeButtonPressed(-currentPageIndex);
		ChangeSpriteGender(Player.Gender.Man);
		ChangeSexSprite();
	}
	//モデル表示を現在着ているアイテムに変換
	public void InitModel()
	{
		// Dresses the model from the saved wear parts for each of the item types counted by
		// currentTriedParts. A negative index is passed as both model and texture index, the same
		// way Takeoff passes -1.
		PlayerModelCustom pmc = GetModelCustom();
		for (int itemType = 0; itemType < this.currentTriedParts.Length; itemType++)
		{
			ItemInfoTable.ItemInfo[] itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(gender)[itemType];
			int itemIndex = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(gender)[itemType];
			if (itemIndex >= 0)
			{
				ItemInfoTable.ItemInfo info = itemInfo[itemIndex];
				if (itemType == (int)ItemTypes.HAIR)
				{
					ChangePart(
						pmc,
						(ItemTypes)itemType,
						info.modelIndex,
						Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex(gender)
						);
				}
				else
				{
					ChangePart(pmc, (ItemTypes)itemType, info.modelIndex, info.textureIndex);
				}
			}
			else
			{
				ChangePart(pmc, (ItemTypes)itemType, itemIndex, itemIndex);
			}
		}
	}

	private void ChangFemale()
	{
		// Mirror of ChangeMale for the girl model.
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if (gender == Player.Gender.Girl)
		{
			return;
		}
		GetModelCustom().gameObject.SetActive(false);
		gender = Player.Gender.Girl;
		GetModelCustom().ResetPos();
		SetVisibleGender();
		GetModelCustom().gameObject.SetActive(true);

		SetAnimation();

		Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender = (int)gender;
		Singleton<Game>.Instance.Save();

		currentDisplayItemType = ItemDisplayTypes.CHARACTER;	// キャラビューの数値を入れる
		UpdateMaxPageNumberDisplay();
		OnPageChangeButtonPressed(-currentPageIndex);
		ChangeSpriteGender(Player.Gender.Girl);
		ChangeSexSprite();
	}

	private void ChangeSexSprite()
	{
		// 画像を切り替える（現在の性別のボタンをオン、もう一方のボタンをオフにする）
		tk2dSprite buttondisplay = gender == Player.Gender.Man ? maleButton : FemaleButton;
		// Male gives "button_male_on_jp" on the male button and "button_female_off_jp" on the
		// other one. sexTypeSpriteName is indexed by the Gender value cast to int, so its order
		// must follow that enum.
		buttondisplay.SetSprite(sexTypeSpriteName[(int)(gender)] + BUTTON_ON_SPRITE_SUFFIX + "_jp");

		int flg = gender == Player.Gender.Man ? (int)Player.Gender.Girl : (int)Player.Gender.Man;
		buttondisplay = gender == Player.Gender.Man ? FemaleButton : maleButton;
		buttondisplay.SetSprite(sexTypeSpriteName[flg] + BUTTON_OFF_SPRITE_SUFFIX + "_jp");
	}

	private readonly string[] changeTypeSpriteName = { "button_chara_jp", "button_change_equip_jp" };
	private readonly string[] sexTypeSpriteName = { "button_male", "button_female" };

	private void OnCharacterChangeButtonPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		Singleton<Game>.Instance.LoadNextScene("CharacterSelect");
	}

	private void OnCharacter()
	{
		// Opens the character view. It points the aliases and row windows at the character set,
		// selects CHARACTER, recomputes the page count and resets to page 0, then makes
		// OnEquipment the next view.
		typeChangeFlag = true;
		equipmentDisplay.gameObject.gameObject.SetActive(false);
		charaDisplay.gameObject.gameObject.SetActive(true);

		InitCharacter();

		currentDisplayItemType = ItemDisplayTypes.CHARACTER;

		UpdateMaxPageNumberDisplay();
		OnPageChangeButtonPressed(-currentPageIndex);

		changeButton.SetSprite(changeTypeSpriteName[1]);
		ChangeSexSprite();
		changeType = OnEquipment;
	}

	private void InitCharacter()
	{
		m_GUIPurchaseDialogPriceText_Display = m_GUIPurchaseDialogPriceText_Chara;
		dialogMoneyIsInsufficient_Display = dialogMoneyIsInsufficient_Chara;
		dialog0_Display = dialog0_Chara;
		dialog1_Display = dialog1_Chara;
		confirmationDialog_Display = confirmationDialog_Chara;

		m_GUIWindowButtonDisplay = m_CharaGUIWindowButton;

		itemWindowsArray = charaWindows;

		displayMaxPageNumber = charaMaxPageNumberDisplay;
		displayCurrentPageNumber = charaCurrentPageNumberDisplay;
	}

	private void OnEquipment()
	{
		// Reverse of OnCharacter. It does not recompute the page count itself; that happens when
		// ChangeSpriteGender selects TOPS, which runs because typeChangeFlag is now false.
		typeChangeFlag = false;
		equipmentDisplay.gameObject.gameObject.SetActive(true);
		charaDisplay.gameObject.gameObject.SetActive(false);

		InitEquipment();
		OnPageChangeButtonPressed(-currentPageIndex);

		ChangeSpriteGender(gender);

		changeButton.SetSprite(changeTypeSpriteName[0]);
		changeType = OnCharacter;
	}

	private void InitEquipment()
	{
		m_GUIPurchaseDialogPriceText_Display = m_GUIPurchaseDialogPriceText;
		dialogMoneyIsInsufficient_Display = dialogMoneyIsInsufficient;
		dialog0_Display = dialog0;
		dialog1_Display = dialog1;
		confirmationDialog_Display = confirmationDialog;

		m_GUIWindowButtonDisplay = m_GUIWindowButton;

		this.itemWindowsArray = itemWindows;
		this.displayMaxPageNumber = this.maxPageNumberDisplay;
		this.displayCurrentPageNumber = this.currentPageNumberDisplay;
	}

	#endregion

	private void OnBackButtonPressed()
	{
		// Records the customize screen in the transition history before loading the main menu.
		Singleton<SoundManager>.Instance.PlaySE("Cancel");
		AdmobRectangleManager.Instance.ReserveFlag = true;
		Singleton<Game>.Instance.ScreenTransitionHistory.Push(ScreenTransitionInfo.MakeSimple(Screens.Customize));
		Singleton<Game>.Instance.LoadNextScene("MainMenu");
	}

	void OnGUI()
	{
		// Debug builds only, and never on the confirm screen. Two buttons add or remove 10000
		// coins and save, then the motion and face panel is drawn.
		if (UnityEngine.Debug.isDebugBuild && !confirmScreen)
		{
			Vector2 resolutionAdjustment = Utility.GetScreenResolutionScale();
			Vector2 position = new Vector2(0f, 576f);
			var valueOffsetter = new ValueOffsetter(position.y * resolutionAdjustment.y, 64 * resolutionAdjustment.y);

			string title = "１万コイン増";
			if (GUI.Button(
				new Rect(position.x * resolutionAdjustment.x,
					valueOffsetter.GetValueAndOffset(),
					title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
				title))
			{
				Singleton<Game>.Instance.PlayerMoney += 10000;
				Singleton<Game>.Instance.Save();
			}
			title = "1万コイン減";
			if (GUI.Button(
				new Rect(position.x * resolutionAdjustment.x,
					valueOffsetter.GetValueAndOffset(),
					title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
				title))
			{
				Singleton<Game>.Instance.PlayerMoney -= 10000;
				Singleton<Game>.Instance.Save();
			}

			SelectMotionTexture();
		}
	}

	private void SelectMotionTexture()
	{
		// Finds the player object named Man or Girl for the current gender and draws the two panel
		// toggles. Blinking is off while either panel is open and back on when both are closed.
		string sex;
		if (this.gender == Player.Gender.Man)
		{
			sex = "Man";
		}
		else
		{
			sex = "Girl";
		}
		Player player = GameObject.Find(sex).GetComponent<Player>();

		#region モーション切り替え

		Vector2 resolutionAdjustment = Utility.GetScreenResolutionScale();
		// 元の位置が左上から２つ目列のボタン1行目なので
		Vector2 position = new Vector2(0, 67.2f);
		var valueOffsetter = new ValueOffsetter(position.y * resolutionAdjustment.y, 64 * resolutionAdjustment.y);

		string title = "モーション切り替え";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 12.5f * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title))
		{
			if (this.debugState == SELECTDEBUGMT.MOTION)
			{
				this.debugState = SELECTDEBUGMT.NULL;
			}
			else
			{
				this.debugState = SELECTDEBUGMT.MOTION;
			}
		}
		string title1 = "表情切り替え";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 12.5f * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			if (this.debugState == SELECTDEBUGMT.Texture)
			{
				this.debugState = SELECTDEBUGMT.NULL;
			}
			else
			{
				this.debugState = SELECTDEBUGMT.Texture;
			}
		}

		switch (this.debugState)
		{
			case SELECTDEBUGMT.MOTION:
				this.SelectMotion(player);
				player.BlinkEnabled = false;
				break;
			case SELECTDEBUGMT.Texture:
				this.SelectTexture();
				player.BlinkEnabled = false;
				break;
			case SELECTDEBUGMT.NULL:
				player.BlinkEnabled = true;
				break;
		}
		#endregion
		return;
	}

	//どちらを呼ぶのかを判断し、ResultMotionとFinalResultMotionを呼ぶ強制遷移するGUIを表示する
	private void SelectMotion(Player pla)
	{
		#region モーション切り替え

		// Draws the result, final and wait buttons. Wait restores face 0 and the idle animation,
		// then returns before any sub-panel is drawn.
		Vector2 resolutionAdjustment = Utility.GetScreenResolutionScale();
		// 元の位置が左上から２つ目列のボタン1行目なので
		Vector2 position = new Vector2(113.4f, 67.2f);
		var valueOffsetter = new ValueOffsetter(position.y * resolutionAdjustment.y, 64 * resolutionAdjustment.y);

		string title = "結果演出";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title))
		{
			if (this.motionState == SELECTDEBUGMTMOTION.RESULT)
			{
				this.motionState = SELECTDEBUGMTMOTION.NULL;
			}
			else
			{
				this.motionState = SELECTDEBUGMTMOTION.RESULT;
			}
		}
		string title1 = "最終結果";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			if (this.motionState == SELECTDEBUGMTMOTION.FINAL)
			{
				this.motionState = SELECTDEBUGMTMOTION.NULL;
			}
			else
			{
				this.motionState = SELECTDEBUGMTMOTION.FINAL;
			}
		}
		title1 = "待機";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			SkinChange(0);
			SetAnimation();
			return;
		}

		switch (this.motionState)
		{
			case SELECTDEBUGMTMOTION.RESULT:
				this.ResultMotion(pla);
				break;
			case SELECTDEBUGMTMOTION.FINAL:
				this.FinalResultMotion(pla);
				break;
		}
		#endregion
		return;
	}

	// 強制遷移するGUIを表示する
	private void ResultMotion(Player pla)
	{
		// 7 is the 'no button pressed' value. Only a pressed button changes motion and triggers
		// the animation below.
		int motion = 7;
		int girl = 0;

		#region 結果演出

		Vector2 resolutionAdjustment = Utility.GetScreenResolutionScale();
		// 元の位置が2つ目の列の、ボタン1段目
		Vector2 position = new Vector2(216f, 67.2f);
		var valueOffsetter = new ValueOffsetter(position.y * resolutionAdjustment.y, 64 * resolutionAdjustment.y);

		string title = "Happiest";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 14 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title))
		{
			motion = (int)ResultAnimationType.HAPPIEST;
		}
		string title1 = "Happier";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 14 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			motion = (int)ResultAnimationType.HAPPIER;
		}
		title1 = "Happy";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 14 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			motion = (int)ResultAnimationType.HAPPY;
		}
		// 3列目に行く
		resolutionAdjustment = Utility.GetScreenResolutionScale();
		// 元の位置が3つ目の列の、ボタン1段目
		position = new Vector2(324f, 67.2f);
		valueOffsetter = new ValueOffsetter(position.y * resolutionAdjustment.y, 64 * resolutionAdjustment.y);
		title1 = "Bad";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 14 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			// For the girl, the value passed to StartGameClearTest is replaced by girl: 5 for Bad,
			// 3 for Mortifying, 4 for Worse, and 0 for the three happy buttons.
			if (gender == Player.Gender.Girl)
				girl = 5;
			motion = (int)ResultAnimationType.BAD;
		}
		title1 = "Mortifying";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 14 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			if (gender == Player.Gender.Girl)
				girl = 3;
			motion = (int)ResultAnimationType.MORTIFYING;
		}
		title1 = "Worse";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 14 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			if (gender == Player.Gender.Girl)
				girl = 4;
			motion = (int)ResultAnimationType.WORSE;
		}

		if (motion != 7)
		{
			SkinChange(0);
			GetModelCustom().SetFaceRender();
			// motionState is RESULT (1) here, so the prefix is debugName[0], "Result.".
			this.SetAnimation("ResultFlag", debugName[(int)this.motionState - 1] + ResultMotionName[motion], true);

			if (gender == Player.Gender.Girl)
				motion = girl;

			pla.StartGameClearTest(motion);
		}
		#endregion
	}

	// 強制遷移するGUIを表示する
	private void FinalResultMotion(Player pla)
	{
		int Motion = 7;

		Vector2 resolutionAdjustment = Utility.GetScreenResolutionScale();
		// The last button shows the current variant label and advances signNum, wrapping after the
		// third variant.
		string title = this.FinalResultMotionNameName[this.signNum] + this.FinalResultMotionName[this.signNum];

		Vector2 position = new Vector2(216f, 67.2f);
		var valueOffsetter = new ValueOffsetter(position.y * resolutionAdjustment.y, 64 * resolutionAdjustment.y);

		string title1 = "1";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			Motion = 0;
		}
		title1 = "2";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			Motion = 1;
		}
		title1 = "3";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			Motion = 2;
		}
		//数ボタンの次の列
		resolutionAdjustment = Utility.GetScreenResolutionScale();

		position = new Vector2(432f, 67.2f);
		valueOffsetter = new ValueOffsetter(position.y * resolutionAdjustment.y, 64 * resolutionAdjustment.y);
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title))
		{
			this.signNum++;
			if (this.signNum >= this.FinalResultMotionName.Length)
			{
				this.signNum = 0;
			}
		}

		if (Motion != 7)
		{
			GetModelCustom().SetFaceRender();
			// Variant A with button 3 plays "FinalResult.A_02" with bool FinalResultAFlag. {0, 0}
			// formats the number plainly, and PadLeft adds the leading zero.
			this.SetAnimation(
			"FinalResult" + this.FinalResultMotionName[this.signNum] + "Flag",
			debugName[(int)this.motionState - 1] + this.FinalResultMotionName[this.signNum] + "_" + string.Format("{0, 0}", Motion).PadLeft(2, '0'),
			true
			);

			pla.ChangeFaceFinalResult((Player.FinalResultAnimationType)this.signNum, Motion);
		}
	}

	// 強制遷移するGUIを表示する
	private void SelectTexture()
	{
		// Draws face buttons 00 to 03, plus 04 for the male or 05 for the girl, and applies the
		// chosen face through SkinChange.
		int FaceNumber = 7;

		Vector2 resolutionAdjustment = Utility.GetScreenResolutionScale();
		string title = this.FinalResultMotionNameName[this.signNum] + this.FinalResultMotionName[this.signNum];

		Vector2 position = new Vector2(113.4f, 67.2f);
		var valueOffsetter = new ValueOffsetter(position.y * resolutionAdjustment.y, 64 * resolutionAdjustment.y);

		string title1 = "face00";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			FaceNumber = 0;
		}
		title1 = "face01";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			FaceNumber = 1;
		}
		title1 = "face02";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			FaceNumber = 2;
		}


		resolutionAdjustment = Utility.GetScreenResolutionScale();
		// 2列目に持っていく
		position = new Vector2(221.4f, 67.2f);
		valueOffsetter = new ValueOffsetter(position.y * resolutionAdjustment.y, 64 * resolutionAdjustment.y);
		title1 = "face03";
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			FaceNumber = 3;
		}

		// f04とf05はスキン変更作業で使用している
		int B = gender == Player.Gender.Girl ? 5 : 4;
		title1 = "face0" + B;
		if (GUI.Button(
			new Rect(position.x * resolutionAdjustment.x,
				valueOffsetter.GetValueAndOffset(),
				title.Length * 22 * resolutionAdjustment.x, 64 * resolutionAdjustment.y),
			title1))
		{
			if (gender == Player.Gender.Girl)
			{
				FaceNumber = 5;
			}
			else
			{
				FaceNumber = 4;
			}
		}

		if (FaceNumber != 7)
		{
			SkinChange(FaceNumber);
		}
	}
	private void SkinChange(int num)
	{
		#region スキン

		// Loads the face texture named Texture/ + Dress_up/m_skin_ or Dress_up_girl/g_skin_ + skin
		// number + "_" + face number, so skin 1 face 3 ends in "_01_03", onto the first face
		// material. Skin stays 0 when mancustom or its PlayerModelCustom is missing.
		string sex;
		string comment;
		if (gender == Player.Gender.Man)
		{
			sex = "Man";
			comment = "Dress_up/m_skin_";
		}
		else
		{
			sex = "Girl";
			comment = "Dress_up_girl/g_skin_";
		}

		int Skin = 0;
		Transform objectTransform = GameObject.Find(sex).transform.FindChild("mancustom");
		if (objectTransform != null)
		{
			PlayerModelCustom objectPMC = objectTransform.gameObject.GetComponent<PlayerModelCustom>();
			if (objectPMC != null)
			{
				Skin = objectPMC.SkinTexNum;
			}
		}
		GetModelCustom().SetFaceRender();

		Player change = GameObject.Find(sex).GetComponent<Player>();
		Material mat = change.faceRenderer.materials[0];
		mat.mainTexture = (Texture)Resources.Load("Texture/" + comment + Skin.ToString("00") + "_" + num.ToString("00"), typeof(Texture));
		Debug.Log("Texture/" + comment + Skin.ToString("00") + "_" + num.ToString("00"));

		#endregion
	}

	/*
	 * スプライト(ゲームオブジェクト)更新処理
	 */

	#region アイテムウィンドウ表示設定


	private void clubUpdateInfo()
	{
		// Shows the single club window for the club at index currentPageIndex, with its thumbnail,
		// name, equipped thumbnails, Buy/Equip/equipped state, price, description and stat bars.
		setActiveOtherItemWindow(false);
		setActiveBallWindow(false);
		setActiveWindowButton(true);

		m_GUIClubWindow.SetActive(true);

		// 画像変更(アイテム)
		string filename = "item_club_" + this.currentPageIndex.ToString("D2");
		m_GUIClubWindow.transform.FindChild("Thumnail").GetComponent<tk2dSprite>().SetSprite(filename);

		// 画像変更 クラブ名
		string imagename = "club_" + this.currentPageIndex.ToString("D2");
		switch (LanguageManager.Instance.inLanguage)
		{
			case SystemLanguage.Japanese:
				imagename += "_jp";
				break;
			default:
				imagename += "_en";
				break;
		}
		m_GUIClubWindow.transform.FindChild("Name").GetComponent<tk2dSprite>().SetSprite(imagename);

		charaEquipThumUpdate();

		bool owned = Singleton<Game>.Instance.OwnedItemsData.IsOwned(this.gender, ItemTypes.CLUB, currentPageIndex);
		int equiping = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(this.gender)[(int)ItemTypes.CLUB];
		// An owned and equipped club shows the equipped marker, an owned club offers Equip, and an
		// unowned club offers Buy.
		if (owned)
		{
			// 装備中のクラブなら着用ボタンをオフに
			if (currentPageIndex == equiping)
			{
				m_GUIClubEquipButton.SetActive(false);
				m_GUIClubBuyButton.SetActive(false);
				m_GUIClueEquipSprite.SetActive(true);
			}
			else
			{
				m_GUIClubEquipButton.SetActive(true);
				m_GUIClubBuyButton.SetActive(false);
				m_GUIClueEquipSprite.SetActive(false);
			}
		}
		else
		{
			m_GUIClubBuyButton.SetActive(true);
			m_GUIClubEquipButton.SetActive(false);
			m_GUIClueEquipSprite.SetActive(false);
		}

		ItemInfoTable.ItemInfo[][] itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender);
		GameObject priceCoin = m_GUIClubWindow.transform.FindChild("Price/Coin").gameObject;
		int price = itemInfo[0][currentPageIndex].Price;
		GameObject priceNumber = m_GUIClubWindow.transform.FindChild("Price/PriceNumber/Canvas/Kurai1/TextKurai").gameObject;

		if (price == 0 || owned)
		{
			priceCoin.SetActive(false);
			priceNumber.SetActive(false);
		}
		else
		{
			priceCoin.SetActive(true);
			priceNumber.SetActive(true);
			priceNumber.GetComponent<Text>().text = price.ToString();
		}

		// 画像変更  クラブセット説明文
		m_GUIClubWindow.transform.FindChild("ClubInfo/Info/Canvas/Info_jp").GetComponent<Text>().text =
			mClubMessage[(int)Singleton<Game>.Instance.getLangaugeIndex()][currentPageIndex];

		// クラブセットの能力補正を参照していく
		ClubSetHosei club = m_ClubHoseiTable.GetComponent<ClubSetHoseiTable>().GetClubSetHosei(currentPageIndex);

		// 能力値バーを表示
		powerBar.GetComponent<MeshRenderer>().enabled = true;
		impactBar.GetComponent<MeshRenderer>().enabled = true;
		controlBar.GetComponent<MeshRenderer>().enabled = true;

		// パラメータの最初一定の初期値
		float maxPower = 10.0f;
		float maxImpact = 10.0f;
		float maxControl = currentPageIndex != 0 ? 10.0f : 5.0f;		// ドライバーだけ異様に小さいので

		// 渡す値はclubset[currentPageIndex]
		powerBar.Value = this.clubCorrection * ( club.powerHosei + maxPower );
		impactBar.Value = this.clubCorrection * ( club.impactHosei + maxImpact );
		controlBar.Value = this.clubCorrection * ( club.controlHosei + maxControl );
	}
		
	/// <summary>
	/// ボールウィンドウの表示を更新する
	/// </summary>
	private void ballUpdateInfo()
	{
		// ボールウィンドウ以外を非表示
		setActiveOtherItemWindow(false);
		// Writes each ball's owned count, not its price, into m_GUIBallPriceText.
		setActiveClubWindow(false);
		setActiveWindowButton(false);
		setActiveBallWindow(true);

		// ボール所持数の表示
		for (int i = 0; this.m_GUIBallPriceText.Length > i; i++)
		{
			if (this.m_GUIBallPriceText[i])
			{
				this.m_GUIBallPriceText[i].text = Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[i].ToString();
			}
		}
	}

	private void otherItemUpdate()
	{
		setActiveClubWindow(false);
		setActiveWindowButton(true);
		setActiveBallWindow(false);
		setActiveOtherItemWindow(true);

		// Three consumables per page, so page 1 covers indices 3 to 5. With 5 consumables, index 5
		// is past the table and its window is hidden.
		int pageCheck = (3 * currentPageIndex);
		if (pageCheck < 0)
		{
			pageCheck = 0;
		}

		// 次のウィンドウが、消費アイテムがある面かどうか調べる
		for (int i = 0; this.m_GUIOtherItemWindow.Length > i; i++)
		{
			if (this.m_GUIOtherItemWindow[i])
			{
				if (Singleton<Game>.Instance.SyouhiItemProductTable.ItemInfoTable.Length <= i + pageCheck)
				{
					m_GUIOtherItemWindow[i].SetActive(false);
					continue;
				}
				else
				{
					m_GUIOtherItemWindow[i].SetActive(true);
				}

				tk2dSprite tSprite = m_GUIOtherItemWindow[i].transform.FindChild("Thumnail").GetComponent<tk2dSprite>();
				// Sprite names use the padded index, so index 3 gives "item_thum_03" and
				// "item_03_jp".
				tSprite.SetSprite("item_thum_" + string.Format("{0, 0}", i + pageCheck).PadLeft(2, '0'));

				tk2dSprite nSprite = m_GUIOtherItemWindow[i].transform.FindChild("Name").GetComponent<tk2dSprite>();
				nSprite.SetSprite("item_" + string.Format("{0, 0}", i + pageCheck).PadLeft(2, '0') + "_jp");
				
				Text ownTex = m_GUIOtherItemWindow[i].transform.FindChild("OwnNum/Canvas/Kurai1/TextKurai").GetComponent<Text>();
				ownTex.text = Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[i + pageCheck].ToString();

				// 割引額を出す処理を新たに追加
				ItemInfoTable.ItemInfo[][] ItemPriceInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender);
				int itemPirce = ItemPriceInfo[(int)ItemTypes.OTHER_ITEM][i + pageCheck].Price;

				Text priceTex = m_GUIOtherItemWindow[i].transform.FindChild("Price/PriceNumber/Canvas/Kurai1/TextKurai").GetComponent<Text>();
				// Same 90% rounding as dialogItemPrice, so the row and the purchase dialog show
				// the same price.
				priceTex.text = ((int)Mathf.Round(itemPirce * 0.9f)).ToString();

				// 獲得可能数【price_item_table】
				int getCount = Singleton<Game>.Instance.ItemInfoTable_.GetSyouhiItemProductTable().ProductTable[i + pageCheck].count;

				Text equityTex = m_GUIOtherItemWindow[i].transform.FindChild("Price/PriceNumber/Canvas/Kurai1/TextKakeru").GetComponent<Text>();
				equityTex.text = "x" + getCount.ToString();

			}
		}
	}

	// キャラクタービュー限定のクラブとゴルフボールの表示を切り替え
	private void charaEquipThumUpdate()
	{
		// Shows the worn club and ball thumbnails, for example "item_club_02".
		int clubId = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(this.gender)[(int)ItemTypes.CLUB];
		string clubname = "item_club_" + clubId.ToString("D2");
		m_GUIEquipmentClub.GetComponent<tk2dSprite>().SetSprite(clubname);

		int ballId = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(this.gender)[(int)ItemTypes.BALL];
		string ballname = "item_ball_" + ballId.ToString("D2");
		m_GUIEquipmentBall.GetComponent<tk2dSprite>().SetSprite(ballname);
	}
	#endregion

	#region アクティブ部分
	private void setActiveClubWindow(bool isActive)
	{
		// Only acts on a window that is already active, so calling it with true cannot show a
		// hidden club window; clubUpdateInfo activates the window directly.
		if (m_GUIClubWindow && m_GUIClubWindow.activeInHierarchy)
		{
			m_GUIClubWindow.SetActive(isActive);
		}
	}
	private void setActiveWindowButton(bool isActive)
	{
		for (int i = 0; i < this.m_GUIWindowButtonDisplay.Length; i++)
		{
			m_GUIWindowButtonDisplay[i].SetActive(isActive);
		}
	}

	private void setActiveBallWindow(bool isActive)
	{
		for (int i = 0; i < this.m_GUIBallWindow.Length; i++)
		{
			m_GUIBallWindow[i].SetActive(isActive);
		}
	}
	private void setActiveOtherItemWindow(bool isActive)
	{
		for (int i = 0; i < this.m_GUIOtherItemWindow.Length; i++)
		{
			m_GUIOtherItemWindow[i].SetActive(isActive);
		}
	}

	// ボールを装着しているかどうかアクティブに
	private void setActiveEquipBall(int row)
	{
		// Row is used as the ball index. The worn ball shows the in-use marker; other balls offer
		// Equip when at least one is owned, and ball 0 always does. Ball 0 gets no price text.
		bool equip = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(this.gender)[(int)ItemTypes.BALL] == row;
		if (equip)
		{
			this.m_GUIBallButton[row].mGUIBallEquip.SetActive(false);
			this.m_GUIBallButton[row].mGUIInstalling.SetActive(true);
		}
		else
		{
			if (Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[row] > 0 || row == 0)
			{
				this.m_GUIBallButton[row].mGUIBallEquip.SetActive(true);
			}
			else
			{
				this.m_GUIBallButton[row].mGUIBallEquip.SetActive(false);
			}
			this.m_GUIBallButton[row].mGUIInstalling.SetActive(false);
		}

		if (row != 0)
		{
			Text priceTex = m_GUIBallWindow[row].transform.FindChild("Price/PriceNumber/Canvas/Kurai1/TextKurai").GetComponent<Text>();
			ItemInfoTable.ItemInfo[][] ballPriceInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender);
			int ballPirce = ballPriceInfo[(int)ItemTypes.BALL][row].Price;
			priceTex.text = ballPirce.ToString();
		}
	}
	#endregion

	/// <summary>
	/// 前のページへ移動する
	/// </summary>
	public void OnPageChangePreviousButtonPressed()
	{
		OnPageChangeButtonPressed(-1);
		Singleton<SoundManager>.Instance.PlaySE("Decide");
	}

	/// <summary>
	/// ページ変更でボタンが押された
	/// </summary>
	public void OnPageChangeNextButtonPressed()
	{
		OnPageChangeButtonPressed(1);
		Singleton<SoundManager>.Instance.PlaySE("Decide");
	}

	/// <summary>
	/// ページ移動を行う
	/// </summary>
	/// <param name="pageDelta"></param>
	private void OnPageChangeButtonPressed(int pageDelta)
	{
		// Moves by pageDelta with wrap-around, clears all previews and redresses the model from
		// the saved wear parts. It then picks hair or regular row windows and redraws. It returns
		// at once when no max-page label is assigned.
		if (displayMaxPageNumber == null)
		{
			return;
		}

		int maxPageNumber = int.Parse(displayMaxPageNumber.text) - 1;

		currentPageIndex += pageDelta;

		// With 5 pages, page 0 minus 1 is -1, and adding 5 gives 4. Page 4 plus 1 is 5, and 5 % 5
		// gives 0.
		if (currentPageIndex < 0)
		{
			// 最大値は現在のページ送りの最大値から引いた数を、現在のページ数に戻す
			currentPageIndex += int.Parse(displayMaxPageNumber.text);
		}
		else if ( currentPageIndex > maxPageNumber && int.Parse( displayMaxPageNumber.text ) != 0)
		{
			// 上限値に達したら、０に戻し、ページ送りを操作する
			currentPageIndex %= int.Parse(displayMaxPageNumber.text);
		}

		// 上記で補正できないページの場合はページ送りを０にリセットする
		if ( int.Parse( displayMaxPageNumber.text ) == 0 )
		{
			// 上限値がない場合は、０にする
			currentPageIndex = 0;
		}

		// 表示ページ数は補正する
		displayCurrentPageNumber.text = (currentPageIndex + 1).ToString();

		// currentTriedParts holds one entry per item type, with -1 meaning no preview. Resetting
		// them here discards every preview on any page move, and the loop below restores the saved
		// outfit on the model.
		for (int i = 0; i < this.currentTriedParts.Length; ++i)
		{
			this.currentTriedParts[i] = -1;
		}

		PlayerModelCustom pmc = GetModelCustom();

		// 変更箇所のあるアイテムinfo全部を司る
		for (int itemType = 0; itemType < this.currentTriedParts.Length; itemType++)
		{
			ItemInfoTable.ItemInfo[] itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender)[itemType];
			int itemIndex = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(this.gender)[itemType];
			if (itemIndex >= 0)
			{
				ItemInfoTable.ItemInfo info = itemInfo[itemIndex];
				if (itemType == (int)ItemTypes.HAIR)
				{
					ChangePart(
						pmc,
						(ItemTypes)itemType,
						info.modelIndex,
						Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex(this.gender)
						);
				}
				else
				{
					ChangePart(pmc, (ItemTypes)itemType, info.modelIndex, info.textureIndex);
				}
			}
			else
			{
				ChangePart(pmc, (ItemTypes)itemType, itemIndex, itemIndex);
			}
		}

		// Models changed
		SwitchWindows(currentDisplayItemType == ItemDisplayTypes.HAIR_AND_SKIN && currentPageIndex < numHairPages);

		UpdatePage();
	}

	/// <summary>
	/// アイテムウィンドウへの切り替え処理
	/// </summary>
	/// <param name="hairEnabled">髪の毛ページを表示するかどうか</param>
	private void SwitchWindows(bool hairEnabled)
	{
		// Hair windows are used only on hair pages; otherwise the equipment or character rows are
		// used, chosen by typeChangeFlag. The regular and hair row sets are always shown opposite
		// to each other, and on hair pages the colour highlight moves to the saved colour's
		// button.
		if (hairEnabled)
		{
			itemWindowsArray = hairWindows;
		}
		else if (typeChangeFlag == false)
		{
			itemWindowsArray = majorityItemWindows;
		}
		else
		{
			itemWindowsArray = charaWindows;
		}

		for (int i = 0; i < majorityItemWindows.Length; ++i)
		{
			if (majorityItemWindows[i])
			{
				majorityItemWindows[i].SetActive(!hairEnabled);
			}
		}
		for (int i = 0; i < hairWindows.Length; ++i)
		{
			if (hairWindows[i])
			{
				hairWindows[i].SetActive(hairEnabled);
			}
		}
		if (hairColorWindow)
		{
			hairColorWindow.SetActive(hairEnabled);
		}

		//髪の毛色選択背景位置調整
		if (hairEnabled)
		{
			int currentPartNumber = Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex(this.gender);
			Vector3 newPosition = selectedHairColorBackground.transform.position;
			newPosition.x = hairColorButtons[currentPartNumber].transform.position.x;
			newPosition.y = hairColorButtons[currentPartNumber].transform.position.y;
			selectedHairColorBackground.transform.position = newPosition;
		}
	}

	public void ChangePart(PlayerModelCustom pmc, ItemTypes itemType, int modelIndex, int textureIndex)
	{
		// Forwards to the model's change method for that part. Clubs, balls and consumables have
		// no branch and only get the animation resync. Clearing animeFlg makes the next Update
		// resync all animators.
		if (itemType == ItemTypes.TOPS)
		{
			pmc.ChangeTops(modelIndex, textureIndex);
		}
		else if (itemType == ItemTypes.BOTTOMS)
		{
			pmc.ChangeBottom(modelIndex, textureIndex);
		}
		else if (itemType == ItemTypes.GLOVE)
		{
			pmc.ChangeGlove(modelIndex, textureIndex);
		}
		else if (itemType == ItemTypes.HATS)
		{
			pmc.ChangeHat(modelIndex, textureIndex);
		}
		else if (itemType == ItemTypes.GLASSES)
		{
			pmc.ChangeGlasses(modelIndex, textureIndex);
		}
		else if (itemType == ItemTypes.HAIR)
		{
			pmc.ChangeHair(modelIndex, textureIndex);
		}
		else if (itemType == ItemTypes.SKIN)
		{
			pmc.ChangeSkin(modelIndex, textureIndex);
		}
		SetAnimationPlay();
		pmc.FindAnimatorDoreka();
		animeFlg = false;
	}

	public void SetAnimation()
	{
		// Puts every animator under the player back into the Wait state at time 0 with ResultFlag
		// set, normal speed, and zero local offset and rotation.
		Animator[] animator = GetPlayer().GetComponentsInChildren<Animator>();
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		Quaternion rot = Quaternion.identity;
		for (int i = 0; i < animator.Length; i++)
		{
			animator[i].SetBool("ResultFlag", true);
			animator[i].Play("Wait", 0, 0f);
			animator[i].SetTime(0);
			animator[i].speed = 1;
			animator[i].transform.localPosition = pos;
			animator[i].transform.localRotation = rot;
		}
	}

	public void SetAnimation(string boolName, string animation, bool flag)
	{
		// Clears every result flag and the ChangeFace float before setting the requested bool, so
		// only one result mode is active, then plays the named state from its start.
		Animator[] animator = GetPlayer().GetComponentsInChildren<Animator>();
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		Quaternion rot = Quaternion.identity;
		for (int i = 0; i < animator.Length; i++)
		{
			animator[i].SetBool("ResultFlag", false);
			animator[i].SetBool("FinalResultAFlag", false);
			animator[i].SetBool("FinalResultBFlag", false);
			animator[i].SetBool("FinalResultCFlag", false);
			animator[i].SetFloat("ChangeFace", 0.0f);
			animator[i].SetBool(boolName, flag);
			animator[i].Play(animation, 0, 0f);
			animator[i].SetTime(0);
			animator[i].speed = 1;
			animator[i].transform.localPosition = pos;
			animator[i].transform.localRotation = rot;
		}
	}

	// アニメーション再生
	private void SetAnimationPlay()
	{
		// Copies the first animator's local pose and Wait progress to all animators, so parts
		// swapped in by ChangePart move in step with the rest. The player needs at least one
		// animator.
		Animator[] animator = GetPlayer().GetComponentsInChildren<Animator>();
		Vector3 pos = animator[0].transform.localPosition;
		Quaternion rot = animator[0].transform.localRotation;
		for (int i = 0; i < animator.Length; i++)
		{
			animator[i].transform.localPosition = pos;
			animator[i].transform.localRotation = rot;
			animator[i].SetBool("ResultFlag", true);
			animator[i].Play("Wait", -1, animator[0].GetCurrentAnimatorStateInfo(0).normalizedTime);
		}
	}

	// アニメーションストップ
	private void SetAnimationStop()
	{
		Animator[] animator = GetPlayer().GetComponentsInChildren<Animator>();
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		Quaternion rot = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
		for (int i = 0; i < animator.Length; i++)
		{
			animator[i].Stop();
		}
	}

	// 現在のページに表示するウィンドウを制御する処理
	private void UpdatePage()
	{
		// Redraws every row of itemWindowsArray, hiding rows without an item. Clubs, balls and
		// consumables hide all rows and hand off to their own window updaters, with the reward
		// button shown only for balls unless amazonAppFlag is set. Other types fill the row's
		// thumbnail, name, price and buttons.
		for (int row = 0; row < itemWindowsArray.Length; ++row)
		{
			ItemTypes itemType;
			int index;
			if (GetItemId(out itemType, out index, row))
			{
				if (itemType == ItemTypes.CLUB || itemType == ItemTypes.BALL || itemType == ItemTypes.OTHER_ITEM)
				{
					if (!Singleton<DebugManager>.Instance.DebugParams.amazonAppFlag)
					{
						if (itemType == ItemTypes.BALL)
						{
							m_RewardMoveButton.SetActive(true);
						}
						else
						{
							m_RewardMoveButton.SetActive(false);
						}
					}

					for (int i = 0; i < itemWindowsArray.Length; i++)
					{
						itemWindowsArray[i].SetActive(false);
					}

					switch (itemType)
					{
						case ItemTypes.CLUB:
							clubUpdateInfo();
							break;
						case ItemTypes.BALL:
							this.ballUpdateInfo();
							this.UpdateButtonType(itemType, index, row);
							if (this.mBallNam != null)
							{
								for (int i = 0; this.mBallNam.Length > i; i++)
								{
									this.mBallNam[i].text = "x" + GolfBallAddNum.ToString();
								}
							}
							break;
						case ItemTypes.OTHER_ITEM:
							this.otherItemUpdate();
							break;
					}
				}
				else
				{
					setActiveBallWindow(false);
					setActiveClubWindow(false);
					setActiveOtherItemWindow(false);
					setActiveWindowButton(true);

					itemWindowsArray[row].SetActive(true);

					ItemInfoTable.ItemInfo itemInfo = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(this.gender)[(int)itemType][index];
					if (itemType == ItemTypes.SKIN)
					{
						// Skin thumbnails pass 0 as the model index, because UpdateThumnail puts
						// the texture index first for skins.
						this.UpdateThumnail(itemWindowsArray, itemType, 0, itemInfo.TextureIndex, row);	
					}
					else
					{
						this.UpdateThumnail(itemWindowsArray, itemType, itemInfo.ModelIndex, itemInfo.TextureIndex, row);
					}

					if (itemType != ItemTypes.SKIN && itemType != ItemTypes.HAIR)
					{
						// Name sprites come from otherTable[0] and otherTable[1] rather than the
						// model and texture indices; hair uses its texture index for the second
						// part.
						UpdateNameSprite(itemType, itemInfo.otherTable[0], itemInfo.otherTable[1], row);
					}
				
					if (itemType == ItemTypes.HAIR)
					{
						UpdateNameSprite(itemType, itemInfo.otherTable[0], itemInfo.textureIndex, row);
					}

					UpdatePrice(itemType, index, row);
					UpdateButtonType(itemType, index, row);

					if (m_RewardMoveButton && !Singleton<DebugManager>.Instance.DebugParams.amazonAppFlag)
					{
						m_RewardMoveButton.SetActive(false);
					}
				}
			}
			else
			{
				itemWindowsArray[row].SetActive(false);
			}
		}

		charaEquipThumUpdate();
	}

	void Start()
	{
		// The order matters in this method. Gender is read from the saved player data before
		// anything uses GetPlayer, and the category buttons are subscribed before
		// ChangeSpriteGender selects the default category. The max-page label is set before the
		// first page change, and OnEnable runs again at the end.
		if (!confirmScreen)
		{
			Singleton<Fade>.Instance.FadeIn();
		}

		gender = (Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;

		// newらないうちに全ての性別を男性でインスタンスしてしまうので、ここで直す
		player.Gender_ = Player.Gender.Man;
		playerGirl.Gender_ = Player.Gender.Girl;

        SetVisibleGender();
		currentDisplayItemType = ItemDisplayTypes.TOPS;

		for (int i = 0; i < currentTriedParts.Length; ++i)
		{
			currentTriedParts[i] = -1;
		}

		for (int i = 0; i < itemTypeButtons.Length; ++i)
		{
			if (itemTypeButtons[i] != null)
			{
				itemTypeButtons[i].ButtonPressedEvent += OnItemTypeButtonPressed;
				// girlItemTypeButtons is indexed by the same i, so it needs a non-null entry
				// wherever itemTypeButtons has one.
				girlItemTypeButtons[i].ButtonPressedEvent += OnItemTypeButtonPressed;
			}
		}

		if (!confirmScreen)
		{
			ChangeSpriteGender(gender);
		}
		else
		{
			ChangeSpriteGender_Confirm(gender);
		}

		// 最初の最大ページ数を設定する
		if (displayMaxPageNumber != null)
		{
			// Initial page count for TOPS, the category set just above.
			displayMaxPageNumber.text =
				GetCurrentPageWindowCount(
					Singleton<Game>.Instance.ItemInfoTable_.GetItemDisplayTables(this.gender)[(int)this.ConvertEnumList(currentDisplayItemType)[0]].Length,
					NUM_ROWS
					).ToString();
		}

		OnPageChangeButtonPressed(0);

		AttachTryButtonEvent(charaWindows);
		AttachTryButtonEvent(majorityItemWindows);
		AttachTryButtonEvent(hairWindows);
		AttachTryButtonEvent(this.clubsetWindows);
		AttachTryButtonEvent(this.ballWindows);
		AttachTryButtonEvent(this.other_itemWindows);

		OnEnable();

		SetAnimation();
	}

	/// <summary>
	/// ウィンドウ内の試着ボタンに試着イベントを登録する
	/// </summary>
	private void AttachTryButtonEvent(GameObject[] windows)
	{
		// Subscribes OnPutOnButtonPressed to each window's TryButton, skipping windows or buttons
		// that are missing.
		for (int i = 0; i < windows.Length; ++i)
		{
			if (windows[i] != null)
			{
				Transform tryButton = windows[i].transform.FindChild("TryButton");
				if (tryButton != null)
				{
					tk2dButton tryButton2d = tryButton.GetComponent<tk2dButton>();
					tryButton2d.ButtonPressedEvent += OnPutOnButtonPressed;//Wear
				}
			}
		}
	}

	void Update()
	{
		// Does nothing on the confirm screen. Otherwise a drag rotates the current model at a
		// fixed speed in the drag direction and a flick starts a spin that decays. The money label
		// is refreshed every frame, and the animators are resynced once after each part change.
		if (confirmScreen)
		{
			return;
		}

		if (playerRotationDragAndFlickArea == null)
		{
			return;
		}

		var drag = playerRotationDragAndFlickArea.GetComponent<Drag>();
		if (drag.MouseDrag)
		{
			if (drag.Delta.x != 0.0f)
			{
				float deltaX = drag.Delta.x / Utility.GetResolutionScale().x;
				// Dividing by its own magnitude leaves only the sign, +1 or -1, so the rotation
				// speed does not depend on how far the finger moved.
				float inputMouseMoveX = deltaX / Mathf.Abs(deltaX);
				GetPlayer().transform.Rotate(0, inputMouseMoveX * this.dragRotationSpeed * Time.deltaTime, 0);
			}
		}

		var flick = playerRotationDragAndFlickArea.GetComponent<Flick>();
		if (flick.MouseFlick)
		{
			if (flick.TouchDelta.x != 0.0f)
			{
				float deltaX = flick.TouchDelta.x / Utility.GetResolutionScale().x;
				float inputMouseMoveX = deltaX / Mathf.Abs(deltaX);
				//rotate the model
				this.rot = inputMouseMoveX * this.flickRotationSpeed * Time.deltaTime;
				Debug.Log("FlickRot = " + this.rot);
				Debug.Log("Flick_Time.deltaTime = " + Time.deltaTime);
				Debug.Log("FlickRotationSpeed = " + this.flickRotationSpeed);
			}
		}
		//passive rotation of the model
		if (Mathf.Abs(this.rot) > 0.0f)
		{
			GetPlayer().transform.Rotate(0, rot, 0);
			// A spin of 10 with a scale of 0.9 turns 10, then 9, then 8.1 degrees on the following
			// frames.
			rot *= this.flickDecelerationScale;
		}

		m_GUIPlayerMoneyText.text = Singleton<Game>.Instance.PlayerMoney.ToString();

		if (this.animeFlg == false)
		{
			this.SetAnimationPlay();
			this.animeFlg = true;
		}			
	}

	/* 
	 * 動的更新処理 
	 */

	#region スプライト変更
	/// <summary>
	/// 該当アイテム画像のスプライト名を遷移するTypeに合わせて変更する
	/// </summary>
	public void UpdateThumnail(
		GameObject[] itemWindowObject,ItemTypes itemType, int modelIndex,
		int textureIndex, int row)
	{
		// The sprite name is base + model + "_" + texture, so model 3 texture 2 gives base +
		// "03_02". Skins swap the order to texture first, then model.
		GameObject thumnailObject = itemWindowObject[row].transform.FindChild("Thumnail").gameObject;
		tk2dSprite thumnailSprite = thumnailObject.GetComponent<tk2dSprite>();
		string[] itemSpriteNames = Singleton<Game>.Instance.ItemInfoTable_.GetItemSpriteNameBases(gender);

		// 画像の名前を反映する（二次元目、三次元目のデータを文字列に変換して、該当画像とマッチさせている
		string spriteName = itemSpriteNames[(int)itemType] + modelIndex.ToString("00") + "_" + textureIndex.ToString("00");
		if (itemType == ItemTypes.SKIN)
		{
			spriteName = itemSpriteNames[(int)itemType] + textureIndex.ToString("00") + "_" + modelIndex.ToString("00");
		}
		thumnailSprite.SetSprite(spriteName);
	}
	#endregion
}
