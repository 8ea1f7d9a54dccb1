/*
 * Loads a text asset from Resources for the current language, where each line is one page, and
 * writes one page into the Text component on the same object. GetPages caches the split lines and
 * reloads them only when the file name or LanguageManager's language changes, so LoadText can be
 * called again after switching either one. The static GetLocalizationText skips that cache and
 * reads the file on every call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 言語別のテキストファイル（Resources/Text/jp/… または Text/en/…）から、同じオブジェクトのTextに文言を入れる。
/// ファイルは1行が1ページ。行の中の「\n」（バックスラッシュとn）は改行になる。
/// </summary>
public class AutoTextSetter : MonoBehaviour
{
	// Text/<言語>/ より下のファイル名（拡張子なし）
	[SerializeField]
	private string textFileName;

	[SerializeField]
	private int page;

	private string[] pages;
	private string loadedFileName;
	private SystemLanguage loadedLanguage;

	void Awake()
	{
		if (!string.IsNullOrEmpty(textFileName))
		{
			LoadText(page);
		}
	}

	// 今のファイルのページ数
	public int PageNum
	{
		get { return GetPages().Length; }
	}

	// 最後のページを表示しているか
	public bool IsLasPage
	{
		// With an empty or missing file PageNum is 0, so every page from -1 up counts as the last
		// page and NextPage does nothing.
		get { return page >= PageNum - 1; }
	}

	public void NextPage()
	{
		if (!IsLasPage)
		{
			LoadText(page + 1);
		}
	}

	// 今のファイルのpageページ目を表示する
	public void LoadText(int page)
	{
		// The page number is stored even when it is out of range, because IsLasPage and NextPage
		// work from it.
		this.page = page;
		string[] p = GetPages();
		// An out-of-range page clears the text instead of throwing. For example, page 5 of a
		// three-line file shows an empty string.
		SetText((page >= 0 && page < p.Length) ? p[page] : string.Empty);
	}

	public void LoadText(int page, string fileName)
	{
		textFileName = fileName;
		LoadText(page);
	}

	public void setTextFileName(string fileName)
	{
		LoadText(0, fileName);
	}

	public void setTextFileName(string fileName, int page)
	{
		LoadText(page, fileName);
	}

	public void SetTextColor(Color color)
	{
		Text text = GetComponent<Text>();
		if (text != null)
		{
			text.color = color;
		}
	}

	/// <summary>
	/// fileNameのindex行目を今の言語で返す。indexが0～count-1の外やファイルが無い時は空文字
	/// </summary>
	public static string GetLocalizationText(string fileName, int index, int count)
	{
		// count is checked before the file is read, so an index at or past count returns empty
		// even when the file has that line.
		if (index < 0 || index >= count)
		{
			return string.Empty;
		}
		string[] p = ReadPages(fileName);
		return index < p.Length ? p[index] : string.Empty;
	}

	private string[] GetPages()
	{
		SystemLanguage language = LanguageManager.Instance.inLanguage;
		if (pages == null || loadedFileName != textFileName || loadedLanguage != language)
		{
			pages = string.IsNullOrEmpty(textFileName) ? new string[0] : ReadPages(textFileName);
			loadedFileName = textFileName;
			loadedLanguage = language;
		}
		return pages;
	}

	private void SetText(string str)
	{
		Text text = GetComponent<Text>();
		if (text != null)
		{
			text.text = str;
		}
	}

	private static string[] ReadPages(string fileName)
	{
		// 日本語以外は英語
		string language = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) ? "jp" : "en";
		TextAsset asset = Resources.Load("Text/" + language + "/" + fileName) as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("text file not found: " + language + "/" + fileName);
			return new string[0];
		}
		// CRLF becomes LF first, and then trailing newlines are removed so that a final newline
		// adds no empty last page. For example, "a\r\nb\r\n" gives ["a","b"].
		string[] lines = asset.text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			// A literal backslash followed by n inside a line becomes a real line break within
			// that page.
			lines[i] = lines[i].Replace("\\n", "\n");
		}
		return lines;
	}
}
