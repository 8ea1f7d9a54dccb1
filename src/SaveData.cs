/*
 * Holds all persistent player state as public fields of nested record classes and saves or loads
 * it as one XML file, with the cloud IDs also kept in a second XML file. Save serializes the whole
 * object through a temporary file. Load reads a fresh copy and moves every public instance field
 * not marked XmlIgnore onto this instance, then lets the separate ID file override m_NiftyCloud.
 * Replay data skips XML and is written as binary files per course and hole. Several records pack
 * weekly values as week number times WeeklyBase plus a value, kept in one slot per weekday.
 */
using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

/// <summary>
/// プレイヤーのセーブデータ。XmlUtil で丸ごと XML ファイルへ書き出し、読み込む。
/// 公開フィールドが保存対象、[XmlIgnore] はその場限りの作業値。
/// </summary>
[Serializable]
public class SaveData
{
	public const string ReplatDataExtension = ".bytes";	// リプレイ(バイナリ)の拡張子. Resources の TextAsset と同じ
	const string SaveFileName = "SaveData.xml";
	const string NiftyFileName = "NiftyCloudData.xml";
	const int TournamentNum = 12;		// トーナメント数
	const int WearPartsNum = 10;		// 装着部位数 (RoundReplayParams と同じ)
	const int SyouhiItemsNum = 99;		// 消費アイテムの種類数 (Game.stackOwnedSyouhiItemsCount と同じ)
	public const int WeekDays = 7;
	/// <summary>
	/// For example, week 2 with value 2503 is stored as 202503; dividing by WeeklyBase gives the
	/// week back and the remainder gives the value, which only holds while values stay below
	/// 100000.
	/// </summary>
	public const int WeeklyBase = 100000;		// 週データ = 週番号 * 100000 + 値
	public const int NoRecordScore = 999;		// 記録なし

	#region 保存データ
	public PlayerData playerData = new PlayerData();
	public SystemData systemData = new SystemData();
	public StageData stageData = new StageData();
	public PresentData presentData = new PresentData();
	public FlagsData flagsData = new FlagsData();
	public OneClickData oneClickData = new OneClickData();
	public PerformanceData performanceData = new PerformanceData();
	public OwnedItemsData ownedItemsData = new OwnedItemsData();
	public CarrierData m_CarrierData = new CarrierData();
	public MatchPlayData m_MatchPlay = new MatchPlayData();
	public TournamentData m_Tournament = new TournamentData();
	public CommunicationData m_Communication = new CommunicationData();
	public NiftyCloudData m_NiftyCloud = new NiftyCloudData();
	/// <summary>
	/// Filled with instances rather than nulls, so callers can read any course entry straight away;
	/// the length follows the course type count.
	/// </summary>
	public ClubInfo[] normalClubInfo = NewArray<ClubInfo>((int)CourseSelect.CourseTypes.Num);
	public ClubInfo[] powerClubInfo = NewArray<ClubInfo>((int)CourseSelect.CourseTypes.Num);
	public ClubInfo[] aimClubInfo = NewArray<ClubInfo>((int)CourseSelect.CourseTypes.Num);
	public Club.Type[] lastClubType = new Club.Type[(int)CourseSelect.CourseTypes.Num];
	public VersionAssetInfo versionAssetData = new VersionAssetInfo();
	#endregion

	// リプレイはバイナリで別ファイルに書くので XML には含めない
	[XmlIgnore] public HoleReplayParams holeReplayParams = new HoleReplayParams();
	[XmlIgnore] public RoundReplayParams roundReplayParams = new RoundReplayParams();

	// クラス別のステージ情報 (stageData と同じ配列)
	[XmlIgnore] public StageClearInfo[] lightClassInfo { get { return stageData.lightClassInfo; } }
	/// <summary>
	/// Like the line above, this forwards to the array in stageData, so it reflects whatever Load
	/// put there; being a property, it is also outside Load's field copy.
	/// </summary>
	[XmlIgnore] public StageClearInfo[] middleClassInfo { get { return stageData.middleClassInfo; } }

	/// <summary>
	/// Shared by all instances; CreatePassword_Sub creates it lazily if RandomSeedChange was never
	/// called.
	/// </summary>
	static System.Random passwordRandom;

	/// <summary>
	/// Each slot gets its own new instance, so entries never share state.
	/// </summary>
	static T[] NewArray<T>(int num) where T : new()
	{
		T[] array = new T[num];
		for (int i = 0; i < num; i++) {
			array[i] = new T();
		}
		return array;
	}

	static int[] NewIntArray(int num, int value)
	{
		int[] array = new int[num];
		for (int i = 0; i < num; i++) {
			array[i] = value;
		}
		return array;
	}

