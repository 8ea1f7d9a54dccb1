/*
 * Marks a terrain collider with a surface type and reacts when a ball that has already been shot
 * enters it. It records the type on the ball, plays surface-specific effects, and for a player's
 * ball in water plays a sound and applies the water penalty. Each instance registers with
 * GroundManager whenever it is enabled. Its shot power rates come from StageFlowBase lookups keyed
 * by the same type.
 */
using UnityEngine;

/// <summary>
/// 地形
/// </summary>
public class Ground : MonoBehaviour 
{
	/// <summary>
	///	地形の種類
	/// 地面反発力テーブル参照
	/// </summary>
	public enum Type
	{
		Green = 0, Fairway, Rough, Bunker, Rock, Wood, Stone, Water, Tee, OB,
		/// <summary>
		/// Count is 10, one past OB, and equals the number of surface types listed before it.
		/// </summary>
		Count
	}

    // 親のTransform 
    // ボールが地面と当たった時にPlayerApproachのStopを呼ぶのに使う
    public Transform parent;

	/// <summary>
	/// 地形の種類
	/// </summary>
	[SerializeField]
    private Type type = Type.Green;

	// メソッド 

    /// <summary>
    /// 登録してカリング処理対象にする
    /// </summary>
    private void OnEnable()
    {
        // Runs on every enable, not just once, so toggling the object calls Register again.
        Singleton<GroundManager>.Instance.Register(this);
    }

    /// <summary>
    /// 地面と接触
    /// </summary>
    /// <param name="other"> 地面に当たったオブジェクト </param>
    private void OnTriggerEnter(Collider other) 
	{
        if (other.gameObject.tag != "Ball")
            return;

        Ball ball = other.gameObject.GetComponent<Ball>();

        // ショット前なら演出なし
        if (!ball.IsShoted)
        {
            // Balls that have not been shot are ignored entirely, including the LatestGroundType
            // update below.
            return;
        }

        // Recorded for every type, including Rock, Wood, Stone, Tee and OB, which have no case
        // below.
        ball.LatestGroundType = type;

        switch (type)
        {
            // グリーン
            case Type.Green:
                // Only the object named exactly "green" plays the leaf effects; other Green-typed
                // objects record the type without any effect.
                if (ball != null && name == "green")
                {
                    ball.PlayEffect(Ball.EffectType.ReefFairway00);
                    ball.PlayEffect(Ball.EffectType.ReefFairway01);
                    ball.PlayEffect(Ball.EffectType.ReefFairway02);
                    ball.PlayEffect(Ball.EffectType.ReefFairway03);
                }
                break;
            // フェアウェイ
            case Type.Fairway:
                if (ball != null)
                {
                    ball.PlayEffect(Ball.EffectType.ReefFairway00);
                    ball.PlayEffect(Ball.EffectType.ReefFairway01);
                    ball.PlayEffect(Ball.EffectType.ReefFairway02);
                    ball.PlayEffect(Ball.EffectType.ReefFairway03);
                    ball.PlayEffect(Ball.EffectType.ReefFairway04);
                }
                break;
            // 池
            case Type.Water:
                // プレイヤーなら直接OBしたほうが楽？
                if(ball.Owner.IsPlayer )
                {
                    // 2回弾かせないように
                    if (!ball.Owner.waterHazardFlag)
                    {
                        // SEを鳴らす
                        PlayWaterSE();
                    }
                    // OBさせて演出関係はスキップさせ、ペナルティだけ弾かせる
                    ball.Owner.OB(false,true);
                }
                // The splash plays for every ball in water, while the sound and OB call above
                // apply only when the owner is the player; the sound is skipped once
                // waterHazardFlag is set, but OB(false, true) is called on each entry.
                if (ball != null)
                {
                    ball.PlayEffect(Ball.EffectType.Splash);
                }
                break;
            // バンカー
            case Type.Bunker:
                if (ball != null)
                {
                    ball.PlayEffect(Ball.EffectType.Bunker);
                }
                break;
            // ラフ
            case Type.Rough:
                if (ball != null)
                {
                    ball.PlayEffect(Ball.EffectType.ReefRough00);
                    ball.PlayEffect(Ball.EffectType.ReefRough01);
                    ball.PlayEffect(Ball.EffectType.ReefRough02);
                    ball.PlayEffect(Ball.EffectType.ReefRough03);
                    ball.PlayEffect(Ball.EffectType.ReefRough04);
                }
                break;
        }
	}

    /// <summary>
    /// ボールが当たったら親を止める
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ball" && parent != null)
        {
            // SendMessage with default options logs an error if no component on the parent has a
            // Stop method; MoveIsland.Stop is one such receiver, halting all iTween motion on that
            // object.
            parent.SendMessage("Stop");
        }
    }

    /// <summary>
    /// 地面反発力の最小の割合
    /// </summary>
    public float ShotPowerRateMin { get { return Singleton<StageFlowBase>.Instance.GetGroundShotPowerRateMin(type); } }
    /// <summary>
    /// 地面反発力の最大値の割合
    /// </summary>
    public float ShotPowerRateMax { get { return Singleton<StageFlowBase>.Instance.GetGroundShotPowerRateMax(type); } }

    /// <summary>
    /// 池演出・SEは共通なのでここに。
    /// </summary>
    void PlayWaterSE()
    {
        Singleton<SoundManager>.Instance.PlaySE("WaterLight");
    }

	/// <summary>
	/// 地形の取得
	/// </summary>
	/// <returns> 地形の列挙型を返す </returns>
	public Type GetType()
	{
		// This has the same signature as object.GetType, so it hides that method: calls through a
		// Ground reference get the surface type, while calls through an object reference still get
		// the System.Type.
		return type;
	}
}
