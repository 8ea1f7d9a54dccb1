/*
 * Groups three serializable record types for tournament data: a player record with scores, ratings
 * and worn items; a status block; and per-slot trophy counters. The outer class only exposes one
 * instance of each through properties. Its constructor creates none of them, so all three are null
 * until they are assigned.
 */
using UnityEngine;
using System;

public class TournamentParams
{
	[Serializable]
	public class cRecordData
	{
		public string	name;
		public int		level;
		public int		medal;
		public bool		isNpc;
		public int		npcId;
		/// <summary>
		/// Six carrier slots that the constructor sets to -1.
		/// </summary>
		public int[]	carrier = new int[6];
		public int		winsRate;
		public int		holeRate;
		public int		winsNum;
		public int		loseNum;
		public int		drawNum;
		public int		abilityPower;
		public int		abilityImpact;
		public int		abilitySpin;
		public int		abilityStamina;
        public int      averageScore;
		public int      bestScore;
		/// <summary>
		/// These distances are kept as floats here, not as int bit patterns.
		/// </summary>
		public float	longDrive;
		public float	longPutt;
		public float	longChipin;
		public int		scoreCourse0In;
		public int		scoreCourse0Out;
		public int		scoreCourse1In;
		public int		scoreCourse1Out;
        public int      totalEagle;
        public int      totalHIO;
		/// <summary>
		/// Twelve wear slots that the constructor sets to zero.
		/// </summary>
		public int[]	playerWear = new int[12];

		public cRecordData()
		{
			name				= null;
		    level				= 0;
			medal				= 0;
			isNpc				= false;
			// npcId starts at -1 and isNpc starts at false.
			npcId				= -1;
            for (int i = 0; i < 6; i++)
            {
				carrier[i] = -1;
            }
			winsRate			= 0;
			holeRate			= 0;
			winsNum				= 0;
			loseNum				= 0;
			drawNum				= 0;
			abilityPower		= 0;
			abilityImpact		= 0;
			abilitySpin			= 0;
			abilityStamina		= 0;
			averageScore		= 0;
			bestScore			= 0;
			longDrive			= 0.0f;
			longPutt			= 0.0f;
			longChipin			= 0.0f;
			scoreCourse0In		= 0;
			scoreCourse0Out		= 0;
			scoreCourse1In		= 0;
			scoreCourse1Out		= 0;
            totalEagle          = 0;
            totalHIO            = 0;
            for (int i = 0; i < 12; i++)
            {
				playerWear[i] = 0;
            }
		}
	}

	[Serializable]
	public class cStatusData
	{
		public int		power;
		public int		impact;
		public int		controll;
		public int		stamina;
		public int		equipSet;
		public int		equipBall;
	
		public cStatusData()
		{
			power		= 0;
			impact		= 0;
			controll	= 0;
			stamina		= 0;
			equipSet	= 0;
			equipBall	= 0;
		}
	}

	[Serializable]
	public class cTorophyData
	{
		/// <summary>
		/// Twelve trophy counters, all zero after construction.
		/// </summary>
		public int[]	torophyNum = new int[12];

		public cTorophyData()
		{
			for (int i = 0; i < 12; i++)
			{
				torophyNum[i] = 0;
			}
		}
	}

    /// <summary>
    /// The property only wraps the field, so reading it before any assignment returns null.
    /// </summary>
    public cRecordData	RecordData
	{
		get{ return mRecordData; }
		set{ mRecordData = value; }
	}

	public cStatusData	StatusData
	{
		get{ return mStatusData; }
		set{ mStatusData = value; }
	}

	public cTorophyData	TorophyData
	{
		get{ return mTorophyData; }
		set{ mTorophyData = value; }
	}

    private cRecordData		mRecordData;
	private cStatusData		mStatusData;
	private cTorophyData	mTorophyData;

	/// <summary>
	/// Leaves all three data fields null.
	/// </summary>
	public TournamentParams()
	{
	
	}
}
