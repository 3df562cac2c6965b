/*
 * Spawns and positions the pitcher and batter avatars for the pitching duel and reports setup
 * complete only after both have finished loading. Setup picks the left or right batter container
 * and air-burst offset from the first throw type, then creates each avatar once and reuses it on
 * later calls. The batter is either a player avatar or an NPC, depending on the minigame's
 * character type, and the controller reaches it through the batter property. The remaining methods
 * start and stop the effects the controller triggers during a pitch.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Beltelio;
using Holoville.HOTween;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;
using static Obtero.Const;

public class MiniGamePitchingDuelAvatar : MiniGameAvatar
{
	#region Variable

	[SerializeField]
	[FormerlySerializedAs("_batterIntoContainer")]
	Transform _rightBatterIntoContainer = null;

	[SerializeField]
	Transform _leftBatterIntoContainer = null;

	[SerializeField]
	Transform _rightAirBurstEffectPosition = null;

	[SerializeField]
	Transform _leftAirBurstEffectPosition = null;

	[SerializeField]
	Transform _pitcherIntoContainer = null;

	[SerializeField]
	Transform _batterTransform = null;

	[SerializeField]
	Transform _pitcherTransform = null;

	[SerializeField]
	Transform _catcherTransform = null;

	[SerializeField]
	MiniGameChanceTimeEffect _chanceTimeCharge = null;

	[SerializeField]
	Transform _avatarContainerTransform = null;

	[SerializeField]
	MiniGameExclamation _exclamation = null;

	[SerializeField]
	ParticleSystem _chanceTimeChargeEffect = null;

	[SerializeField]
	AirBurstEffect _airBurstEffect = null;

	[HideInInspector]
	public Transform backgroundTransform;

	/// <summary>
	/// A public field that this class never assigns. Setup calls SetPosition on it, so it must be
	/// set beforehand.
	/// </summary>
	public MiniGamePitchingDuelCatcher catcher;

	private PlayerAvatarAnimation _pitcher;

	private NpcAvatarAnimation _batterNpc;
	
	private PlayerAvatarAnimation _batterPlayer;

	private int _setupTaskCount;

	private MotionObject _pitcherMotionObject;

	/// <summary>
	/// Left or right container chosen in Setup. It is passed to SetAvatar when the batter is first
	/// created.
	/// </summary>
	private Transform _batterIntoContainer;

	#endregion

	#region Prop

	public PlayerAvatarAnimation pitcher {
		get {
			return _pitcher;
		}
	}
	/// <summary>
	/// Prefers the NPC batter, then the player batter, and returns null when neither has been
	/// created.
	/// </summary>
	public BaseAvatarAnimation batter {
		get {
			if( _batterNpc != null ) {
				return _batterNpc;
			} else if( _batterPlayer != null ) {
				return _batterPlayer;
			}
			return _batterNpc;
		}
	}

	#endregion

	#region UnityAPI

	public override void Awake()
	{
		base.Awake();

		SetDefaultPosition( new Transform[]{
			_batterTransform,
			_pitcherTransform,
			_catcherTransform
		} );
	}

	#endregion

	#region Method

	public override void Setup( OnComplete onSetupComplete )
	{
		base.Setup( onSetupComplete );

		MiniGameState state = MiniGameHelper.GetMiniGameState();
		var ballThrowTypes = state.miniGame.GetBallThrowTypes( state.miniGame.miniGameType, state.miniGame.difficulty );
		// This is the same 500 threshold the controller uses, applied to the same throw-type list,
		// so the catcher side matches the controller's layout.
		if( ballThrowTypes.Count > 0 && (int)ballThrowTypes[0] >= 500 ) {

			catcher.SetPosition( true );
			_batterIntoContainer = _leftBatterIntoContainer;
			_airBurstEffect.transform.localPosition = _leftAirBurstEffectPosition.transform.localPosition;
		} else {
			catcher.SetPosition( false );
			_batterIntoContainer = _rightBatterIntoContainer;
			_airBurstEffect.transform.localPosition = _rightAirBurstEffectPosition.transform.localPosition;
		}

		// Two completions are expected, one from the pitcher and one from the batter. In the
		// default case SetupComplete is called directly to stand in for the batter's completion.
		_setupTaskCount =  2;

		if( _pitcher == null ) {
			_pitcher = SetAvatar<PlayerAvatarAnimation>( _playerAvatarPrefab, _pitcherIntoContainer );
		}
		PlayerAvatarAnimationData playerData = state.playerAvatarAnimationData;
		_pitcher.SetUp( playerData, SetupComplete );

		switch( state.miniGame.characterType ) {
			case CharacterType.Avatar: {
				if( _batterPlayer == null ) {
					_batterPlayer = SetAvatar<PlayerAvatarAnimation>( _playerAvatarPrefab, _batterIntoContainer );
				}
		
				// A player batter takes its appearance from the team-battle rival animation data
				// in the practice state.
				PracticeState practiceState = PracticeServiceGenerated.New().GetState();
				_batterPlayer.SetUp( practiceState.teamBattle.rivalAnimationData, SetupComplete );
				break;
			}
			case CharacterType.Npc: {
				if( _batterNpc == null ) {
					_batterNpc = SetAvatar<NpcAvatarAnimation>( _npcAvatarPrefab, _batterIntoContainer );
				}

				var npcData = new NpcAvatarAnimationData( state.miniGame.characterId, BaseAvatarAnimation.Figure.Normal, true, NpcAvatarAnimationData.CostumeType.Normal, 0 );
				_batterNpc.SetUp( npcData, SetupComplete );
				break;
			}
			default: {
				SetupComplete();
				break;
			}
		}
	}

	protected override void SetupComplete()
	{
		// Only the call that brings the count to zero reaches the base. For example, the pitcher
		// finishing leaves 1, then the batter finishing leaves 0 and completes setup.
		_setupTaskCount--;

		if( _setupTaskCount == 0 ) {
			base.SetupComplete();
		}
	}

	public void ExclamationPlay()
	{
		_exclamation.Play();
	}

	public override void PlaySpecialItemEffect()
	{
		_chanceTimeCharge.Charge();
	}

	public override void StopSpecialItemEffect()
	{
		_chanceTimeCharge.Stop();
	}

	public void ShowChargeEffect()
	{
		_chanceTimeChargeEffect.Play();
	}

	public void HideChargeEffect()
	{
		_chanceTimeChargeEffect.Stop();
		// Clear removes particles still alive after Stop, so the charge disappears at once.
		_chanceTimeChargeEffect.Clear();
	}

	public void ShowAirBurstEffect()
	{
		_airBurstEffect.Play();
	}

	public override void ShowWin()
	{
		_animation.Play( "MiniGamePitchingDuelAvatarWinAnimation" );
	}

	public MotionObject GetPitcherMotionObject()
	{
		// The component is looked up once and cached for later calls.
		if( _pitcherMotionObject == null ) {
			_pitcherMotionObject = _pitcherTransform.gameObject.GetComponent<MotionObject>();
		}
		return _pitcherMotionObject;
	}

	#endregion
}
