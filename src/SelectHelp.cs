using UnityEngine;
using System.Collections.Generic;


public class SelectHelp
{
	//操作ガイド情報
	public enum CONTROLHELPTAG
	{
		SCREEN_DESCRIPTION,//画面説明
		SHOTPOSITION,//セットポジション
		SHOTPOWER_DIRECTION,//ショット力と方向
		SPIN_ADJUSTMENTS,//スピン操作
		IMPACT,//インパクト
		PUTTING,//パター
		CAMERA_MONITOR,//カメラ
		SUM,//総数
	};
	//遊び方
	public enum GAMESYSTEMTAG
	{
		POWER_AND_IMPACT,		//パワーゲージとインパクトタイム
		CONTROL,				//難易度とコントロール
		STAMINA,				//ショットとスタミナ
		STATUS_STRENGTHENING,	//ステータス強化
		WIND_AND_ROUND,			//風とラウンド
		GOOD_POINT,				//有効打
		ITEM,					//アイテム
		CLUB_AND_BALL,			//クラブとボール
		CHANGE_OF_CLOTHES,		//コスチューム
		SUM,					//総数
	}
	//ヘルプ情報
	public enum HELPTAG 
	{
		TUTORIAL,			//遊び方
		BGM,				//BGM
		SE,					//SE
		INHERITING,			//引継ぎ
		CONTROLHELP,		//操作ガイド
		GAMERULE,			//ゲームルール
		TERMS_OF_SERVICE,	//利用規約
		PRIVACY_POLICY,		//プライバシー
		NSCTA,				//必ずお読みください
		SUM,				//総数
	};

	/// <summary>
	/// Starts at zero with an empty button list, and nothing here fills it.
	/// </summary>
	public int helpSetNum;
	public List<UnityEngine.UI.Text> buttonObject;

	public HELPTAG helpTag;
	public SelectHelp()
	{
		helpSetNum = 0;
		buttonObject = new List<UnityEngine.UI.Text>();
	}
}
