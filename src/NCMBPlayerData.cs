/*
 * Flattens save data and replay data into fields that are ints apart from a few strings and one
 * bool, for storage in NCMB objects. Float values are turned into their int bit patterns with
 * FloatConversion, and each Vector3 becomes a three-int array. NCMBPlayerData is filled from
 * PlayerData, PerformanceData and OwnedItemsData, or from a fetched NCMBObject through
 * SetNCMBPlayerData. NCMBHoleReplayParams wraps one hole and converts each of its shots into an
 * NCMBShotReplayParams. SetShotReplayParams reverses the shot conversion by reading each vector
 * component from a key with an _x, _y or _z suffix.
 */
using UnityEngine;
using NCMB;

using System;
using System.Collections.Generic;

/// <summary>
/// NCMBPlayerDataクラスでセーブ情報を読み込むときに使う中継用クラス(int型しかセーブできないから)
/// </summary>
[Serializable]
public class NCMBPlayerData {
	/// <summary>
	/// セーブ情報のバージョン
	/// </summary>
	public int version;
	/// <summary>
	/// PlayerDataから受け取る
	/// </summary>
	public int		currentUseCharacterGender;
	/// <summary>
	/// The name is the only reference-type field; the parameterless constructor leaves it null.
	/// </summary>
	public string	name;
	public int 		lv;
	public int		abilityPower;
	public int		abilityImpact;
	public int		abilitySpin;
	public int		abilityStamina;
	/// <summary>
	/// OwnedItemsDataから受け取る
	/// </summary>
	public int		currentWearPartsClub;
	/// <summary>
	/// These wear fields hold the ten item indices for clubs through other items, in the same order
	/// as the array returned by GetCurrentWearParts.
	/// </summary>
	public int		currentWearPartsBall;
	public int		currentWearPartsTops;
	public int		currentWearPartsBottoms;
	public int		currentWearPartsGlove;
	public int		currentWearPartsHats;
	public int		currentWearPartsGlasses;
	public int		currentWearPartsHair;
	public int		currentWearPartsSkin;
	public int		currentWearPartsOrherItem;
	public int		currentHairColorIndex;
	/// <summary>
	/// PerformanceDataから受け取る
	/// </summary>
	public int		holeInOneNum;
  public int    albatrossNum;
	public int		eagleNum;
	public int		birdyNum;
	public int		averageScore;
	public int		bestScore;
	public int		longDrive;
	public int		longPutt;
	public int		longChipin;

	/// <summary>
	/// 初期化
	/// </summary>
	public NCMBPlayerData () {
		// Every numeric field starts at zero; this constructor reads no save data.
		this.version				= 0;
		this.currentUseCharacterGender	= 0;
		this.name					= null;
		this.lv						= 0;
		this.abilityPower			= 0;
		this.abilityImpact			= 0;
		this.abilitySpin			= 0;
		this.abilityStamina			= 0;
		this.currentWearPartsClub	= 0;
		this.currentWearPartsBall	= 0;
		this.currentWearPartsTops	= 0;
		this.currentWearPartsBottoms= 0;
		this.currentWearPartsGlove	= 0;
		this.currentWearPartsHats	= 0;
		this.currentWearPartsGlasses=0;
		this.currentWearPartsHair	= 0;
		this.currentWearPartsSkin	= 0;
		this.currentWearPartsOrherItem=0;
		this.currentHairColorIndex	= 0;
		this.holeInOneNum			= 0;
		this.albatrossNum     = 0;
		this.eagleNum				= 0;
		this.birdyNum				= 0;
		this.averageScore			= 0;
		this.bestScore				= 0;
		this.longDrive				= 0;
		this.longPutt				= 0;
		this.longChipin				= 0;
	}

