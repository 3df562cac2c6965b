/*
 * Holds a practice team battle against one rival player. The rival's data supplies the name, the
 * character ID and cached animation data, and the story serifs are filled in for the rival and the
 * player. The pitching counters and attack request sit alongside. The rival members are JsonIgnore
 * and need rivalData to be set.
 */
using UnityEngine;
using Obtero.Models.Data.Request;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using static Obtero.Const;
using Newtonsoft.Json;

[System.Serializable]
public class PracticeTeamBattleInfo : MiniGameTeamInfo, MiniGamePitchingInfoEntity {
	[JsonIgnore]
	public PlayerLargeData rivalData {
		get {
			return _rivalData;
		}
		set {
			_rivalData = value;
			// Clearing the cache makes rivalAnimationData rebuild from the new rival on its next
			// read.
			_rivalAnimationData = null; // ちゃんと作り直す
		}
	}
	private PlayerLargeData _rivalData;
	private PlayerAvatarAnimationData _rivalAnimationData;

	[JsonIgnore]
	public override string rivalName {
		get { return rivalData.name; }
	}

	#region MiniGameInfoEntity の実装

	/// <summary>avatarId のエイリアス</summary>
	[JsonIgnore]
	public override int characterId {
		get { return rivalData.avatarId; }
	}

	/// <summary>Avatar 固定</summary>
	[JsonIgnore]
	public override CharacterType characterType {
		get { return CharacterType.Avatar; }
	}

	/// <summary>対戦相手の Data から 型換えて返却する</summary>
	[JsonIgnore]
	public override PlayerAvatarAnimationData rivalAnimationData {
		get {
			if (this._rivalAnimationData == null) {
				this._rivalAnimationData = PlayerAvatarAnimationData.Create(
					this.rivalData, PlayerAvatarAnimationData.CostumeType.Normal
				);
			}
			return this._rivalAnimationData;
		}
	}

	#endregion

	/// <summary>対戦相手の情報が表示されるチーム</summary>
	[JsonIgnore]
	public TeamMinimumData rivalTeam { get; set; }

	[JsonIgnore]
	public override StorySerifLargeData startStorySerif {
		get {
			// startStory must hold at least one serif; the first one is returned with the rival's
			// name as its speaker.
			StorySerifLargeData serif = this.startStory.storySerifs[0];
			serif.characterName = this.rivalData.name;
			return serif;
		}
	}

	[JsonIgnore]
	public override StorySerifLargeData completeStorySerif {
		get {
			PracticeState state = PracticeServiceGenerated.New().GetState();
			// With no player in the practice state, an empty name is used for the lookup.
			string playerName = state.player != null ? state.player.name : string.Empty;
			// プレイヤー名と対戦相手情報から対象のセリフを抜き出す
			var serifs = this.completeStory.GetStorySerifs(playerName, rivalData);
			// Null when no serif matches.
			return serifs.Count > 0 ? serifs[0] : null;
		}
	}

	//リクエスト格納変数
	public PracticeTeamBattleAttackRequest teamBattleAttackRequest { get; set; }

	//ボールの本数
	public int ballCount { get; set; }
	//ストライクの回数
	public int strikeCount { get; set; }
	//アウトの回数
	public int outCount { get; set; }
	//ボーナスダメージ
	public long bonusDamage { get; set; }

}
