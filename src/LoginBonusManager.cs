/*
 * Grants a daily login bonus from a seven-slot cycle once the network bonus check reports a
 * positive day count, shows the stamped calendar and the reward, and saves the game. Awake builds
 * a label, sprite and sprite-collection table for each slot from the item table and itemNumStatus.
 * OnEnable clears the stamps, asks the event manager for the bonus time and starts
 * WaitConnectionBonus. That coroutine waits for the connection and any pending presents, then
 * reads the cycle position from EventBonusNum.
 */
using UnityEngine;
using System;
using System.Collections;
using NCMB;
using System.Collections.ObjectModel;

public class LoginBonusManager : MonoBehaviour {
    const string coinName = "コイン";
    const string coinSpriteName = "coin_thum";

    /// <summary>
    /// The value of itemNumStatus indexes itemNumName and coinNumName, so ONE selects ×1 and 100
    /// coins, and FIVE selects ×5 and 500.
    /// </summary>
    enum ITEM_NUM
    {
        ONE,
        TWO,
        THREE,
        FOUR,
        FIVE,
    };

    [SerializeField]
    private GameObject loginBonusList;
    [SerializeField]
    private GameObject loginBonusDialog;
    [SerializeField]
    private GameObject[] getLog;
    [SerializeField]
    private GameObject doubleGetLog;
    [SerializeField]
    private UnityEngine.UI.Text itemName;
    [SerializeField]
    private tk2dSprite itemSprite;
    [SerializeField]
    private tk2dSpriteCollectionData[] collection;
    [SerializeField]
    private SyouhiItemProductTable itemTable;
    [SerializeField]
    private ITEM_NUM itemNumStatus;
    [SerializeField]
    private PresentDialog presentDialog;

    private int bonusNum;
    private int dayNum;
    private readonly ReadOnlyCollection<string> itemNumName = Array.AsReadOnly(new string[] { "×1", "×2", "×3", "×4", "×5",});
    private readonly ReadOnlyCollection<string> coinNumName = Array.AsReadOnly(new string[] { "100", "200", "300", "400", "500" });
    /// <summary>
    /// Maps a cycle slot to an owned-item index; only slots 0, 2, 3, 4 and 6 are read, since slots
    /// 1 and 5 pay coins.
    /// </summary>
    private readonly ReadOnlyCollection<int> itemNumber = Array.AsReadOnly(new int[] { 0, 0, 2, 3, 1, 0, 4 });
    private string[] itemNameBox = new string[7];
    private string[] itemSpriteBox = new string[7];
    private tk2dSpriteCollectionData[] collectionBox = new tk2dSpriteCollectionData[7];

    void Awake()
    {
        // Slots 1 and 5 are coin rewards, and slot 5 pays twice the coin amount; item slots 0, 2,
        // 3, 4 and 6 take ItemInfoTable entries 0, 2, 3, 1 and 4, in that order.
        itemNameBox[0] = itemTable.ItemInfoTable[0].name + itemNumName[(int)itemNumStatus];
        itemNameBox[1] = coinNumName[(int)itemNumStatus] + coinName;
        itemNameBox[2] = itemTable.ItemInfoTable[2].name + itemNumName[(int)itemNumStatus];
        itemNameBox[3] = itemTable.ItemInfoTable[3].name + itemNumName[(int)itemNumStatus];
        itemNameBox[4] = itemTable.ItemInfoTable[1].name + itemNumName[(int)itemNumStatus];
        itemNameBox[5] = (int.Parse(coinNumName[(int)itemNumStatus]) * 2).ToString() + coinName;
        itemNameBox[6] = itemTable.ItemInfoTable[4].name + itemNumName[(int)itemNumStatus];

        itemSpriteBox[0] = itemTable.ItemInfoTable[0].spriteName;
        itemSpriteBox[1] = coinSpriteName;
        itemSpriteBox[2] = itemTable.ItemInfoTable[2].spriteName;
        itemSpriteBox[3] = itemTable.ItemInfoTable[3].spriteName;
        itemSpriteBox[4] = itemTable.ItemInfoTable[1].spriteName;
        itemSpriteBox[5] = coinSpriteName;
        itemSpriteBox[6] = itemTable.ItemInfoTable[4].spriteName;

        collectionBox[0] = collection[0];
        collectionBox[1] = collection[1];
        collectionBox[2] = collection[0];
        collectionBox[3] = collection[0];
        collectionBox[4] = collection[0];
        collectionBox[5] = collection[1];
        collectionBox[6] = collection[0];
    }

