/*
 * Holds the replay data for one hole: the shots in playing order, the wind speed level and wind
 * direction index, and a forced cup-in flag, and converts them to and from a binary stream.
 * WriteParams writes a version float, the shot count, each shot through
 * ShotReplayParams.WriteShotParams, and then the two wind ints. ReadParams must consume the same
 * fields in the same order, so any change to one method needs the same change in the other. The
 * forced cup-in flag is kept in memory only, because neither method writes or reads it.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections.Generic;

[Serializable]
public class HoleReplayParams
{
    /// <summary>
    /// リプレイのバージョン情報
    /// </summary>
    private static readonly float ReplayVersion = 1.0f;

    /// <summary>
    /// 打つごとのショット情報
    /// </summary>
    private List<ShotReplayParams> shotReplayParamsContainer;

    /// <summary>
    /// 風の強さ
    /// </summary>
    private int windSpeedLevel;

    /// <summary>
    /// 風の方向
    /// </summary>
    private int windDirectionIndex;

    /// <summary>
    /// 打つごとのショット情報
    /// </summary>
    public List<ShotReplayParams> ShotReplayParamsContainer
    {
        get { return shotReplayParamsContainer; }
        set { shotReplayParamsContainer = value; }
    }

    /// <summary>
    /// 風の強さ
    /// </summary>
    public int WindSpeedLevel
    {
        get { return windSpeedLevel; }
        set { windSpeedLevel = value; }
    }

    /// <summary>
    /// 風の方向
    /// </summary>
    public int WindDirectionIndex
    {
        get { return windDirectionIndex; }
        set { windDirectionIndex = value; }
    }

    /// <summary>
    /// カップインを強制したかどうか.
    /// </summary>
    private bool isForcedCupIn;

    public bool IsForcedCupIn
    {
        get { return isForcedCupIn; }
        set { isForcedCupIn = value; }
    }

    //コンストラクタ
    public HoleReplayParams()
    {
        this.shotReplayParamsContainer = new List<ShotReplayParams>();
        // A new instance starts with an empty shot list, so ReadParams can append to it directly.
        this.isForcedCupIn = false;
    }

    /// <summary>
    /// パラメータ書きこみ
    /// </summary>
    /// <param name="writer">BinaryWriterインスタンス</param>
    public void WriteParams(BinaryWriter writer)
    {
        // 情報書きこみ.
        writer.Write(HoleReplayParams.ReplayVersion);

        // The count comes before the shots so that ReadParams knows how many shot blocks to read.
        writer.Write(this.shotReplayParamsContainer.Count);
        foreach (var shotReplayParams in this.shotReplayParamsContainer)
        {
            shotReplayParams.WriteShotParams(writer);
        }

        // 風の情報を書き込み
        writer.Write(this.windSpeedLevel);
        // The wind values follow all the shots, so the reader can reach them only after reading
        // every shot.
        writer.Write(this.windDirectionIndex);
    }

    /// <param name="reader">BinaryReaderインスタンス</param>
    /// <returns>読みこみ成功したら真、失敗したら偽</returns>
    public bool ReadParams(BinaryReader reader)
    {
        // バージョン情報を取得する
        if (HoleReplayParams.ReplayVersion != reader.ReadSingle())
        {
            Debug.LogError("リプレイのバージョンが違うため読み込めませんでした");
            // Only the version float has been consumed at this point, so the stream is left
            // partway into this hole's block.
            return false;
        }

        int holeCount = reader.ReadInt32();
        for (int shotIndex = 0; shotIndex < holeCount; shotIndex++)
        {
            ShotReplayParams shotParams = new ShotReplayParams();
            shotParams.ReadShotParams(reader);
            // Shots are appended, so calling ReadParams on an instance that already holds shots
            // adds the new shots after the old ones.
            this.shotReplayParamsContainer.Add(shotParams);
        }

        // 風情報を取得する
        this.windSpeedLevel = reader.ReadInt32();
        this.windDirectionIndex = reader.ReadInt32();

        return true;
    }
}
