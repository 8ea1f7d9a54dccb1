/*
 * Works out the player's title rank from three sources: cleared career rounds, a displayed work
 * level and the win count. It also decides whether the rank or round unlocks should advance.
 * GetRankUpRank takes the highest of the three and the stored rank, and IsRankUp reports whether
 * any of them exceeds the stored one. IsRoundOpen maps the resulting rank to the highest round its
 * table allows and compares that with the last unlocked round. Ranks are compared and stepped as
 * their integer values, so the enum's declared order is relied on throughout.
 */
using UnityEngine;

/// <summary>
/// 肩書きヘルパー
/// </summary>
public class TitleNameRankHelper
{
	static readonly int RankUpCareerRank = 5;

	/// <summary>
	/// ランクから肩書きレベルを取得
	/// </summary>
	/// <param name="nowRank">現在のランク</param>
	/// <returns>レベル</returns>
	private static int GetRankUpLvNum(SaveData.PlayerData.TitleNameRank nowRank)
	{
		// Levels needed per rank, indexed by the rank's integer value; a rank past the last entry
		// throws IndexOutOfRangeException.
		int[] array = new int[]
		{
			0,
			10,
			15,
			20,
			25,
			30,
			35,
			40,
			45,
			50,
			55,
			60
		};
		
		return array[(int)nowRank];
	}
	
	/// <summary>
	/// ランクから必要な勝利数を取得
	/// </summary>
	/// <param name="nowRank">現在のランク</param>
	/// <returns>勝利数</returns>
	private static int GetRankUpWinNum(SaveData.PlayerData.TitleNameRank nowRank)
	{
		// Win counts needed per rank, indexed the same way as the level table.
		int[] array = new int[]
		{
			0,
			10,
			15,
			20,
			30,
			40,
			50,
			60,
			70,
			80,
			90,
            100
		};
		
		return array[(int)nowRank];
	}
		
	/// <summary>
	/// ラウンドの開放ランク情報を配列で取得する
	/// </summary>
	/// <returns>各ラウンドを開放できるランク情報</returns>
	public static SaveData.PlayerData.TitleNameRank[] GetRoundOpenRankArray()
	{
		SaveData.PlayerData.TitleNameRank[] array = new SaveData.PlayerData.TitleNameRank[]
		{
			SaveData.PlayerData.TitleNameRank.LowestRank,	//ラウンド0
			SaveData.PlayerData.TitleNameRank.BeginnerRankB,	//ラウンド1
			SaveData.PlayerData.TitleNameRank.AmateurRankC,	//ラウンド2
			SaveData.PlayerData.TitleNameRank.AmateurRankA,	//ラウンド3
			SaveData.PlayerData.TitleNameRank.SemiProRankB,	//ラウンド4 ※とりあえずセミプロにしておく
			SaveData.PlayerData.TitleNameRank.ProRankC,	//ラウンド5 ※とりあえずプロにしておく
		};
		return array;
	}

	/// <summary>
	/// 指定したラウンドが開放できるランクを取得する
	/// </summary>
	/// <param name="no">指定したいラウンド</param>
	/// <returns>指定したラウンドを開放できるランク</returns>
	public static SaveData.PlayerData.TitleNameRank GetRoundOpenRank(int no)
	{
		SaveData.PlayerData.TitleNameRank[] array = GetRoundOpenRankArray();

		// A round outside the table logs an error and falls back to LowestRank instead of
		// throwing.
		if(no < 0 || no >= array.Length)
		{
			Debug.LogError("配列の範囲外の値が設定されています");
			return SaveData.PlayerData.TitleNameRank.LowestRank;
		}

		return array[no];
	}

	/// <summary>
	/// ラウンドの解放条件を達しているか
	/// </summary>
	/// <returns></returns>
	public static bool IsRoundOpen()
	{
		bool rlt = false;
		
		SaveData.PlayerData.TitleNameRank nowRank = GetRankUpRank(); //現在のプレイヤーのランクを取得
		SaveData.PlayerData.TitleNameRank[] OpenRankArray = GetRoundOpenRankArray(); //開放条件になるランクをすべて取得

		// Stays -1 when no round's rank is met, which makes the comparison below false unless the
		// last unlocked round is below -1.
		int RoundUnLockRound = -1;	//開放できるラウンド

		//プレイヤーランクに対応したラウンドになるまで降順で調べる
		for(int i=(OpenRankArray.Length-1);i >= 0;i--)
		{
			//ランクが条件を満たしている場合
			if(OpenRankArray[i] <= nowRank)
			{
				// Scanning from the last round down, the first entry at or below the player's rank
				// is the highest round that rank opens. Example: a rank that meets AmateurRankA
				// but neither SemiProRankB nor ProRankC stops at i = 3; if the last unlocked round
				// is 2, the method returns true.
				RoundUnLockRound = i;

				break;
			}

			//降順でずらしていくため一つ下げて次のランクを調べる
		}

		//ラウンドの解放状態が所持しているラウンドの資格より低い場合開放できる
		if(Singleton<Game>.Instance.CarrierData.getLastUnlockRound() < RoundUnLockRound)
		{
			rlt = true;
		}

		return rlt;
	}
	