	/// <summary>
	/// セーブデータからNCMBで必要なデータを抜き出して代入
	/// </summary>
	public NCMBPlayerData (SaveData.PlayerData			playerParam,
						   SaveData.PerformanceData		performanceParam,
						   SaveData.OwnedItemsData		ownedItemsParam){
		// The int literal 0 is promoted to the float 0.0f, whose bit pattern is 0, so the stored
		// version is 0.
		this.version				= FloatConversion.FloatChangeInt( 0 );
		// The gender is stored as its int value and is cast back to Player.Gender further down to
		// pick the wear set.
		this.currentUseCharacterGender	= playerParam.CurrentUseCharacterGender;
		this.name					= playerParam.Name;
		this.lv						= playerParam.Lv;
		this.abilityPower			= playerParam.AbilityPower;
		this.abilityImpact			= playerParam.AbilityImpact;
		this.abilitySpin			= playerParam.AbilitySpin;
		this.abilityStamina			= playerParam.AbilityStamina;
		// Scores and counts are already ints and are copied as they are.
		this.holeInOneNum			= performanceParam.HoleInOneNum;
		this.albatrossNum			= performanceParam.AlbatrossNum;
		this.eagleNum				= performanceParam.EagleNum;
		this.birdyNum				= performanceParam.BirdyNum;
		this.averageScore			= performanceParam.AverageScore;
		this.bestScore				= performanceParam.BestScore;
		// The distances are kept as their float bit patterns (FloatConversion.IntChangeFloat reads them back).
		this.longDrive				= FloatConversion.FloatChangeInt( performanceParam.LongDrive );//FloatConversion型に挿入
		this.longPutt				= FloatConversion.FloatChangeInt( performanceParam.LongPutt );
		this.longChipin				= FloatConversion.FloatChangeInt( performanceParam.LongChipin );
		// Wear parts are copied by fixed index from the golfer in use; the source array needs at
		// least ten entries or this throws.
		Player.Gender gender = (Player.Gender)playerParam.CurrentUseCharacterGender;
		int[] wearParts = ownedItemsParam.GetCurrentWearParts(gender);
		this.currentWearPartsClub	= wearParts[0];
		this.currentWearPartsBall	= wearParts[1];
		this.currentWearPartsTops	= wearParts[2];
		this.currentWearPartsBottoms= wearParts[3];
		this.currentWearPartsGlove	= wearParts[4];
		this.currentWearPartsHats	= wearParts[5];
		this.currentWearPartsGlasses= wearParts[6];
		this.currentWearPartsHair	= wearParts[7];
		this.currentWearPartsSkin	= wearParts[8];
		this.currentWearPartsOrherItem= wearParts[9];
		// The hair color is taken for the same gender as the wear parts, so both describe the
		// character currently in use.
		this.currentHairColorIndex	= ownedItemsParam.GetCurrentHairColorIndex(gender);
	}
	#region NCMBByProfiecleDataの処理メソッド
	/// <summary>
	/// NCMBObjectからプレイヤー情報を書き込む.
	/// </summary>
	/// <param name="param">抽出したデータが格納されたNCMBObject.</param>
	/// <param name="setPlayerParams">変換したデータを格納する変数.</param>
	public static void SetNCMBPlayerData(NCMBObject param,ref NCMBPlayerData setPlayerParams){
		// Every key must be present in the NCMBObject; the names are case-sensitive.
		setPlayerParams.version						= Convert.ToInt32 (param ["Version"]);
		setPlayerParams.currentUseCharacterGender	= Convert.ToInt32 (param ["CurrentUseCharacterGender"]);
		setPlayerParams.name						= Convert.ToString(param ["Name"]);
		setPlayerParams.lv							= Convert.ToInt32 (param ["Lv"]);
		setPlayerParams.abilityPower				= Convert.ToInt32 (param ["AbilityPower"]);
		setPlayerParams.abilityImpact				= Convert.ToInt32 (param ["AbilityImpact"]);
		setPlayerParams.abilitySpin					= Convert.ToInt32 (param ["AbilitySpin"]);
		setPlayerParams.abilityStamina				= Convert.ToInt32 (param ["AbilityStamina"]);
		// The key names match the property names of the save data with a leading capital, so a
		// renamed field needs the matching key changed here.
		setPlayerParams.currentWearPartsClub		= Convert.ToInt32 (param ["CurrentWearPartsClub"]);
		setPlayerParams.currentWearPartsBall		= Convert.ToInt32 (param ["CurrentWearPartsBall"]);
		setPlayerParams.currentWearPartsTops		= Convert.ToInt32 (param ["CurrentWearPartsTops"]);
		setPlayerParams.currentWearPartsBottoms		= Convert.ToInt32 (param ["CurrentWearPartsBottoms"]);
		setPlayerParams.currentWearPartsGlove		= Convert.ToInt32 (param ["CurrentWearPartsGlove"]);
		setPlayerParams.currentWearPartsHats		= Convert.ToInt32 (param ["CurrentWearPartsHats"]);
		setPlayerParams.currentWearPartsGlasses		= Convert.ToInt32 (param ["CurrentWearPartsGlasses"]);
		setPlayerParams.currentWearPartsHair		= Convert.ToInt32 (param ["CurrentWearPartsHair"]);
		setPlayerParams.currentWearPartsSkin		= Convert.ToInt32 (param ["CurrentWearPartsSkin"]);
		setPlayerParams.currentWearPartsOrherItem	= Convert.ToInt32 (param ["CurrentWearPartsOrherItem"]);
		// The hair color index is restored on its own and is not tied to the gender read above.
		setPlayerParams.currentHairColorIndex		= Convert.ToInt32 (param ["CurrentHairColorIndex"]);
		setPlayerParams.holeInOneNum				= Convert.ToInt32 (param ["HoleInOneNum"]);
		setPlayerParams.albatrossNum				= Convert.ToInt32 (param ["AlbatrossNum"]);
		setPlayerParams.eagleNum					= Convert.ToInt32 (param ["EagleNum"]);
		setPlayerParams.birdyNum					= Convert.ToInt32 (param ["BirdyNum"]);
		setPlayerParams.averageScore				= Convert.ToInt32 (param ["AverageScore"]);
		setPlayerParams.bestScore					= Convert.ToInt32 (param ["BestScore"]);
		// The long-distance values come back as the bit patterns they were sent as.
		setPlayerParams.longDrive					= Convert.ToInt32 (param ["LongDrive"]);
		setPlayerParams.version						= Convert.ToInt32 (param ["Version"]);
		setPlayerParams.longPutt					= Convert.ToInt32 (param ["LongPutt"]);
		// The fields are overwritten on the instance the caller passes, which must therefore not
		// be null.
		setPlayerParams.longChipin					= Convert.ToInt32 (param ["LongChipin"]);
	}
	#endregion
}



