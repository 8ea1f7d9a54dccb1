/*
 * Keeps one long-lived connection manager to the NCMB backend, which follows the data model in the
 * class summary. At start it saves a throwaway record to learn the server time, then loads today's
 * event, the newest app version and the coin presents. Every request passes through Begin and then
 * Finish or End, whose counters feed IsSyncConnecting and IsAsyncConnecting, and which set
 * connectError, and preparedNetwork when a time-sync batch drains. Tournament queries fill arrays
 * on the Game singleton from EventRanking rows. Leaderboard queries read Profile records that
 * SaveProfile writes by reflection. Data migration uploads the save file under an ID and password
 * for another device to claim.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using NCMB;

/// <summary>
/// バックエンド(NCMB)との窓口. タイトルシーンが持ち、シーンをまたいで残る.
/// 起動時の同期、強制アップデート/最新版の確認、サーバー時刻、大会(イベント)とランキング、
/// プレゼント、ログインボーナスの時刻、データ引き継ぎ、購入記録を扱う.
///
/// バックエンドのクラスとキー (日付は UTC の yyyyMMdd を int で持つ):
///  AppVersion       : LatestVersion(double), ForcedUpdateVersion(double), ReleaseDate(int)  … createDate の一番新しいもの
///  Event            : StartDate(int, CourseDay 0 の日), LastDay(int), State(int, 2 = 中止)  … StartDate が今日以前で一番新しいもの
///  EventRanking     : EventNo(int, 大会番号 + 12 * ラウンド), ProfileId, Name, NpcId(-1 = プレイヤー), BestScore, GoodPlayPoint,
///                     Yard, RankingScore(並び順. 大きいほど上位), HoleScore_0..17, PlayerWear_0..11(性別, 装備10, 髪色)
///  Present          : PresentId(int, 1 から増える), Coin(int)  … PresentId の一番大きいものが全員へのプレゼント
///  PersonalPresent  : ProfileId, PresentId, Coin
///  Profile          : NCMBPlayerData のフィールド(先頭大文字). objectId がプロフィールID. ほかにリーダーボードの値(LeaderboardKeys)、
///                     Week(送った週 = CourseDay / 7), Medal(称号), Trophy_0..11(大会ごとの一番良いトロフィー: 金1/銀2/銅3 * 10000 + 個数)
///  PurchaseRecord   : ProfileId, PurchaseType
///  DataMigration    : MigrationId, Password, Parameter(DATAMIGRATION_TYPE), ProfileId, SaveData(セーブファイルの base64)
///  DataMigrationLog : MigrationId, Parameter
///  ServerTime       : 時刻を知るためだけに保存してすぐ消す空のレコード. サーバー時刻はその createDate
/// </summary>
public class NCMBEventManager : Singleton<NCMBEventManager>
{
	/// <summary>
	/// EVENT0 to EVENT11 match eventNo % TournamentNum as set in GetEventData; BEST is the value
	/// Awake sets before any tournament ranking is read.
	/// </summary>
	public enum RANKING_TYPE { EVENT0, EVENT1, EVENT2, EVENT3, EVENT4, EVENT5, EVENT6, EVENT7, EVENT8, EVENT9, EVENT10, EVENT11, BEST }

	/// <summary>
	/// Stored as an int both in the Parameter key of DataMigration and DataMigrationLog records and
	/// in Game.MigrationParameter for the screens.
	/// </summary>
	public enum DATAMIGRATION_TYPE
	{
		START = 0,				// 旧端末がデータを預けた
		DATA_NOT_GET_START = 1,	// 新端末が ID/パスワードで見つけられなかった
		FINISH = 2,				// 新端末が受け取った
		/// <summary>
		/// Never written to the server by this class; FindMigration puts it in
		/// Game.MigrationParameter when the lookup query itself fails.
		/// </summary>
		CONNECT_ERROR = 3,
	}

	// イベントの状態. 2 は中止(メンテナンス)
	public enum State { OPEN = 0, END = 2 }

	/// <summary>
	/// Backend class names; queries and saves only meet the same records if these strings match the
	/// server exactly.
	/// </summary>
	const string AppVersionClass = "AppVersion";
	const string EventClass = "Event";
	const string RankingClass = "EventRanking";
	const string PresentClass = "Present";
	const string PersonalPresentClass = "PersonalPresent";
	const string ProfileClass = "Profile";
	const string PurchaseClass = "PurchaseRecord";
	const string MigrationClass = "DataMigration";
	const string MigrationLogClass = "DataMigrationLog";
	const string ServerTimeClass = "ServerTime";
	/// <summary>
	/// An eventNo packs tournament and round as tournament + 12 * round, so eventNo 25 is
	/// tournament 1 in round 2, and RankingScore and RegisterNpcs then use the distance rules of
	/// case 1.
	/// </summary>
	const int TournamentNum = 12;
	/// <summary>
	/// UpdateNPCEventData tops the other entrants up to this many; with 3 others already registered
	/// it adds 2 NPC rows, and with 5 or more it adds none.
	/// </summary>
	const int NeedRankingNum = 5;		// 大会で対戦相手に選ぶ人数

	// 通信エラーの窓. 無ければこのオブジェクトの子かシーンから探す
	[SerializeField] NetworkErrorDialog errorDialog;

	// デバッグ/NPC登録の件数
	public int registerLoopCount = 5;

	/// <summary>
	/// Raised by Begin(true) and lowered by End; while above zero both IsSyncConnecting and
	/// IsAsyncConnecting report busy.
	/// </summary>
	int syncCount;			// 画面が終わりを待つ通信
	/// <summary>
	/// Counts only fire-and-forget saves such as purchase records and migration logs; their
	/// failures are logged but never set connectError.
	/// </summary>
	int asyncCount;			// 裏で送るだけの通信
	int loadCount;			// 画面側の読み込み待ち(AddSyncConnectingCount_Load)
	/// <summary>
	/// Counts ranking and profile queries in flight (FindRanking and the rank counts); LoadFlag
	/// exposes it, and it is lowered before Finish so it drops even if the result handler throws.
	/// </summary>
	int rankingLoadCount;
	/// <summary>
	/// True until Start runs, so IsSyncConnecting already reports busy in the frames before the
	/// boot sync has begun.
	/// </summary>
	bool bootPending = true;
	/// <summary>
	/// Set by SyncServerTime; when syncCount next falls to zero, End copies the absence of
	/// connectError into preparedNetwork. Any other sync request running at that time is part of
	/// the same batch.
	/// </summary>
	bool timeSyncPending;
	bool connectError;
	bool preparedNetwork;

	/// <summary>
	/// False until a time sync succeeds; until then BonusPassTime uses the caller's clock and
	/// RemainReleaseTime returns int.MaxValue.
	/// </summary>
	bool serverTimeKnown;
	DateTime serverTime;	// UTC
	int eventCourseDay;
	int eventLastDay;
	/// <summary>
	/// Starts at END so no tournament counts as open before LoadEvent has succeeded.
	/// </summary>
	int eventState = (int)State.END;
	/// <summary>
	/// Defaults to the running version so IsLatestVersion is true until the server answers;
	/// forcedVersion at 0 keeps IsForcedUpdate false.
	/// </summary>
	double latestVersion = Game.AppVersion;
	double forcedVersion;
	int releaseDate;
	/// <summary>
	/// Ids and coin amounts of the newest global and personal present; the Exist checks compare the
	/// ids with the last ids stored in the save.
	/// </summary>
	int coinPresentId, coinPresentValue, personalPresentId, personalPresentValue;

	public int EventCourseDay { get { return eventCourseDay; } }
	public int EventLastDay { get { return eventLastDay; } }
	public int RemainTimeHour { get; private set; }
	public int RemainTimeMinute { get; private set; }
	public RANKING_TYPE RankingType { get; private set; }
	public int RankingCount { get; private set; }
	public bool LoadFlag { get { return rankingLoadCount > 0; } }

	/// <summary> リリース日からの経過日数. リリース日が無ければ int.MaxValue </summary>
	public int RemainReleaseTime
	{
		// Subtracts the date parts only, so a release ten days before the server's UTC date gives
		// 10; a release date later than today gives a negative value.
		get { return releaseDate == 0 || !serverTimeKnown ? int.MaxValue : (serverTime.Date - FromDateKey(releaseDate)).Days; }
	}

	/// <summary>
	/// Runs for every copy, but only the registered instance survives scene loads; any other copy
	/// destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		RankingType = RANKING_TYPE.BEST;
		if (this == Instance) {
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	void Start()
	{
		// A copy that is not the instance does nothing, so only one boot sync starts.
		if (this != Instance) return;
		// Game の Awake でセーブが読み込まれてから起動時の同期を始める. それまでも同期中として扱う
		bootPending = false;
		SyncServerTime(true);
	}

	#region 通信状態
	/// <summary>
	/// Busy during boot, while any sync request runs, or while a screen holds a load through
	/// AddSyncConnectingCount_Load.
	/// </summary>
	public bool IsSyncConnecting() { return bootPending || syncCount > 0 || loadCount > 0; }
	public bool IsAsyncConnecting() { return syncCount > 0 || asyncCount > 0; }
	/// <summary>
	/// Clamped so extra negative calls cannot leave loadCount below zero and hide a later load.
	/// </summary>
	public void AddSyncConnectingCount_Load(int add) { loadCount = Mathf.Max(0, loadCount + add); }
	public bool IsPreparedNetwork() { return preparedNetwork; }
	public bool ReachableNetwork() { return NCMBCommon.IsReachableNetwork(); }
	public bool IsConnectError() { return connectError; }

	/// <summary>
	/// Finds the dialog lazily, first among this object's children including inactive ones, then
	/// anywhere in the scene, and keeps the result; without one the error is only logged.
	/// </summary>
	public void OpenErrorWindow(int type, GameObject callObject = null)
	{
		if (errorDialog == null) errorDialog = GetComponentInChildren<NetworkErrorDialog>(true);
		if (errorDialog == null) errorDialog = FindObjectOfType(typeof(NetworkErrorDialog)) as NetworkErrorDialog;
		if (errorDialog == null) {
			Debug.LogWarning("NetworkErrorDialog is nothing. error:" + type);
			return;
		}
		errorDialog.openDialog(type, callObject);
	}

	// 待たれる通信は、一つも走っていない時に始まったらエラーを消してから数える
	void Begin(bool sync)
	{
		if (sync) {
			// Clearing only when the first sync request starts keeps an error from an overlapping
			// request visible until the whole batch is over.
			if (syncCount == 0) connectError = false;
			syncCount++;
		} else {
			asyncCount++;
		}
	}

	/// <summary>
	/// Errors are always logged but only sync requests set connectError; preparedNetwork changes
	/// only when the last sync request of a time-sync batch ends.
	/// </summary>
	void End(bool sync, NCMBException e)
	{
		if (e != null) {
			Debug.LogWarning("NCMB error: " + e.ErrorCode + " " + e.Message);
			if (sync) connectError = true;
		}
		if (!sync) {
			asyncCount--;
			return;
		}
		syncCount--;
		// During boot, LoadEvent is begun inside the time-stamp callback before that request's
		// End, so syncCount never touches zero between them and the event load belongs to the
		// batch.
		if (syncCount == 0 && timeSyncPending) {
			timeSyncPending = false;
			preparedNetwork = !connectError;
		}
	}

	// 通信の終わり. 成功時の処理で例外が出ても数は必ず戻す(画面が待ち続けないように)
	void Finish(bool sync, NCMBException e, Action onSuccess)
	{
		// onSuccess runs before End, so requests it begins are counted before this one is removed
		// and the busy state never blinks off.
		try {
			if (e == null && onSuccess != null) onSuccess();
		} catch (Exception ex) {
			Debug.LogError(ex.ToString());
			if (sync) connectError = true;
		} finally {
			End(sync, e);
		}
	}
	#endregion

	#region バージョン・時刻・イベント・プレゼント
	/// <summary>
	/// Forced when the running version is strictly below ForcedUpdateVersion; a missing key leaves
	/// 0, which never forces.
	/// </summary>
	public bool IsForcedUpdate() { return Game.AppVersion < forcedVersion; }
	public bool IsLatestVersion() { return Game.AppVersion >= latestVersion; }
	public int GetState() { return eventState; }

	/// <summary> サーバー時刻と今日のイベント、バージョンを取り直す </summary>
	public void GetNiftyTime() { SyncServerTime(false); }

	/// <summary> ログインボーナス用. 時刻と一緒にプレゼントも取り直す </summary>
	public void GetNiftyBonusTime() { SyncServerTime(true); }

	/// <summary> 前回ボーナスを受け取った日から何日たったか. 時刻はサーバーのもの(取れていなければ now) </summary>
	public int BonusPassTime(DateTime now)
	{
		// Server time is turned into local time and only the date parts are compared, so a bonus
		// last taken on the previous local day gives 1.
		DateTime today = serverTimeKnown ? serverTime.ToLocalTime() : now;
		return (today.Date - Singleton<Game>.Instance.SystemData.BonusDayTime.Date).Days;
	}

	/// <summary>
	/// The stamp save, LoadVersion and (with withPresents) LoadPresents all start at once;
	/// LoadEvent waits inside the stamp callback because its query needs today's date key.
	/// </summary>
	void SyncServerTime(bool withPresents)
	{
		Begin(true);
		timeSyncPending = true;
		// サーバー時刻: 小さなレコードを保存して、その作成日時を読む
		NCMBObject stamp = new NCMBObject(ServerTimeClass);
		stamp.SaveAsync((NCMBException e) => Finish(true, e, () => {
				// If the saved record has no creation date, the device UTC clock is used instead,
				// and the time still counts as known.
				serverTime = stamp.CreateDate.HasValue ? stamp.CreateDate.Value.ToUniversalTime() : DateTime.UtcNow;
				serverTimeKnown = true;
				// Time left until the next UTC midnight; at 21:15 UTC this gives 2 hours 45
				// minutes.
				TimeSpan remain = serverTime.Date.AddDays(1) - serverTime;
				RemainTimeHour = remain.Hours;
				RemainTimeMinute = remain.Minutes;
				// The stamp record is removed with no callback, so this delete is neither counted
				// nor checked.
				stamp.DeleteAsync();
				LoadEvent();
			}));
		LoadVersion();
		if (withPresents) {
			LoadPresents();
		}
	}

	void LoadEvent()
	{
		Begin(true);
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(EventClass);
		// StartDate up to today, newest first, one row: the most recent event that has already
		// begun.
		query.WhereLessThanOrEqualTo("StartDate", ToDateKey(serverTime));
		query.OrderByDescending("StartDate");
		query.Limit = 1;
		query.FindAsync((List<NCMBObject> list, NCMBException e) => Finish(true, e, () => {
				if (list.Count == 0) {
					// イベントが無い: 大会は開かれていない
					eventCourseDay = 0;
					eventLastDay = 0;
					eventState = (int)State.END;
				} else {
					NCMBObject ev = list[0];
					// Day 0 is the start day itself; a record without StartDate gives
					// FromDateKey(0), which is DateTime.MinValue, so the day count becomes very
					// large.
					eventCourseDay = (serverTime.Date - FromDateKey(GetInt(ev, "StartDate", 0))).Days;
					// A missing LastDay becomes a large value, so the event has no last day.
					eventLastDay = GetInt(ev, "LastDay", int.MaxValue / 2);
					// A missing State counts as OPEN.
					eventState = GetInt(ev, "State", (int)State.OPEN);
				}
			}));
	}

	void LoadVersion()
	{
		Begin(true);
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(AppVersionClass);
		// Only the most recently created AppVersion record is read.
		query.OrderByDescending("createDate");
		query.Limit = 1;
		query.FindAsync((List<NCMBObject> list, NCMBException e) => Finish(true, e, () => {
				NCMBObject v = list.Count > 0 ? list[0] : null;
				// Missing keys fall back so the app counts as up to date and not forced.
				latestVersion = v != null && v.ContainsKey("LatestVersion") ? Convert.ToDouble(v["LatestVersion"]) : Game.AppVersion;
				forcedVersion = v != null && v.ContainsKey("ForcedUpdateVersion") ? Convert.ToDouble(v["ForcedUpdateVersion"]) : 0;
				releaseDate = v != null ? GetInt(v, "ReleaseDate", 0) : 0;
			}));
	}

	void LoadPresents()
	{
		Begin(true);
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(PresentClass);
		query.OrderByDescending("PresentId");
		query.Limit = 1;
		query.FindAsync((List<NCMBObject> list, NCMBException e) => Finish(true, e, () => {
				// The highest PresentId is the present for everyone; with no rows both id and coin
				// stay 0 and IsExistCoinPresent is false.
				coinPresentId = list.Count > 0 ? GetInt(list[0], "PresentId", 0) : 0;
				coinPresentValue = list.Count > 0 ? GetInt(list[0], "Coin", 0) : 0;
			}));

		// Reset before the query so a missing profile or an empty result leaves no stale personal
		// present.
		personalPresentId = personalPresentValue = 0;
		if (string.IsNullOrEmpty(ProfileId)) return;
		Begin(true);
		NCMBQuery<NCMBObject> personal = new NCMBQuery<NCMBObject>(PersonalPresentClass);
		personal.WhereEqualTo("ProfileId", ProfileId);
		personal.OrderByDescending("PresentId");
		personal.Limit = 1;
		personal.FindAsync((List<NCMBObject> list, NCMBException e) => Finish(true, e, () => {
				if (list.Count == 0) return;
				personalPresentId = GetInt(list[0], "PresentId", 0);
				personalPresentValue = GetInt(list[0], "Coin", 0);
			}));
	}

	// 受け取ったプレゼントの ID はセーブに残るので、それより新しいものだけが「ある」
	public bool IsExistCoinPresent() { return coinPresentId > Singleton<Game>.Instance.PresentFlag; }
	public int GetCoinPresentId() { return coinPresentId; }
	public int GetCoinPresentValue() { return coinPresentValue; }
	public bool IsExistPersonalCoinPresent() { return personalPresentId > Singleton<Game>.Instance.PersonalPresentFlag; }
	public int GetPersonalCoinPresentId() { return personalPresentId; }
	public int GetPersonalCoinPresentValue() { return personalPresentValue; }
	#endregion

	#region 大会ランキング
	/// <summary> 上位 count 件を RankingTopPlayer へ、自分以外の最近の参加者を RankingLatestPlayer へ </summary>
	public void GetEventData(int eventNo, int count)
	{
		Game game = Singleton<Game>.Instance;
		// Remembers which tournament, 0 to 11, the ranking arrays now hold.
		RankingType = (RANKING_TYPE)(eventNo % TournamentNum);

		NCMBQuery<NCMBObject> top = RankingQuery(eventNo);
		top.OrderByDescending("RankingScore");
		top.Limit = count;
		// Every slot of RankingTopPlayer is rewritten, so with fewer rows than slots the rest
		// become empty initialized entries.
		FindRanking(top, (List<NCMBObject> list) => FillRanking(game.RankingTopPlayer, list, null));

		NCMBQuery<NCMBObject> latest = RankingQuery(eventNo);
		// The player's own row is left out so only other entrants fill the latest list.
		if (!string.IsNullOrEmpty(ProfileId)) latest.WhereNotEqualTo("ProfileId", ProfileId);
		latest.OrderByDescending("updateDate");
		latest.Limit = game.RankingLatestPlayer.Length;
		FindRanking(latest, (List<NCMBObject> list) => {
			FillRanking(game.RankingLatestPlayer, list, game.LatestPlayerEquipment);
			// Rows actually found, at most the length of RankingLatestPlayer.
			RankingCount = list.Count;
		});
	}

	/// <summary> 上位100件の RankingScore を RankingNowTop100 へ(空きは int.MinValue) </summary>
	public void GetEventDataTop100(int eventNo)
	{
		NCMBQuery<NCMBObject> query = RankingQuery(eventNo);
		query.OrderByDescending("RankingScore");
		query.Limit = 100;
		FindRanking(query, (List<NCMBObject> list) => {
			int[] scores = Singleton<Game>.Instance.RankingNowTop100;
			for (int i = 0; i < scores.Length; i++) {
				// Slots past the rows found, and rows without RankingScore, get int.MinValue so
				// they rank below any real score.
				scores[i] = i < list.Count ? GetInt(list[i], "RankingScore", int.MinValue) : int.MinValue;
			}
		});
	}

	/// <summary> 自分の順位を PlayerRank へ. 未登録なら -1 </summary>
	public void GetEventOwnRank(int eventNo)
	{
		// Rank is one more than the number of rows with a strictly higher RankingScore, so two
		// rows above gives 3 and equal scores share a rank.
		Game game = Singleton<Game>.Instance;
		if (string.IsNullOrEmpty(ProfileId)) {
			game.PlayerRank = -1;
			return;
		}
		NCMBQuery<NCMBObject> own = RankingQuery(eventNo);
		own.WhereEqualTo("ProfileId", ProfileId);
		own.Limit = 1;
		FindRanking(own, (List<NCMBObject> list) => {
			if (list.Count == 0) {
				game.PlayerRank = -1;
				return;
			}
			NCMBQuery<NCMBObject> higher = RankingQuery(eventNo);
			higher.WhereGreaterThan("RankingScore", GetInt(list[0], "RankingScore", 0));
			// The count runs as a second request inside the first one's callback and is counted
			// the same way, so LoadFlag stays on until the rank arrives.
			Begin(true);
			rankingLoadCount++;
			higher.CountAsync((int count, NCMBException e) => {
				rankingLoadCount--;
				Finish(true, e, () => game.PlayerRank = count + 1);
			});
		});
	}

	/// <summary>
	/// 大会成績の登録. 自分の成績(CommunicationData と今回のスコア)を自分のプロフィールで登録/更新する.
	/// </summary>
	public void SetEventData(int eventNo, bool isNpc, RankingParams entry, string profileId)
	{
		// A profile is created first if none exists, and the entry is then rebuilt by OwnEntry and
		// saved under the resulting ProfileId.
		EnsureProfile(() => SaveEntry(eventNo, OwnEntry(eventNo), ProfileId));
	}

	/// <summary> 参加者が足りなければ NPC で埋めてから読み直す </summary>
	public void UpdateNPCEventData(int eventNo)
	{
		NCMBQuery<NCMBObject> others = RankingQuery(eventNo);
		if (!string.IsNullOrEmpty(ProfileId)) others.WhereNotEqualTo("ProfileId", ProfileId);
		Begin(true);
		// The shortfall is NeedRankingNum minus the others counted; RegisterNpcs reloads the lists
		// through GetEventData only after every NPC save succeeds, or at once when nothing is
		// missing.
		others.CountAsync((int count, NCMBException e) => Finish(true, e,
			() => RegisterNpcs(eventNo, NeedRankingNum - count, () => GetEventData(eventNo, NeedRankingNum))));
	}

	public void SetNPCEventData(int eventNo)
	{
		// Registers registerLoopCount NPC rows with no follow-up reload.
		RegisterNpcs(eventNo, registerLoopCount, null);
	}

	/// <summary> デバッグ: 自分の成績を別人として registerLoopCount 件登録する </summary>
	public void SetDebugEventData(int eventNo)
	{
		// Each copy gets the profile key "debug" plus a two-digit index, such as debug00 to
		// debug04 for 5 loops, so running it again updates those rows instead of adding new ones.
		for (int i = 0; i < registerLoopCount; i++) {
			RankingParams entry = OwnEntry(eventNo);
			entry.PlayerName += i.ToString();
			entry.ProfileId = "debug" + i.ToString("D2");
			SaveEntry(eventNo, entry, entry.ProfileId);
		}
	}

	NCMBQuery<NCMBObject> RankingQuery(int eventNo)
	{
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(RankingClass);
		query.WhereEqualTo("EventNo", eventNo);
		return query;
	}

	/// <summary>
	/// Pairs the sync counter with rankingLoadCount; onFound only runs when the query succeeds.
	/// </summary>
	void FindRanking(NCMBQuery<NCMBObject> query, Action<List<NCMBObject>> onFound)
	{
		Begin(true);
		rankingLoadCount++;
		query.FindAsync((List<NCMBObject> list, NCMBException e) => {
			rankingLoadCount--;
			Finish(true, e, () => onFound(list));
		});
	}

	/// <summary>
	/// Each slot gets a fresh initialized RankingParams; slots past the rows stay empty. When
	/// equipment is given, it is rebuilt for every slot it covers, the empty ones included.
	/// </summary>
	void FillRanking(RankingParams[] dest, List<NCMBObject> list, RoundReplayParams[] equipment)
	{
		for (int i = 0; i < dest.Length; i++) {
			RankingParams p = new RankingParams();
			p.Initialize();
			if (i < list.Count) {
				NCMBObject o = list[i];
				// A missing BestScore keeps the invalid marker, not zero.
				p.BestScore = GetInt(o, "BestScore", RankingParams.INVALID_SCORE);
				p.GoodPlayPoint = GetInt(o, "GoodPlayPoint", 0);
				p.Yard = GetInt(o, "Yard", 0);
				p.PlayerName = o.ContainsKey("Name") ? Convert.ToString(o["Name"]) : string.Empty;
				p.ProfileId = o.ContainsKey("ProfileId") ? Convert.ToString(o["ProfileId"]) : null;
				// -1 marks a human player's row.
				p.NpcId = GetInt(o, "NpcId", -1);
				for (int h = 0; h < p.HoleScore.Length; h++) p.HoleScore[h] = GetInt(o, "HoleScore_" + h, 0);
				for (int w = 0; w < p.PlayerWear.Length; w++) p.PlayerWear[w] = GetInt(o, "PlayerWear_" + w, 0);
			}
			dest[i] = p;
			if (equipment != null && i < equipment.Length) {
				equipment[i] = ToEquipment(p);
			}
		}
	}

	/// <summary>
	/// PlayerWear layout: slot 0 is gender, slots 1 and up are wear parts in ItemTypes order, slot
	/// 11 is the hair color index.
	/// </summary>
	static RoundReplayParams ToEquipment(RankingParams p)
	{
		RoundReplayParams r = new RoundReplayParams();
		r.Name = p.PlayerName;
		r.Gender = (Player.Gender)p.PlayerWear[0];
		r.PrepareCurrentWearParts();
		for (int i = 0; i < r.CurrentWearParts.Length; i++) r.CurrentWearParts[i] = p.PlayerWear[i + 1];
		r.CurrentHairColorIndex = p.PlayerWear[11];
		return r;
	}

	// 並び順の値. ResultWindow が仮順位を出す式と同じ(大きいほど上位)
	public static int RankingScore(int eventNo, int bestScore, int goodPlayPoint)
	{
		// Larger values rank higher. Default: best 72 with 5 good points gives (100 - 72) * 1000 +
		// 5 = 28005. Case 1: distance 1234 gives 998766000 plus points. Case 5: 10 par keeps gives
		// 1000000 plus points.
		switch (eventNo % TournamentNum) {
		case 1:
		case 7:
			return (1000000 - bestScore) * 1000 + goodPlayPoint;	// 距離(1/100ヤード)が短いほど上
		case 5:
			return bestScore * 100000 + goodPlayPoint;				// パーキープ数が多いほど上
		default:
			return (100 - bestScore) * 1000 + goodPlayPoint;			// スコアが少ないほど上
		}
	}

	/// <summary>
	/// Score and good points come from CommunicationData at eventNo % 12; yard is LongDrive cut to
	/// an int; hole scores come from the scene's ScoreManager row at the player's ranking index, if
	/// such a manager exists and has scores.
	/// </summary>
	RankingParams OwnEntry(int eventNo)
	{
		Game game = Singleton<Game>.Instance;
		int no = eventNo % TournamentNum;
		RankingParams p = new RankingParams();
		p.PlayerName = game.PlayerData.Name;
		p.ProfileId = ProfileId;
		p.BestScore = game.CommunicationData.TournamentScore[no];
		p.GoodPlayPoint = game.CommunicationData.GoodPoint[no];
		p.Yard = (int)game.PerformanceData.LongDrive;
		ScoreManager scoreManager = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
		if (scoreManager != null && scoreManager.GetAllScore().Count > 0) {
			List<int> holes = scoreManager.GetAllScore()[scoreManager.GetPlayerRanking()].listScore;
			for (int i = 0; i < p.HoleScore.Length && i < holes.Count; i++) p.HoleScore[i] = holes[i];
		}
		Player.Gender gender = (Player.Gender)game.PlayerData.CurrentUseCharacterGender;
		int[] wear = game.OwnedItemsData.GetCurrentWearParts(gender);
		p.PlayerWear[0] = (int)gender;
		// At most ten wear parts, so they fill slots 1 to 10 and leave slot 11 for the hair color.
		for (int i = 0; i < 10 && i < wear.Length; i++) p.PlayerWear[i + 1] = wear[i];
		p.PlayerWear[11] = game.OwnedItemsData.GetCurrentHairColorIndex(gender);
		return p;
	}

	// key の行があれば上書き、無ければ(key が null でも)新しい行
	void SaveEntry(int eventNo, RankingParams entry, string key)
	{
		// With no key there is nothing to match, so a new row is always written.
		if (key == null) {
			WriteEntry(new NCMBObject(RankingClass), eventNo, entry, null);
			return;
		}
		NCMBQuery<NCMBObject> query = RankingQuery(eventNo);
		query.WhereEqualTo("ProfileId", key);
		query.Limit = 1;
		Begin(true);
		// Overwrites the first row with this key in this event, or adds a row if none exists.
		query.FindAsync((List<NCMBObject> list, NCMBException e) => Finish(true, e,
			() => WriteEntry(list.Count > 0 ? list[0] : new NCMBObject(RankingClass), eventNo, entry, null)));
	}

	/// <summary>
	/// RankingScore is recomputed here from BestScore and GoodPlayPoint, so stored rows always sort
	/// by the formula in RankingScore.
	/// </summary>
	void WriteEntry(NCMBObject o, int eventNo, RankingParams p, Action done)
	{
		o["EventNo"] = eventNo;
		o["ProfileId"] = p.ProfileId;
		o["Name"] = p.PlayerName;
		o["NpcId"] = p.NpcId;
		o["BestScore"] = p.BestScore;
		o["GoodPlayPoint"] = p.GoodPlayPoint;
		o["Yard"] = p.Yard;
		o["RankingScore"] = RankingScore(eventNo, p.BestScore, p.GoodPlayPoint);
		for (int h = 0; h < p.HoleScore.Length; h++) o["HoleScore_" + h] = p.HoleScore[h];
		for (int w = 0; w < p.PlayerWear.Length; w++) o["PlayerWear_" + w] = p.PlayerWear[w];
		Begin(true);
		// done runs only if the save succeeds, because Finish skips onSuccess on an error.
		o.SaveAsync((NCMBException e) => Finish(true, e, done));
	}

	// NPC の成績を num 件登録し、全部終わったら done
	void RegisterNpcs(int eventNo, int num, Action done)
	{
		// With nothing to add or no NPC table, done is called at once, so UpdateNPCEventData still
		// reloads the lists.
		NpcDataTable npcTable = Utility.FindNpcDataTable();
		if (num <= 0 || npcTable == null) {
			if (done != null) done();
			return;
		}
		// Counts down once per successful save; done runs when the last one lands, and never if
		// any save fails.
		int rest = num;
		for (int i = 0; i < num; i++) {
			// Integer Random.Range excludes the upper bound, so ids run from 0 to CareerNpcNum -
			// 1; the same NPC can be drawn twice.
			int npcId = UnityEngine.Random.Range(0, NpcDataTable.CareerNpcNum);
			ScoreManager.ScoreInfo info = npcTable.CalcScore(npcId, Golf2Define.HoleNum, false);
			List<int> holes = info.listScore;
			RankingParams p = new RankingParams();
			p.PlayerWear = (int[])info.wearParts.Clone();
			p.NpcId = npcId;
			p.PlayerName = string.Empty;
			p.BestScore = 0;
			p.GoodPlayPoint = 0;
			bool keeping = true;
			for (int h = 0; h < p.HoleScore.Length && h < holes.Count; h++) {
				int score = holes[h];
				switch (eventNo % TournamentNum) {
				case 1:
				case 7:
					// ピンまでの距離(1/100ヤード). 打数が悪いほど遠い
					score = Mathf.Max(0, score + 2) * 300 + UnityEngine.Random.Range(0, 300);
					p.BestScore += score;
					break;
				case 5:
					// Counts holes from the first one until the first score above 0; scores 0, -1,
					// 1, 0 give 2.
					keeping = keeping && score <= 0;
					if (keeping) p.BestScore++;
					break;
				default:
					p.BestScore += score;
					break;
				}
				// In the distance events the converted distance, not the stroke score, is stored
				// per hole.
				p.HoleScore[h] = score;
			}
			WriteEntry(new NCMBObject(RankingClass), eventNo, p, () => {
				if (--rest == 0 && done != null) done();
			});
		}
	}
	#endregion

	#region リーダーボード
	// タブ(LeaderboardScreen.SCREEN 順)ごとの Profile のキー { 通算, 週間, 2つめの値, 週間の2つめの値 }. ベストスコアは CourseHalf が続く
	static readonly string[][] LeaderboardKeys = {
		new string[] { "BestScore", "BestScore", "BestGoodPoint", "BestGoodPoint" },
		null,
		new string[] { "TrophyPoint", "TrophyPointWeekly", "TrophyPoint", "TrophyPoint" },
		new string[] { "WhatWins", "WhatWinsWeekly", "WinsRate", "WinsRateWeekly" },
		new string[] { "BestLongDrive", "LongDriveWeekly", null, null },
		new string[] { "EagleNum", "EagleNum", "EagleNum", "EagleNum" },
		new string[] { "HoleInOneNum", "HoleInOneNum", "HoleInOneNum", "HoleInOneNum" },
	};
	/// <summary>
	/// Suffix added to the best-score keys; number picks the course and half, so number 1 gives
	/// Course0Out.
	/// </summary>
	static readonly string[] CourseHalf = { "Course0In", "Course0Out", "Course1In", "Course1Out" };

	/// <summary>
	/// リーダーボードのタブ screen (ベストスコアは number 番のコース)の上位を RankingTopPlayer へ(週間なら今週送られたものを RankingWeeklyPlayer へ)、
	/// 自分の順位を PlayerRank (PlayerWeeklyRank) へ. 記録の無いプレイヤーは並ばない
	/// </summary>
	public void GetLeaderboardData(LeaderboardScreen.SCREEN screen, int number, bool weekly)
	{
		Game game = Singleton<Game>.Instance;
		// Only the best-score tab sorts upward; bound NoRecordScore drops profiles without a
		// record, while other tabs use bound 0 and drop zero values.
		bool ascending = screen == LeaderboardScreen.SCREEN.BESTSCORE_RANK;	// スコアは少ないほど上
		string half = ascending ? CourseHalf[number] : string.Empty;
		// Best-score tab with number 1, not weekly, gives the key BestScoreCourse0Out; the weekly
		// variants use column 1 of the table.
		string key = LeaderboardKeys[(int)screen][weekly ? 1 : 0] + half;
		string key1 = LeaderboardKeys[(int)screen][weekly ? 3 : 2];
		RankingParams[] dest = weekly ? game.RankingWeeklyPlayer : game.RankingTopPlayer;
		NCMBQuery<NCMBObject> top = LeaderboardQuery(key, ascending, weekly, ascending ? SaveData.NoRecordScore : 0);
		// A second key breaks ties in descending order; the long drive tab has none. For other
		// tabs half is empty.
		if (key1 != null) top.AddDescendingOrder(key1 + half);
		top.Limit = dest.Length;
		FindRanking(top, (List<NCMBObject> list) => {
			for (int i = 0; i < dest.Length; i++) {
				dest[i] = new RankingParams();
				dest[i].Initialize();
				if (i >= list.Count) continue;
				// The tab's main value goes into BestScore and the tie-break value into
				// GoodPlayPoint; ProfileId holds the Profile objectId for GetProfileData.
				dest[i].BestScore = GetInt(list[i], key, 0);
				dest[i].GoodPlayPoint = key1 != null ? GetInt(list[i], key1 + half, 0) : 0;
				dest[i].PlayerName = list[i].ContainsKey("Name") ? Convert.ToString(list[i]["Name"]) : string.Empty;
				dest[i].ProfileId = list[i].ObjectId;
			}
		});

		// Reset first so -1 stays when there is no profile, no qualifying record, or a query
		// fails.
		if (weekly) game.PlayerWeeklyRank = -1; else game.PlayerRank = -1;
		if (string.IsNullOrEmpty(ProfileId)) return;
		NCMBQuery<NCMBObject> own = LeaderboardQuery(key, ascending, weekly, ascending ? SaveData.NoRecordScore : 0);
		own.WhereEqualTo("objectId", ProfileId);
		FindRanking(own, (List<NCMBObject> list) => {
			if (list.Count == 0) return;
			Begin(true);
			// Counts profiles strictly better than the player's value and adds 1.
			LeaderboardQuery(key, ascending, weekly, GetInt(list[0], key, 0)).CountAsync((int count, NCMBException e) => Finish(true, e, () => {
				if (weekly) game.PlayerWeeklyRank = count + 1; else game.PlayerRank = count + 1;
			}));
		});
	}

	// key の値が bound より良い Profile を良い順に. weekly なら今週送られたものだけ
	NCMBQuery<NCMBObject> LeaderboardQuery(string key, bool ascending, bool weekly, int bound)
	{
		// The bound itself is excluded; sort direction matches the comparison so the best values
		// come first.
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(ProfileClass);
		if (ascending) {
			query.WhereLessThan(key, bound);
			query.OrderByAscending(key);
		} else {
			query.WhereGreaterThan(key, bound);
			query.OrderByDescending(key);
		}
		// Week is written by SaveProfile, so only profiles saved during the current week appear.
		if (weekly) query.WhereEqualTo("Week", EventWeek);
		return query;
	}
	#endregion

	#region プロフィール・購入記録
	/// <summary>
	/// Read on every use, so a profile created or replaced mid-session is seen at once.
	/// </summary>
	string ProfileId { get { return Singleton<Game>.Instance.NiftyCloudData.ProfileId; } }

	public void SetProfileData()
	{
		// Counted as a background save, so it never makes IsSyncConnecting report busy.
		SaveProfile(false, null);
	}

	void EnsureProfile(Action next)
	{
		if (!string.IsNullOrEmpty(ProfileId)) {
			next();
			return;
		}
		SaveProfile(true, next);
	}

	void SaveProfile(bool sync, Action saved)
	{
		Game game = Singleton<Game>.Instance;
		string profileId = ProfileId;
		NCMBObject profile = new NCMBObject(ProfileClass);
		// With an objectId the save updates that record; without one a new record is made and the
		// server assigns the id.
		if (!string.IsNullOrEmpty(profileId)) profile.ObjectId = profileId;
		NCMBPlayerData data = new NCMBPlayerData(game.PlayerData, game.PerformanceData, game.OwnedItemsData);
		foreach (FieldInfo field in typeof(NCMBPlayerData).GetFields()) {
			// Each public field becomes a key with its first letter in upper case, so a field
			// named name is stored as Name.
			profile[char.ToUpper(field.Name[0]) + field.Name.Substring(1)] = field.GetValue(data);
		}
		// リーダーボードの値のうち NCMBPlayerData に無いもの. 週間の値は今週(CourseDay / 7)の分
		foreach (string half in CourseHalf) {
			// Fields are read by name, such as BestScoreCourse0In, so each half needs matching
			// fields on PerformanceData.
			profile["BestScore" + half] = typeof(SaveData.PerformanceData).GetField("BestScore" + half).GetValue(game.PerformanceData);
			profile["BestGoodPoint" + half] = typeof(SaveData.PerformanceData).GetField("BestGoodPoint" + half).GetValue(game.PerformanceData);
		}
		// Stored as tenths of a yard cut to an int: 250.37 yards gives 2503.
		profile["BestLongDrive"] = (int)(game.PerformanceData.LongDrive * 10f);
		profile["LongDriveWeekly"] = WeeklyValue(game.PerformanceData.LongDrive_Weekly, true);
		profile["WhatWins"] = game.MatchPlayData.WhatWins;
		profile["WinsRate"] = WinsRate(game.MatchPlayData.WhatWins, game.MatchPlayData.WhatGame);
		profile["WhatWinsWeekly"] = WeeklyValue(game.MatchPlayData.WhatWinsWeekly, false);
		profile["WinsRateWeekly"] = WinsRate(WeeklyValue(game.MatchPlayData.WhatWinsWeekly, false), WeeklyValue(game.MatchPlayData.WhatGameWeekly, false));
		profile["TrophyPoint"] = game.CarrierData.GetTrophyPoint();
		int trophyPointWeekly = 0;
		// Sums the trophy points from the first day of this week through today's course day; with
		// a 7-day week, course day 17 sums days 14 to 17.
		for (int day = EventWeek * SaveData.WeekDays; day <= eventCourseDay; day++) trophyPointWeekly += game.CarrierData.GetTrophyPointWeekly(day);
		profile["TrophyPointWeekly"] = trophyPointWeekly;
		profile["Week"] = EventWeek;
		profile["Medal"] = (int)game.PlayerData.GetTitleRank();
		for (int i = 0; i < TournamentNum; i++) {
			int gold = game.TournamentData.getGoldTrophyNum(i), silver = game.TournamentData.getSilverTrophyNum(i), bronze = game.TournamentData.getBronzeTrophyNum(i);
			// Only the best tier held is kept: 3 golds gives 10003, no gold and 2 silvers gives
			// 20002, none gives 0.
			profile["Trophy_" + i] = gold > 0 ? 10000 + gold : silver > 0 ? 20000 + silver : bronze > 0 ? 30000 + bronze : 0;
		}
		Begin(sync);
		profile.SaveAsync((NCMBException e) => {
			// Error code E404001 on an existing id means the server no longer has that profile:
			// the id is cleared and a fresh profile is saved. The retry begins before this End,
			// and the failure is not counted as a connect error.
			if (e != null && e.ErrorCode == "E404001" && !string.IsNullOrEmpty(profileId)) {
				// サーバーにプロフィールが無い(消された): 新しく作り直す
				game.NiftyCloudData.ProfileId = null;
				SaveProfile(sync, saved);
				End(sync, null);
				return;
			}
			Finish(sync, e, () => {
				// A newly assigned id is written to the local Nifty data; updates leave it as is.
				if (string.IsNullOrEmpty(profileId)) {
					game.NiftyCloudData.ProfileId = profile.ObjectId;
					game.SaveNifty();
				}
				game.PerformanceData.IsProfileUpdated = false;
				if (saved != null) saved();
			});
		});
	}

	// 今週の番号(サーバーの日 / 7)
	int EventWeek { get { return eventCourseDay / SaveData.WeekDays; } }

	// 週データ(曜日ごとに 週番号*100000 + 値)の今週の合計(max なら一番大きい値)
	int WeeklyValue(int[] weekly, bool max)
	{
		// Each entry is week * WeeklyBase + value; with a base of 100000 as the comment says,
		// 300250 is week 3 value 250. Entries from other weeks are skipped.
		int value = 0;
		foreach (int v in weekly) {
			if (v / SaveData.WeeklyBase != EventWeek) continue;
			value = max ? Mathf.Max(value, v % SaveData.WeeklyBase) : value + v % SaveData.WeeklyBase;
		}
		return value;
	}

	// 勝率の10倍(BestScoreRankingGui と同じ 0.1% 単位)
	static int WinsRate(int wins, int games) { return games == 0 ? 0 : wins * 1000 / games; }

	/// <summary> ランキングの行のプレイヤーのプロフィールを読んで row.ProfileData へ(UserInfoScreen 用) </summary>
	public void GetProfileData(RankingParams row)
	{
		// Runs through FindRanking, so LoadFlag covers this profile load too; row.ProfileData
		// stays unchanged if no profile is found.
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(ProfileClass);
		query.WhereEqualTo("objectId", row.ProfileId);
		FindRanking(query, (List<NCMBObject> list) => {
			if (list.Count == 0) return;
			NCMBPlayerData data = new NCMBPlayerData();
			NCMBPlayerData.SetNCMBPlayerData(list[0], ref data);
			TournamentParams p = new TournamentParams();
			p.RecordData = new TournamentParams.cRecordData();
			p.StatusData = new TournamentParams.cStatusData();
			p.TorophyData = new TournamentParams.cTorophyData();
			p.RecordData.name = data.name;
			p.RecordData.level = data.lv;
			p.RecordData.medal = GetInt(list[0], "Medal", 0);
			p.RecordData.averageScore = data.averageScore;
			p.RecordData.bestScore = data.bestScore;
			// 距離は FloatConversion の int で送られている. 画面は 0.1 ヤード単位
			p.RecordData.longDrive = FloatConversion.IntChangeFloat(data.longDrive) * 10f;
			p.RecordData.longPutt = FloatConversion.IntChangeFloat(data.longPutt) * 10f;
			p.RecordData.longChipin = FloatConversion.IntChangeFloat(data.longChipin) * 10f;
			// Same twelve-slot layout as PlayerWear: gender, ten wear parts, hair color.
			p.RecordData.playerWear = new int[] { data.currentUseCharacterGender, data.currentWearPartsClub, data.currentWearPartsBall,
				data.currentWearPartsTops, data.currentWearPartsBottoms, data.currentWearPartsGlove, data.currentWearPartsHats,
				data.currentWearPartsGlasses, data.currentWearPartsHair, data.currentWearPartsSkin, data.currentWearPartsOrherItem, data.currentHairColorIndex };
			p.StatusData.power = data.abilityPower;
			p.StatusData.impact = data.abilityImpact;
			p.StatusData.controll = data.abilitySpin;
			p.StatusData.stamina = data.abilityStamina;
			p.StatusData.equipSet = data.currentWearPartsClub;
			p.StatusData.equipBall = data.currentWearPartsBall;
			// Holds the encoded tier * 10000 + count value written by SaveProfile.
			for (int i = 0; i < TournamentNum; i++) p.TorophyData.torophyNum[i] = GetInt(list[0], "Trophy_" + i, 0);
			row.ProfileData = p;
		});
	}

	public void SetPurchaseRecord(int purchaseType)
	{
		// Background save with no result shown; a missing profile id is stored as it is.
		NCMBObject record = new NCMBObject(PurchaseClass);
		record["ProfileId"] = ProfileId;
		record["PurchaseType"] = purchaseType;
		Begin(false);
		record.SaveAsync((NCMBException e) => End(false, e));
	}
	#endregion

	#region データ引き継ぎ
	/// <summary> 旧端末: 今のセーブを ID/パスワードで預ける. 送り始められたら true </summary>
	public bool SetDataMigrationData(string id, string password)
	{
		// Returns false without network, or when no save file exists even after saving; true only
		// means the upload started, not that it succeeded.
		Game game = Singleton<Game>.Instance;
		if (!ReachableNetwork()) return false;
		game.Save();
		if (!File.Exists(SaveData.FilePath)) return false;
		game.NiftyCloudData.DataMigrationId = id;
		game.NiftyCloudData.DataMigrationPassword = password;
		// The ID and password are kept locally before the upload, so the old device can later look
		// up the state.
		game.SaveNifty();

		NCMBObject record = new NCMBObject(MigrationClass);
		record["MigrationId"] = id;
		record["Password"] = password;
		record["Parameter"] = (int)DATAMIGRATION_TYPE.START;
		record["ProfileId"] = ProfileId;
		// The whole save file is stored base64-encoded in one field.
		record["SaveData"] = Convert.ToBase64String(File.ReadAllBytes(SaveData.FilePath));
		Begin(true);
		record.SaveAsync((NCMBException e) => End(true, e));
		return true;
	}

	/// <summary> 旧端末: 預けたデータの状態を MigrationId/Password/Parameter へ </summary>
	public void GetMYDataMigrationData(string id, string password)
	{
		Game game = Singleton<Game>.Instance;
		// Finished records are included, so the old device sees FINISH once the new device has
		// taken the data; no match gives DATA_NOT_GET_START.
		FindMigration(id, password, false, (NCMBObject record) => {
			game.MigrationId = id;
			game.MigrationPassword = password;
			game.MigrationParameter = record != null ? GetInt(record, "Parameter", 0) : (int)DATAMIGRATION_TYPE.DATA_NOT_GET_START;
		});
	}

	/// <summary> 新端末: 預けられたデータを受け取ってセーブを置き換え、預け先を FINISH にする </summary>
	public void GetDataMigrationData(string id, string password)
	{
		Game game = Singleton<Game>.Instance;
		// Only records not yet FINISH match, so the same upload can be received through this
		// method once.
		FindMigration(id, password, true, (NCMBObject record) => {
			if (record == null || !record.ContainsKey("SaveData")) {
				game.MigrationParameter = (int)DATAMIGRATION_TYPE.DATA_NOT_GET_START;
				return;
			}
			// The local save file is replaced and reloaded before the server record is updated.
			File.WriteAllBytes(SaveData.FilePath, Convert.FromBase64String(Convert.ToString(record["SaveData"])));
			game.Load();
			// The old device's profile id is taken over so rankings and leaderboards keep the same
			// profile.
			if (record.ContainsKey("ProfileId") && record["ProfileId"] != null) {
				game.NiftyCloudData.ProfileId = Convert.ToString(record["ProfileId"]);
				game.SaveNifty();
			}
			game.MigrationParameter = (int)DATAMIGRATION_TYPE.FINISH;
			record["Parameter"] = (int)DATAMIGRATION_TYPE.FINISH;
			Begin(true);
			record.SaveAsync((NCMBException e) => End(true, e));
		});
	}

	void FindMigration(string id, string password, bool notFinished, Action<NCMBObject> found)
	{
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(MigrationClass);
		query.WhereEqualTo("MigrationId", id);
		query.WhereEqualTo("Password", password);
		if (notFinished) query.WhereNotEqualTo("Parameter", (int)DATAMIGRATION_TYPE.FINISH);
		query.Limit = 1;
		Begin(true);
		query.FindAsync((List<NCMBObject> list, NCMBException e) => {
			// Set before Finish, which then skips found, so callers see CONNECT_ERROR instead of a
			// not-found result.
			if (e != null) Singleton<Game>.Instance.MigrationParameter = (int)DATAMIGRATION_TYPE.CONNECT_ERROR;
			Finish(true, e, () => found(list.Count > 0 ? list[0] : null));
		});
	}

	/// <summary>
	/// Deletes every record with this ID whatever its password or state; each delete is counted as
	/// its own sync request.
	/// </summary>
	public void DeleteDataMigrationData(string id)
	{
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(MigrationClass);
		query.WhereEqualTo("MigrationId", id);
		Begin(true);
		query.FindAsync((List<NCMBObject> list, NCMBException e) => Finish(true, e, () => {
				foreach (NCMBObject record in list) {
					// Begun inside the find callback before its End, so the busy state holds until
					// every delete is over.
					Begin(true);
					record.DeleteAsync((NCMBException de) => End(true, de));
				}
			}));
	}

	/// <summary> 引き継ぎの結果をログとして残す </summary>
	public void SetDataMigrationParameter(string id, DATAMIGRATION_TYPE type)
	{
		// Background log save; its result does not change any migration state.
		NCMBObject log = new NCMBObject(MigrationLogClass);
		log["MigrationId"] = id;
		log["Parameter"] = (int)type;
		Begin(false);
		log.SaveAsync((NCMBException e) => End(false, e));
	}
	#endregion

	static int GetInt(NCMBObject o, string key, int defaultValue)
	{
		// A missing or null key gives the default; Convert.ToInt32 accepts the numeric type the
		// stored value arrives as.
		return o.ContainsKey(key) && o[key] != null ? Convert.ToInt32(o[key]) : defaultValue;
	}

	/// <summary>
	/// Uses the DateTime's own fields, so callers pass UTC server time; month 3 day 5 of year Y
	/// gives Y * 10000 + 305.
	/// </summary>
	static int ToDateKey(DateTime d) { return d.Year * 10000 + d.Month * 100 + d.Day; }

	static DateTime FromDateKey(int key)
	{
		// Zero or negative keys give DateTime.MinValue instead of an invalid date.
		return key <= 0 ? DateTime.MinValue : new DateTime(key / 10000, key / 100 % 100, key % 100);
	}
}