	void OnEnable () {

        // Stamps are cleared on every enable, so only the days of the current cycle are redrawn
        // later.
        for (int i = 0; i < getLog.Length; ++i)
        {
            getLog[i].SetActive(false);
        }
        NCMBEventManager.Instance.GetNiftyBonusTime();
        StartCoroutine("WaitConnectionBonus");
	}

	void Update () {
	
	}

    void closeDialog()
    {
        SetActive(false);
    }

    void SetActive(bool active)
    {
        loginBonusList.SetActive(active);
        loginBonusDialog.SetActive(active);
    }

    IEnumerator WaitConnectionBonus()
    {
        while (NCMBEventManager.Instance.IsSyncConnecting())
        {
            yield return null;
        }

        // Without a prepared network no bonus is given and nothing is saved.
        if (!NCMBEventManager.Instance.IsPreparedNetwork())
        {
            yield break;
        }

        // Holds the bonus back while the present dialog is open or coin presents are still
        // pending, so the two dialogs do not overlap.
        while (presentDialog.IsEnable()
            || NCMBEventManager.Instance.IsExistCoinPresent()
            || NCMBEventManager.Instance.IsExistPersonalCoinPresent())
        {
            yield return null;
        }

        dayNum = NCMBEventManager.Instance.BonusPassTime(Singleton<Game>.Instance.SystemData.NowDayTime);
        
        if (0 < dayNum)
        {
            Singleton<Game>.Instance.SystemData.EventNum = NCMBEventManager.Instance.EventCourseDay;

            // Position in the seven-slot cycle: EventBonusNum 8 gives slot 1, so stamps 0 and 1
            // are shown and, with itemNumStatus ONE, 100 coins are added. getLog needs at least
            // seven entries.
            bonusNum = Singleton<Game>.Instance.SystemData.EventBonusNum % 7;
            for (int i = 0; i < bonusNum + 1; i++)
            {
                getLog[i].SetActive(true);
            }
            itemName.text = itemNameBox[bonusNum];
            itemSprite.Collection = collectionBox[bonusNum];
            if (bonusNum != (int)ITEM_NUM.TWO && bonusNum != 5)
            {
                doubleGetLog.SetActive(true);
            }
            else
            {
                doubleGetLog.SetActive(false);
            }
            itemSprite.SetSprite(itemSpriteBox[bonusNum]);
            SetActive(true);

            // Item slots add a fixed five of the mapped item; coin slots add the coin amount,
            // doubled for slot 5.
            if (bonusNum != (int)ITEM_NUM.TWO && bonusNum != 5)
            {
                Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[itemNumber[bonusNum]] += 5;
            }
            else
            {
                if (bonusNum != 5)
                {
                    Singleton<Game>.Instance.PlayerMoney += int.Parse(coinNumName[(int)itemNumStatus]);
                }
                else
                {
                    Singleton<Game>.Instance.PlayerMoney += int.Parse(coinNumName[(int)itemNumStatus]) * 2;
                }
            }

            // The grant day and the advanced counter are saved together, so the next grant starts
            // from the following slot.
            Singleton<Game>.Instance.SystemData.BonusDayTime = Singleton<Game>.Instance.SystemData.NowDayTime;
            bonusNum = (++Singleton<Game>.Instance.SystemData.EventBonusNum);
            Singleton<Game>.Instance.Save();
        }

        yield break;
    }
}
