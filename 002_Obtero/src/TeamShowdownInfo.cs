/*
 * Holds the opponent, story and term data for a team showdown game, plus result-screen values kept
 * out of JSON. The opponent is either a player-style ShowdownOpponentData or an NPC
 * ShowdownNpcOpponentData. Each setter clears its own cached animation data and sets isUsingNpcId
 * for the side assigned. Name, character ID and story getters try rivalData first and fall back to
 * the NPC data. Animation data is built lazily on first read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using static Obtero.Const;

/// <summary>
/// Team ShowdownやEvent Minigameで使用するゲーム情報
/// </summary>
/// <description>
/// 打席を構成するための情報を記録する。正確にはゲーム情報ではなくユーザーの選択した誰つよ対戦情報や各種データなど。
/// これを使って打席を構成する。
/// </description>
public class TeamShowdownInfo : MiniGameTeamInfo
{
	// 対戦者の誰つよデータ
	private ShowdownOpponentData _rivalData = null;

	// 対戦者の誰つよデータ(NpcId)
	private ShowdownNpcOpponentData _npcIdRivaldata = null;

	// キャラクターデータ
	private PlayerAvatarAnimationData _rivalAnimationData;

	// キャラクターデータ(NpcId)
	private NpcAvatarAnimationData _npcIdRivalAnimationdata;


	/// <summary> 対戦者の誰つよデータ</summary>
	public ShowdownOpponentData rivalData
	{
 		get { return _rivalData;}
 		set
		{
 			_rivalData = value;

			//更新が必要なのでnullを入れる
			_rivalAnimationData = null;

			// 炎上プロジェクト修正
			// あまり好ましくはないがクライアント/サーバー間では現在起こらない対戦は発生しないので保険として
			if (value != null)
			{
				// Assigning null leaves isUsingNpcId unchanged, so only a non-null assignment
				// selects a side.
				isUsingNpcId = false;
			}
 		}
	}

	/// <summary> 対戦者の誰つよデータ(NpcId) </summary>
	public ShowdownNpcOpponentData npcIdRivaldata
	{
		get { return _npcIdRivaldata; }
		set
		{
			_npcIdRivaldata = value;

			//更新が必要なのでnullを入れる
			_npcIdRivalAnimationdata = null;

			// 炎上プロジェクト修正
			// あまり好ましくはないがクライアント/サーバー間では現在起こらない対戦は発生しないので保険として
			if (value != null)
			{
				// Neither setter clears the other opponent field, so both can hold data at once,
				// and the last non-null assignment decides isUsingNpcId.
				isUsingNpcId = true;
			}
		}
	}

	/// <summary>
	/// The after-battle opponent data is neither written to nor read from JSON.
	/// </summary>
	[JsonIgnore]
	/// <summary> 対戦者の対戦後時の誰つよデータ </summary>
	/// <summary> リザルト画面での表示に使用します </summary>
	/// <summary> 打席を作るためだけの情報ではないのでシリアライズ不要 </summary>
	public ShowdownOpponentData rivalDataAfter { get; set; }

	[JsonIgnore]
	/// <summary> 対戦者の対戦後時の誰つよデータ(NpcId)</summary>
	/// <summary> リザルト画面での表示に使用します </summary>
	/// <summary> 打席を作るためだけの情報ではないのでシリアライズ不要 </summary>
	public ShowdownNpcOpponentData npcIdRivalDataAfter { get; set; }

	/// <summary>
	/// One opponent must be set, since with rivalData null the NPC name is read without a check;
	/// rivalData wins even when isUsingNpcId is true.
	/// </summary>
	[JsonIgnore]
	public override string rivalName { get { return rivalData != null ? rivalData.name : npcIdRivaldata.name; } }

	[JsonIgnore]
	public override PlayerAvatarAnimationData rivalAnimationData
	{
		get
		{
			// The cache is reset by the rivalData setter, so a read after changing opponents
			// builds fresh data; with no rivalData it returns null.
			if (_rivalAnimationData == null
				&& rivalData != null)
			{
				_rivalAnimationData = PlayerAvatarAnimationData.Create(rivalData, PlayerAvatarAnimationData.CostumeType.Normal);
			}
			return _rivalAnimationData;
		}
	}

	[JsonIgnore]
	public override NpcAvatarAnimationData npcIdRivalAnimationData
	{
		get
		{
			if (_npcIdRivalAnimationdata == null
				&& npcIdRivaldata != null)
			{
				// The NPC opponent is cast to NpcData for the constructor; like the player cache,
				// this stays null while npcIdRivaldata is null.
				_npcIdRivalAnimationdata = new NpcAvatarAnimationData((NpcData)npcIdRivaldata);
			}
			return _npcIdRivalAnimationdata;
		}
	}

	/// <summary> 対戦者の並び位置 </summary>
	/// <description> _timmingsからrivalDataを作る際にも使用するため、timmingsの変更時に勝手に検索することはできない </description>
	public int rivalPosition { get; set; }

	/// <summary>
	/// Uses the same rivalData-first fallback as rivalName: the avatar ID for a player rival, the
	/// NPC id otherwise.
	/// </summary>
	[JsonIgnore]
	/// <summary> (キャラ変身など用途)キャラクターID </summary>
	/// <summary> 打席を作るためだけの情報ではないのでシリアライズ不要 </summary>
	public override int characterId { get { return rivalData != null ? rivalData.avatarId : npcIdRivaldata.id; } }

	/// <summary>
	/// With no result-screen type set, the character counts as an Avatar.
	/// </summary>
	[JsonIgnore]
	/// <summary> (キャラ変身など用途)キャラクターの種別 </summary>
	public override CharacterType characterType { get { return characterTypeForResult ?? CharacterType.Avatar; } }

	[JsonIgnore]
	/// <summary> (キャラ変身など用途)対戦者のキャラクターの種別 リザルト画面(characterId)で判定をわけるためだけに使用する</summary>
	/// <summary> 打席を作るためだけの情報ではないのでシリアライズ不要 </summary>
	public CharacterType? characterTypeForResult { get; set; }

	[JsonIgnore]
	/// <summary> RivalAbility効果を反映した誰つよ補正ボーナス値 リザルト画面(MiniGameVersusRivalAbilityApply)に反映させる用に使用する</summary>
	/// <summary> 打席を作るためだけの情報ではないのでシリアライズ不要 </summary>
	public int additionalAbilityPoint { get; set; }

	/// <summary> 精密打撃モードか </summary>
	/// <description>打者か勝負モードにかかわらず精密打撃モードを取得するときはこれ</description>
	public override bool IsPrecisionMode()
	{
		return battingModeForResult == MinigameBattingMode.Precision;
	}

	/// <summary>
	/// Miss, Good and Excellent read the strike, hit and homerun ratios of bonusRatio, and each is
	/// 1 when no ratio is set.
	/// </summary>
	[JsonIgnore]
	public override float battingModeBonusForMiss
	{
		get
		{
			return bonusRatio != null ? bonusRatio.strike : 1;
		}
	}
	[JsonIgnore]
	public override float battingModeBonusForGood
	{
		get
		{
			return bonusRatio != null ? bonusRatio.hit : 1;
		}
	}
	[JsonIgnore]
	public override float battingModeBonusForExcellent
	{
		get
		{
			return bonusRatio != null ? bonusRatio.homerun : 1;
		}
	}

	// 精密打撃モードボーナス確率
	public PrecisionBattingBonusRatioData bonusRatio { get; set; }

	public override bool IsTeamShowdown()
    {
		return true;
	}

    [JsonIgnore]
	public override StorySerifLargeData startStorySerif
	{
		get
		{
            // startStory must hold at least one serif; the first one gets the opponent's name,
            // chosen with the same fallback as rivalName.
            StorySerifLargeData serif = startStory.storySerifs[0];
            serif.characterName = rivalData != null ? rivalData.name : npcIdRivaldata.name;

            return serif;
		}
	}

    [JsonIgnore]
	public override StorySerifLargeData completeStorySerif
    {
        get
		{
            if (completeStory == null)
            {
                return null;
            }

            TeamShowdownState state = ShowdownServiceGenerated.New().GetState();
            // The player's name comes from the current showdown state and is empty when there is
            // no player.
            string playerName = (state.player != null) ? state.player.name : string.Empty;
            List<StorySerifLargeData> serifs;
            // The two overloads take their arguments in opposite order: player name then opponent
            // for a player rival, NPC then player name for an NPC rival.
            if (rivalData != null)
            {
                serifs = completeStory.GetStorySerifs(playerName, (PlayerMinimumData)rivalData);
            }
            else
            {
                serifs = completeStory.GetStorySerifs((NpcData)npcIdRivaldata, playerName);
            }
            if (serifs.Count > 0)
            {
                // Random.Range with int bounds excludes the maximum, so with 3 serifs the index is
                // 0, 1 or 2; an empty list gives null.
                int index = UnityEngine.Random.Range(0, serifs.Count);
                return serifs[index];
            }
            return null;
        }
    }

	/// <summary> ターム入り直前の状態 </summary>
	public TermInfo termInfoBefore { get; set; }

	/// <summary> ターム入り直後の状態 </summary>
	public TermInfo termInfoAfter { get; set; }

	/// <summary> タームの状態インスタンスを生成 </summary>
	/// <param name="termNumber"> タームのナンバー</param>
	/// <param name="userRanking"> 各ユーザランキング</param>
	/// <param name="teamDailyPhase"> チームバトルフェーズ</param>
	/// <param name="teamDailyRanking"> チームバトルランキング</param>
	public TermInfo CreateTermInfo(
		int termNumber,
		EventUserRankingLargeData userRanking,
		int teamDailyPhase,
		EventTeamDailyRankingLargeData teamDailyRanking
	)
	{
		return new TermInfo(termNumber, userRanking, teamDailyPhase, teamDailyRanking);
	}

	/// <summary> ターム時点の前後関係状態 </summary>
	public class TermInfo : MiniGameTermInfo
	{
		/// <summary> このゲーム開始時点のスコア </summary>
		public long totalPoint { get; set; }

		/// <summary> このゲーム開始時点のユーザーランキング </summary>
		public EventUserRankingLargeData userRanking { get; set; }

		/// <summary> このゲーム開始時点のチームバトルフェーズ </summary>
		public int teamDailyPhase { get; set; }

		/// <summary> このゲーム開始時点のチームバトルスコア </summary>
		public long teamDailyTotalPoint { get; set; }

		/// <summary> このゲーム開始時点のチームバトルランキング </summary>
		public EventTeamDailyRankingLargeData teamDailyRanking { get; set; }

		/// <summary> コンストラクタ </summary>
		public TermInfo(
			int termNumber,
			EventUserRankingLargeData userRanking,
			int teamDailyPhase,
			EventTeamDailyRankingLargeData teamDailyRanking
		)
			: base(termNumber)
		{
			// Both point totals start at zero because the constructor takes no points; any value
			// has to be set through the properties.
			this.totalPoint = 0;
			this.userRanking = userRanking;
			this.teamDailyPhase = teamDailyPhase;
			this.teamDailyTotalPoint = 0;
			this.teamDailyRanking = teamDailyRanking;
		}
	}
}
