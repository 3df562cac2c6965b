using UnityEngine;
using Obtero.Models.Data;
using static Obtero.Const;
using Newtonsoft.Json;

/// <summary>
/// チームマルチレイドのデータを扱うクラス
/// </summary>
[System.Serializable]
public class TeamMultiRaidInfo : MiniGameTeamInfo  {
	//チームマルチレイド情報
	public TeamMultiRaidLargeData teamMultiRaid	{get; set;}
	//チームマルチレイド情報（リクエスト後）
	[JsonIgnore]//シリアリゼーション対象外
	public TeamMultiRaidLargeData teamMultiRaidAfter	{get; set;}

	//変化前のポイント
	[JsonIgnore]//シリアリゼーション対象外
	public long incentivePointBefore = 0;


	#region MiniGameInfoの実装
	/// <summary>
	/// チームマルチレイドはRaidIdにあたるIDを取得
	/// </summary>
	[JsonIgnore]//シリアリゼーション対象外
	public override int characterId {
		// Read on every access from the multi-raid attributes; throws while teamMultiRaid is null,
		// and it is null after deserialization only if the JSON lacked it.
		get {return teamMultiRaid.multiRaid.GetAttrsData().characterId;}
	}
	/// <summary>
	/// チームマルチレイドはRaidTypeにあたるタイプを取得
	/// </summary>
	[JsonIgnore]//シリアリゼーション対象外
	public override CharacterType characterType {
		get {return teamMultiRaid.multiRaid.GetAttrsData().characterType;}
	}
	#endregion


	#region TeamMultiRaid 独自の処理追加
	/// <summary>
	/// チームマルチレイドかどうかを判定
	/// </summary>
	/// <returns>常にtrueで返す</returns>
	public override bool IsTeamMultiRaid(){
		// Lets shared code branch on the mode without type checks.
		return true;
	}

	/// <summary>
	/// 総合撃破数を取得
	/// </summary>
	[JsonIgnore]
	public long totalKillCount {
		get {
			// イベントポイントのタイプが 総合撃破数 のモノを取得する
			return GetTotalPoint(EventPointType.KillCount);
		}
	}
	#endregion

}
