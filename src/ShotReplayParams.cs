/*
 * Snapshot of one golf shot for replay: player rotation, the real and dummy forces, spin, power,
 * meet level, club, direction and where the ball stopped. WriteShotParams and ReadShotParams form
 * a fixed binary record, and each field has its own position in the byte stream. The two methods
 * must stay mirror images, because nothing in the stream marks where a field starts. Any change
 * must be made to both methods in the same order, or every later field is read from the wrong
 * bytes.
 */
using System;
using System.IO;
using UnityEngine;

    [Serializable]
    public class ShotReplayParams
    {
        private Vector3 playerEulerAngles;
        private Vector3 force;
        private Vector3 dummyForce;
        private Vector3 forceUpdatePosition;

        private float timeBetweenDummyShotAndIntentionShot;

        private Vector2 spin;

        private float shotPowerRate;

        private MeetGuiBehaviour.MeetLevels meetLevel;

        private Club.Type useClubType;

        private float clubPower;

        private Vector3 shotDirection;

        private Vector3 ballStopPosition;

        private bool isObOrWaterHazard;

        private Ground.Type ballStopGroundType;

	    private string ballStopGroundObjectName;

	    public Vector3 PlayerEulerAngles
		{
			get { return playerEulerAngles; }
			set { playerEulerAngles = value; }
		}

		public Vector3 Force
		{
			get { return force; }
			set { force = value; }
		}

		public Vector3 DummyForce
		{
			get { return dummyForce; }
			set { dummyForce = value; }
		}

		public Vector3 ForceUpdatePosition
		{
			get { return forceUpdatePosition; }
			set { forceUpdatePosition = value; }
		}

		public float TimeBetweenDummyShotAndIntentionShot
		{
			get { return timeBetweenDummyShotAndIntentionShot; }
			set { timeBetweenDummyShotAndIntentionShot = value; }
		}

		public Vector2 Spin
		{
			get { return spin; }
			set { spin = value; }
		}

		public float ShotPowerRate
		{
			get { return shotPowerRate; }
			set { shotPowerRate = value; }
		}

		public MeetGuiBehaviour.MeetLevels MeetLevel
		{
			get { return meetLevel; }
			set { meetLevel = value; }
		}

		public Club.Type UseClubType
		{
			get { return useClubType; }
			set { useClubType = value; }
		}

		public float ClubPower
		{
			get { return clubPower; }
			set { clubPower = value; }
		}

		public Vector3 ShotDirection
		{
			get { return shotDirection; }
			set { shotDirection = value; }
		}

		public Vector3 BallStopPosition
		{
			get { return ballStopPosition; }
			set { ballStopPosition = value; }
		}

		public bool IsObOrWaterHazard
		{
			get { return isObOrWaterHazard; }
			set { isObOrWaterHazard = value; }
		}

		public Ground.Type BallStopGroundType
		{
			get { return ballStopGroundType; }
			set { ballStopGroundType = value; }
		}

		public string BallStopGroundObjectName
		{
			get { return ballStopGroundObjectName; }
			set { ballStopGroundObjectName = value; }
		}



	/// <summary>
	/// The order of these calls is the record format. ReadShotParams reads the same sequence, so a
	/// field added, removed or moved here must change there at the same step.
	/// </summary>
	public void WriteShotParams(BinaryWriter writer)
	{
		BinaryWriterHelp.WriteVectorParams(writer, playerEulerAngles);

		BinaryWriterHelp.WriteVectorParams(writer, force);

		BinaryWriterHelp.WriteVectorParams(writer, dummyForce);

		BinaryWriterHelp.WriteVectorParams(writer, forceUpdatePosition);

		// Floats go out as 4-byte singles and are read back with ReadSingle.
		writer.Write(timeBetweenDummyShotAndIntentionShot);

		BinaryWriterHelp.WriteVectorParams(writer, spin);

		writer.Write(shotPowerRate);

        // Enums are stored as their Int32 values and cast back on read, so renumbering MeetLevels,
        // Club.Type or Ground.Type changes what older records decode to.
        writer.Write((int)meetLevel);
        
        
		writer.Write((int)useClubType);

		writer.Write(clubPower);

		BinaryWriterHelp.WriteVectorParams(writer, shotDirection);

		BinaryWriterHelp.WriteVectorParams(writer, ballStopPosition);

		// Written as a one-byte boolean and read back with ReadBoolean.
		writer.Write(isObOrWaterHazard);

		writer.Write((int)ballStopGroundType);
		
	    // BinaryWriter.Write(string) throws on null, so a null name is written as an empty string.
	    // After a write and read, null therefore comes back as "".
	    if (ballStopGroundObjectName == null)
	    {
	        writer.Write(string.Empty);
        }
        else
	    {
	        writer.Write(ballStopGroundObjectName);
	    }
    }



	/// <summary>
	/// Must run on a stream positioned at the start of a record made by WriteShotParams. If the
	/// stream ends early, the BinaryReader calls throw EndOfStreamException and leave the fields
	/// already read overwritten.
	/// </summary>
	public void ReadShotParams(BinaryReader reader)
	{
		playerEulerAngles = BinaryWriterHelp.ReadVectorParams(reader);

		force = BinaryWriterHelp.ReadVectorParams(reader);

		dummyForce = BinaryWriterHelp.ReadVectorParams(reader);

		forceUpdatePosition = BinaryWriterHelp.ReadVectorParams(reader);

		timeBetweenDummyShotAndIntentionShot = reader.ReadSingle();

		spin = BinaryWriterHelp.ReadVectorParams(reader);

		shotPowerRate = reader.ReadSingle();

		// A stored integer that matches no enum member still casts without error and yields an
		// undefined enum value.
		meetLevel = (MeetGuiBehaviour.MeetLevels)reader.ReadInt32();

		useClubType = (Club.Type)reader.ReadInt32();

		clubPower = reader.ReadSingle();

		shotDirection = BinaryWriterHelp.ReadVectorParams(reader);

		ballStopPosition = BinaryWriterHelp.ReadVectorParams(reader);

		isObOrWaterHazard = reader.ReadBoolean();

		ballStopGroundType = (Ground.Type)reader.ReadInt32();

		// Reads the length-prefixed string written by the matching Write, so it is the last
		// element of the record.
		ballStopGroundObjectName = reader.ReadString();
	}
    }