/// <summary>
/// NCMBHoleReplayParamsを使うときに使う中継用のクラス(int型しかセーブｶﾞﾃﾞｷﾅｲﾀﾞｶﾗ)
/// </summary>
[Serializable]
public class NCMBHoleReplayParams{
	/// <summary>
	/// ホールごと打つごとのショット情報。
	/// </summary>
	public List<NCMBShotReplayParams> shotReplayParams = new List<NCMBShotReplayParams>();

	/// <summary>
	/// ホールごとの風の強さと向き.
	/// </summary>
	public int	windSpeedLevel;
	/// <summary>
	/// Wind values are copied unchanged from HoleReplayParams because they are already ints.
	/// </summary>
	public int	windDirectionIndex;

	/// <summary>
	/// ホールの場所の番号(Game.csにある)
	/// </summary>
	public int	holeNo;

	/// <summary>
	/// プレイヤーのObjectId
	/// </summary>
	public string playerObjectId;

	/// <summary>
	/// 代入式
	/// </summary>
	public NCMBHoleReplayParams(HoleReplayParams param){
		this.windSpeedLevel		=	param.WindSpeedLevel;
		this.windDirectionIndex	=	param.WindDirectionIndex;
		// The hole number is not part of HoleReplayParams; it is read from the Game singleton, so
		// the object records whichever hole is current when it is built.
		this.holeNo				= Singleton<Game>.Instance.CurrentHoleIndex;
		// Shots are converted in list order, so an index here matches the same shot in the source
		// container.
		for (int i = 0; i < param.ShotReplayParamsContainer.Count; i++) {
			this.shotReplayParams.Add(new NCMBShotReplayParams(param.ShotReplayParamsContainer[i]));
		}
	}
}

/// <summary>
/// NCMBShotReplayParamsを使うときに使う中継用のクラス(int型しかセーブｶﾞﾃﾞｷﾅｲﾀﾞｶﾗ)
/// </summary>
[Serializable]
public class NCMBShotReplayParams{
	/// <summary>
	/// 各主打ちの時のプレイヤーの角度を記録
	/// </summary>
	public int[] playerEulerAngles;
	/// <summary>
	/// SubShotのショットを見本のリプレイをする際に、実際の力を再現するために保持する力
	/// </summary>
	public int[] force;
	/// <summary>
	/// SubShotのショットを見本のリプレイをする際に、実際の力を再現するために保持する適当な力
	/// </summary>
	public int[] dummyForce;
	/// <summary>
	/// SubShotのショットを見本のリプレイをする際に、実際の力を再現し始める時に与える力を与え始める座標
	/// </summary>
	public int[]   forceUpdatePosition;
	/// <summary>
	/// ダミーショットから実際のリプレイを始めるまでの時間
	/// </summary>
	public int timeBetweenDummyShotAndIntentionShot;
	/// <summary>
	/// スピンをかける向き（ベクトル）
	/// </summary>
	public int[] spin;
	/// <summary>
	/// ショットパワーの値（％）
	/// </summary>
	public int shotPowerRate;
	/// <summary>
	/// ミートレベル
	/// </summary>
	public int meetLevel;
	/// <summary>
	/// 使用クラブタイプ
	/// </summary>
	public int useClubType;
	/// <summary>
	/// 飛距離(落下点)
	/// </summary>
	public int clubPower;
	/// <summary>
	/// ショットの方向
	/// </summary>
	public int[] shotDirection;
	/// <summary>
	/// ボールの止まった場所
	/// </summary>
	public int[] ballStopPosition;
	/// <summary>
	/// OBゾーンか
	/// </summary>
	public bool isObOrWaterHazard;
	/// <summary>
	/// ボールが止まった地面の種類
	/// </summary>
	public int ballStopGroundType;
	/// <summary>
	/// ボールが止まった場所のオブジェクトの名前
	/// </summary>
	public string ballStopGroundObjectName;

