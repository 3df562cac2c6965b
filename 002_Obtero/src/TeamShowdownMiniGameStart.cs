/*
 * Runs the versus intro for a showdown mini game. The player avatar slides in from the left and
 * the opponent from the right, then the VS text, position sprite, opponent name and thunder appear
 * with a sound and a camera shake. Setup parks both slides off-screen and hides every part, so it
 * should run before Show. Avatars come from the pooling manager and are kept across shows; the
 * opponent slot holds either a player avatar or an NPC avatar, and switching releases the other
 * one to the pool. Hide reverses the slides and hides the frame after them.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Obtero.Models.Data;
using UnityEngine;

public class TeamShowdownMiniGameStart : Beltelio.Scene.BaseScript {
	/// <summary>
	/// These are the off-screen start and end points, 352 units to either side of the centre where
	/// the slides rest.
	/// </summary>
	private static readonly Vector3 _playerOutPosition = new Vector3(-352f, 0f, 0f);
	private static readonly Vector3 _enemyOutPosition = new Vector3(352f, 0f, 0f);

	[SerializeField]
	private Transform _playerSlide = null;

	[SerializeField]
	private Transform _enemySlide = null;

	[SerializeField]
	private UIWidget _playerDepthTarget = null;

	[SerializeField]
	private Transform _playerContainer = null;

	[SerializeField]
	private UIWidget _enemyDepthTarget = null;

	[SerializeField]
	private Transform _enemyContainer = null;

	[SerializeField]
	private Transform _vsTxt = null;

	[SerializeField]
	private UISprite _positionTxt = null;

	[SerializeField]
	private UILabel _nameLabel = null;

	[SerializeField]
	private Transform _nameBackground = null;

	[SerializeField]
	private Transform _thunder = null;

	[SerializeField]
	private GameObject _frame = null;
	
	[SerializeField]
	private UIViewport _viewPort;

	public override void Awake()
	{
		base.Awake();
		// The viewport renders with the shared UI camera.
		_viewPort.sourceCamera = CameraManager.uiCamera;
	}

	private PlayerAvatarAnimation _player;
	private PlayerAvatarAnimation _enemy;
	private NpcAvatarAnimation _npcIdEnemy;

	public void Setup() {
		_enemySlide.gameObject.SetActive(false);
		_playerSlide.gameObject.SetActive(false);
		_enemySlide.localPosition = _enemyOutPosition;
		_playerSlide.localPosition = _playerOutPosition;
		_vsTxt.gameObject.SetActive(false);
		_positionTxt.gameObject.SetActive(false);
		_nameLabel.gameObject.SetActive(false);
		_nameBackground.gameObject.SetActive(false);
		_thunder.gameObject.SetActive(false);
		_frame.gameObject.SetActive(false);
	}

	private void SetPlayerAvatar(PlayerAvatarAnimationData player, PlayerAvatarAnimationData opponent, NpcAvatarAnimationData npcIdOpoonent) {
		// player
		if (_player == null) {
			// The player avatar is fetched once and reused; its 2.8 scale on x and y matches both
			// opponent avatar types.
			_player = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			_player.transform.parent = _playerContainer;
			_player.transform.localScale = new Vector3(2.8f, 2.8f, 1.0f);
			_player.transform.localPosition = Vector3.zero;
		}
		// _depthTargetは必ず指定しないとダメ。
		_player.renderQueueAdjuster.targetWidget = _playerDepthTarget;

		// opponent
		// player and opponent
		if (opponent != null) {
			if (_enemy == null) {
				_enemy = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
				_enemy.transform.parent = _enemyContainer;
				_enemy.transform.localScale = new Vector3(2.8f, 2.8f, 1.0f);
				_enemy.transform.localPosition = Vector3.zero;
			}
			// A previous NPC opponent is returned to the pool, so only a player avatar occupies
			// _enemyContainer.
			if (_npcIdEnemy != null) {
				_npcIdEnemy.Release();
				Singleton<PoolingManager>.Instance.ReleasePoolingObject<NpcAvatarAnimation>(_npcIdEnemy);
				_npcIdEnemy = null;
			}
			// _depthTargetは必ず指定しないとダメ。
			_enemy.renderQueueAdjuster.targetWidget = _enemyDepthTarget;
		}
		// player and npcid
		if (npcIdOpoonent != null) {
			if (_npcIdEnemy == null) {
				_npcIdEnemy = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
				_npcIdEnemy.transform.parent = _enemyContainer;
				_npcIdEnemy.transform.localScale = new Vector3(2.8f, 2.8f, 1.0f);
				_npcIdEnemy.transform.localPosition = Vector3.zero;
			}
			// A previous player opponent is released the same way. When both data are given, this
			// branch runs last and the NPC avatar is the one kept.
			if (_enemy != null) {
				_enemy.Release();
				Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_enemy);
				_enemy = null;
			}
			// _depthTargetは必ず指定しないとダメ。
			_npcIdEnemy.renderQueueAdjuster.targetWidget = _enemyDepthTarget;
		}
	}

	public void Show(PlayerAvatarAnimationData player, PlayerAvatarAnimationData opponent, NpcAvatarAnimationData npcIdOpoonent, string opponetName, int position) {
		// The sprite name is built from the position, so position 3 selects "txt_3".
		_positionTxt.spriteName = "txt_" + position;
		_nameLabel.text = opponetName;
		StartCoroutine(CoShow(player, opponent, npcIdOpoonent));
	}
	
	private IEnumerator CoShow(PlayerAvatarAnimationData player, PlayerAvatarAnimationData opponent, NpcAvatarAnimationData npcIdOpoonent) {
		SetPlayerAvatar(player, opponent, npcIdOpoonent);
		_player.direction = PlayerAvatarAnimation.Direction.FrontRight;
		_player.SetUp(player, () => {
			_player.Play(PlayerAvatarAnimation.AnimationName.Stand);
		});
		// _enemy is non-null only after a player opponent was set; otherwise the NPC avatar is set
		// up facing left.
		if (_enemy != null) {
			_enemy.direction = PlayerAvatarAnimation.Direction.FrontLeft;
			_enemy.SetUp(opponent, () => {
				_enemy.Play(PlayerAvatarAnimation.AnimationName.Stand);
			});
		} else {
			_npcIdEnemy.direction = NpcAvatarAnimation.Direction.FrontLeft;
			_npcIdEnemy.SetUp(npcIdOpoonent, () => {
				_npcIdEnemy.Play(NpcAvatarAnimation.AnimationName.Stand);
			});
		}

		_frame.gameObject.SetActive(true);

		_enemySlide.gameObject.SetActive(true);
		_playerSlide.gameObject.SetActive(true);
		// Both slides tween from their off-screen points to zero in 0.3 seconds. Only the player
		// tween is awaited, since both start together with the same duration.
		HOTween.To(_enemySlide, 0.3f, new TweenParms()
			.Prop("localPosition", Vector3.zero)
			.Ease(EaseType.EaseInCubic)
		);

		var hoTween =  HOTween.To(_playerSlide, 0.3f, new TweenParms()
			.Prop("localPosition", Vector3.zero)
			.Ease(EaseType.EaseInCubic)
		);
		// The loop polls once per frame until the player slide has arrived.
		while (!hoTween.isComplete) {
			yield return new WaitForEndOfFrame();
		}

		Singleton<SoundManager>.Instance.PlaySE(SeId.Machine);
		Singleton<CameraManager>.Instance.Shake( 40, null, 0.1f);
		_vsTxt.gameObject.SetActive(true);
		_positionTxt.gameObject.SetActive(true);
		_nameLabel.gameObject.SetActive(true);
		_nameBackground.gameObject.SetActive(true);
		_thunder.gameObject.SetActive(true);
	}

	public void Hide() {
		StartCoroutine("CoHide");
	}

	private IEnumerator CoHide() {
		HOTween.To(_enemySlide, 0.3f, new TweenParms()
			.Prop("localPosition", _enemyOutPosition)
			.Ease(EaseType.EaseInCubic)
			.OnComplete(() => {
				_enemySlide.gameObject.SetActive(false);
			})
		);
		HOTween.To(_playerSlide, 0.3f, new TweenParms()
			.Prop("localPosition", _playerOutPosition)
			.Ease(EaseType.EaseInCubic)
			.OnComplete(() => {
				_playerSlide.gameObject.SetActive(false);
			})
		);
		Singleton<SoundManager>.Instance.PlaySE(SeId.Metal);
		// The labels hide at once while the slides are still moving out.
		_vsTxt.gameObject.SetActive(false);
		_positionTxt.gameObject.SetActive(false);
		_nameLabel.gameObject.SetActive(false);
		_nameBackground.gameObject.SetActive(false);
		_thunder.gameObject.SetActive(false);
		
		// This wait matches the 0.3-second slide-out, so the frame stays until the avatars have
		// left.
		yield return new WaitForSeconds(0.3f);
		_frame.gameObject.SetActive(false);
	}
}