	// 添字が範囲外なら配列を伸ばしてから返す
	static T[] Fit<T>(T[] array, int index)
	{
		// A null array is treated as empty, so a first write at index 3 yields a four-element
		// array.
		if (array == null) {
			array = new T[0];
		}
		// Array.Resize copies into a new array, so callers must keep the returned reference;
		// growing length 2 to reach index 5 gives length 6, and the new slots hold default values.
		if (index >= array.Length) {
			Array.Resize(ref array, index + 1);
		}
		return array;
	}

	static int ValueAt(int[] array, int index)
	{
		// A null or shorter array reads as zero instead of throwing.
		return (array != null && index >= 0 && index < array.Length) ? array[index] : 0;
	}

	#region ファイル入出力
	/// <summary>
	/// 保存先フォルダ. 端末ではドキュメントパス、それ以外は persistentDataPath.
	/// </summary>
	static string DocumentPath
	{
		get {
			string path = Game.GetDocumentPath();
			// The separator is added only on the fallback path, and file names are appended
			// directly to whichever path is returned.
			return string.IsNullOrEmpty(path) ? Application.persistentDataPath + "/" : path;
		}
	}

	/// <summary>
	/// セーブファイルのパス（データ引き継ぎでファイルごと預ける）
	/// </summary>
	public static string FilePath
	{
		get { return DocumentPath + SaveFileName; }
	}

	static void Write<T>(string fileName, T data)
	{
		// Creating a directory that already exists does nothing, so this runs on every write.
		Directory.CreateDirectory(DocumentPath);
		string path = DocumentPath + fileName;
		// 書きかけで壊れないよう一時ファイルに書いてから置き換える
		XmlUtil.Serialize(path + ".tmp", data);
		// If serialization throws, the existing file is untouched; the overwrite happens only
		// after the temporary file is complete, and the temporary file is removed afterward.
		File.Copy(path + ".tmp", path, true);
		File.Delete(path + ".tmp");
	}

	static T Read<T>(string fileName) where T : class
	{
		string path = DocumentPath + fileName;
		// A missing file and an unreadable one both give null, which Load treats as keeping the
		// defaults.
		if (!File.Exists(path)) {
			return null;
		}
		try {
			return XmlUtil.Deserialize<T>(path);
		} catch (Exception e) {
			Debug.LogError("セーブデータの読み込みに失敗しました: " + e.Message);
			return null;
		}
	}

	/// <summary>
	/// 全データの書き出し
	/// </summary>
	public void Save()
	{
		// XmlIgnore members, such as replay data and result work values, are left out of the file.
		Write(SaveFileName, this);
	}

	/// <summary>
	/// ニフティクラウドのIDだけを書き出す
	/// </summary>
	public void SaveNiftyCloudData()
	{
		Write(NiftyFileName, m_NiftyCloud);
	}

	/// <summary>
	/// 読み込み. ファイルが無ければ初期値のまま(初回起動)
	/// </summary>
	public void Load()
	{
		SaveData loaded = Read<SaveData>(SaveFileName);
		if (loaded != null) {
			// Copies each field's value from the loaded object into this instance instead of
			// replacing the instance, so anyone holding this SaveData sees the loaded data; fields
			// marked XmlIgnore keep their current in-memory values.
			foreach (FieldInfo field in typeof(SaveData).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (!field.IsDefined(typeof(XmlIgnoreAttribute), false)) {
					field.SetValue(this, field.GetValue(loaded));
				}
			}
		}
		// Read after the main file, so when both exist the separate ID file wins over the
		// m_NiftyCloud stored inside SaveData.xml.
		NiftyCloudData nifty = Read<NiftyCloudData>(NiftyFileName);
		if (nifty != null) {
			m_NiftyCloud = nifty;
		}
	}

	/// <summary>
	/// セーブファイルの削除
	/// </summary>
	public void DeleteData()
	{
		// Only the two XML files are removed; replay files and in-memory values stay as they are.
		foreach (string name in new string[] { SaveFileName, NiftyFileName }) {
			if (File.Exists(DocumentPath + name)) {
				File.Delete(DocumentPath + name);
			}
		}
	}
	#endregion

	#region リプレイ
	static string HoleReplayDirectory
	{
		// Recomputed on every access from the current course and hole in Game, so it follows hole
		// changes.
		get { return Game.GetReplayDataPath(Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.GetHoleNumber()); }
	}

