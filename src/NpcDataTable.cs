/*
 * Holds inspector-set NPC data and turns it into opponents for each mode. Weighted random draws
 * pick NPCs by round, by practice or match-play rank, or by fixed tournament slots. CalcScore
 * builds a full set of per-hole results for one NPC. GetReplayHoleParams loads a recorded shot
 * replay for an NPC in the player's group. Each draw method first renumbers careerNpcData so that
 * NpcData.no matches the array index, the index CalcScore expects as npcNo. The replay side keeps
 * two lists across calls, the used replay slots and the NPCs already given a replay, until
 * ResetNpc clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// キャリア、ラウンド、マッチプレイで使用するNPC要素
/// </summary>
public class NpcDataTable : MonoBehaviour {
    // ユーザー設定可能なNPC数
    public static readonly int CareerNpcNum = 24;
    /// <summary>
    /// Only the career count sizes arrays in this file; this and the round count are public for
    /// other code.
    /// </summary>
    public static readonly int MatchPlayNpcNum = 24;
    /// <summary>
    /// Number of distinct NPCs drawn by GetRoundNpcData.
    /// </summary>
    public static readonly int RoundNpcNum = 11;
    /// <summary>
    /// Replay file slots per score; GetReplayHoleParams may shift a chosen slot up by 3 for scores
    /// near par.
    /// </summary>
    private static readonly int replayDataNum = 3;

    /// <summary>
    /// One entry per NPC; its position is the NPC number used by every lookup here, and the
    /// appearance weight arrays follow the same order.
    /// </summary>
    [SerializeField] private NpcData[] careerNpcData = new NpcData[CareerNpcNum];
    /// <summary>
    /// Weight tables for GetRoundNpcData, chosen by round number, each with one weight per career
    /// NPC.
    /// </summary>
    [SerializeField] private RoundAppearanceNpc[] roundAppearanceNpc = new RoundAppearanceNpc[Golf2Define.HoleNum];
    /// <summary>
    /// Chosen by casting a TitleNameRank to an index in GetMatchPlayNpcData and GetPracticeNpcData.
    /// </summary>
    [SerializeField] private MatchPlayAppearanceNpc[] matchPlayAppearanceNpc = new MatchPlayAppearanceNpc[Golf2Define.HoleNum];

    // 設定したリプレイデータ
    private List<int> useedReplayNumber = new List<int>();
    // 設定したNpc保存用
    private List<int> setReplayNpc = new List<int>();

	// 外部アクセス用スコア
	[System.Serializable] public class ScoreData {
		/// <summary>
		/// Target sum of per-hole results over or under par that one pass of CalcScore aims for,
		/// e.g. -3.
		/// </summary>
		public int	score;		// スコア
		/// <summary>
		/// Relative weight in CalcScore's draw; weights need not total 100, since the draw range is
		/// their sum.
		/// </summary>
		public int	parcent;	// 確率
	}
	
	// ラウンドモードのNPC出現情報
	[System.Serializable] public class RoundAppearanceNpc {
		public int[]	parcent = new int[NpcDataTable.CareerNpcNum];
	}
	
	// マッチプレイモードのNPC出現情報
	[System.Serializable] public class MatchPlayAppearanceNpc {
		public int[]	parcent = new int[NpcDataTable.CareerNpcNum];
	}
	
	/// <summary>
	/// NPCデータ
	/// </summary>
	[System.Serializable] public class NpcData {
        /// <summary>
        /// Overwritten with the array index by every Get*NpcData call.
        /// </summary>
        [HideInInspector] public int no;				// Npc番号
        /// <summary>
        /// CalcScore draws one entry by weight and uses only its score as the pass's target.
        /// </summary>
        public ScoreData[] scoreData;					// スコア確率 [eagle, birdie, par, bogey, dbogey,]
		/// <summary>
		/// Birdie and eagle counts are drawn between min and max inclusive, because CalcScore
		/// passes max + 1 as the exclusive upper bound.
		/// </summary>
		public int minBirdie;							// バーディ最小値
		public int maxBirdie;							// バーディ最大値
		public int minEagle;							// イーグル最小値
		public int maxEagle;							// イーグル最大値
		/// <summary>
		/// Compared with a roll of 0 to 99 while two or more strokes over par remain. A bogey is
		/// added only if the roll exceeds this value, so a higher value makes double bogeys
		/// likelier; 30 gives a double bogey on 31 of 100 rolls.
		/// </summary>
		public int bogeyParcent;						// ボギーする確率
		/// <summary>
		/// Per-hole weights for placing birdies and eagles in rounds of seven or more holes;
		/// CalcScore uses 100 minus each weight to place bogeys.
		/// </summary>
		public int[] goodatStage = new int[Golf2Define.HoleNum];			// 18ホールの得意ステージ
		/// <summary>
		/// Stands in for goodatStage on rounds of six holes or fewer, each entry covering one or
		/// two holes.
		/// </summary>
		public int[] condition = new int[3];					// 3週のコンディション
		/// <summary>
		/// CalcScore copies gender, worn parts and hair color from here into the score info.
		/// </summary>
		public RoundReplayParams	equipmentInfo;		// 使用する装備情報
		/// <summary>
		/// Only titleNameRank is read in this file, as the score info's player rank.
		/// </summary>
		public MatchPlayNpcData		matchPlayNpcData;	// マッチプレイ時のNPC情報
	}
    
    /// <summary>
    /// マッチプレイのNPC情報
    /// </summary>
    [System.Serializable] public class MatchPlayNpcData {
        public SaveData.PlayerData.TitleNameRank    titleNameRank;  //名前ランク
        public int averageScore;                                    // 平均スコア
        public int power;                                           // パワー
        public int impact;                                          // インパクト
        public int control;                                         // コントロール
        public int stamina;                                         // スタミナ
        public int useClub;                                         // 使用クラブ
        public int useBall;                                         // 使用ボール
    }
    
	//定数 ------------------------------------------------------------
	public const string NAME = "NpcDataTable(Clone)";
	
	/// <summary>
	/// メンバー変数取得
	/// </summary>
	/// <returns>メンバー一覧</returns>
	public NpcData[] GetCareerNpcData() {
		// Returns the live array, so callers share and can change the same NpcData objects.
		return this.careerNpcData;
	}
	
    /// <summary>
    /// ラウンドモードのNPC出現情報
    /// </summary>
	public RoundAppearanceNpc[] GetRoundAppearanceNpc { get { return this.roundAppearanceNpc; } }
    
    /// <summary>
    /// マッチプレイモードのNPC出現情報
    /// </summary>
	public MatchPlayAppearanceNpc[] GetMatchPlayAppearanceNpc { get { return this.matchPlayAppearanceNpc; } }
    
	/// <summary>
	/// ラウンドモードで使用するNPCを設定
	/// </summary>
	/// <returns>合計11ユーザーのNPC情報</returns>
	public List<NpcData> GetRoundNpcData(int roundNo) {
		//NPC情報
		List<NpcData> npc = new List<NpcData>();
		
		// NPC情報に番号を振る
		int i = 0;
		// Renumbers every NPC by position before drawing; every Get*NpcData method opens with this
		// step.
		foreach(NpcData npcdata in careerNpcData) {
			npcdata.no = i;
			i++;
		}
		
		//設定したノード番号を保持する
		List<int> setcheck = new List<int>();
		
		//NPCの数だけ命令する
		for(int num=0; num<NpcDataTable.RoundNpcNum; num++) {
			//合計値
			int sum = 0;
			
			// 合計値算出
			int j = 0;
			// Sums only the weights of NPCs not yet picked, so each draw's range shrinks as picks
			// are made.
			foreach(int parcent in this.roundAppearanceNpc[roundNo].parcent) {
				// 重複登録をしない
				if(this.IsSelect(setcheck, j)) {
					// j still advances for skipped entries, which keeps it equal to the array
					// position.
					j++;
					continue;
				}

				sum += parcent;
				j++;
			}
			
			// 乱数に"sum"の値以下のものを設定
			int index = 0;
			int nowpar = 0;
			// Roulette draw: randpar runs from 0 to sum-1, and the first unpicked NPC whose
			// running weight total reaches it wins. With weights 10, 0, 30 and none picked, sum is
			// 40. A randpar of 25 passes 10 and 10, then reaches 40 and picks index 2.
			int randpar = UnityEngine.Random.Range(0, sum);
			foreach(NpcData npcdata in careerNpcData) {
				// 重複登録をしない
				if(this.IsSelect(setcheck, index)) {
					// Advancing on skips keeps index aligned with both careerNpcData and the
					// weight array.
					index++;
					continue;
				}
				
				// 今回の確率を足し込む
				nowpar += this.roundAppearanceNpc[roundNo].parcent[index];

				// 現在の確率がランダム値以上になったデータをリストに登録
				if(nowpar >= randpar) {
					// Recording the pick removes it from the next draw; the returned list is in
					// draw order.
					setcheck.Add(index);
					npc.Add(npcdata);
					break;
				}
				index++;
			}
		}
		return npc;
	}
	
	/// <summary>
	/// マッチプレイ用のNPCを取得
	/// </summary>
	/// <returns>NPC情報</returns>
	public NpcData GetMatchPlayNpcData(SaveData.PlayerData.TitleNameRank rank) {
		// NPC情報に番号を振る
		int i = 0;
		foreach(NpcData npcdata in this.careerNpcData) {
			npcdata.no = i;
			i++;
		}

		// 合計値算出
		int sum = 0;
		// One draw over every weight for this rank; no exclusions are needed because only one NPC
		// is returned.
		foreach(int parcent in this.matchPlayAppearanceNpc[(int)rank].parcent) {
			sum += parcent;
		}
		
		// 乱数に"sum"の値以下のものを設定
		int index = 0;
		int nowpar = 0;
		// Same running-total roulette as GetRoundNpcData, over the rank's match-play weights.
		int randpar = UnityEngine.Random.Range(0, sum);
		foreach(NpcData npcdata in careerNpcData) {
			// 今回の確率を足し込む
			nowpar += this.matchPlayAppearanceNpc[(int)rank].parcent[index];

			// 現在の確率がランダム値以上になったデータをリストに登録
			if(nowpar >= randpar) {
				return npcdata;
			}
			index++;
		}

		// Reached only if the running total never reaches randpar.
		Debug.LogError("NPCが見つからなかった");
		return null;
	}
	
	/// <summary>
	/// プラクティスで使用するNPCを設定
	/// </summary>
	/// <returns>合計3ユーザーのNPC情報</returns>
	public List<NpcData> GetPracticeNpcData(SaveData.PlayerData.TitleNameRank rank) {
		//NPC情報
		List<NpcData> npc = new List<NpcData>();
		
		// NPC情報に番号を振る
		int i = 0;
		foreach(NpcData npcdata in this.careerNpcData) {
			npcdata.no = i;
			i++;
		}
		
		//設定したノード番号を保持する
		List<int> setcheck = new List<int>();
		
		//NPCの数だけ命令する
		for(int num=0; num<(Golf2Define.HoleMember - 1); num++) {
			//合計値
			int sum = 0;
			
			// 合計値算出
			int j = 0;
			// Over HoleMember - 1 draws, this repeats GetRoundNpcData's exclusion roulette,
			// weighted by the rank's match-play table.
			foreach(int parcent in this.matchPlayAppearanceNpc[(int)rank].parcent) {
				// 重複登録をしない
				if(this.IsSelect(setcheck, j)) {
					j++;
					continue;
				}

				sum += parcent;
				j++;
			}
			
			// 乱数に"sum"の値以下のものを設定
			int index = 0;
			int nowpar = 0;
			int randpar = UnityEngine.Random.Range(0, sum);
			foreach(NpcData npcdata in careerNpcData) {
				// 重複登録をしない
				if(this.IsSelect(setcheck, index)) {
					index++;
					continue;
				}
				
				// 今回の確率を足し込む
				nowpar += this.matchPlayAppearanceNpc[(int)rank].parcent[index];

				// 現在の確率がランダム値以上になったデータをリストに登録
				if(nowpar >= randpar) {
					setcheck.Add(index);
					npc.Add(npcdata);
					break;
				}
				index++;
			}
		}
		return npc;
	}

	/// <summary>
	/// トーナメントモードで使用するNPCを設定
	/// </summary>
	/// <returns>合計63ユーザーのNPC情報</returns>
	public List<NpcData> GetTournamentNpcData() {
		//NPC情報
		List<NpcData> npc = new List<NpcData>();

		// NPC情報に番号を振る
		int i = 0;
		foreach(NpcData npcdata in this.careerNpcData) {
			npcdata.no = i;
			i++;
		}

		// Fills TournamentModePlayerNum - 1 slots. Slot 0 takes a random NPC from indices 0 to 8
		// and slot 1 one from 9 to 18, since the int Random.Range upper bound is exclusive. Each
		// later slot takes the NPC at its own index.
		for(int index=0; index < Golf2Define.TournamentModePlayerNum-1; index++) {
			if(index == 0) {
				int num = Random.Range(0, 9);
				npc.Add(this.careerNpcData[num]);
			} else if(index == 1) {
				int num = Random.Range(9, 19);
				npc.Add(this.careerNpcData[num]);
			} else {
				npc.Add(this.careerNpcData[index]);
			}
		}
		return npc;
	}
	
	/// <summary>
	/// NPCのスコアからScore情報を生成
	/// </summary>
	/// <param name="npcNo">NPC番号</param>
	/// <param name="holeNum">ホール数</param>
	/// <param name="isPlayerMember">プレイヤーの組にいるか</param>
	public ScoreManager.ScoreInfo CalcScore(int npcNo, int holeNum, bool isPlayerMember) {
		// Each pass draws a target total and birdie and eagle counts. It closes any gap with extra
		// birdies, or with bogeys and double bogeys, then places these as ShotPoint values on
		// holes weighted by the NPC's strong holes; unplaced holes stay 0.
		ScoreManager.ScoreInfo info = new ScoreManager.ScoreInfo();
		NpcData npcdata = careerNpcData[npcNo];

		//ホール数を再行
		bool isNextRound = holeNum >= Golf2Define.HoleNum;
		int i;
		// listScore and strokeScore start with one 0 per hole; SetScore only overwrites existing
		// slots.
		for(i=0; i < holeNum; i++) {
			info.listScore.Add(0);
			info.strokeScore.Add(0);
		}

		//次のラウンドがあるなら2回分行う
		for(int j=0; j < (isNextRound ? 2 : 1); j++) {
			//1ラウンド分をまず作成
			//ランダムにプレイヤーのスコアを取得する
			int type = 0;
			// Weighted draw of one ScoreData entry, whose score becomes this pass's target.
			int maxscoreparcent = SumParcent(npcdata.scoreData);
			
			int countscoreparcent = 0;
			int scoreparcent = UnityEngine.Random.Range(0, maxscoreparcent);
			foreach (ScoreData data in npcdata.scoreData) {
				countscoreparcent += data.parcent;
				if(countscoreparcent >= scoreparcent) {
					type = data.score;
					break;
				}
			}
			// On six holes or fewer the target is scaled down as HoleNumAdjust describes.
			type = HoleNumAdjust(holeNum, type);

			//イーグル、バーディの個数を求める
			int birdie = UnityEngine.Random.Range(npcdata.minBirdie, (npcdata.maxBirdie+1));
			int eagle = UnityEngine.Random.Range(npcdata.minEagle, (npcdata.maxEagle+1));
			
			// Counts are scaled for short rounds in the same way as the target.
			birdie = HoleNumAdjust(holeNum, birdie);
			eagle = HoleNumAdjust(holeNum, eagle);

			// プレイヤーの組にいる時はイーグルの数をバーディに加算してイーグルを0にする
			if (isPlayerMember) {
				// An eagle counts two under par, so trading each for two birdies keeps the total;
				// 1 eagle and 2 birdies become 4 birdies.
				birdie += eagle * 2;
				eagle = 0;
			}

			//基本スコア
			int basescore = 0;
			//バーディ
			basescore += -birdie;
			//イーグル
			basescore += -(eagle * 2);
			
			//スコアの差異を求める
			if(type < basescore) {
				// Target -6 with 2 birdies and 1 eagle gives basescore -4. diff is 2, so birdies
				// rise to 4 and basescore becomes -6.
				int diff = 0;
				diff += basescore - type;
				
				//スコア差異はバーディで調整する
				birdie += diff;
				basescore -= diff;
			}
			
			//ボギーとダボで差異を調整
			//ボギーは各ホール差異はNPCのパラメータにより確率を求め
			int overscore = type - basescore;
			
			// overscore is how far the target sits above the birdie and eagle total, filled with
			// bogeys (+1) and double bogeys (+2). Target -3 against basescore -4 leaves 1, giving
			// one bogey.
			int bogey = 0;
			int dbogey = 0;
			int setoverscore = 0;
			// Places at most one bogey or double bogey per hole.
			for(int j2 = 0; j2 < holeNum; j2++) {
				// 誤差が修正されたら抜ける
				if(overscore < setoverscore) {
					Debug.LogError("Npcの設定がおかしいです");
					break;
				}
				
				// 終了条件の確認
				if((overscore - setoverscore) == 0) {
					break;
				}
					
				// A double bogey is possible only while two or more strokes remain, so the sum
				// never passes overscore; a last single stroke is always a bogey.
				if((overscore - setoverscore) > 1) {
					//ボギーダボの出る確率
					if(npcdata.bogeyParcent < UnityEngine.Random.Range(0, 100)) {
						bogey++;
						setoverscore += 1;
					} else {
						dbogey++;
						setoverscore += 2;
					}
				} else {
					bogey++;
					setoverscore += 1;
				}
			}
			// プレイヤーの組にいる場合はダボをボギーにする
			if (isPlayerMember) {
				// Each double bogey becomes two bogeys, which keeps the over-par total.
				bogey += dbogey * 2;
				dbogey = 0;
			}
			
			//得意ステージを設定する
			List<int> selecteddata = new List<int>();
			int[] goodatstage = CalcGoodatStageInfo(holeNum, npcdata);
            int num;
            int[] puattstage;
			
			//苦手ステージ
			puattstage = new int[goodatstage.Length];
			for(num=0; num < goodatstage.Length; num++) {
				// Inverted weights: a hole weighted 80 for birdies gets 20 for bogeys.
				puattstage[num] = 100 - goodatstage[num];
			}
			
			//前半、後半で同じく得意ステージを設定する
			int offset = Golf2Define.HoleNum / 2;
			// The second pass (j = 1) writes at an offset of half of HoleNum; picks whose shifted
			// position lies past listScore write nothing.
			SetScore(ref info, ref selecteddata, j * offset, birdie, goodatstage, Golf2Define.ShotPoint.Birdie);
			SetScore(ref info, ref selecteddata, j * offset, eagle, goodatstage, Golf2Define.ShotPoint.Eagle);
			SetScore(ref info, ref selecteddata, j * offset, bogey, puattstage, Golf2Define.ShotPoint.Bogey);
			SetScore(ref info, ref selecteddata, j * offset, dbogey, puattstage, Golf2Define.ShotPoint.DoubleBogey);
		} //for()1ラウンド分のスコアを作成
		
		// 値設定
		info.isPlayerMember = isPlayerMember;        // プレイヤーの仲間か
		info.playerRank = npcdata.matchPlayNpcData.titleNameRank;   // プレイヤーランク
		// wearParts holds gender in slot 0, the worn parts in order from slot 1, and the hair
		// color index in slot 11.
		info.wearParts[0] = (int)npcdata.equipmentInfo.Gender;    // 性別
		for (int index = 0; index < npcdata.equipmentInfo.CurrentWearParts.Length; index++) {
		    info.wearParts[index + 1] = npcdata.equipmentInfo.CurrentWearParts[index];  // 装備情報
		}
		info.wearParts[11] = npcdata.equipmentInfo.CurrentHairColorIndex;  // カラー情報

		return info;
	}
	
	/// <summary>
	/// ホール数によってランダムパーセントい合計制限を解除する
	/// </summary>
	private int HoleNumAdjust(int holeNum, int num) {
		// Above six holes num is returned as is. Otherwise it is cut to a third, or two thirds on
		// six holes; the whole part is kept and the fraction is the percent chance of one more.
		// num 4 on 3 holes gives 1.33, so the result is 1, raised to 2 when 33.3 is at least a
		// roll of 0 to 99. On 6 holes it gives 2.67, so 2 or 3.
		int ret = num;

		// 6ホール以下の時には調整を行う
		if (holeNum <= 6) {
			float f = (float)num;
			// 丸め込んでインスペクタで調整した値で正規化を行う
			f = (float)num / 3f;
			if ( holeNum == 6 ) {
				f *= 2;
			}
	
			float parcent = f % 1f;
			ret = (int)f;
			parcent *= 100f;
			
			// ランダムを行いかならず増減する
			if (parcent >= (float)UnityEngine.Random.Range(0, 100)) {
				if (num > 0) {
					ret++;
				} else if (num < 0) {
					ret--;
				}
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// ホールに合わせてコンディションGoodで上がる得意ステージ情報を生成する
	/// ６ホール以下の場合特別な概念がかかるのでそのための生成
	/// </summary>
	private int[] CalcGoodatStageInfo(int holeNum, NpcData npcData) {
		int[] ret = null;
		
		// Short rounds build per-hole weights from condition: hole i reads condition[i / 2], or
		// condition[i] on exactly three holes.
		if (holeNum <= 6) {
			ret = new int[holeNum];
			
			for (int i = 0; i < holeNum; i++) {
				// 番度に合わせてコンディションの配列、添字を取ってくる
				int conditionIndex = i / (holeNum != 3 ? 2 : 1);
				ret[i] = npcData.condition[conditionIndex];
			}
		} else {
			// 9, 18の時には作る必要がない
			ret = npcData.goodatStage;
		}
		
		return ret;
	}
	
	/// <summary>
	/// 得意ステージにセットする
	/// </summary>
	/// <param name="info">スコア情報</param>
	/// <param name="selectedData">前半のスコアだけで保持するリスト</param>
	/// <param name="stageOffset">ステージオフセット(前半 -> 0, 後半 -> 9)</param>
	/// <param name="setScoreNum">スコア数</param>
	/// <param name="stageData">ステージ情報</param>
	/// <param name="shotPoint">セットするスコア情報</param>
	private void SetScore(ref ScoreManager.ScoreInfo score, ref List<int> selectedData, int stageOffset, int setScoreNum, int[] stageData, Golf2Define.ShotPoint shotPoint) {
		// ステージ数
		for(int dataNo=0; dataNo < setScoreNum; dataNo++) {
			// ランダムに得意ステージを設定する
			int stageSum = 0;
			// Places setScoreNum results one at a time. Each uses a roulette over the stage
			// weights of holes not yet in selectedData, so no hole is chosen twice while the list
			// is shared.
			int index = 0;
			
			// 合計値算出
			foreach(int data in stageData) {
				// 重複登録をしない
				if(this.IsSelect(selectedData, index)) {
					index++;
					continue;
				}
				
				// ステージ数を総算
				stageSum += data;
				index++;
			}
			
			// 登録するステージグループの選択
			int stageIndex = 0;
			int nowStageSum = 0;
			// stagerand runs from 0 to stageSum-1; the first free hole whose running weight
			// reaches it is taken.
			int stagerand = UnityEngine.Random.Range(0, stageSum);
			
			foreach(int stage in stageData) {
				// 一度入れたステージグループかどうか
				if(this.IsSelect(selectedData, stageIndex)) {
					stageIndex++;
					continue;
				}

				// ステージを足し込む
				nowStageSum += stage;
			
				// 現在のステージがランダム値以上になったデータを登録
				if(nowStageSum >= stagerand) {
					// グループ登録
					selectedData.Add(stageIndex);
					// The hole is marked used before this check, so a pick whose shifted position
					// lies past listScore still counts but writes nothing.
					if (score.listScore.Count <= (stageIndex+stageOffset)) {break;}
					score.listScore[stageIndex+stageOffset] = (int)shotPoint;
					break;
				}
				stageIndex++;
			}
		}
	}
    
    /// <summary>
    /// 指定のホール向けのNPCのリプレイデータを生成
    /// </summary>
    /// <returns>リプレイデータ</returns>
    /// <param name="courseIndex">コース番号</param>
    /// <param name="holeIndex">リプレイ情報のホールインデックス</param>
    public HoleReplayParams GetReplayHoleParams(int courseIndex, int holeIndex) {
        // Each call gives at most one NPC a replay: the first in the player's group of three that
        // is not the player and has none yet. If none qualifies, or in a NearPin tournament, ret
        // is returned as constructed.
        HoleReplayParams ret = new HoleReplayParams();


        //ラウンドのNPC数が3ユーザー分なので
		int userPerNpc = 3;
		List<ScoreManager.ScoreInfo> scores = Singleton<ScoreManager>.Instance.GetNpcScore();
        //0 ~ 2, 3 ~ 5, 6 ~ 8 (1部の場合)
        int npcGroup = Singleton<Game>.Instance.PlayerOderIndex / userPerNpc;
        // PlayerOderIndex 4 gives group 1, so indices 3, 4 and 5 are tried, with 4 skipped as the
        // player.
        for(int npcNo=0; npcNo < userPerNpc; npcNo++) {
            int defNpcIndex = npcNo + npcGroup * userPerNpc;
            //プレイヤーの場合は設定しない
			if (defNpcIndex == Singleton<Game>.Instance.PlayerOderIndex) {continue;}
            // Skips NPCs already given a replay since the last ResetNpc.
            if (IsSelect(this.setReplayNpc, defNpcIndex)) {continue;}

            //トーナメントの場合は複数人プレイなので残り二人は抜粋して使用しない
            if (Singleton<Game>.Instance.GameMode == GameModes.Tournament) {
                if (Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin) {
                    continue;
                }
            }

            //使用していないNPCのリプレイデータを格納する場所のみでリスト化
            List<int> getUsedReplayNumber = new List<int>();
            // Lists the slots 0 to 2 not used since ResetNpc; one is taken at random and marked
            // used, so NPCs of one group get different slots.
            for (int num = 0; num < NpcDataTable.replayDataNum; num++) {
                if (!IsSelect(this.useedReplayNumber, num)) {
                    getUsedReplayNumber.Add(num);
                }
            }

            int deffindex = UnityEngine.Random.Range(0, getUsedReplayNumber.Count);
            int replaynum = getUsedReplayNumber[deffindex];
            this.useedReplayNumber.Add(replaynum);

			// This NPC's score on the current hole; ContinuityHoleCount wraps every HoleNum holes.
			int scoredef = scores[defNpcIndex].listScore[Singleton<Game>.Instance.ContinuityHoleCount % Golf2Define.HoleNum];
            int par;
            // Only for CourseTypes.Num once ParKeepHoleCount reaches HoleNum. A ranking best score
            // at or below ParKeepHoleCount selects the file for score 1; otherwise scoredef is a
            // random -1 or 0, since the int upper bound is exclusive.
            if (Singleton<Game>.Instance.CurrentCourseType == CourseSelect.CourseTypes.Num && Singleton<Game>.Instance.ParKeepHoleCount >= Golf2Define.HoleNum) {
                // SelectTournamentNpc is read at npcNo - 1: in a tournament the player is slot 0, skipped above.
                par = Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[npcNo - 1]].BestScore;
                if (par <= Singleton<Game>.Instance.ParKeepHoleCount)
                {
                    scoredef = 1;
                    if (Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[npcNo - 1]].BestScore == RankingParams.INVALID_SCORE)
                    {
                        Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[npcNo - 1]].BestScore = Singleton<Game>.Instance.ParKeepHoleCount + 1;
                    }
                }
                else
                {
                    scoredef = Random.Range(-1, 1);
                }
            }

			// Scores within one of par can also use slots 3 to 5: on half the rolls the chosen
			// slot is shifted up by 3, so slot 1 becomes 4.
			if(scoredef >= -1 && scoredef <= 1) {
				if(UnityEngine.Random.Range(0, 100) >= 50) {
					replaynum += 3;
				}
			}
			
			string FileName = BinaryWriterHelp.ReplayDataFileName(courseIndex, holeIndex, scoredef);

			// scoreNPC is read from listScore and not from scoredef, so the override above changes
			// only which file is loaded.
			int scoreNPC = scores[defNpcIndex].listScore[Singleton<Game>.Instance.ContinuityHoleCount % Golf2Define.HoleNum];

			FileName += replaynum.ToString ();

            // In debug builds with UseDebugNpc, NPC index 1 takes the Npc0 score and file number
            // and every other NPC the Npc1 values; the score is also written back into listScore.
            if (Debug.isDebugBuild && Singleton<DebugManager>.Instance.DebugParams.UseDebugNpc)
            {
                if (defNpcIndex == 1)
                {
                    scores[defNpcIndex].listScore[Singleton<Game>.Instance.ContinuityHoleCount% Golf2Define.HoleNum] = Singleton<DebugManager>.Instance.DebugParams.Npc0score;
                    FileName = BinaryWriterHelp.ReplayDataFileName(courseIndex, holeIndex, Singleton<DebugManager>.Instance.DebugParams.Npc0score);
                    FileName += Singleton<DebugManager>.Instance.DebugParams.Npc0num.ToString();
                    scoreNPC = Singleton<DebugManager>.Instance.DebugParams.Npc0score;
                }
                else
                {
                    scores[defNpcIndex].listScore[Singleton<Game>.Instance.ContinuityHoleCount% Golf2Define.HoleNum] = Singleton<DebugManager>.Instance.DebugParams.Npc1score;
                    FileName = BinaryWriterHelp.ReplayDataFileName(courseIndex, holeIndex, Singleton<DebugManager>.Instance.DebugParams.Npc1score);
                    FileName += Singleton<DebugManager>.Instance.DebugParams.Npc1num.ToString();
                    scoreNPC = Singleton<DebugManager>.Instance.DebugParams.Npc1score;
                }
            }
            // Loads the replay as a TextAsset from Resources and reads its bytes into ret.
            TextAsset textasset = Resources.Load(Game.GetResourceReplayDataPath(courseIndex, holeIndex) + FileName) as TextAsset;
            using (MemoryStream ms = new MemoryStream(textasset.bytes)){
                using (BinaryReader sr = new BinaryReader(ms)) {
                    ret.ReadParams(sr);
                }
            }
            ret.IsForcedCupIn = false;
            {
                // Par plus scoreNPC is the strokes this NPC should take. Par 3 with -2 gives 1; if
                // the replay holds any other shot count, IsForcedCupIn makes it hole out.
                int score = Utility.FindParTable().GetHolePar(courseIndex, holeIndex) + scoreNPC;
                // 1打以下でカップインする場合は強制カップイン
                if (score <= 1) {
                    // par3 is the replay's recorded shot count.
                    int par3 = ret.ShotReplayParamsContainer.Count;
                    if (score != par3) {
                        ret.IsForcedCupIn = true;
                    }
                }
            }

            // Remembers this NPC and stops, so one call serves one NPC.
            this.setReplayNpc.Add(defNpcIndex);
            break;
        }
        return ret;
    }
    
    /// <summary>
    /// 最初に使用したNPCリプレイデータをリセット
    /// </summary>
    public void ResetNpc() {
        // Clears both replay lists so slots and NPCs can be used again.
        useedReplayNumber.Clear();
        setReplayNpc.Clear();
    }
    
    /// <summary>
    /// リプレイデータのファイルが存在するかどうかを調べる(次のホールの情報)
    /// </summary>
    /// <param name="courseIndex">The course index.</param>
    /// <param name="holeIndex">リプレイ情報のホールインデックス</param>
    public bool IsReplayDataEnable(int courseIndex, int holeIndex) {
		// Returns false if any NPC in the player's group of HoleMember lacks a replay file in
		// slots 0 to 2 for its current-hole score; indices past the score list are skipped.
		List<ScoreManager.ScoreInfo> scores = Singleton<ScoreManager>.Instance.GetNpcScore();
        
        //ラウンドのNPC数が3ユーザー分なので
        int npcGroup = Singleton<Game>.Instance.PlayerOderIndex / Golf2Define.HoleMember;

        //リプレイデータディレクトリ作成
        BinaryWriterHelp.CreateReplayDirectory(courseIndex, holeIndex);
        bool setEnable = true;
        //0 ~ 2, 3 ~ 5, 6 ~ 8 (1部の場合)
        for(int npcNo=0; npcNo < Golf2Define.HoleMember; npcNo++) {
            int defNpcNo = npcNo + npcGroup * Golf2Define.HoleMember;
            //プレイヤーの場合は設定しない
        if (defNpcNo == Singleton<Game>.Instance.PlayerOderIndex) {continue;}
            if (scores.Count <= defNpcNo) {continue;}
            
            for (int num = 0; num < NpcDataTable.replayDataNum; num++) {
                string FileName = BinaryWriterHelp.ReplayDataFileName(courseIndex, holeIndex, scores[defNpcNo].listScore[Singleton<Game>.Instance.ContinuityHoleCount % Golf2Define.HoleNum]);
                FileName += num.ToString();
                TextAsset textasset = Resources.Load(Game.GetResourceReplayDataPath(courseIndex, holeIndex) + FileName) as TextAsset;
                if (textasset == null) {
                    setEnable = false;
                }
            }
        }
        
        return setEnable;
    }

    
    //ユーティリティ ------------------------------------------------------------

	// 指定したデータが利用済みかどうか
	private bool IsSelect(List<int> selectList, int selectData)
	{
		// リストだと検索が時間がかかるので、要素数も1000を越えるようであれば、HashSetやDictionaryの検索を使うべきです
		foreach (var item in selectList)
		{
			// Linear search over the list.
			if (item == selectData) return true;
		}
		return false;
	}
	
	/// <summary>
	/// 合計値算出
	/// </summary>
	/// <param name="dataArray">Parcentのデータ1</param>
	/// <param name="holeNum">ホール数</param>
	private int SumParcent(int[] dataArray, int holeNum) {
		// Adds at most the first holeNum entries, stopping early at the array's end.
		int sum = 0;
		// 9ホール以下であれば抜粋を行それようにする
		for (int j = 0; j < holeNum; j++) {
			if (dataArray.Length <= j) {
				break;
			}
			
			sum += dataArray[j];
		}
		return sum;
	}
	
	/// <summary>
	/// 合計値算出(3 ~ 63ver間を待って引数をわけることにした
	/// </summary>
	/// <param name="dataArray">Parcentのデータ2</param>
	private int SumParcent(ScoreData[] dataArray) {
		// Adds every entry's weight; this is the draw range for CalcScore's target roll.
		int sum = 0;
		foreach (ScoreData data in dataArray) {
			sum += data.parcent;
		}
		return sum;
	}

}
