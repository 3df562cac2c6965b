/*
 * Holds the data of one practice raid for the mini game. The raid ID and type are returned as the
 * character ID and type, and the pitching counts and knock settings sit beside the raid data.
 * Newtonsoft.Json serializes the members not marked JsonIgnore, such as userRaid, the attack
 * request and the counters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Util;
using static Obtero.Const;
using Obtero.Models.Data.Request;

using Newtonsoft.Json;

/// <summary>
/// お試しレイドのデータを保持するクラス
/// </summary>
[System.Serializable]
public class PracticeRaidInfo : MiniGameInfo, MiniGamePitchingInfoEntity {
	#region MiniGameInfoEntityの実装
	//キャラID (お試しレイドではレイドID)
	[JsonIgnore]
	public int raidId	{ get; set; }
	//キャラのタイプ (お試しレイドではレイドのタイプ)
	[JsonIgnore]
	public CharacterType raidType	{ get; set; }

	/// <summary>
	/// お試しレイドなのでraidIDとして取得
	/// </summary>
	[JsonIgnore]
	public override int characterId {
		// raidId and raidType are JsonIgnore, so after deserialization both overrides return
		// default values until they are set again.
		get { return raidId; }
	}
	/// <summary>
	/// お試しレイドなのでraidTypeとして取得
	/// </summary>
	[JsonIgnore]
	public override CharacterType characterType {
		get { return raidType; }
	}
	#endregion

	/// <summary>お試しレイド情報</summary>
	public UserRaidLargeData userRaid	{ get; set; }
	/// <summary>お試しレイド情報(リクエスト後)</summary>
	[JsonIgnore]
	public UserRaidLargeData userRaidAfter	{ get; set; }
	/// <summary>リクエスト情報格納用</summary>
	public PracticeRaidAttackRequest raidAttackRequest	{ get; set; }
	/// <summary>エンカウントストーリーデータ</summary>
	[JsonIgnore]
	public StoryData encountStory	{ get { return _encountStory; } set { _encountStory = value; } }
	private StoryData _encountStory;	

	/// <summary>獲得したレイドチケット</summary>
	[JsonIgnore]
	public ItemData gotRaidTicket;
	/// <summary>獲得したレイドチケットの数</summary>
	[JsonIgnore]
	public int gotRaidTicketAmount;

	/// <summary>
	/// 主将効果が有効なステージかどうか
	/// </summary>
	/// <returns></returns>
	public override bool IsCaptain(){
		// The captain effect applies only when stageEffect equals 1; with no userRaid the result
		// is false.
		if(userRaid != null && userRaid.raidData.stageEffect == 1) {
			return true;
		}
		return false;
	}


	//ボールの本数
	public int ballCount { get; set; }
	//ストライクの回数
	public int strikeCount { get; set; }
	//アウトの回数
	public int outCount { get; set; }
	//ボーナスダメージ
	public long bonusDamage { get; set; }

	//ボールが飛んでいく距離
	public float knockDistance { get; set; }
	//ボールの変化パターン
	public List<int> knockBallPattern { get; set; }
	//成功回数
	public int successCount { get; set; }

	public int adjustPercentage { get; set; }

}
