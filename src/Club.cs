/*
 * Holds per-club tuning values set in the Inspector and sorts club types into the broad
 * OomakanaBunrui groups. ToOomakanaBunruiIndex tests ordinal ranges of Club.Type, so it depends on
 * the declared order of that enum. EffectiveGroundTypes maps a ground type onto one of its
 * serialized flags.
 */
using System;
using UnityEngine;

[Serializable]
public class Club : MonoBehaviour
{
	public float PowerRate
	{
		get
		{
			return this.powerRate;
		}
	}

	public float BlurRate
	{
		get
		{
			return this.blurRate;
		}
	}

	public int Life
	{
		get
		{
			return 99;
		}
		set
		{
			this.maxLife = value;
		}
	}

	public int MaxLife
	{
		get
		{
			return this.maxLife;
		}
	}

	/// <summary>
	/// Maps a club type by ordinal. Wood1..Wood5 (0–2) map to Wood, Iron3..Iron9 (3–9) map to Iron,
	/// and Ironpw and Ironsw map to Wedge. Num, or any value outside the enum, maps to Unknown.
	/// </summary>
	public static Club.OomakanaBunrui ToOomakanaBunruiIndex(Club.Type type)
	{
		Club.OomakanaBunrui result;
		if (0 <= type && type <= Club.Type.Wood5)
		{
			result = Club.OomakanaBunrui.Wood;
		}
		else if (Club.Type.Iron3 <= type && type <= Club.Type.Iron9)
		{
			result = Club.OomakanaBunrui.Iron;
		}
		else if (type == Club.Type.Ironpw || type == Club.Type.Ironsw)
		{
			result = Club.OomakanaBunrui.Wedge;
		}
		else if (type == Club.Type.Patter)
		{
			result = Club.OomakanaBunrui.Patter;
		}
		else
		{
			result = Club.OomakanaBunrui.Unknown;
		}
		return result;
	}

	private void Start()
	{
		// Num serves here as the value that gets replaced with Zero before play starts.
		if (Singleton<Game>.Instance.ClassType == CourseSelect.CourseTypes.Num)
		{
			Singleton<Game>.Instance.ClassType = CourseSelect.CourseTypes.Zero;
		}
	}

	public void Use()
	{
	}

	public int Repair(int haveMoney)
	{
		return this.repairCost;
	}

	public int RepairMoney(int haveMoney)
	{
		return 0;
	}

	[SerializeField]
	private Club.Type clubType;

	[SerializeField]
	private float powerRate = 1f;

	[SerializeField]
	private float blurRate = 0.2f;

	[SerializeField]
	private int maxLife = 25;

	[SerializeField]
	private int repairCost = 100;

	/// <summary>
	/// Keep this order: ToOomakanaBunruiIndex relies on the woods, then the irons, then the wedges,
	/// then Patter being contiguous.
	/// </summary>
	public enum Type
	{
		Wood1,
		Wood3,
		Wood5,
		Iron3,
		Iron4,
		Iron5,
		Iron6,
		Iron7,
		Iron8,
		Iron9,
		Ironpw,
		Ironsw,
		Patter,
		Num
	}

	public enum OomakanaBunrui
	{
		Unknown = -1,
		Wood,
		Iron,
		Wedge,
		Patter
	}

	[Serializable]
	public class EffectiveGroundTypes
	{
		/// <summary>
		/// Tee is answered directly. Any other ground type is used as an array index into green,
		/// fairway, rough, bunker, so Ground.Type values above Bunker fall back to the rough flag.
		/// </summary>
		public bool ArgumentIsEffective(Ground.Type groundType, string contactGroundGameObject)
		{
			string text = "green";
			if (groundType == Ground.Type.Tee)
			{
				return this.tee;
			}
			bool[] array = new bool[]
			{
				this.green,
				this.fairway,
				this.rough,
				this.bunker
			};
			if (Ground.Type.Bunker < groundType)
			{
				groundType = Ground.Type.Rough;
			}
			// (int)groundType must match this array order, so green must be 0 and bunker 3.
			bool result = array[(int)groundType];
			if (groundType == Ground.Type.Fairway && contactGroundGameObject == text)
			{
				result = array[1];
			}
			return result;
		}

		public string name;

		public bool tee;

		public bool fairway;

		public bool rough;

		public bool bunker;

		public bool green;
	}

	[Serializable]
	public class InnerScaleTableElement
	{
		public string name;

		public float INNER_SCALE;
	}
}