	/// <summary>
	/// 今のホールのリプレイを書き出す. 名前は NPC リプレイと同じ "Course0_Hole01_P1_" + index + 拡張子
	/// </summary>
	public void SaveHoleReplayData(int index)
	{
		Game game = Singleton<Game>.Instance;
		int course = game.CurrentCourseIndex;
		int hole = game.GetHoleNumber();
		// Makes sure the folder exists before File.Create, which throws on a missing directory.
		BinaryWriterHelp.CreateReplayDirectory(course, hole);
		// The name is the ReplayDataFileName prefix for this course, hole and score, then the
		// index and .bytes; File.Create overwrites a file with the same name.
		string path = HoleReplayDirectory + BinaryWriterHelp.ReplayDataFileName(course, hole, game.GetCurrentHoleScore()) + index + ReplatDataExtension;
		using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
			holeReplayParams.WriteParams(writer);
		}
	}

	/// <summary>
	/// 今のホールに指定番号のリプレイがあるか
	/// </summary>
	public bool HoleReplayFileExists(int index)
	{
		string dir = HoleReplayDirectory;
		// Matches by suffix only, so a file with any score prefix counts; a missing folder returns
		// false without searching.
		return Directory.Exists(dir) && Directory.GetFiles(dir, "*_" + index + ReplatDataExtension).Length > 0;
	}

	public void CreateHoleReplayDataDirectories()
	{
		Directory.CreateDirectory(HoleReplayDirectory);
	}

	/// <summary>
	/// トーナメント用のラウンドリプレイを今のプレイヤーで作り直す
	/// </summary>
	public void InitializeRoundReplayData()
	{
		// The gender is stored as an int and cast back here.
		Player.Gender gender = (Player.Gender)playerData.CurrentUseCharacterGender;
		roundReplayParams = new RoundReplayParams();
		roundReplayParams.Name = playerData.Name;
		roundReplayParams.Gender = gender;
		// Cloned so later outfit changes do not alter the outfit recorded in the replay.
		roundReplayParams.CurrentWearParts = (int[])ownedItemsData.GetCurrentWearParts(gender).Clone();
		roundReplayParams.CurrentHairColorIndex = ownedItemsData.GetCurrentHairColorIndex(gender);
		// One fresh hole record per hole, ready to be filled during the round.
		roundReplayParams.HoleReplayParamsContainer = NewArray<HoleReplayParams>(Golf2Define.HoleNum);
	}
	#endregion

	#region ID・パスワード
	const string PasswordChars = "0123456789abcdefghijklmnopqrstuvwxyz";

	/// <summary>
	/// 乱数の種を変える. 同じ瞬間に呼んでも番号ごとに違う並びになる
	/// </summary>
	public static void RandomSeedChange(int no)
	{
		// Ticks are cut to int without overflow checks and then offset by the number times 7919,
		// so calls made in the same tick with different numbers get different seeds.
		passwordRandom = new System.Random(unchecked((int)DateTime.Now.Ticks + no * 7919));
	}

	/// <summary>
	/// 指定文字数のID/パスワードを作る
	/// </summary>
	public static string CreatePassword_Sub(int length)
	{
		if (passwordRandom == null) {
			RandomSeedChange(0);
		}
		// A length of 0 gives an empty string; each character is drawn independently from 36
		// lowercase letters and digits, so repeats can occur.
		char[] chars = new char[length];
		for (int i = 0; i < length; i++) {
			chars[i] = PasswordChars[passwordRandom.Next(PasswordChars.Length)];
		}
		return new string(chars);
	}
	#endregion

	/// <summary>
	/// プレイヤー情報
	/// </summary>
	[Serializable]
	public class PlayerData
	{
		public enum TitleNameRank
		{
			LowestRank,		// ビギナーC
			BeginnerRankB,
			BeginnerRankA,
			AmateurRankC,
			AmateurRankB,
			AmateurRankA,
			SemiProRankC,
			SemiProRankB,
			SemiProRankA,
			ProRankC,
			ProRankB,
			ProRankA,
		}

		public const int ExpPerLevel = 100;		// 1レベル分の経験値
		public const int MaxLevel = 99;
		public const int AbilityPerLevel = 3;	// レベルアップで貰える能力ポイント
		public const int MaxAbility = 99;
		public const int MaxStackAbility = 999;
		public const int StartMoney = 1000;

		public string Name = string.Empty;
		public string LocalProfileId = "00000000";	// 未発行
		public int CurrentUseCharacterGender = (int)Player.Gender.Man;
		public bool IsTutorialPlayed;
		public int Exp;
		public int AbilityPower;
		public int AbilityImpact;
		public int AbilitySpin;
		public int AbilityStamina;
		public int StackAbility;					// 振り分け前の能力ポイント
		public TitleNameRank titleNameRank = TitleNameRank.LowestRank;
		public int Money = StartMoney;

		// リザルト演出用の作業値
		[XmlIgnore] public int WorkExp;
		[XmlIgnore] public int displayWorkLv = -1;
		[XmlIgnore] public int workAddAbility;

		/// <summary>
		/// Level starts at 1 and rises every 100 exp: 0 to 99 exp is level 1, 250 exp is level 3,
		/// and the cap is 99.
		/// </summary>
		public int Lv { get { return LevelOf(Exp); } }

		static int LevelOf(int exp)
		{
			return Mathf.Min(exp / ExpPerLevel + 1, MaxLevel);
		}

		/// <summary>
		/// 経験値を足した場合の確認. 演出用の値を設定し、レベルが上がるなら true
		/// </summary>
		public bool ExpConfirmation(int addExp)
		{
			// WorkExp itself is not capped, but displayWorkLv is, through LevelOf. Example: Exp
			// 180 (level 2) plus 50 gives WorkExp 230, displayWorkLv 3 and workAddAbility 3, and
			// the method returns true.
			WorkExp = Exp + addExp;
			displayWorkLv = LevelOf(WorkExp);
			workAddAbility = (displayWorkLv - Lv) * AbilityPerLevel;
			return displayWorkLv > Lv;
		}

		/// <summary>
		/// 経験値を加算. 上がったレベル分の能力ポイントを貰う
		/// </summary>
		public void AddExp(int addExp)
		{
			int lv = Lv;
			// Caps Exp at 9800, the first exp of level 99, so exp beyond the top level is dropped.
			Exp = Mathf.Min(Exp + addExp, (MaxLevel - 1) * ExpPerLevel);
			// Grants 3 points per level gained, found by comparing Lv before and after, with the
			// pool capped at 999; 180 exp plus 250 gives 430, a rise from level 2 to 5 and 9 more
			// points.
			StackAbility = Mathf.Min(StackAbility + (Lv - lv) * AbilityPerLevel, MaxStackAbility);
		}

		public void SetLevel_Debug(int add)
		{
			// Sets Exp to the start of the target level, dropping progress within the level: level
			// 5 with add 2 gives Exp 600.
			Exp = (Mathf.Clamp(Lv + add, 1, MaxLevel) - 1) * ExpPerLevel;
		}

		public TitleNameRank GetTitleRank()
		{
			return titleNameRank;
		}

		/// <summary>
		/// キャリア・レベル・勝利数から称号を更新 (下がることはない)
		/// </summary>
		public void UpdateTitleNameRankUp()
		{
			titleNameRank = TitleNameRankHelper.GetRankUpRank();
		}

		// 能力に振り分けた分だけポイントを減らす
		int Allot(int ability, int add)
		{
			// The ability is clamped to 0..99, and only the amount actually applied comes out of
			// StackAbility: 98 plus 5 becomes 99 and costs 1, while a negative add lowers the
			// ability and returns points to the pool.
			int after = Mathf.Clamp(ability + add, 0, MaxAbility);
			StackAbility -= after - ability;
			return after;
		}

		public void AddAbilityPower(int add) { AbilityPower = Allot(AbilityPower, add); }
		public void AddAbilityImpact(int add) { AbilityImpact = Allot(AbilityImpact, add); }
		public void AddAbilitySpin(int add) { AbilitySpin = Allot(AbilitySpin, add); }
		public void AddAbilityStamina(int add) { AbilityStamina = Allot(AbilityStamina, add); }
	}

	/// <summary>
	/// システム設定
	/// </summary>
	[Serializable]
	public class SystemData
	{
		public bool FirstStartUp = true;		// 初回起動(キャラクター作成前)
		public bool TutorialFlag = true;		// チュートリアル未完了
		public bool BGMFlag = true;
		public bool SEFlag = true;
		public int BGMVolume = 100;			// パーセント
		public int SEVolume = 100;
		public bool IsUpgrade;				// 課金でのアップグレード済み
		public bool FastSaveFlag;			// 一度でも購入・保存したか
		public bool DataMigrationingFlag;	// 機種変更中
		public bool BenefitsRewardFlag;
		public int NextDisplayOwnCompanyAdIndex;
		public int EventNum;
		public int EventBonusNum;			// ログインボーナスの受け取り回数
		public DateTime BonusDayTime;		// 最後にログインボーナスを受け取った日時

		/// <summary>
		/// It has no setter, so XmlSerializer does not write it; each read returns the current
		/// clock.
		/// </summary>
		public DateTime NowDayTime { get { return DateTime.Now; } }
	}

	/// <summary>
	/// ホールごとのクリア情報
	/// </summary>
	[Serializable]
	public class StageClearInfo
	{
		/// <summary>
		/// int.MinValue marks a hole that was never cleared, distinct from any real score.
		/// </summary>
		public const int NotClearScore = int.MinValue;

		public bool IsUnlock;
		public int SinglePlayClearRank;
		public int SinglePlayClearScore = NotClearScore;
	}

	/// <summary>
	/// コースごとのクリア情報
	/// </summary>
	[Serializable]
	public class StageData
	{
		public StageClearInfo[] lightClassInfo = NewStageClearInfos();
		public StageClearInfo[] middleClassInfo = NewStageClearInfos();

		static StageClearInfo[] NewStageClearInfos()
		{
			StageClearInfo[] infos = NewArray<StageClearInfo>(Golf2Define.HoleNum);
			infos[0].IsUnlock = true;	// 1番ホールは最初から遊べる
			return infos;
		}

		public StageClearInfo[] GetStageClearInfos(int classNo)
		{
			// Any class number other than Zero maps to the middle class.
			return classNo == (int)CourseSelect.CourseTypes.Zero ? lightClassInfo : middleClassInfo;
		}

		/// <summary>
		/// インコース(10～18番)かどうか
		/// </summary>
		public bool IsInCource(int holeIndex)
		{
			// The modulo folds larger indexes back onto a hole within one round; the upper half of
			// the holes counts as in.
			return holeIndex % Golf2Define.HoleNum >= Golf2Define.HoleNum / 2;
		}
	}

	[Serializable]
	public class PresentData
	{
		public int PresentFlag;
		public int PersonalPresentFlag;
	}

	[Serializable]
	public class FlagsData
	{
		public bool FlagTutorialFirst;
		public bool FlagTutorialSecond;
	}

	[Serializable]
	public class OneClickData
	{
		public int ClickCount;
	}

	/// <summary>
	/// 成績
	/// </summary>
	[Serializable]
	public class PerformanceData
	{
		public int HoleInOneNum;
		public int AlbatrossNum;
		public int EagleNum;
		public int BirdyNum;
		/// <summary>
		/// 999 means no record, so averages and bests start out as no record.
		/// </summary>
		public int AverageScore = NoRecordScore;
		public int BestScore = NoRecordScore;
		public float LongDrive;
		public float LongPutt;
		public float LongChipin;
		public int[] LongDrive_Weekly = new int[WeekDays];	// 曜日ごとに 週番号*100000 + 飛距離*10
		public int BestScoreCourse0In = NoRecordScore;
		public int BestScoreCourse0Out = NoRecordScore;
		public int BestScoreCourse1In = NoRecordScore;
		public int BestScoreCourse1Out = NoRecordScore;
		public int BestGoodPointCourse0In;
		public int BestGoodPointCourse0Out;
		public int BestGoodPointCourse1In;
		public int BestGoodPointCourse1Out;
		public int[] bestTournamentScore = NewIntArray(TournamentNum, NoRecordScore);
		public bool IsProfileUpdated;		// サーバーへ送るプロフィールが更新された

		public void UpdateScoreCount(int shotCount, ComputeScore.Scores score)
		{
			// A hole-in-one is counted on top of whatever the switch counts for the same score;
			// scores other than the three listed only set the flag.
			if (shotCount == 1) {
				HoleInOneNum++;
			}
			switch (score) {
			case ComputeScore.Scores.ALBATROSS: AlbatrossNum++; break;
			case ComputeScore.Scores.EAGLE: EagleNum++; break;
			case ComputeScore.Scores.BIRDIE: BirdyNum++; break;
			}
			IsProfileUpdated = true;
		}

		public void UpdateLongDrive(float distance)
		{
			if (distance > LongDrive) {
				LongDrive = distance;
				IsProfileUpdated = true;
			}
			// 週間記録は通信できる時だけ
			NCMBEventManager ev = Singleton<NCMBEventManager>.Instance;
			if (ev != null && ev.IsPreparedNetwork()) {
				int day = ev.EventCourseDay;
				// Example: day 15 goes in slot 1 as week 2, and a 250.3 drive becomes 2503, stored
				// as 202503.
				int slot = day % WeekDays;
				// Scaling by 10 and truncating keeps one decimal place.
				int value = (int)(distance * 10f);
				// Replaces the slot when it holds an earlier week, or when this week's stored
				// value is smaller.
				if (LongDrive_Weekly[slot] / WeeklyBase != day / WeekDays || LongDrive_Weekly[slot] % WeeklyBase < value) {
					LongDrive_Weekly[slot] = day / WeekDays * WeeklyBase + value;
				}
			}
		}

		public void UpdateLongPutt(float distance)
		{
			LongPutt = Mathf.Max(LongPutt, distance);
		}

		public void UpdateChipIn(float distance)
		{
			LongChipin = Mathf.Max(LongChipin, distance);
		}

		/// <summary>
		/// 前後半のベストスコア (少ない方が良い)
		/// </summary>
		public void UpdateBestScore(int inScore, int outScore, CourseSelect.CourseTypes course)
		{
			// Course types other than Zero and One are ignored, and Min keeps the lower (better)
			// score.
			if (course == CourseSelect.CourseTypes.Zero) {
				BestScoreCourse0In = Mathf.Min(BestScoreCourse0In, inScore);
				BestScoreCourse0Out = Mathf.Min(BestScoreCourse0Out, outScore);
			} else if (course == CourseSelect.CourseTypes.One) {
				BestScoreCourse1In = Mathf.Min(BestScoreCourse1In, inScore);
				BestScoreCourse1Out = Mathf.Min(BestScoreCourse1Out, outScore);
			}
		}

		public void UpdateBestGoodPoint(int inPoint, int outPoint, CourseSelect.CourseTypes course)
		{
			if (course == CourseSelect.CourseTypes.Zero) {
				BestGoodPointCourse0In = Mathf.Max(BestGoodPointCourse0In, inPoint);
				BestGoodPointCourse0Out = Mathf.Max(BestGoodPointCourse0Out, outPoint);
			} else if (course == CourseSelect.CourseTypes.One) {
				BestGoodPointCourse1In = Mathf.Max(BestGoodPointCourse1In, inPoint);
				BestGoodPointCourse1Out = Mathf.Max(BestGoodPointCourse1Out, outPoint);
			}
		}

		/// <summary>
		/// トーナメントの記録からベストと平均を出し直す
		/// </summary>
		public void UpdateNumberOneScoreOrAverage()
		{
			int best = NoRecordScore;
			int sum = 0;
			int count = 0;
			foreach (int score in bestTournamentScore) {
				// Tournaments with no record are skipped, so they affect neither the best nor the
				// average.
				if (score == NoRecordScore) {
					continue;
				}
				best = Mathf.Min(best, score);
				sum += score;
				count++;
			}
			BestScore = best;
			// Example: records 70, 999 and 74 give best 70 and average 72; with no records both
			// stay 999.
			AverageScore = count == 0 ? NoRecordScore : Mathf.RoundToInt((float)sum / count);
			IsProfileUpdated = true;
		}
	}

	/// <summary>
	/// 所持アイテムと装備
	/// </summary>
	[Serializable]
	public class OwnedItemsData
	{
		public enum WearPartsCodeEnum
		{
			ClubSet = 0,
		}

		public int[] CurrentWearParts = NewWearParts();			// 男の子の装備 (部位ごとのアイテム番号, -1 は無し)
		public int[] GirlCurrentWearParts = NewWearParts();
		public int CurrentHairColorIndex;
		public int GirlCurrentHairColorIndex;
		public bool[][] OwnedTables = NewOwnedTables();			// [部位][アイテム番号]
		public bool[][] GirlOwnedTables = NewOwnedTables();
		public int[] OwnedSyouhiItemsCount = new int[SyouhiItemsNum];	// 消費アイテムの所持数
		public int[] OwnedSyouhiEquipCount = new int[SyouhiItemsNum];	// ボールの所持数

		/// <summary>
		/// Returns the live skin row of the girl table, not a copy; as a property it is not written
		/// to XML.
		/// </summary>
		[XmlIgnore] public bool[] GirlSkinTable { get { return GirlOwnedTables[(int)ItemTypes.SKIN]; } }

		static int[] NewWearParts()
		{
			int[] parts = new int[WearPartsNum];
			parts[(int)ItemTypes.HATS] = -1;	// 帽子と眼鏡は外せるので最初は無し
			parts[(int)ItemTypes.GLASSES] = -1;
			return parts;
		}

		// 各部位の0番は最初から持っている
		static bool[][] NewOwnedTables()
		{
			bool[][] tables = new bool[WearPartsNum][];
			for (int i = 0; i < tables.Length; i++) {
				// Each part starts with a one-element row, so only item 0 is owned and higher
				// indexes read as not owned until SetIsOwned grows the row.
				tables[i] = new bool[] { true };
			}
			return tables;
		}

		public int[] GetCurrentWearParts(Player.Gender gender)
		{
			return gender == Player.Gender.Girl ? GirlCurrentWearParts : CurrentWearParts;
		}

		public int GetCurrentHairColorIndex(Player.Gender gender)
		{
			return gender == Player.Gender.Girl ? GirlCurrentHairColorIndex : CurrentHairColorIndex;
		}

		public void SetCurrentHairColorIndex(Player.Gender gender, int index)
		{
			if (gender == Player.Gender.Girl) {
				GirlCurrentHairColorIndex = index;
			} else {
				CurrentHairColorIndex = index;
			}
		}

		public bool IsOwned(Player.Gender gender, ItemTypes itemType, int index)
		{
			bool[][] tables = gender == Player.Gender.Girl ? GirlOwnedTables : OwnedTables;
			int type = (int)itemType;
			// The bounds checks turn unknown types or indexes past the row's end into false
			// instead of an exception.
			return type >= 0 && type < tables.Length && index >= 0 && index < tables[type].Length && tables[type][index];
		}

		public void SetIsOwned(Player.Gender gender, ItemTypes itemType, int index, bool owned)
		{
			// Both the outer table and the part's row may be replaced by larger arrays, so the
			// result is stored back into the field for that gender.
			bool[][] tables = Fit(gender == Player.Gender.Girl ? GirlOwnedTables : OwnedTables, (int)itemType);
			tables[(int)itemType] = Fit(tables[(int)itemType], index);
			tables[(int)itemType][index] = owned;
			if (gender == Player.Gender.Girl) {
				GirlOwnedTables = tables;
			} else {
				OwnedTables = tables;
			}
		}
	}

	/// <summary>
	/// キャリア(ラウンド)の記録
	/// </summary>
	[Serializable]
	public class CarrierData
	{
		const int GoldPoint = 3;
		const int SilverPoint = 2;
		const int BronzPoint = 1;

		public bool[] roundUnlock = NewRoundUnlock();
		/// <summary>
		/// int.MaxValue stands for no record, so the Min in setBestRank and setBestScore accepts
		/// any real result.
		/// </summary>
		public int[] bestRank = NewIntArray(Game.CarrierRoundNum, int.MaxValue);
		public int[] bestScore = NewIntArray(Game.CarrierRoundNum, int.MaxValue);
		public int[] goldTrophyNum = new int[Game.CarrierRoundNum];
		public int[] silverTrophyNum = new int[Game.CarrierRoundNum];
		public int[] bronzTrophyNum = new int[Game.CarrierRoundNum];
		// [ラウンド + 曜日 * 6] に 週番号*100000 + 回数
		public int[] GoldTrophy_Weekly = new int[Game.CarrierRoundNum * WeekDays];
		public int[] SilverTrophy_Weekly = new int[Game.CarrierRoundNum * WeekDays];
		public int[] BronzTrophy_Weekly = new int[Game.CarrierRoundNum * WeekDays];

		static bool[] NewRoundUnlock()
		{
			bool[] unlock = new bool[Game.CarrierRoundNum];
			// Only round 0 starts unlocked.
			unlock[0] = true;
			return unlock;
		}

		/// <summary>
		/// These accessors index the arrays directly, so round must be within 0 and
		/// Game.CarrierRoundNum - 1.
		/// </summary>
		public bool getRoundUnlock(int round) { return roundUnlock[round]; }
		public int getBestRank(int round) { return bestRank[round]; }
		public int getBestScore(int round) { return bestScore[round]; }
		public int getGoldTrophyNum(int round) { return goldTrophyNum[round]; }
		public int getSilverTrophyNum(int round) { return silverTrophyNum[round]; }
		public int getBronzTrophyNum(int round) { return bronzTrophyNum[round]; }
		public void addGoldTrophyNum(int round, int num) { goldTrophyNum[round] += num; }
		public void addSilverTrophyNum(int round, int num) { silverTrophyNum[round] += num; }
		public void addBronzTrophyNum(int round, int num) { bronzTrophyNum[round] += num; }

		// 良い方(小さい方)だけ残す
		public void setBestRank(int round, int rank) { bestRank[round] = Mathf.Min(bestRank[round], rank); }
		public void setBestScore(int round, int score) { bestScore[round] = Mathf.Min(bestScore[round], score); }

		/// <summary>
		/// 称号で開放されるラウンドを開放する
		/// </summary>
		public void updateRoundOpen(PlayerData.TitleNameRank rank)
		{
			for (int i = 0; i < roundUnlock.Length; i++) {
				// Unlocks every round whose required rank is at or below the given rank; a round
				// is never locked again here.
				if (TitleNameRankHelper.GetRoundOpenRank(i) <= rank) {
					roundUnlock[i] = true;
				}
			}
		}

		public int getLastUnlockRound()
		{
			// Returns the highest unlocked index, not a count, and 0 when only the first round is
			// open.
			int last = 0;
			for (int i = 0; i < roundUnlock.Length; i++) {
				if (roundUnlock[i]) {
					last = i;
				}
			}
			return last;
		}

		/// <summary>
		/// 最後まで遊び終えた一番先のラウンド
		/// </summary>
		public int getLastClearRound()
		{
			int last = 0;
			for (int i = 0; i < bestRank.Length; i++) {
				// A round counts once bestRank holds a real rank; with no records this returns 0,
				// the same result as clearing only round 0.
				if (bestRank[i] != int.MaxValue) {
					last = i;
				}
			}
			return last;
		}

		public int GetTrophyPoint()
		{
			int point = 0;
			for (int i = 0; i < Game.CarrierRoundNum; i++) {
				// Gold, silver and bronze count 3, 2 and 1: two golds and one bronze in a round
				// give 7.
				point += goldTrophyNum[i] * GoldPoint + silverTrophyNum[i] * SilverPoint + bronzTrophyNum[i] * BronzPoint;
			}
			return point;
		}

		/// <summary>
		/// 指定したイベント日に取ったトロフィーのポイント
		/// </summary>
		public int GetTrophyPointWeekly(int eventDay)
		{
			int point = 0;
			int week = eventDay / WeekDays;
			for (int i = 0; i < Game.CarrierRoundNum; i++) {
				// The weekly arrays hold one block per weekday, with one entry per round in each
				// block; with 6 rounds, day 15 (weekday slot 1) starts at index 6.
				int slot = i + (eventDay % WeekDays) * Game.CarrierRoundNum;
				point += WeeklyCount(GoldTrophy_Weekly[slot], week) * GoldPoint
					+ WeeklyCount(SilverTrophy_Weekly[slot], week) * SilverPoint
					+ WeeklyCount(BronzTrophy_Weekly[slot], week) * BronzPoint;
			}
			return point;
		}

		static int WeeklyCount(int value, int week)
		{
			// An entry counts only when its packed week matches, so a leftover entry from an
			// earlier week adds 0.
			return value / WeeklyBase == week ? value % WeeklyBase : 0;
		}
	}

	/// <summary>
	/// マッチプレイの記録
	/// </summary>
	[Serializable]
	public class MatchPlayData
	{
		public int WhatGame;		// 対戦数
		public int WhatWins;
		public int WhatDraws;
		public int WhatHole;		// 対戦ホール数
		public int WhatHoleWins;
		public int[] WhatGameWeekly = new int[WeekDays];	// 曜日ごとに 週番号*100000 + 回数
		public int[] WhatWinsWeekly = new int[WeekDays];
		public int[] winNumToNpc = new int[NpcDataTable.MatchPlayNpcNum];	// NPCが勝った数
		public int[] drawNumToNpc = new int[NpcDataTable.MatchPlayNpcNum];
		public int[] gameNumWithNpc = new int[NpcDataTable.MatchPlayNpcNum];

		/// <summary>
		/// Reads go through ValueAt, so an NPC number beyond the saved array gives 0; the add
		/// methods grow the array through Fit first.
		/// </summary>
		public int GetWinNumToNpc(int npcNo) { return ValueAt(winNumToNpc, npcNo); }
		public int GetDrawNumToNpc(int npcNo) { return ValueAt(drawNumToNpc, npcNo); }
		public int GetGameNumWithNpc(int npcNo) { return ValueAt(gameNumWithNpc, npcNo); }
		public void AddWinNumToNpc(int npcNo) { winNumToNpc = Fit(winNumToNpc, npcNo); winNumToNpc[npcNo]++; }
		public void AddDrawNumToNpc(int npcNo) { drawNumToNpc = Fit(drawNumToNpc, npcNo); drawNumToNpc[npcNo]++; }
		public void AddGameNumWithNpc(int npcNo) { gameNumWithNpc = Fit(gameNumWithNpc, npcNo); gameNumWithNpc[npcNo]++; }
	}

	/// <summary>
	/// トーナメントの記録
	/// </summary>
	[Serializable]
	public class TournamentData
	{
		/// <summary>
		/// As in CarrierData, int.MaxValue means no result yet.
		/// </summary>
		public int[] bestRank = NewIntArray(TournamentNum, int.MaxValue);
		public int[] bestScore = NewIntArray(TournamentNum, int.MaxValue);
		public int[] goldTrophy = new int[TournamentNum];
		public int[] silverTrophy = new int[TournamentNum];
		public int[] bronzeTrophy = new int[TournamentNum];

		/// <summary>
		/// Indexed directly, so no must lie within 0 and TournamentNum - 1.
		/// </summary>
		public int GetBestRank(int no) { return bestRank[no]; }
		public int GetBestScore(int no) { return bestScore[no]; }
		public int getGoldTrophyNum(int no) { return goldTrophy[no]; }
		public int getSilverTrophyNum(int no) { return silverTrophy[no]; }
		public int getBronzeTrophyNum(int no) { return bronzeTrophy[no]; }
		public void addGoldTrophy(int no, int num) { goldTrophy[no] += num; }
		public void addSilverTrophy(int no, int num) { silverTrophy[no] += num; }
		public void addBronzeTrophy(int no, int num) { bronzeTrophy[no] += num; }
	}

	/// <summary>
	/// サーバーへ送ったトーナメント成績 (トーナメント番号ごと)
	/// </summary>
	[Serializable]
	public class CommunicationData
	{
		public int[] TournamentRound = NewIntArray(TournamentNum, -1);	// -1 はまだ参加していない
		public int[] TournamentScore = new int[TournamentNum];
		public int[] GoodPoint = new int[TournamentNum];
		public bool[] TournamentRewardFlag = new bool[TournamentNum];	// 報酬未受け取り
	}

	/// <summary>
	/// ニフティクラウド(サーバー)のID
	/// </summary>
	[Serializable]
	public class NiftyCloudData
	{
		public string ProfileId;
		public string DataMigrationId;
		public string DataMigrationPassword;
	}

	[Serializable]
	public class ClubInfo
	{
	}

	[Serializable]
	public class VersionAssetInfo
	{
	}
}
