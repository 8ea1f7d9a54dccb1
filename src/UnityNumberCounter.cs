/*
 * Formats numbers into a UI Text with a fixed prefix and suffix, and parses them back. Each setter
 * finds the Text if none was assigned, writes the formatted number, records it, and then wraps it
 * with the prefix and suffix. The getters strip those again before parsing.
 */
using UnityEngine;

public class UnityNumberCounter : MonoBehaviour {

	[Header("セットしてなくても動く（セットすると処理負荷を下げることができる")]
	[SerializeField]
	private UnityEngine.UI.Text numberText;
	[SerializeField]
	[Header("0埋めをするか否か")]
	private bool zeroFill;
	private float setNum;
	[SerializeField]
	[Header("接頭語")]
	private string prefix = string.Empty;
	[Header("接尾語")]
	[SerializeField]
	private string suffix = string.Empty;

	[SerializeField]
	[Header("桁数")]
	private int digit = 1;

	[Header("小数点第何位まで表示するか")]
	[SerializeField]
	private int decimalPlaces = 2;


	// Use this for initialization
	void Awake () {

		SerchTextObjct();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	        	
	}

	/// <summary>
	/// コンポーネントをさがす。
	/// </summary>
	void SerchTextObjct()
	{
		// テキストコンポーネントがない場合探しに行く
		if(numberText == null)
		{
			numberText = gameObject.GetComponent<UnityEngine.UI.Text>();
		}
	}

	void SetUp()
	{
		// Wraps whatever the setter just wrote, so each setter must write the bare number first or
		// the prefix and suffix would stack.
		numberText.text = prefix + numberText.text + suffix ;
	}

	/// <summary>
	/// 数値を設定する
	/// </summary>
	/// <param name="num">設定する数値。</param>
	public void SetNum(int num)
	{
		SerchTextObjct();

		// With zeroFill on, pads with leading zeros up to digit places.
		numberText.text = zeroFill ? num.ToString("D" + digit.ToString()) : num.ToString();
		setNum = num;
		SetUp();
	}
	/// <summary>
	/// 数値を設定する
	/// 小数点第二位まで
	/// </summary>
	/// <param name="num">設定する数値。</param>
	public void SetNum(float num)
	{
		SerchTextObjct();
		
		// With decimalPlaces = 2, 3.14159 becomes 3.14.
		numberText.text = num.ToString("f" + decimalPlaces.ToString());
		setNum = num;
		SetUp();
	}

	public void SetNum(float num, int _decimalPlaces)
	{
		SerchTextObjct();
		
		numberText.text = num.ToString("f" + _decimalPlaces.ToString());
		setNum = num;
		SetUp();
	}

	public void SetNum(int num,string format)
	{
		SerchTextObjct();
		
		numberText.text = num.ToString(format);
		setNum = num;
		SetUp();
	}

	/// <summary>
	/// テキストを理のままセットする
	/// </summary>
	/// <param name="text">テキスト.</param>
	public void SetText(string text)
	{
		SerchTextObjct();
		
		// Unlike the SetNum overloads, this adds no prefix or suffix.
		numberText.text = text;
	}

	public string GetText()
	{
		return numberText.text;
	}

	public int GetNumberInt()
	{
		// Parsing throws when the stripped text is not a plain number, for example after SetText
		// with words in it.
		return int.Parse(GetNumberString());
	}

	public float GetNumberFloat()
	{
		return float.Parse(GetNumberString());
	}

	string GetNumberString()
	{
		string returnStr = numberText.text;
		if(suffix != string.Empty)
		{
			// Replace removes every occurrence, not only the ends: with suffix "x", "10x" becomes
			// "10", but a suffix that also appears inside the number would be removed there too.
			returnStr = returnStr.Replace(suffix,string.Empty);
		}
		
		if(prefix != string.Empty)
		{
			returnStr = returnStr.Replace(prefix,string.Empty);
		}
		
		return returnStr;
	}
}
