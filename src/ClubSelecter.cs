/*
 * Holds per-club tables for angle, power, travel length, allowed grounds and shot-area scale, all
 * indexed by the Club.Type value, and tracks the selected club. Start first computes
 * PowerSaveLimit from the player's ability power plus the worn club set's power correction, then,
 * under the EvenIron tournament limit, clears the ground flags of several indices. NextClub and
 * PrevClub step through club indices with wrap-around until one accepts the ball's current ground
 * and contact object, and ChangeClub then shows the matching model with its texture. The power
 * getters scale table values by PowerSaveLimit, so they rely on Start having run.
 */
using UnityEngine;

public class ClubSelecter : MonoBehaviour
{
    public enum WeightType
    {
        Middle,
        Light,
        Heavy,
    };
    [SerializeField]
    private WeightType weightType;

    [SerializeField]
    private const float maxMagnification = 2.4255f;
    private const float mathMagnification = 0.0245f;

    /// <summary>
    /// Divisor for the power getters: a table value of 230 with PowerSaveLimit 1.43 yields 1.43.
    /// </summary>
    private const float PowerSave = 230;
    /// <summary>
    /// Upper end of the Default interpolation while player power is at most pointMax; PowerSaveMin
    /// is the lower end and also the floor.
    /// </summary>
    private const float PowerSaveMax = 1.43f;
    private const float PowerSaveMin = 1f;
    /// <summary>
    /// Cap on ability points; GetLife and GetMaxLife also return it for every club.
    /// </summary>
    private const int pointMax = 99;

    /// <summary>
    /// These arrays are indexed by (int)Club.Type, and cycling can visit every index from 0 to
    /// Num-1, so each needs that many entries.
    /// </summary>
    [SerializeField]
    private float[] clubAngle;
    [SerializeField]
    private float[] clubPower;
    [SerializeField]
    private Club.EffectiveGroundTypes[] effectiveGroundTypes;
    [SerializeField]
    private float[] clubMigrationLength;

    /// <summary>
    /// Starts at enum value 0 until ChangeClub or cycling sets it.
    /// </summary>
    private Club.Type mSelectType;

    [SerializeField]
    private Club.InnerScaleTableElement[] innerScaleTable;



    // Use this for initialization
    private void Awake()
    {
        // Num is the enum's count value, so a class type equal to it is reset to Zero.
        if (Singleton<Game>.Instance.ClassType == CourseSelect.CourseTypes.Num)
        {
            Singleton<Game>.Instance.ClassType = CourseSelect.CourseTypes.Zero;
        }
    }

    /// <summary>
    /// Chooses which formula InitPower_Save uses to build PowerSaveLimit.
    /// </summary>
    enum MagnificationType
    {
        Default,
        Ones,
        Array,
    }

    [SerializeField]
    private MagnificationType m_MagnificationType;
    [SerializeField]
    private float OnesMagnification;
    [SerializeField]
    private float[] ArrayMagnification;

    /// <summary>
    /// Written by InitPower_Save and read by every power getter; it ends up at 1 or more.
    /// </summary>
    public float PowerSaveLimit;

