using System.IO;
using System.Text;
using System.Xml.Serialization;


using UnityEngine;


/// <summary>
/// XML ファイルの入出力を行う。
/// </summary>
public class XmlUtil{

	/// <summary>
	/// C# のオブジェクトを XML データへと変換し、指定されたファイル名で XML ファイルとして出力。
	/// <br/> 変換処理と同時に変換されたデータを戻り値として返却。
	/// </summary>
	/// <returns>入力されたデータ</returns>
	/// <param name="filename">XML データの出力先となるファイルのパス</param>
	/// <param name="data">XML データへと変換したいデータ</param>
	public static T Serialize<T>(string filename, T data)
	{
		// FileMode.Create replaces any existing file. The data passed in is returned unchanged.
		using (FileStream wfs = new FileStream(filename, FileMode.Create))
		{
			using(StreamWriter sw = new StreamWriter(wfs,Encoding.UTF8))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				serializer.Serialize(sw, data);
			}
		}
		return data;
	}

	/// <summary>
	/// XML ファイルを読み込み、C# のオブジェクトに変換して返却。
	/// </summary>
	/// <param name="filename">XML ファイルの入力先のパス</param>
	public static T Deserialize<T>(string filename)
	{
		// FileMode.Open throws if the file does not exist.
		using (FileStream rfs = new FileStream(filename, FileMode.Open))
		{
            using (StreamReader sr =  new StreamReader(rfs, Encoding.UTF8))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				return (T)serializer.Deserialize(sr);
			}
		}
	}

	public static T DeserializeFromResources<T>(string filename)
	{
		// The path is relative to a Resources folder and has no extension. If the asset is missing
		// or is not text, textasset is null and ToString throws.
		TextAsset textasset = Resources.Load(filename) as TextAsset;

		XmlSerializer serializer = new XmlSerializer(typeof(T));

		StringReader sr = new StringReader(textasset.ToString());

		T result = (T)serializer.Deserialize(sr);

		sr.Close();

		return result;
	}

}
