/*
 * Fills the player's normal HP gauge from dungeon state: one white gauge color, the practice
 * player's name, the motion object, then HP, maximum and level through UpdatePlayerInfo. The face
 * icon is set later, when the render manager delivers an atlas, and only when the dungeon has a
 * player.
 */
using System.Collections.Generic;

using Beltelio;

using Obtero.Models.Data;
using Obtero.Models.State;

using UnityEngine;


/// <summary>
/// ダンジョンの通常時HPゲージ
/// </summary>
public class DungeonHitPointGauge : MiniGameHitPointGauge
{
	public override void Setup()
	{
		_gaugeColors = new List<Color>{Color.white};
		var dungeonState	= DungeonLogic.GetState();
		var user			= MyUserData.Instance.practicePlayer;

		//名前の設定
		if (user != null)
		{
			_nameLabel.text = user.name;
		}

		_motion.Setup();

		UpdatePlayerInfo();
		List<PlayerAvatarAnimationData> anis = new List<PlayerAvatarAnimationData>();
		if (dungeonState.player != null)
		{
			anis.Add(dungeonState.playerAvatarAnimationData);
			Singleton<RenderManager>.Instance.RenderAvatarFaces(delegate(UIAtlas atlas)
			{
				avatarFaceAtlas = atlas;
				Debug.Log("Atlas is Null:" + (avatarFaceAtlas == null) + " aniData is Null:" + (dungeonState.playerAvatarAnimationData == null));
				avatarFaceIcon.Setup(avatarFaceAtlas, dungeonState.playerAvatarAnimationData, BaseAvatarAnimation.Face.Normal);
			}, anis);
		}
	}

	/// <summary>
	/// Left empty so that the face icon is set only by the atlas callback in Setup.
	/// </summary>
	protected override void UpdateIcon()
	{
	}
	
	public void UpdatePlayerInfo()
	{
		var dungeonState = DungeonLogic.GetState();
		
		// Both limits take maxHitPoint. Calling this again after damage or a level-up resyncs the
		// bar.
		largestHitPoint		= dungeonState.tempDungeonPlayer.maxHitPoint;
		maxPoint			= dungeonState.tempDungeonPlayer.maxHitPoint;
		var    hp			= dungeonState.tempDungeonPlayer.hitPoint;
		// Negative HP is clamped to 0, so the bar never goes below empty.
		if (hp <= 0)
		{
			hp = 0;
		}

		_realPoint = hp;
		currentPoint = hp;

		SetSlowGaugeValue(_hpSlider.value);
		_level.Setup(dungeonState.tempDungeonPlayer.level);
	}
}
