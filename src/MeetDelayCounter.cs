using UnityEngine;

/// <summary>
/// ダミーショット（ミート決定前の仮の打球）と本ショットの間のフレーム差を数える。
/// Player.ShotPhysics が FixedUpdate のフレーム番号を書き込み、リプレイの遅延として使う。
/// </summary>
public class MeetDelayCounter : Singleton<MeetDelayCounter>
{
	private int dummyVelocityTime;
	private int realVelocityTime;

	/// <summary>
	/// ダミーの速度が記録されたかどうか。アイドル開始でクリアされる。
	/// </summary>
	public bool dummyVelocityIsSet { get; private set; }

	/// <summary>
	/// ダミーショットのフレーム番号。書き込むと記録済みになる。
	/// </summary>
	public int DummyVelocityTime
	{
		get { return dummyVelocityTime; }
		set
		{
			dummyVelocityTime = value;
			dummyVelocityIsSet = true;
		}
	}

	/// <summary>
	/// 本ショットのフレーム番号。
	/// </summary>
	public int RealVelocityTime
	{
		get { return realVelocityTime; }
		set { realVelocityTime = value; }
	}

	/// <summary>
	/// ダミーから本ショットまでのフレーム数。ダミーが無い時は -1。
	/// </summary>
	public int GetDelay()
	{
		if (!dummyVelocityIsSet)
		{
			return -1;
		}
		return realVelocityTime - dummyVelocityTime;
	}

	/// <summary>
	/// 次のショットに向けて記録を消す。
	/// </summary>
	public void OnIdleStart()
	{
		dummyVelocityTime = 0;
		realVelocityTime = 0;
		dummyVelocityIsSet = false;
	}
}
