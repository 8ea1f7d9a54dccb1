/*
 * Holds a whole round's replay: player name, gender, worn part indices, hair color index and one
 * HoleReplayParams per hole, and converts them to and from a binary stream. WriteParams writes a
 * version float, the name as a length-prefixed string, the gender as an int, the wear count and
 * then each part, the hair index, and the hole count followed by each hole's own block. ReadParams
 * reads the same sequence back and recreates the arrays at the lengths it reads. The two methods
 * must stay in step field by field.
 */
using UnityEngine;

using System;
using System.IO;

/// <summary>
/// リプレイに使うプレイヤーのパラメータ.
/// </summary>
[Serializable]
public class RoundReplayParams
{
    /// <summary>
    /// このリプレイのバージョン情報.
    /// </summary>
    private static readonly float ReplayVersion = 1.0f;

    /// <summary>
    /// プレイヤー名.
    /// </summary>
    private string name;

    public string Name
    {
        get { return this.name; }
        set { this.name = value; }
    }

    /// <summary>
    /// プレイヤーの性別.
    /// </summary>
    [SerializeField]
    private Player.Gender gender;

    public Player.Gender Gender
    {
        get { return this.gender; }
        set { this.gender = value; }
    }

    /// <summary>
    /// 現在装着するアイテム.
    /// </summary>
    [SerializeField]
    private int[] currentWearParts;

    public int[] CurrentWearParts
    {
        get { return this.currentWearParts; }
        set { this.currentWearParts = value; }
    }

    /// <summary>
    /// 女の子用髪色の指定のインデックス.
    /// </summary>
    [SerializeField]
    private int currentHairColorIndex;

    public int CurrentHairColorIndex
    {
        get { return this.currentHairColorIndex; }
        set { this.currentHairColorIndex = value; }
    }

    /// <summary>
    /// HoleReplayParamsのコンテナ.
    /// </summary>
    private HoleReplayParams[] holeReplayParamsContainer;

    public HoleReplayParams[] HoleReplayParamsContainer
    {
        get { return this.holeReplayParamsContainer; }
        set { this.holeReplayParamsContainer = value; }
    }

    /// <summary>
    /// バイナリに情報を書きこむ.
    /// </summary>
    /// <param name="writer">書きこむ先</param>
    public void WriteParams(BinaryWriter writer)
    {
        // バージョン情報.
        writer.Write(RoundReplayParams.ReplayVersion);

        // 基本情報書きこみ.
        writer.Write(this.name);
        // The gender is written as its int value and cast back on reading.
        writer.Write((int)this.gender);

        // 装着アイテム書きこみ.
        writer.Write(this.currentWearParts.Length);
        foreach (var wear in this.currentWearParts)
        {
            writer.Write(wear);
        }
        writer.Write(this.currentHairColorIndex);

        // ホールごとの情報書きこみ.
        writer.Write(this.holeReplayParamsContainer.Length);
        foreach (var holeReplayParams in this.holeReplayParamsContainer)
        {
            // Each hole writes its own version float, so the stream contains a version marker at
            // the start of every hole block.
            holeReplayParams.WriteParams(writer);
        }
    }

    /// <summary>
    /// バイナリから情報を読みこむ.
    /// </summary>
    /// <param name="reader">読みこむ先</param>
    /// <returns>読みこみ成功したら真、失敗したら偽</returns>
    public bool ReadParams(BinaryReader reader)
    {
        // バージョン情報を取得する
        if (RoundReplayParams.ReplayVersion != reader.ReadSingle())
        {
            Debug.LogError("リプレイのバージョンが違うため読み込めませんでした");
            return false;
        }

        // 基本情報を取得する
        this.name = reader.ReadString();
        // The gender int is cast without a range check.
        this.gender = (Player.Gender)reader.ReadInt32();

        // 装着アイテムを取得する
        int itemCount = reader.ReadInt32();
        // The wear array is recreated at the stored length, replacing any earlier array, so it can
        // differ from ten.
        this.currentWearParts = new int[itemCount];
        for (var itemIndex = 0u; itemIndex < itemCount; itemIndex++)
        {
            this.currentWearParts[itemIndex] = reader.ReadInt32();
        }
        this.currentHairColorIndex = reader.ReadInt32();

        // ホールの数だけ読み込み.
        int holeCount = reader.ReadInt32();
        // The hole array is recreated at the stored count, and each hole reads its own block in
        // turn.
        this.holeReplayParamsContainer = new HoleReplayParams[holeCount];
        for (int holeIndex = 0; holeIndex < holeCount; holeIndex++)
        {
            this.holeReplayParamsContainer[holeIndex] = new HoleReplayParams();
            // The bool result is not checked; if a hole's version does not match, that hole stays
            // empty and reading continues from the current stream position.
            this.holeReplayParamsContainer[holeIndex].ReadParams(reader);
        }

        return true;
    }

    /// <summary>
    /// Allocates the wear array with ten zeroed slots, so it can be filled by index before
    /// WriteParams needs it.
    /// </summary>
    public void PrepareCurrentWearParts()
    {
        this.currentWearParts = new int[10];
    }
}
