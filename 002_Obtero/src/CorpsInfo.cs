/*
 * Holds the per-stage data for the corps battle minigame on top of the shared team info. The
 * token, the active raid enemy and both killing-blow counts are left for JSON, while the
 * [JsonIgnore] members (spare and defeated boss data, gift list, reward flag, knock-down point)
 * are skipped by the serializer. The character id, character type and rival name overrides are all
 * read from teamCorpsRaidEnemy, so they change as soon as that property is replaced.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Obtero.Models.Data;
using static Obtero.Const;

/// <summary>
/// ミニゲームの「軍団バトル」が使用するステージ情報
/// </summary>
public class CorpsInfo : MiniGameTeamInfo
{
  public CorpsInfo()
  {
  }

  #region シリアライズ対象プロパティ

  /// <summary>
  /// ハンドシェイクトークン
  /// </summary>
  public string corpsToken { get; set; }

  /// <summary>
  /// 使用中の軍団ボス情報
  /// </summary>
  public TeamCorpsRaidEnemyData teamCorpsRaidEnemy { get; set; }

  /// <summary>
  /// 未使用の軍団ボス情報
  /// </summary>
  [JsonIgnore]
  public TeamCorpsRaidEnemyData beforeTeamCorpsRaidEnemy { get; set; }

  /// <summary>
  /// 撃破したあとの軍団ボス情報
  /// </summary>
  [JsonIgnore]
  public TeamCorpsRaidEnemyData afterTeamCorpsRaidEnemy { get; set; }

  /// <summary>
  /// ステージでもらえる報酬ギフト情報
  /// </summary>
  [JsonIgnore]
  public List<UserGiftLargeData> userGifts { get; set; }

  /// <summary>
  /// 必殺技発動回数
  /// </summary>
  public int invokeKillingBlowCount { get; set; }

  /// <summary>
  /// 残り発動回数
  /// </summary>
  public int remainInvokeKillingBlowCount { get; set; }

  /// <summary>
  /// 討伐報酬を獲得済みか
  /// </summary>
  [JsonIgnore]
  public bool isDestroyUser { get; set; }

  #endregion
  /// <summary>
  /// gotKnockDownPoint
  /// このステージで撃破した人数ボーナスを含んだ撃破ポイント（帰ってきた値をそのまま保持するので変更がある可能性がある）
  /// </summary>
  [JsonIgnore]
  public long gotKnockDownPoint { get; set; }

  public override bool IsCorps()
  {
    return true;
  }

  /// <summary>
  /// Yields 0 when either the enemy or its enemyData is missing, so callers get a neutral id
  /// instead of a null dereference before the stage data is set.
  /// </summary>
  [JsonIgnore]
  public override int characterId
  {
    get
    {
      if (teamCorpsRaidEnemy != null && teamCorpsRaidEnemy.enemyData != null)
      {
        return teamCorpsRaidEnemy.enemyData.characterId;
      }
      else
      {
        return 0;
      }
    }
  }

  [JsonIgnore]
  public override CharacterType characterType
  {
    get
    {
      if (teamCorpsRaidEnemy != null && teamCorpsRaidEnemy.enemyData != null)
      {
        return (CharacterType)teamCorpsRaidEnemy.enemyData.characterType;
      }
      else
      {
        return CharacterType.None;
      }
    }
  }

  /// <summary>
  /// Falls back to the base name only when teamCorpsRaidEnemy is null; a present enemy's name is
  /// returned as it is.
  /// </summary>
  [JsonIgnore]
  public override string rivalName
  {
    get
    {
      if (teamCorpsRaidEnemy != null)
      {
        return teamCorpsRaidEnemy.name;
      }
      return base.rivalName;
    }
  }

  /// <summary>
  /// チャージ報酬量
  /// </summary>
  public override int GetChargePointBonus()
  {
    // Returns the event item's additional bonus point when one is set, otherwise 0; for example,
    // an item with additionalBonusPoint 30 yields 30, and an item with no value or no item at all
    // yields 0.
    if (eventItemData != null && eventItemData.additionalBonusPoint.HasValue)
    {
      return eventItemData.additionalBonusPoint.Value;
    }

    return 0;
  }

}
