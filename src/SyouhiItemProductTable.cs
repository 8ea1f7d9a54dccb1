/*
 * Rebuilds the consumable item info table from text assets in the app's chosen language, keeping
 * only each entry's duration type from the serialized table. Reading ItemInfoTable triggers that
 * rebuild, while ProductTable returns the serialized products untouched.
 */
using UnityEngine;

// 消費アイテムがproductTableが参照する
// １個の消費アイテムをproductTableに入れた後、この関数たちを通してアプリの言語選択によって語学を反映する

public class SyouhiItemProductTable : MonoBehaviour {

    const string select_Japanese = "jp";
    const string select_English = "en";

    const string itemTextDirectory = "Text/";
    const string itemNameText = "item_name_";
    const string itemDescriptionText = "item_description_";
    const string itemNameSprite = "item_thum_";

    [SerializeField]
    SyouhiItem.ItemInfo[] syouhiItemInfoTable;
    [SerializeField]
    SyouhiItem.Product[] syouhiItemProductTable;

    bool flg;

    public SyouhiItem.ItemInfo[]    ItemInfoTable {
        get {
            // flg is cleared after every read, so each access to ItemInfoTable reruns OnWright and
            // reloads the text.
            if (flg == false) OnWright();
            flg = false;

            return syouhiItemInfoTable; 
        }
    }

    public SyouhiItem.Product[]     ProductTable { get { return syouhiItemProductTable; } }

	/// <summary>
	/// アプリの言語選択によって語学を反映する
	/// </summary>
	void OnWright() {

        string str = null;
        int i = 0;

        string st = select_Japanese;

        // Any language other than Japanese uses the en folder.
        if (LanguageManager.Instance.inLanguage != SystemLanguage.Japanese) st = select_English;

        str = itemTextDirectory + st + "/" + itemNameText;

        // If no name asset exists for index 0, the table is left as serialized.
        if (Resources.Load(str + i) == false) return;

        do
        {
            SyouhiItem.ItemInfo info = new SyouhiItem.ItemInfo();
            info.type = (SyouhiItem.Types)i;

            TextAsset obj = Resources.Load(str + i) as TextAsset;
            info.name = obj.text;

            str = itemTextDirectory + st + "/" + itemDescriptionText;
            obj = Resources.Load(str + i) as TextAsset;
            info.explanation = obj.text;

            // The index is zero-padded to two digits, so 3 gives item_thum_03 and 12 gives
            // item_thum_12.
            info.spriteName = itemNameSprite + string.Format("{0, 0}", i).PadLeft(2, '0');
            info.durationType = syouhiItemInfoTable[i].durationType;

            syouhiItemInfoTable[i] = info;

            i++;

            str = itemTextDirectory + st + "/" + itemNameText;

        } while (i <= (syouhiItemInfoTable.Length - 1));

        st = select_English;
        i = 0;
        flg = true;
    } 
}
