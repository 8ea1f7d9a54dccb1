/*
 * ClubSetHosei is one serializable row of a club set's correction values, effects and price, and
 * ClubSetHoseiTable is a singleton holding the Inspector-filled rows, looked up by set number.
 */
using UnityEngine;
using System;

[Serializable]
public class ClubSetHosei
{
    public string name;					// 名前
    public int controlHosei;			// 操作性の補正値
    public int powerHosei;				// 飛距離の補正値
    public int impactHosei;				// 飛球線方向性の補正値
    public string specialEffects;		// 特殊効果
    public float backSpinEffect;		// バックスピン特殊効果
    public float sideSpinEffect;		// サイドスピン特殊効果
    public float otherEffect;			// 他
    public int priceCoin;				// 販売価格

    public int GetImpactHosei() { return this.impactHosei; }
    /// <summary>
    /// Values are offset by 10 and clamped at 0: 14 gives 4 and 7 gives 0; the impact value is
    /// returned unchanged.
    /// </summary>
    public int GetPowerHosei(){ int hosei = this.powerHosei - 10; return (hosei >= 0) ? hosei : 0;}
    public int GetControlHosei() { int hosei = this.controlHosei - 10; return (hosei >= 0) ? hosei : 0; }
}

public class ClubSetHoseiTable : Singleton<ClubSetHoseiTable>
{
    [SerializeField]
    ClubSetHosei[] clubSetHoseiTable;

    private void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Has no bounds check, so an index past the table throws.
    /// </summary>
    public ClubSetHosei GetClubSetHosei(int index)
    {
        return clubSetHoseiTable[index];
    }

    public int GetClubSetHoseiLength()
    {
        return clubSetHoseiTable.Length;
    }
}