    void InitPower_Save()
    {
        // Ability power plus the power correction of the club set at index 0 of the parts worn for
        // the player's gender; that correction is powerHosei minus 10, clamped at 0.
        int player_power =
            Singleton<Game>.Instance.PlayerData.AbilityPower +
            Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(
                Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(
                    Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[0]).GetPowerHosei();

        // In the tutorial power is 0, so Default gives rate 0 and a limit of exactly 1.
        if (Singleton<Game>.Instance.GameMode == GameModes.Tutorial)
        {
            player_power = 0;
        }

        int loop_num = player_power;

        int get_power_hosei =
            Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(
                Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(
                    Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[0]).GetPowerHosei();
        float mag = 2.4499998f;
        // Example: ability 95 and correction 8 give power 103, which is over 99, so max becomes
        // 107; at 99 or below max stays 99.
        int max = ((player_power <= pointMax) ? pointMax : pointMax + Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(
                Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(
                    Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[0]).GetPowerHosei());
        // At or below 99 points the top is 1.43; above that the correction, scaled by a fixed
        // factor, is added to 1.43.
        float powerMax = (player_power <= pointMax) ? PowerSaveMax : get_power_hosei * 0.0086666666666666666f + PowerSaveMax;
        // Share of powerMax per point, used only by the Ones formula.
        float baseLimit = powerMax / max;
        switch (m_MagnificationType)
        {
            case MagnificationType.Default:
                // Example: power 50 and max 99 give rate about 0.505, and Lerp(1, 1.43, 0.505)
                // gives about 1.217.
                float rate = (float)player_power / (float)max;//割合

                float powerSaveMode = Mathf.Lerp(PowerSaveMin, powerMax, rate);

                PowerSaveLimit = powerSaveMode;

                // Logs each club's scaled travel length; this must follow the assignment above
                // because GetPowerSaveLimit reads PowerSaveLimit.
                for (int i = 0; i < clubMigrationLength.Length; i++)
                {
                    print("パワーセーブ:" + (clubMigrationLength[i] * GetPowerSaveLimit((Club.Type)i)));
                }

                // Returns before the floor check; Mathf.Lerp clamps rate to 0..1, so the result
                // already lies between 1 and powerMax.
                return;

            case MagnificationType.Ones:
                mag = OnesMagnification;
                float num = OnesMagnification / 99;

                PowerSaveLimit = 0;
                // Adds baseLimit × 2.4255 once per power point; with power 50 and max 99 that is
                // 50 × 0.01444 × 2.4255, about 1.75.
                for (int i = 0; i < loop_num; i++)
                {
                    mag = maxMagnification - mathMagnification * (i + 1);
                    PowerSaveLimit += baseLimit * maxMagnification;
                }

                break;
            case MagnificationType.Array:
                PowerSaveLimit = 0;
                // Sums 2.4255 × ArrayMagnification[i] over the first player_power entries, so the
                // array needs at least that many.
                for (int i = 0; i < loop_num; i++)
                {
                    mag = ArrayMagnification[i];
                    PowerSaveLimit += maxMagnification * mag;
                }

                break;
        }

        // Floors the Ones and Array results at 1; power 0 leaves the sum at 0, which becomes 1.
        if (PowerSaveLimit <= PowerSaveMin)
        {
            PowerSaveLimit = PowerSaveMin;
        }
    }

    void Start()
    {
        InitPower_Save();

        // Under the EvenIron limit, indices 0 to 2, 4, 6 and 8 get all five ground flags cleared
        // for as long as this component lives.
        if (Singleton<Game>.Instance.LimitType == Game.TournamentLimitType.EvenIron)
        {
            for (int i = 0; i < effectiveGroundTypes.Length; ++i)
            {
                if (i >= 0 && i <= 2 ||
                    i == 4 || i == 6 ||
                    i == 8)
                {
                    effectiveGroundTypes[i].tee = false;
                    effectiveGroundTypes[i].fairway = false;
                    effectiveGroundTypes[i].rough = false;
                    effectiveGroundTypes[i].green = false;
                    effectiveGroundTypes[i].bunker = false;
                }
            }
        }
    }

    public void ChangeClub(Club.Type type, int clubSetNum)
    {
        try
        {
            // Num only gets logged; the type is still stored, and all models stay hidden
            // because no branch matches it.
            if (type == Club.Type.Num)
            {
                throw new System.IndexOutOfRangeException();
            }
        }
        catch (System.IndexOutOfRangeException e)
        {
            Debug.LogError(e);
        }

        // Every child model is hidden first, so at most one model group is active afterwards.
        mSelectType = type;
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
        // The range tests rely on the Club.Type declaration order: woods, then irons up to Ironsw,
        // then the putter.
        if (type >= Club.Type.Wood1 && type <= Club.Type.Wood5)
        {
            Transform t = transform.FindChild("wood00");
            t.gameObject.SetActive(true);
            Renderer r = t.gameObject.GetComponent<Renderer>();
            Material mat = r.material;
            // The set number is padded to two digits, so set 3 loads club_wood_03 and set 12 loads
            // club_wood_12.
            mat.mainTexture = (Texture2D)Resources.Load("Texture/Club/club_wood_" + string.Format("{0, 0}", clubSetNum).PadLeft(2, '0'));
            r.material = mat;
        }
        else if (type >= Club.Type.Iron3 && type <= Club.Type.Ironsw)
        {
            Transform t = transform.FindChild("iron00");
            t.gameObject.SetActive(true);
            Renderer r = t.gameObject.GetComponent<Renderer>();
            Material mat = r.material;
            mat.mainTexture = (Texture2D)Resources.Load("Texture/Club/club_iron_" + string.Format("{0, 0}", clubSetNum).PadLeft(2, '0'));
            r.material = mat;
        }
        else if (type == Club.Type.Patter)
        {
            Transform t = transform.FindChild("patter00");
            t.gameObject.SetActive(true);
            Renderer r = t.gameObject.GetComponent<Renderer>();
            Material mat = r.material;
            mat.mainTexture = (Texture2D)Resources.Load("Texture/Club/club_patter_" + string.Format("{0, 0}", clubSetNum).PadLeft(2, '0'));
            r.material = mat;
        }

        // Recorded in the game state even when the type matched no model.
        Singleton<Game>.Instance.LastUseClub = type;
    }

    public void NextClub()
    {
        ClubButtonSub(true);
    }

    /// <summary>
    /// Wraps within 0..Num-1: stepping up from Num-1 gives 0, and stepping down from 0 gives Num-1.
    /// </summary>
    int IncOrDec_loop(bool trueInc_falseDec, int i)
    {
        int next;
        if (trueInc_falseDec)
        {
            next = (i + 1) % (int)Club.Type.Num;
        }
        else
        {
            next = (i - 1 < 0)
                ? (int)Club.Type.Num - 1 : (i - 1);
        }
        return next;
    }

    void ClubButtonSub(bool plusTrue_minusFalse)
    {
        // The ground type is read once, while the contact object name is re-read for each
        // candidate.
        var currentGroundType = Singleton<StageFlowBase>.Instance.Ball.GetCurrentContactGroundType();                                            //現在乗っている地面
        int now = (int)mSelectType;                                                                    //ループ用の現在使用クラブの値
        // Starts one step from the current club and stops when it returns to it, so if no other
        // club is allowed the selection stays unchanged.
        for (int TryBeginClub = IncOrDec_loop(plusTrue_minusFalse, now);
            TryBeginClub != now;
            TryBeginClub = IncOrDec_loop(plusTrue_minusFalse, TryBeginClub))
        {
            var selectableClub = effectiveGroundTypes[TryBeginClub];            //次又は前に使用するクラブ

            //ボールがブロックしているオブジェクトの名前を取得
            var contactGameObjectName = Singleton<StageFlowBase>.Instance.Ball.ContactGameObjectName;
            if (selectableClub.ArgumentIsEffective(currentGroundType, contactGameObjectName))
            {
                mSelectType = (Club.Type)TryBeginClub;
                // Uses the player's club set number so the right texture set is loaded.
                ChangeClub(mSelectType, Singleton<StageFlowBase>.Instance.PlayerPlayer.player.clubSetNum);
                break;
            }
        }
    }

    public void PrevClub()
    {
        ClubButtonSub(false);
    }

    public void UseCurrentClub()
    {

    }

    public int RepairClub(Club.Type type, int haveMoney)
    {
        return 0;
    }

    public int RepairMoney(Club.Type type, int haveMoney)
    {
        return 0;
    }

    /// <summary>
    /// Computes the selected club's power as clubPower / 230 × PowerSaveLimit; an out-of-range
    /// index is logged and 0 is returned.
    /// </summary>
    public float GetPowerRate(Club.Type type)
    {
        float power = 0;
        try
        {
            int index = (int)mSelectType;
            power = (clubPower[index] / PowerSave) * PowerSaveLimit;
        }
        catch (System.IndexOutOfRangeException e)
        {
            Debug.LogError(e);
        }

        return power;
    }

    /// <summary>
    /// Example: travel length 230 with PowerSaveLimit 1.2 gives 1.2; an out-of-range type is logged
    /// and yields 0.
    /// </summary>
    public float GetPowerSaveLimit(Club.Type type)
    {
        float power = 0;
        try
        {
            int index = (int)type;
            power = (clubMigrationLength[index] / PowerSave) * PowerSaveLimit;
        }
        catch (System.IndexOutOfRangeException e)
        {
            Debug.LogError(e);
        }

        return power;
    }

    public float GetBlurRate(Club.Type type)
    {
        return 0;
    }

    /// <summary>
    /// Has no catch, so an out-of-range type throws to the caller.
    /// </summary>
    public float GetShotAngle(Club.Type type)
    {
        return clubAngle[(int)type];
    }

    /// <summary>
    /// Uses the same clubPower / 230 × PowerSaveLimit scaling as GetPowerRate, but for the given
    /// type.
    /// </summary>
    public float GetPowerForCalc(Club.Type type)
    {
        float power = 0;
        try
        {
            int index = (int)type;
            if (type == Club.Type.Patter)
            {
                power = clubPower[index] / PowerSave * PowerSaveLimit;
            }
            else
            {
                power = clubPower[index] / PowerSave * PowerSaveLimit;
            }
        }
        catch (System.IndexOutOfRangeException e)
        {
            Debug.LogError(e);
        }
        return power;
    }

    public WeightType Weight
    {
        get
        {
            return weightType;
        }
    }

    public Club.Type CurrentClubType
    {
        get { return mSelectType; }
    }

    /// <summary>
    /// These properties index by the selected club and throw when it lies outside the arrays, for
    /// example after ChangeClub(Num).
    /// </summary>
    public float ClubAngle
    {
        get
        {
            return clubAngle[(int)mSelectType];
        }
    }

    public float ClubPower
    {
        get
        {
            return clubPower[(int)mSelectType];
        }
    }

    public int GetLife(Club.Type type)
    {
        return pointMax;
    }

    public int GetMaxLife(Club.Type type)
    {
        return pointMax;
    }

    public Club.EffectiveGroundTypes GetCurrentEffectiveGroundTypes()
    {
        return effectiveGroundTypes[(int)mSelectType];
    }

    public float ClubMigrationLength
    {
        get
        {
            return clubMigrationLength[(int)mSelectType];
        }
    }

    public Club.InnerScaleTableElement GetCurrentShotAreaInnerScale()
    {
        return innerScaleTable[(int)mSelectType];
    }
}
