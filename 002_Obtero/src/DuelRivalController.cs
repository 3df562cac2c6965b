/*
 * Places and swaps the rival avatars of a duel scene: a batter, a pitcher, a bonus rival and up to
 * six crowd NPCs, all taken from the pooling manager and parented under this object. Setup reads
 * the shared DuelState to put each avatar on the ready, standby, bat or bonus spot and to record a
 * RivalState. Each ChangeRival call advances that RivalState one step, writes the matching
 * currentMinigameType back into DuelState and moves avatars in a coroutine while the change button
 * is disabled. Awake must run before Setup, because Setup's NPC placement indexes the spots Awake
 * creates, and Setup must run before any other member, which all use the avatars it fetches.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Extension;
public class DuelRivalController : BaseScript
{
	public delegate void CompleteDelegate();

	/// <summary>
	/// Which avatar the player currently faces. A Batter state pairs with MinigameType.PitchingDuel
	/// and a Pitcher state with Batting, in Setup, SetRival, ChangeRival and BackToNormal alike.
	/// </summary>
	private enum RivalState
	{
		NormalPitcher = 0,
		NormalBatter = 1,
		BonusPitcher = 2,
		BonusBatter = 3
	}

	[SerializeField]
	private UISprite _positionSprite;

	[SerializeField]
	private Animation _positionAnimation;

	[SerializeField]
	private DuelAvatarPosition _readyPosition;

	[SerializeField]
	private DuelAvatarPosition _standbyPosition;

	[SerializeField]
	private DuelAvatarPosition _playBatPosition;

	[SerializeField]
	private DuelAvatarPosition _bonusStandPosition;

	[SerializeField]
	private UnityEngine.Collider _changeButton;

	[SerializeField]
	private Animation _changeButtonAnimation;

	[SerializeField]
	private DuelAvatarPosition[] _positions;

	private const int MAX_RIVAL = 6;

	private DuelRivalAvatar _batterAvatar;

	private DuelRivalAvatar _pitcherAvatar;

	private DuelRivalAvatar _bonusAvatar;

	private DuelRivalAvatar _currentRival;

	private List<DuelRivalAvatar> _npcAvatars = new List<DuelRivalAvatar>();

	private const int rivalAvatarAnimtionIndex = 4;

	private const string _battingSprite = "batting_power_up";

	private const string _pitchingSprite = "pitching_power_up";

	private RivalState _rivalState;

	public List<DuelRivalAvatar> npcAvatars
	{
		get
		{
			return _npcAvatars;
		}
	}

	public DuelRivalAvatar bonusAvatar
	{
		get
		{
			return _bonusAvatar;
		}
	}

	public DuelRivalAvatar currentRival
	{
		get
		{
			return _currentRival;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired: the change button changes the rival (DuelController's handler)
		UIButtonMessage change = _changeButton.gameObject.AddComponent<UIButtonMessage>(); change.target = GetComponentInParent<DuelController>().gameObject; change.functionName = "OnTapChangeRival";
		// as the scene file filled: the ready and standby spots' animation, which the rivals leave and take in a change
		foreach (DuelAvatarPosition spot in new[] { _readyPosition, _standbyPosition }) { spot.animations.Add(NGUITools.AddChild(spot.gameObject, Resources.Load<GameObject>("DuelPlayerAvatarAnimation")).GetComponent<DuelPlayerAvatarAnimation>()); spot.avatarIndexs.Add(0); }
		// as the scene file filled: a spot for each of the crowd's rivals
		_positions = new DuelAvatarPosition[MAX_RIVAL];
		// One spot per crowd NPC, matching the six-NPC limit in UpdateAvatars.
		for (int i = 0; i < MAX_RIVAL; i++)
		{
			_positions[i] = NGUITools.AddChild<DuelAvatarPosition>(gameObject);
		}
	}

	public void Setup()
	{
		// With bonus time at max and a Normal user rival, the spare avatar of the batter and
		// pitcher pair waits on the standby spot or the bat spot, and the bonus avatar waits on
		// the bonus stand. With bonus time at max and any other user rival, the bonus avatar is
		// the current rival on the ready spot. Without bonus time at max, the bonus avatar is
		// built from master data and the current rival is the batter or the pitcher.
		DuelState state = DuelLogic.GetState();
		_batterAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<DuelRivalAvatar>();
		_batterAvatar.transform.parent = base.transform;
		_pitcherAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<DuelRivalAvatar>();
		_pitcherAvatar.transform.parent = base.transform;
		_bonusAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<DuelRivalAvatar>();
		_bonusAvatar.transform.parent = base.transform;
		if (state.IsBonusTimePointMax())
		{
			if (state.duelInfo != null && state.duelInfo.userRival != null && state.duelInfo.userRival.rivalData.type == RivalData.Type.Normal)
			{
				if (state.currentMinigameType == MinigameType.PitchingDuel)
				{
					_batterAvatar.Setup(state.batterRival, _readyPosition);
					_pitcherAvatar.Setup(state.pitcherRival, _standbyPosition);
					_currentRival = _batterAvatar;
					_rivalState = RivalState.NormalBatter;
				}
				else
				{
					_batterAvatar.Setup(state.batterRival, _playBatPosition);
					_pitcherAvatar.Setup(state.pitcherRival, _readyPosition);
					_currentRival = _pitcherAvatar;
					_rivalState = RivalState.NormalPitcher;
				}
				_pitcherAvatar.Idle();
				_batterAvatar.PlayBat();
				_bonusAvatar.Setup(state.bonusPitcherRival, _bonusStandPosition);
				_bonusAvatar.Idle();
				_bonusAvatar.PlayBat();
			}
			else
			{
				_batterAvatar.Setup(state.batterRival, _playBatPosition);
				_pitcherAvatar.Setup(state.pitcherRival, _standbyPosition);
				if (state.currentMinigameType == MinigameType.PitchingDuel)
				{
					_bonusAvatar.Setup(state.bonusBatterRival, _readyPosition);
					_rivalState = RivalState.BonusBatter;
				}
				else
				{
					_bonusAvatar.Setup(state.bonusPitcherRival, _readyPosition);
					_rivalState = RivalState.BonusPitcher;
				}
				_pitcherAvatar.Idle();
				_batterAvatar.PlayBat();
				_currentRival = _bonusAvatar;
			}
		}
		else
		{
			// eventId is a nullable read through Value, so this branch needs it set; a null
			// eventId throws InvalidOperationException.
			RivalData bonusRivalData = MasterDataManager.GetRival(state.eventId.Value, RivalData.Type.Bonus, MinigameType.PitchingDuel);
			_bonusAvatar.Setup(bonusRivalData.characterId, _readyPosition, bonusRivalData.name);
			if (state.currentMinigameType == MinigameType.PitchingDuel)
			{
				_batterAvatar.Setup(state.batterRival, _readyPosition);
				_pitcherAvatar.Setup(state.pitcherRival, _standbyPosition);
				_currentRival = _batterAvatar;
				_rivalState = RivalState.NormalBatter;
			}
			else
			{
				_batterAvatar.Setup(state.batterRival, _standbyPosition);
				_pitcherAvatar.Setup(state.pitcherRival, _readyPosition);
				_currentRival = _pitcherAvatar;
				_rivalState = RivalState.NormalPitcher;
			}
			_batterAvatar.Idle();
			_pitcherAvatar.Idle();
		}
		// A batter rival poses to bat and shows "batting_power_up"; a pitcher rival waits to pitch
		// and shows "pitching_power_up".
		if (state.currentMinigameType == MinigameType.PitchingDuel)
		{
			_currentRival.PlayBat();
			_positionSprite.spriteName = "batting_power_up";
		}
		else
		{
			_currentRival.PlayPitchingWait();
			_positionSprite.spriteName = "pitching_power_up";
		}
		_currentRival.ReadyForBattle();
		UpdateAvatars();
	}

	/// <summary>
	/// Refreshes rival data without moving anyone. The bonus avatar is refreshed only at bonus time
	/// max, with the bonus batter or bonus pitcher chosen by the current minigame type.
	/// </summary>
	public void UpdateRivals()
	{
		DuelState state = DuelLogic.GetState();
		_batterAvatar.UpdateRivalData(state.batterRival);
		_pitcherAvatar.UpdateRivalData(state.pitcherRival);
		if (state.IsBonusTimePointMax())
		{
			if (state.currentMinigameType == MinigameType.PitchingDuel)
			{
				_bonusAvatar.UpdateRivalData(state.bonusBatterRival);
			}
			else
			{
				_bonusAvatar.UpdateRivalData(state.bonusPitcherRival);
			}
		}
	}

	private void UpdateAvatars()
	{
		DuelState state = DuelLogic.GetState();
		// Shuffles the shared DuelState list in place, so its order changes for every reader, and
		// takes at most its first six entries, so NPC i lands on spot i.
		state.duelNpcs.Shuffle();
		for (int i = 0; i < state.duelNpcs.Count && i < 6; i++)
		{
			AddNpcAvatar(state.duelNpcs[i], i);
		}
	}

	private void AddNpcAvatar(int npcId, int index)
	{
		DuelRivalAvatar avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<DuelRivalAvatar>();
		avatar.transform.parent = base.transform;
		avatar.Setup(npcId, _positions[index], null);
		_npcAvatars.Add(avatar);
	}

	/// <summary>
	/// Takes the minigame type from the chosen avatar's own rival data and always selects a bonus
	/// state, never a normal one.
	/// </summary>
	public void SetRival(DuelRivalAvatar rivalAvatar)
	{
		DuelState state = DuelLogic.GetState();
		_currentRival = rivalAvatar;
		state.currentMinigameType = rivalAvatar.userRivalData.rivalData.minigameType;
		if (state.currentMinigameType == MinigameType.PitchingDuel)
		{
			_rivalState = RivalState.BonusBatter;
		}
		else
		{
			_rivalState = RivalState.BonusPitcher;
		}
	}

	public void ResetBounsRivalPosition()
	{
		bonusAvatar.SetPosition(_readyPosition);
	}

	/// <summary>
	/// The icon names the position the player plays, not the rival's: PitchingDuel shows the
	/// batting icon.
	/// </summary>
	public void SetPositionUpIcon(MinigameType currentMinigameType)
	{
		if (currentMinigameType == MinigameType.PitchingDuel)
		{
			_positionSprite.spriteName = "batting_power_up";
		}
		else
		{
			_positionSprite.spriteName = "pitching_power_up";
		}
		Singleton<SoundManager>.Instance.PlaySE(SeId.SlideTab, 0);
		_positionAnimation.Play();
	}

	/// <summary>
	/// The states form a cycle. With bonus time at max: NormalPitcher to NormalBatter, then
	/// BonusPitcher, then BonusBatter, then back to NormalPitcher. Without it, NormalPitcher and
	/// NormalBatter simply alternate. _rivalState and currentMinigameType change at once, but
	/// _currentRival changes only once the coroutine has brought the new rival to the ready spot.
	/// </summary>
	public void ChangeRival(CompleteDelegate onComplete)
	{
		DuelState state = DuelLogic.GetState();
		switch (_rivalState)
		{
		case RivalState.NormalPitcher:
			ChangeRival(_pitcherAvatar, _batterAvatar, onComplete);
			_rivalState = RivalState.NormalBatter;
			state.currentMinigameType = MinigameType.PitchingDuel;
			break;
		case RivalState.NormalBatter:
			if (state.IsBonusTimePointMax())
			{
				ChangeRival(_batterAvatar, _bonusAvatar, onComplete);
				_bonusAvatar.UpdateRivalData(state.bonusPitcherRival);
				_rivalState = RivalState.BonusPitcher;
			}
			else
			{
				ChangeRival(_batterAvatar, _pitcherAvatar, onComplete);
				_rivalState = RivalState.NormalPitcher;
			}
			state.currentMinigameType = MinigameType.Batting;
			break;
		case RivalState.BonusPitcher:
			// The bonus avatar already stands on the ready spot, so only its data is swapped and
			// onComplete runs at once, with no move and no button toggle.
			_bonusAvatar.UpdateRivalData(state.bonusBatterRival);
			state.currentMinigameType = MinigameType.PitchingDuel;
			_rivalState = RivalState.BonusBatter;
			onComplete.Invoke();
			break;
		case RivalState.BonusBatter:
			ChangeRival(_bonusAvatar, _pitcherAvatar, onComplete);
			state.currentMinigameType = MinigameType.Batting;
			_rivalState = RivalState.NormalPitcher;
			break;
		}
	}

	private void ChangeRival(DuelRivalAvatar readAvatar, DuelRivalAvatar standbyAvatar, CompleteDelegate onComplete)
	{
		DisableChangeButton();
		StartCoroutine(CoChangeRival(readAvatar, standbyAvatar, onComplete));
	}

	/// <summary>
	/// readAvatar is the rival leaving the ready spot and standbyAvatar is the one taking it. If
	/// any spot or avatar checked here is null, the coroutine ends at once: onComplete is not
	/// called and the change button, disabled by the caller, stays disabled.
	/// </summary>
	private IEnumerator CoChangeRival(DuelRivalAvatar readAvatar, DuelRivalAvatar standbyAvatar, CompleteDelegate onComplete)
	{
		if (!(_readyPosition == null) && !(_playBatPosition == null) && !(_bonusStandPosition == null) && !(readAvatar == null) && !(standbyAvatar == null))
		{
			DuelState state = DuelLogic.GetState();
			bool clearAvatar = false;
			// Duel animations are stopped, and the avatar is cleared on leaving, only when the
			// incoming rival is not a Bonus type. When the bonus rival comes in, the outgoing one
			// keeps its animation.
			if (standbyAvatar.userRivalData != null && standbyAvatar.userRivalData.rivalData != null && standbyAvatar.userRivalData.rivalData.type != RivalData.Type.Bonus)
			{
				standbyAvatar.StopDuelAnimation();
				readAvatar.StopDuelAnimation();
				clearAvatar = true;
			}
			standbyAvatar.transform.parent = base.transform;
			standbyAvatar.CanShowNameByTap(false);
			standbyAvatar.playerName.Hide();
			readAvatar.transform.parent = base.transform;
			standbyAvatar.avatarPosition = _readyPosition;
			bool standbyMoving = true;
			standbyAvatar.MoveToTarget(_readyPosition.transform.position, _readyPosition.transform.localScale, delegate
			{
				standbyMoving = false;
			});

			bool readAvatarMoving = true;
			// The leaving rival's destination depends on its own data. A Bonus rival goes to the
			// bonus stand. A PitchingDuel rival at bonus time max goes to the bat spot. Any other
			// rival goes to standby.
			readAvatar.Leave(delegate
			{
				if (readAvatar.userRivalData.rivalData.type == RivalData.Type.Bonus)
				{
					readAvatar.SetPosition(_bonusStandPosition);
					readAvatar.MoveToTarget(_bonusStandPosition.transform.position, _bonusStandPosition.transform.localScale, delegate
					{
						readAvatar.transform.position = _bonusStandPosition.transform.position;
						readAvatar.CanShowNameByTap(true);
						readAvatar.Idle();
						readAvatar.PlayBat();
						readAvatarMoving = false;
					});
				}
				else if (state.IsBonusTimePointMax() && readAvatar.userRivalData.rivalData.minigameType == MinigameType.PitchingDuel)
				{
					readAvatar.SetPosition(_playBatPosition);
					readAvatar.MoveToTarget(_playBatPosition.transform.position, _playBatPosition.transform.localScale, delegate
					{
						readAvatar.transform.position = _playBatPosition.transform.position;
						readAvatar.CanShowNameByTap(true);
						readAvatar.Idle();
						readAvatar.PlayBat();
						readAvatarMoving = false;
					});
				}
				else
				{
					readAvatar.SetPosition(_standbyPosition);
					readAvatar.CanShowNameByTap(true);
					readAvatar.GoAndPlayAnimation(0, delegate
					{
						readAvatarMoving = false;
					}, false);
				}
			}, clearAvatar);
			while (standbyMoving)
			{
				yield return 0;
			}
			if (!(standbyAvatar == null))
			{
				_currentRival = standbyAvatar;
				standbyAvatar.ReadyForBattle();
				// onComplete fires as soon as the new rival is ready, before the leaving rival has
				// arrived. The button comes back only after both moves finish, and not while the
				// game state is Gaming.
				onComplete?.Invoke();
				while (readAvatarMoving)
				{
					yield return 0;
				}
				if (state.gameState != EventStageState.GameState.Gaming)
				{
					EnableChangeButton();
				}
			}
		}
	}

	/// <summary>
	/// Returns the crowd NPCs plus one main rival inserted at index 4, so at least four NPC avatars
	/// must exist, or List.Insert throws. The pitcher is added for PitchingDuel or BonusPitcher.
	/// The batter is added otherwise, but only without bonus time at max. In the remaining case
	/// only the NPCs are returned.
	/// </summary>
	public List<DuelAvatar> GetOpponentAvatars()
	{
		DuelState state = DuelLogic.GetState();
		List<DuelAvatar> avatars = new List<DuelAvatar>();
		for (int i = 0; i < _npcAvatars.Count; i++)
		{
			avatars.Add(_npcAvatars[i]);
		}
		if (state.currentMinigameType == MinigameType.PitchingDuel || _rivalState == RivalState.BonusPitcher)
		{
			avatars.Insert(4, _pitcherAvatar);
		}
		else if (!state.IsBonusTimePointMax())
		{
			avatars.Insert(4, _batterAvatar);
		}
		return avatars;
	}

	/// <summary>
	/// Searches crowd NPCs only. Both the animation reference and the avatar index must match, and
	/// the first match wins.
	/// </summary>
	public DuelRivalAvatar FindAvatarByFirstAnimation(DuelBaseAnimation firstAnimation, int avatarIndex)
	{
		foreach (DuelRivalAvatar npc in _npcAvatars)
		{
			if (firstAnimation == npc.firstAniamtion && avatarIndex == npc.firstAvatarIndex)
			{
				return npc;
			}
		}
		return null;
	}

	public void ShowAura()
	{
		_pitcherAvatar.ShowAura();
		_batterAvatar.ShowAura();
		_bonusAvatar.ShowAura();
		for (int i = 0; i < _npcAvatars.Count; i++)
		{
			_npcAvatars[i].ShowAura();
		}
	}

	public void HideAura()
	{
		// At bonus time max the bonus avatar keeps its aura; every other avatar loses its aura.
		DuelState state = DuelLogic.GetState();
		_pitcherAvatar.HideAura();
		_batterAvatar.HideAura();
		if (!state.IsBonusTimePointMax())
		{
			_bonusAvatar.HideAura();
		}
		for (int i = 0; i < _npcAvatars.Count; i++)
		{
			_npcAvatars[i].HideAura();
		}
	}

	public void Stand()
	{
		StartCoroutine(CoStand());
	}

	/// <summary>
	/// Batter and pitcher stand in the same frame; the NPCs then stand one per frame.
	/// </summary>
	private IEnumerator CoStand()
	{
		_batterAvatar.Stand();
		_pitcherAvatar.Stand();
		for (int i = 0; i < _npcAvatars.Count; i++)
		{
			_npcAvatars[i].Stand();
			yield return 0;
		}
	}

	public void TurnToPositon(Vector3 targetPosition)
	{
		for (int i = 0; i < _npcAvatars.Count; i++)
		{
			_npcAvatars[i].TurnToPositon(targetPosition);
		}
		// Turns whichever of batter and pitcher is not the current rival. When the bonus avatar is
		// current, the batter is turned.
		if (currentRival == _batterAvatar)
		{
			_pitcherAvatar.TurnToPositon(targetPosition);
		}
		else
		{
			_batterAvatar.TurnToPositon(targetPosition);
		}
	}

	/// <summary>
	/// Forces NormalPitcher from any state: the pitcher returns to the ready spot and the batter to
	/// standby. onComplete waits for the pitcher only, and the icon slide and sound play at once.
	/// </summary>
	public void BackToNormal(CompleteDelegate onComplete)
	{
		DuelState state = DuelLogic.GetState();
		_pitcherAvatar.StopDuelAnimation();
		_pitcherAvatar.transform.parent = base.transform;
		_pitcherAvatar.avatarPosition = _readyPosition;
		_batterAvatar.avatarPosition = _standbyPosition;
		_batterAvatar.GoAndPlayAnimation(0, null, false);
		_pitcherAvatar.MoveToTarget(_readyPosition.transform.position, _readyPosition.transform.localScale, delegate
		{
			_pitcherAvatar.ReadyForBattle();
			onComplete?.Invoke();
		});
		_currentRival = _pitcherAvatar;
		state.currentMinigameType = MinigameType.Batting;
		_rivalState = RivalState.NormalPitcher;
		SetPositionUpIcon(state.currentMinigameType);
	}

	/// <summary>
	/// For PitchingDuel the batter, the current rival, moves from the ready spot to the bat spot,
	/// and onComplete follows its arrival. Otherwise the batter moves from standby to the bat spot
	/// while the pitcher goes to standby, and onComplete follows the pitcher's animation without
	/// waiting for the batter.
	/// </summary>
	public void GoToBonusTimePosition(CompleteDelegate onComplete)
	{
		DuelState state = DuelLogic.GetState();
		if (state.currentMinigameType == MinigameType.PitchingDuel)
		{
			_batterAvatar.SetPosition(_playBatPosition);
			_batterAvatar.MoveToTarget(_playBatPosition.transform.position, _playBatPosition.transform.localScale, delegate
			{
				_batterAvatar.transform.position = _playBatPosition.transform.position;
				_batterAvatar.CanShowNameByTap(true);
				_batterAvatar.Idle();
				_batterAvatar.PlayBat();
				onComplete?.Invoke();
			});
		}
		else
		{
			_batterAvatar.StopDuelAnimation();
			_batterAvatar.transform.parent = base.transform;
			_batterAvatar.avatarPosition = _playBatPosition;
			_batterAvatar.MoveToTarget(_playBatPosition.transform.position, _playBatPosition.transform.localScale, delegate
			{
				_batterAvatar.transform.position = _playBatPosition.transform.position;
				_batterAvatar.Idle();
				_batterAvatar.PlayBat();
			});
			_pitcherAvatar.SetPosition(_standbyPosition);
			_pitcherAvatar.GoAndPlayAnimation(0, delegate
			{
				_pitcherAvatar.CanShowNameByTap(true);
				onComplete?.Invoke();
			}, false);
		}
	}

	public void DisableChangeButton()
	{
		_changeButton.enabled = false;
		_changeButtonAnimation.Stop();
	}

	public void EnableChangeButton()
	{
		_changeButton.enabled = true;
		_changeButtonAnimation.Play();
	}

	/// <summary>
	/// Only the NPC list is emptied here; the batter, pitcher and bonus fields keep their
	/// references until the next Setup.
	/// </summary>
	public override void Format()
	{
		_npcAvatars.Clear();
		base.Format();
	}
}
