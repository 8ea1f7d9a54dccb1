/*
 * Replay-storage helpers. They make sure the per-course, per-hole replay directory exists and
 * build a filename prefix from course, hole and score. They also write and read a Vector3 as three
 * consecutive floats, so reads must follow the same x, y, z order as writes.
 */
using System.IO;
using UnityEngine;


/// <summary>
/// BinaryWriterのヘルパークラス
/// </summary>
public class BinaryWriterHelp
{

    /// <summary>
    /// replayデータを残したPath内にディレクトリを作成する
    /// </summary>
    /// <param name="courseIndex">ゴルフコースindex</param>
    /// <param name="holeIndex">ホールindex</param>
    public static void CreateReplayDirectory(int courseIndex, int holeIndex)
    {
        string path = Game.GetReplayDataPath(courseIndex, holeIndex);
        if (!Directory.Exists(path))
        {
            // The Exists check only skips the call. CreateDirectory also creates any missing
            // parent folders.
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// replayデータを残す為のファイル名を作る
    /// </summary>
    /// <param name="course">コース番号</param>
    /// <param name="hole">ホール番号</param>
    /// <param name="score">成績</param>
    /// <returns>生成したファイル名</returns>
    public static string ReplayDataFileName(int course, int hole, int score)
    {
        //---------		
        //ファイル名
        //---------
        string name = string.Empty;

        //Course
        name += "Course" + course.ToString() + "_";

        //Hole
        name += "Hole" + (hole + 1).ToString("D2") + "_";


        //Score
        if (score >= 0)
        {
            // Example: course 2, hole index 0 and score -3 give "Course2_Hole01_M3_". A score of 4
            // gives "P4_". A score of 0 meets both tests and gives "PM0_".
            name += "P";
        }
        if (score <= 0)
        {
            name += "M";
        }
        name += Mathf.Abs(score).ToString() + "_";

        return name;
    }

    public static void WriteVectorParams(BinaryWriter writer, Vector3 vec)
    {
        // Each float takes four bytes, so a vector takes twelve bytes in x, y, z order.
        // ReadVectorParams reads them back in the same order.
        writer.Write(vec.x);
        writer.Write(vec.y);
        writer.Write(vec.z);
    }


    public static Vector3 ReadVectorParams(BinaryReader reader)
    {
        Vector3 vec = new Vector3();

        vec.x = reader.ReadSingle();
        vec.y = reader.ReadSingle();
        vec.z = reader.ReadSingle();

        return vec;
    }
}
