/*
 * Records two parallel traces of a ball's flight, one from live play and one from a replay, then
 * writes them to the Unity log so the two can be compared sample by sample. Initialize must run
 * first, because it allocates every array. After that, AddPlayerPlayBallPosition and
 * AddReplayBallPosition each append one sample across a set of parallel arrays and advance their
 * own cursor. ReplayCompareWithPlayerPlay and Compare only read the arrays and print them. All
 * state is static, so the game holds one pair of traces, and nothing shown here resets the cursors
 * after the first Initialize.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class BallPositionTraceBuffer
{
	static BallPositionTraceBuffer()
	{
	}

	/// <summary>
	/// Allocates both traces once, with 3600 slots per array, and sets both write cursors to 0. The
	/// init flag makes later calls return at once, so a second call neither clears recorded samples
	/// nor rewinds the cursors.
	/// </summary>
	public static void Initialize()
	{
		if (BallPositionTraceBuffer.init)
		{
			return;
		}
		// The flag is set before any array exists, so if allocation throws, later calls still
		// return early and leave the arrays null.
		BallPositionTraceBuffer.init = true;
		BallPositionTraceBuffer.playerPlayBallPositionsIndex = 0;
		BallPositionTraceBuffer.replayBallPositionsIndex = 0;
		// One capacity is shared by every array, so a slot index taken from either cursor is valid
		// in all thirty arrays.
		int num = 3600;
		BallPositionTraceBuffer.playerPlayBallPositions = new Vector3[num];
		BallPositionTraceBuffer.replayBallPositions = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallVelocities = new Vector3[num];
		BallPositionTraceBuffer.replayBallVelocities = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallWindForces = new Vector3[num];
		BallPositionTraceBuffer.replayBallWindForces = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallAngularVelocities = new Vector3[num];
		BallPositionTraceBuffer.replayBallAngularVelocities = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallEulerAngles = new Vector3[num];
		BallPositionTraceBuffer.replayBallEulerAngles = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallOnCollisionFlags = new bool[num];
		BallPositionTraceBuffer.replayBallOnCollisionFlags = new bool[num];
		BallPositionTraceBuffer.playerPlayBallJimaeVelocities = new Vector3[num];
		BallPositionTraceBuffer.replayBallJimaeVelocities = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallJimaeKuuchuVelocities = new Vector3[num];
		BallPositionTraceBuffer.replayBallJimaeKuuchuVelocities = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallJimaeKorogariVelocities = new Vector3[num];
		BallPositionTraceBuffer.replayBallJimaeKorogariVelocities = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallJimaeKuuchuAccels = new Vector3[num];
		BallPositionTraceBuffer.replayBallJimaeKuuchuAccels = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallPlayerForwards = new Vector3[num];
		BallPositionTraceBuffer.replayBallPlayerForwards = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallPlayerRights = new Vector3[num];
		BallPositionTraceBuffer.replayBallPlayerRights = new Vector3[num];
		BallPositionTraceBuffer.playerPlayBallBackSpins = new float[num];
		BallPositionTraceBuffer.replayBallBackSpins = new float[num];
		BallPositionTraceBuffer.playerPlayBallSideSpins = new float[num];
		BallPositionTraceBuffer.replayBallSideSpins = new float[num];
		BallPositionTraceBuffer.playerPlayBallVelocityMagnitudes = new float[num];
		BallPositionTraceBuffer.replayBallVelocityMagnitudes = new float[num];
		// The loop bound is taken from playerPlayBallPositions alone, which is only correct
		// because every array was created with the same length. Each slot ends up as Vector3.zero,
		// 0f or false, which matches what a new C# array already holds.
		for (int i = 0; i < BallPositionTraceBuffer.playerPlayBallPositions.Length; i++)
		{
			BallPositionTraceBuffer.playerPlayBallPositions[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallPositions[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallWindForces[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallWindForces[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallAngularVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallAngularVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallEulerAngles[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallEulerAngles[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallOnCollisionFlags[i] = false;
			BallPositionTraceBuffer.replayBallOnCollisionFlags[i] = false;
			BallPositionTraceBuffer.playerPlayBallJimaeVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallJimaeVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallJimaeKuuchuVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallJimaeKorogariVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallJimaeKorogariVelocities[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuAccels[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallJimaeKuuchuAccels[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallPlayerForwards[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallPlayerForwards[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallPlayerRights[i] = Vector3.zero;
			BallPositionTraceBuffer.replayBallPlayerRights[i] = Vector3.zero;
			BallPositionTraceBuffer.playerPlayBallBackSpins[i] = 0f;
			BallPositionTraceBuffer.replayBallBackSpins[i] = 0f;
			BallPositionTraceBuffer.playerPlayBallSideSpins[i] = 0f;
			BallPositionTraceBuffer.replayBallSideSpins[i] = 0f;
			BallPositionTraceBuffer.playerPlayBallVelocityMagnitudes[i] = 0f;
			BallPositionTraceBuffer.replayBallVelocityMagnitudes[i] = 0f;
		}
	}

	/// <summary>
	/// Appends one live-play sample, writing each argument into the same slot of its matching
	/// playerPlay array, and then advances playerPlayBallPositionsIndex by one. Once 3600 samples
	/// are stored, further calls write nothing and give no sign of it, so the trace keeps only the
	/// first 3600 samples. Calling it before Initialize throws, because the arrays are still null.
	/// </summary>
	public static void AddPlayerPlayBallPosition(Vector3 pos, Vector3 velocity, Vector3 windForce, Vector3 angularVelocity, Vector3 eulerAngles, bool onCollision, Vector3 jimaeVelocity, Vector3 jimaeKuuchuVelocity, Vector3 jimaeKorogariVelocity, Vector3 jimaeKuuchuAccel, Vector3 playerForward, Vector3 playerRight, float backSpin, float sideSpin, float velocityMagnitude)
	{
		// The bound check uses only the positions array, which is enough because all playerPlay
		// arrays share its length.
		if (BallPositionTraceBuffer.playerPlayBallPositionsIndex < BallPositionTraceBuffer.playerPlayBallPositions.Length)
		{
			BallPositionTraceBuffer.playerPlayBallPositions[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = pos;
			BallPositionTraceBuffer.playerPlayBallVelocities[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = velocity;
			BallPositionTraceBuffer.playerPlayBallWindForces[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = windForce;
			BallPositionTraceBuffer.playerPlayBallAngularVelocities[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = angularVelocity;
			BallPositionTraceBuffer.playerPlayBallEulerAngles[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = eulerAngles;
			BallPositionTraceBuffer.playerPlayBallOnCollisionFlags[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = onCollision;
			BallPositionTraceBuffer.playerPlayBallJimaeVelocities[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = jimaeVelocity;
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuVelocities[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = jimaeKuuchuVelocity;
			BallPositionTraceBuffer.playerPlayBallJimaeKorogariVelocities[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = jimaeKorogariVelocity;
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuAccels[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = jimaeKuuchuAccel;
			BallPositionTraceBuffer.playerPlayBallPlayerForwards[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = playerForward;
			BallPositionTraceBuffer.playerPlayBallPlayerRights[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = playerRight;
			BallPositionTraceBuffer.playerPlayBallBackSpins[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = backSpin;
			BallPositionTraceBuffer.playerPlayBallSideSpins[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = sideSpin;
			BallPositionTraceBuffer.playerPlayBallVelocityMagnitudes[BallPositionTraceBuffer.playerPlayBallPositionsIndex] = velocityMagnitude;
			// The cursor moves only after all fifteen values are stored, so every slot below the
			// cursor holds a complete sample.
			BallPositionTraceBuffer.playerPlayBallPositionsIndex++;
		}
	}

	/// <summary>
	/// Appends one replay sample the same way, into the replay arrays and under
	/// replayBallPositionsIndex. It returns the slot index of the sample, which can be passed to
	/// ReplayCompareWithPlayerPlay to log the matching live sample next to it.
	/// </summary>
	public static int AddReplayBallPosition(Vector3 pos, Vector3 velocity, Vector3 windForce, Vector3 angularVelocity, Vector3 eulerAngles, bool onCollision, Vector3 jimaeVelocity, Vector3 jimaeKuuchuVelocity, Vector3 jimaeKorogariVelocity, Vector3 jimaeKuuchuAccel, Vector3 playerForward, Vector3 playerRight, float backSpin, float sideSpin, float velocityMagnitude)
	{
		// When the trace is full, nothing is written and the cursor stays at 3600.
		if (BallPositionTraceBuffer.replayBallPositionsIndex < BallPositionTraceBuffer.replayBallPositions.Length)
		{
			BallPositionTraceBuffer.replayBallPositions[BallPositionTraceBuffer.replayBallPositionsIndex] = pos;
			BallPositionTraceBuffer.replayBallVelocities[BallPositionTraceBuffer.replayBallPositionsIndex] = velocity;
			BallPositionTraceBuffer.replayBallWindForces[BallPositionTraceBuffer.replayBallPositionsIndex] = windForce;
			BallPositionTraceBuffer.replayBallAngularVelocities[BallPositionTraceBuffer.replayBallPositionsIndex] = angularVelocity;
			BallPositionTraceBuffer.replayBallEulerAngles[BallPositionTraceBuffer.replayBallPositionsIndex] = eulerAngles;
			BallPositionTraceBuffer.replayBallOnCollisionFlags[BallPositionTraceBuffer.replayBallPositionsIndex] = onCollision;
			BallPositionTraceBuffer.replayBallJimaeVelocities[BallPositionTraceBuffer.replayBallPositionsIndex] = jimaeVelocity;
			BallPositionTraceBuffer.replayBallJimaeKuuchuVelocities[BallPositionTraceBuffer.replayBallPositionsIndex] = jimaeKuuchuVelocity;
			BallPositionTraceBuffer.replayBallJimaeKorogariVelocities[BallPositionTraceBuffer.replayBallPositionsIndex] = jimaeKorogariVelocity;
			BallPositionTraceBuffer.replayBallJimaeKuuchuAccels[BallPositionTraceBuffer.replayBallPositionsIndex] = jimaeKuuchuAccel;
			BallPositionTraceBuffer.replayBallPlayerForwards[BallPositionTraceBuffer.replayBallPositionsIndex] = playerForward;
			BallPositionTraceBuffer.replayBallPlayerRights[BallPositionTraceBuffer.replayBallPositionsIndex] = playerRight;
			BallPositionTraceBuffer.replayBallBackSpins[BallPositionTraceBuffer.replayBallPositionsIndex] = backSpin;
			BallPositionTraceBuffer.replayBallSideSpins[BallPositionTraceBuffer.replayBallPositionsIndex] = sideSpin;
			BallPositionTraceBuffer.replayBallVelocityMagnitudes[BallPositionTraceBuffer.replayBallPositionsIndex] = velocityMagnitude;
			BallPositionTraceBuffer.replayBallPositionsIndex++;
		}
		// This returns the slot just filled. The first call writes slot 0, moves the cursor to 1
		// and returns 0. When the buffer is full, the cursor stays at 3600 and every call returns
		// 3599, which is the last slot that was written, not the new sample.
		return BallPositionTraceBuffer.replayBallPositionsIndex - 1;
	}

	/// <summary>
	/// Writes one log entry for the given slot in both traces. It shows live and replay positions,
	/// the JimaeKuuchu velocities and accelerations, the player forward and right vectors, and the
	/// velocity magnitudes, so a drift between the two runs can be found at one step. Other
	/// recorded channels, such as spins, wind and the collision flags, are not printed. The index
	/// is not checked, so it must lie in 0..3599, or the array access throws. Slots that were never
	/// written print as zeros.
	/// </summary>
	public static void ReplayCompareWithPlayerPlay(int index)
	{
		// string.Concat over an object array boxes each float and int and calls ToString on it,
		// which builds the whole entry in a single string.
		Debug.Log(string.Concat(new object[]
		{
			"配列サイズ",
			BallPositionTraceBuffer.playerPlayBallPositions.Length,
			"中Player",
			index,
			"とReplay",
			index,
			"番目の要素",
			Environment.NewLine,
			"プレイ結果座標[",
			index,
			"]:(",
			BallPositionTraceBuffer.playerPlayBallPositions[index].x,
			", ",
			BallPositionTraceBuffer.playerPlayBallPositions[index].y,
			", ",
			BallPositionTraceBuffer.playerPlayBallPositions[index].z,
			")",
			Environment.NewLine,
			"プレイ再現座標[",
			index,
			"]:(",
			BallPositionTraceBuffer.replayBallPositions[index].x,
			", ",
			BallPositionTraceBuffer.replayBallPositions[index].y,
			", ",
			BallPositionTraceBuffer.replayBallPositions[index].z,
			")",
			Environment.NewLine,
			"プレイ結自空速[",
			index,
			"]:",
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuVelocities[index].x,
			", ",
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuVelocities[index].y,
			", ",
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuVelocities[index].z,
			")",
			Environment.NewLine,
			"プレイ再自空速[",
			index,
			"]:",
			BallPositionTraceBuffer.replayBallJimaeKuuchuVelocities[index].x,
			", ",
			BallPositionTraceBuffer.replayBallJimaeKuuchuVelocities[index].y,
			", ",
			BallPositionTraceBuffer.replayBallJimaeKuuchuVelocities[index].z,
			")",
			Environment.NewLine,
			"プレイ結自空加[",
			index,
			"]:",
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuAccels[index].x,
			", ",
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuAccels[index].y,
			", ",
			BallPositionTraceBuffer.playerPlayBallJimaeKuuchuAccels[index].z,
			")",
			Environment.NewLine,
			"プレイ再自空加[",
			index,
			"]:",
			BallPositionTraceBuffer.replayBallJimaeKuuchuAccels[index].x,
			", ",
			BallPositionTraceBuffer.replayBallJimaeKuuchuAccels[index].y,
			", ",
			BallPositionTraceBuffer.replayBallJimaeKuuchuAccels[index].z,
			")",
			Environment.NewLine,
			"プレイ結果プ前[",
			index,
			"]:",
			BallPositionTraceBuffer.playerPlayBallPlayerForwards[index].x,
			", ",
			BallPositionTraceBuffer.playerPlayBallPlayerForwards[index].y,
			", ",
			BallPositionTraceBuffer.playerPlayBallPlayerForwards[index].z,
			")",
			Environment.NewLine,
			"プレイ再現プ前[",
			index,
			"]:",
			BallPositionTraceBuffer.replayBallPlayerForwards[index].x,
			", ",
			BallPositionTraceBuffer.replayBallPlayerForwards[index].y,
			", ",
			BallPositionTraceBuffer.replayBallPlayerForwards[index].z,
			")",
			Environment.NewLine,
			"プレイ結果プ右[",
			index,
			"]:",
			BallPositionTraceBuffer.playerPlayBallPlayerRights[index].x,
			", ",
			BallPositionTraceBuffer.playerPlayBallPlayerRights[index].y,
			", ",
			BallPositionTraceBuffer.playerPlayBallPlayerRights[index].z,
			")",
			Environment.NewLine,
			"プレイ再現プ右[",
			index,
			"]:",
			BallPositionTraceBuffer.replayBallPlayerRights[index].x,
			", ",
			BallPositionTraceBuffer.replayBallPlayerRights[index].y,
			", ",
			BallPositionTraceBuffer.replayBallPlayerRights[index].z,
			")",
			Environment.NewLine,
			"プレイ結果速長[",
			index,
			"]:",
			BallPositionTraceBuffer.playerPlayBallVelocityMagnitudes[index],
			Environment.NewLine,
			"プレイ再現速長[",
			index,
			"]:",
			BallPositionTraceBuffer.replayBallVelocityMagnitudes[index],
			Environment.NewLine
		}));
	}

	/// <summary>
	/// Logs the whole trace, one entry per i, showing live sample i, live sample i + 2 and replay
	/// sample i, so that a replay running two samples behind live play can be checked against both.
	/// With 3600 slots the loop runs for i = 0..3597, which gives 3598 log entries. It reads the
	/// full capacity and not the cursors, so unfilled slots appear as zeros. The logged flag limits
	/// this to one run.
	/// </summary>
	public static void Compare()
	{
		// Checked before the loop and set only after it, so if an entry throws partway, for
		// example because Initialize was never called, a later call tries again.
		if (BallPositionTraceBuffer.logged)
		{
			return;
		}
		// Stopping two short of Length keeps num = i + 2 within the array. At i = 3597, num =
		// 3599, which is the last valid slot.
		for (int i = 0; i < BallPositionTraceBuffer.playerPlayBallPositions.Length - 2; i++)
		{
			int num = i + 2;
			Debug.Log(string.Concat(new object[]
			{
				"配列サイズ",
				BallPositionTraceBuffer.playerPlayBallPositions.Length,
				"中Player",
				num,
				"とReplay",
				i,
				"番目の要素",
				Environment.NewLine,
				"プレイ結果座標[",
				i,
				"]:(",
				BallPositionTraceBuffer.playerPlayBallPositions[i].x,
				", ",
				BallPositionTraceBuffer.playerPlayBallPositions[i].y,
				", ",
				BallPositionTraceBuffer.playerPlayBallPositions[i].z,
				")",
				Environment.NewLine,
				"プレイ結果座標[",
				num,
				"]:(",
				BallPositionTraceBuffer.playerPlayBallPositions[num].x,
				", ",
				BallPositionTraceBuffer.playerPlayBallPositions[num].y,
				", ",
				BallPositionTraceBuffer.playerPlayBallPositions[num].z,
				")",
				Environment.NewLine,
				"サササ再現座標[",
				i,
				"]:(",
				BallPositionTraceBuffer.replayBallPositions[i].x,
				", ",
				BallPositionTraceBuffer.replayBallPositions[i].y,
				", ",
				BallPositionTraceBuffer.replayBallPositions[i].z,
				")"
			}));
		}
		// Set only after every entry has been written, so any later Compare call returns without
		// logging.
		BallPositionTraceBuffer.logged = true;
	}

	/// <summary>
	/// Each playerPlay/replay pair below is a pair of parallel arrays. Slot k of every array in one
	/// group belongs to the same sample, written by a single Add call.
	/// </summary>
	private static Vector3[] playerPlayBallPositions;
	private static Vector3[] replayBallPositions;
	private static Vector3[] playerPlayBallVelocities;
	private static Vector3[] replayBallVelocities;
	private static Vector3[] playerPlayBallWindForces;
	private static Vector3[] replayBallWindForces;
	private static Vector3[] playerPlayBallAngularVelocities;
	private static Vector3[] replayBallAngularVelocities;
	private static Vector3[] playerPlayBallEulerAngles;
	private static Vector3[] replayBallEulerAngles;
	private static bool[] playerPlayBallOnCollisionFlags;
	private static bool[] replayBallOnCollisionFlags;
	private static Vector3[] playerPlayBallJimaeKuuchuVelocities;
	private static Vector3[] replayBallJimaeKuuchuVelocities;
	private static Vector3[] playerPlayBallJimaeKorogariVelocities;
	private static Vector3[] replayBallJimaeKorogariVelocities;
	private static Vector3[] playerPlayBallJimaeKuuchuAccels;
	private static Vector3[] replayBallJimaeKuuchuAccels;
	private static Vector3[] playerPlayBallJimaeVelocities;
	private static Vector3[] replayBallJimaeVelocities;
	private static Vector3[] playerPlayBallPlayerForwards;
	private static Vector3[] replayBallPlayerForwards;
	private static Vector3[] playerPlayBallPlayerRights;
	private static Vector3[] replayBallPlayerRights;
	private static float[] playerPlayBallBackSpins;
	private static float[] replayBallBackSpins;
	private static float[] playerPlayBallSideSpins;
	private static float[] replayBallSideSpins;
	private static float[] playerPlayBallVelocityMagnitudes;
	private static float[] replayBallVelocityMagnitudes;
	/// <summary>
	/// This is the next slot to write in the playerPlay arrays, which is also the number of live
	/// samples stored, from 0 to 3600.
	/// </summary>
	private static int playerPlayBallPositionsIndex;
	/// <summary>
	/// The replay cursor moves independently of the live one, so the two traces can hold different
	/// counts.
	/// </summary>
	private static int replayBallPositionsIndex;
	/// <summary>
	/// Guards Initialize so that allocation happens only once.
	/// </summary>
	private static bool init;
	/// <summary>
	/// Guards Compare so that the full dump is logged only once.
	/// </summary>
	private static bool logged;
}
