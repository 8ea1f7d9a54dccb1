/*
 * Holds one ranking entry: total and per-hole scores, a good-play point, a yard value, twelve wear
 * values, a name and a profile id. The fields marked SerializeField are kept by Unity
 * serialization, while npcId and profileData are runtime-only. INVALID_SCORE stands for "no score
 * yet" in both score fields. IsEnablePlayer tells a real player entry apart from an empty slot or
 * an NPC slot.
 */
using System;

/// <summary>
/// RankingParams
/// </summary>
[Serializable]
public class RankingParams
{
	#region CONST FIELDS

	/// <summary>
	/// Sentinel for "no score recorded"; the constructor and Initialize put it in both bestScore
	/// and goodPlayPoint.
	/// </summary>
	public const int INVALID_SCORE = -9999;

	#endregion CONST FIELDS


	#region SERIALIZED FIELDS
	
	[UnityEngine.SerializeField]
	private int bestScore;

	[UnityEngine.SerializeField]
	private int goodPlayPoint;
	
	/// <summary>
	/// The array length starts at Golf2Define.HoleNum, but the HoleScore setter replaces the whole
	/// array, so after an assignment the length is whatever the caller supplied.
	/// </summary>
	[UnityEngine.SerializeField]
	private int[] holeScore = new int[Golf2Define.HoleNum];
	
	[UnityEngine.SerializeField]
	private int[] playerWear = new int[12];
	
	[UnityEngine.SerializeField]
	private int yard;

	[UnityEngine.SerializeField]
	private string playerName;

	[UnityEngine.SerializeField] 
	private string profileId;

	#endregion SERIALIZED FIELDS


	#region OTHER FIELDS

	/// <summary>
	/// Not serialized. A negative value marks a non-NPC entry, and IsEnablePlayer treats 0 and
	/// above as an NPC; both the constructor and Initialize set it to -1.
	/// </summary>
	private int npcId;

	/// <summary>
	/// Not serialized, so it must be set again after the object is deserialized.
	/// </summary>
	private TournamentParams profileData;

	#endregion OTHER FIELDS

	#region PROPERTIES

	public int BestScore
	{
		get
		{
			return bestScore;
		}
		set
		{
			bestScore = value;
		}
	}

	public int Yard
	{
		get
		{
			return yard;
		}
		set
		{
			yard = value;
		}
	}

	public int GoodPlayPoint
	{
		get
		{
			return goodPlayPoint;
		}
		set
		{
			goodPlayPoint = value;
		}
	}

	public int[] HoleScore
	{
		get
		{
			return holeScore;
		}
		set
		{
			holeScore = value;
		}
	}

	public int[] PlayerWear
	{
		get
		{
			return playerWear;
		}
		set
		{
			playerWear = value;
		}
	}

	public string PlayerName
	{
		get
		{
			return playerName;
		}
		set
		{
			playerName = value;
		}
	}

	public string ProfileId
	{
		get
		{
			return profileId;
		}
		set
		{
			profileId = value;
		}
	}

	public TournamentParams ProfileData
	{
		get
		{
			return profileData;
		}
		set
		{
			profileData = value;
		}
	}

	public int NpcId
	{
		get
		{
			return npcId;
		}
		set
		{
			npcId = value;
		}
	}

	#endregion PROPERTIES


	#region PUBLIC METHODS

	/// <summary>
	/// プレイヤーかどうか
	/// </summary>
	public bool IsEnablePlayer()
	{
		// Example: a non-empty name with npcId -1 returns true, the same name with npcId 0 returns
		// false, and a null or empty name returns false whatever npcId holds.
		if ((PlayerName == null) || (string.Compare(PlayerName, string.Empty) == 0) || (npcId >= 0))
		{
			return false;
		}

		return true;
	}

	#endregion PUBLIC METHODS

	#region METHODS
	
	public RankingParams()
	{
		bestScore = INVALID_SCORE;
		goodPlayPoint = INVALID_SCORE;
		profileId = null;
		npcId = -1;
	}
	
	/// <summary>
	/// Unlike the constructor, this also sets playerName to empty; yard and both arrays keep their
	/// current contents.
	/// </summary>
	public void Initialize()
	{
		bestScore = INVALID_SCORE;
		goodPlayPoint = INVALID_SCORE;
		playerName = string.Empty;
		profileId = null;
		npcId = -1;
	}
	
	#endregion METHODS
}