	/// <summary>
	/// キャリアから肩書きのランクを取得
	/// </summary>
	/// <returns>ランク</returns>
	public static SaveData.PlayerData.TitleNameRank GetCareerRank()
	{
		SaveData.PlayerData.TitleNameRank nowRank = SaveData.PlayerData.TitleNameRank.LowestRank;

		//ラウンドクリア数取得
		int careerClear = Singleton<Game>.Instance.CarrierData.getLastClearRound();
		//ベストランク取得
		int bestRank = Singleton<Game>.Instance.CarrierData.getBestRank(careerClear);

		// Two rank steps per cleared round, plus one when the best placing is 5 or better.
		// Example: last clear round 2 with best rank 4 gives 2*2+1 = 5 as the rank's integer
		// value, and best rank 6 leaves it at 4. Only the lower end is clamped.
		nowRank = (SaveData.PlayerData.TitleNameRank)(careerClear * 2);

		if(nowRank < SaveData.PlayerData.TitleNameRank.LowestRank) nowRank = SaveData.PlayerData.TitleNameRank.LowestRank;
		
		//ベストランクが5位以内(5位と同着ならいいよ)だった場合
		nowRank = nowRank + ((bestRank > RankUpCareerRank) ? 0 : 1);

		return nowRank;
	}
	
	/// <summary>
	/// レベルから肩書きのランクを取得
	/// </summary>
	/// <returns>ランク</returns>
	public static SaveData.PlayerData.TitleNameRank GetLvRank()
	{
		SaveData.PlayerData.TitleNameRank nowRank = SaveData.PlayerData.TitleNameRank.LowestRank;

		//プレイヤーがクリアしている以下かいなかでループ
		for(; nowRank <= SaveData.PlayerData.TitleNameRank.ProRankA;nowRank++)
		{
			// Walks up until the first rank whose level entry exceeds the level, then steps back
			// one; reaching ProRankA ends the walk without stepping back. Example: level 17 stops
			// at the rank whose entry is 20 and returns the one before it, whose entry is 15.
			if(Singleton<Game>.Instance.PlayerData.Lv < GetRankUpLvNum(nowRank))
			{
				nowRank--;
				break;
			}
			if(nowRank == SaveData.PlayerData.TitleNameRank.ProRankA)
			{
				break;
			}
		}
		
		return nowRank;
	}

	/// <summary>
	/// バーチャルレベルから肩書きのランクを取得
	/// </summary>
	/// <returns>ランク</returns>
	public static SaveData.PlayerData.TitleNameRank GetVirtualLvRank()
	{
		SaveData.PlayerData.TitleNameRank nowRank = SaveData.PlayerData.TitleNameRank.LowestRank;

		//バーチャルレベルがデフォルトのままLvランク１以下にする
		if(Singleton<Game>.Instance.PlayerData.displayWorkLv == -1) return nowRank;

		//プレイヤーがクリアしている以下かいなかでループ
		for(; nowRank <= SaveData.PlayerData.TitleNameRank.ProRankA;nowRank++)
		{
			if(Singleton<Game>.Instance.PlayerData.displayWorkLv < GetRankUpLvNum(nowRank))
			{
				nowRank--;
				break;
			}
			if(nowRank == SaveData.PlayerData.TitleNameRank.ProRankA)
			{
				break;
			}
		}
		
		return nowRank;
	}

	/// <summary>
	/// 勝利数から肩書きのランクを取得
	/// </summary>
	/// <returns>ランク</returns>
	public static SaveData.PlayerData.TitleNameRank GetWinNumRank()
	{
		SaveData.PlayerData.TitleNameRank nowRank = SaveData.PlayerData.TitleNameRank.LowestRank;

		//プレイヤーがクリアしている以下かいなかでループ
		for(; nowRank <= SaveData.PlayerData.TitleNameRank.ProRankA;nowRank++)
		{
            // Same walk against the win table: 35 wins stops at the entry 40 and returns the rank
            // whose entry is 30.
            if (Singleton<Game>.Instance.MatchPlayData.WhatWins < GetRankUpWinNum(nowRank))
			{
				nowRank--;
				break;
			}
			if(nowRank == SaveData.PlayerData.TitleNameRank.ProRankA)
			{
				break;
			}
		}
		
		return nowRank;
	}
	
	/// <summary>
	/// 肩書きのランクが上がるかどうか
	/// </summary>
	public static bool IsRankUp()
	{
		bool rlt = false;
		
		// True exactly when at least one of the three source ranks exceeds the stored title rank,
		// which is when GetRankUpRank would return something higher.
		SaveData.PlayerData.TitleNameRank nowRank = Singleton<Game>.Instance.PlayerData.GetTitleRank();

		if(nowRank < GetCareerRank())
		{
			rlt = true;
		}
		if(nowRank < GetVirtualLvRank())
		{
			rlt = true;
		}
		if(nowRank < GetWinNumRank())
		{
			rlt = true;
		}
		
		return rlt;
	}

	/// <summary>
	/// 肩書きのランクはどれにするか
	/// </summary>
	public static SaveData.PlayerData.TitleNameRank GetRankUpRank()
	{
		// Starting from the stored title rank means the result never falls below it.
		SaveData.PlayerData.TitleNameRank rtl = Singleton<Game>.Instance.PlayerData.GetTitleRank();

		if(rtl < GetCareerRank())
		{
			rtl = GetCareerRank();
		}
		if(rtl < GetVirtualLvRank())
		{
			rtl = GetVirtualLvRank();
		}
		if(rtl < GetWinNumRank())
		{
			rtl = GetWinNumRank();
		}

		return rtl;
	}
}