	/// <summary>
	/// 引数あり初期化
	/// </summary>
	public NCMBShotReplayParams(ShotReplayParams param){
		// Each Vector3 becomes an int array of length three in x, y, z order; for example a force
		// of (1, 0, 0) becomes {1065353216, 0, 0}.
		this.playerEulerAngles				= FloatConversion.VectorChangeInt(param.PlayerEulerAngles);
		this.force							= FloatConversion.VectorChangeInt(param.Force);
		this.dummyForce						= FloatConversion.VectorChangeInt(param.DummyForce);
		this.forceUpdatePosition			= FloatConversion.VectorChangeInt(param.ForceUpdatePosition);
		// Scalar floats are kept as bit patterns, not rounded, so no fractional part is lost.
		this.timeBetweenDummyShotAndIntentionShot = FloatConversion.FloatChangeInt(param.TimeBetweenDummyShotAndIntentionShot);
		this.spin							= FloatConversion.VectorChangeInt(param.Spin);
		this.shotPowerRate					= FloatConversion.FloatChangeInt(param.ShotPowerRate);
		// Enum values are stored as their underlying ints and are cast back when reading.
		this.meetLevel						= (int)param.MeetLevel;
		this.useClubType					= (int)param.UseClubType;
		this.clubPower						= FloatConversion.FloatChangeInt(param.ClubPower);
		this.shotDirection					= FloatConversion.VectorChangeInt(param.ShotDirection);
		this.ballStopPosition				= FloatConversion.VectorChangeInt(param.BallStopPosition);
		// The bool and the object name need no conversion and are stored directly.
		this.isObOrWaterHazard				= param.IsObOrWaterHazard;
		this.ballStopGroundType				= (int)param.BallStopGroundType;
		this.ballStopGroundObjectName		= param.BallStopGroundObjectName;
	}
	/// <summary>
	/// NCMBObjectからリプレイ情報を書き込む.
	/// </summary>
	/// <param name="param">抽出したデータが格納されたNCMBObject.</param>
	/// <param name="shotReplayParams">変換したデータを格納する変数.</param>
	public static void SetShotReplayParams(NCMBObject param,ref ShotReplayParams shotReplayParams){
		// A fresh ShotReplayParams is filled and then assigned through the ref parameter, so the
		// caller's previous object is replaced rather than changed in place.
		ShotReplayParams setShotReplayParam = new ShotReplayParams ();

		// Vector keys carry component suffixes, for example "PlayerEulerAngles_x",
		// "PlayerEulerAngles_y" and "PlayerEulerAngles_z".
		setShotReplayParam.PlayerEulerAngles				= FloatConversion.IntChangeVector (param, "PlayerEulerAngles");
		setShotReplayParam.Force							= FloatConversion.IntChangeVector (param, "Force");
		setShotReplayParam.DummyForce						= FloatConversion.IntChangeVector (param, "DummyForce");
		setShotReplayParam.ForceUpdatePosition				= FloatConversion.IntChangeVector (param, "ForceUpdatePosition");
		setShotReplayParam.TimeBetweenDummyShotAndIntentionShot	= FloatConversion.IntChangeFloat(Convert.ToInt32 (param ["TimeBetweenDummyShotAndIntentionShot"]));
		setShotReplayParam.Spin							= FloatConversion.IntChangeVector (param, "Spin");
		setShotReplayParam.ShotPowerRate					= FloatConversion.IntChangeFloat(Convert.ToInt32 (param ["ShotPowerRate"]));
		// The casts do not check the range, so a stored int with no matching enum member still
		// becomes an unnamed value of that enum.
		setShotReplayParam.MeetLevel						= (MeetGuiBehaviour.MeetLevels)Convert.ToInt32 (param ["MeetLevel"]);
		setShotReplayParam.UseClubType						= (Club.Type)Convert.ToInt32 (param ["UseClubType"]);
		setShotReplayParam.ClubPower						= FloatConversion.IntChangeFloat (Convert.ToInt32 (param ["ClubPower"]));
		setShotReplayParam.ShotDirection					= FloatConversion.IntChangeVector (param, "ShotDirection");
		setShotReplayParam.BallStopPosition					= FloatConversion.IntChangeVector (param, "BallStopPosition");
		// Convert.ToBoolean accepts a stored bool or a numeric value, where zero gives false.
		setShotReplayParam.IsObOrWaterHazard				= Convert.ToBoolean (param ["IsObOrWaterHazard"]);
		setShotReplayParam.BallStopGroundType				= (Ground.Type)Convert.ToInt32 (param ["BallStopGroundType"]);
		setShotReplayParam.BallStopGroundObjectName			= Convert.ToString(param ["BallStopGroundObjectName"]);
		shotReplayParams=setShotReplayParam;
	}
}
