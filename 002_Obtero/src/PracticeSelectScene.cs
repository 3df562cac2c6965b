/*
 * Runs the practice-selection screen, which stays loaded while one sub-screen is added on top of
 * it: the practice list, facility, pair training, team multi-raid detail or team fishing detail.
 * Around that sub-screen it draws shared parts: a stamina bar that Update refreshes about once a
 * second, a coin counter, a speech balloon, team band and cheer banners, and a balloon for the
 * ad-video health recovery. It keeps pooled avatars for the player, an optional pair-training
 * partner, and one left-hand slot that shows either an NPC or a Cutie. Sub-screens call its public
 * methods to start coroutines that run avatars off-screen, swap their data and run them back in.
 * Before going to the shop or locker, PrepairCacheScene stores which sub-screen was open in the
 * practice state, and the next InitAsync reopens that sub-screen and then clears the stored value.
 */
using System;
using System.Collections;
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class PracticeSelectScene : SceneRoot
{
	/// <summary>
	/// Marks which avatar fills the shared left slot; the NPC and Cutie avatars both render against
	/// _cutieRenderTarget and use the same hide and show positions.
	/// </summary>
	private enum AvatarType
	{
		Npc,
		Cutie
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// as the scene file wired: the stamina bar's add button and the change-player button
		WireTaps("OnAddPhysicalButtonClick");
		WireTaps(new GameObject[] { _changePlayerButton }, new string[] { "OnChangePlayerButtonClick" });
	}

	public delegate void OnBackButtonClick();

	public delegate void OnComplete();

	private const float DELAY_PHYSICAL_UPDATE = 1f;

	[SerializeField]
	private PlayerAvatarAnimation _playerAnimationPrefab;

	[SerializeField]
	private NpcAvatarAnimation _npcAnimationPrefab;

	[SerializeField]
	private CutieAvatarAnimation _cutieAnimationPrefab;

	[SerializeField]
	private PhysicalBar _physicalBar;

	[SerializeField]
	private PracticeSelectCoinNumber _coinNumber;

	[SerializeField]
	private UILabel _hiddenText;

	[SerializeField]
	private Fukidashi _fukidashi;

	[SerializeField]
	private UIWidget _cutieRenderTarget;

	[SerializeField]
	private UIWidget _playerRenderTarget;

	[SerializeField]
	private UIWidget _pairPlayerRenderTarget;

	[SerializeField]
	private GameObject _changePlayerButton;

	/// <summary>
	/// Seconds for a full slide between a show position and a hide position; slides that start
	/// part-way scale this by a squared-distance ratio.
	/// </summary>
	[SerializeField]
	private float _avatarMoveTime;

	[SerializeField]
	private GameObject _cheerRoot;

	[SerializeField]
	private EventCheerViewer _eventCheerViewer;

	[SerializeField]
	private GameObject _teamBandRoot;

	[SerializeField]
	private TeamBandViewer _teamBandViewer;

	[SerializeField]
	private EventUserCheerViewer _userCheerViewer;

	[SerializeField]
	private GameObject _adVideoBalloon;

	/// <summary>
	/// Pooled instance kept across visits; SetAnimation reuses it when it is not null and only
	/// re-parents and re-positions it.
	/// </summary>
	private CutieAvatarAnimation _cutieAvatar;

	/// <summary>
	/// Null tells SetAnimation to pick the Cutie again from the practice area; Format resets it to
	/// null.
	/// </summary>
	private CutieAvatarAnimationData _cutieAvatarData;

	private NpcAvatarAnimation _npcAvatar;

	/// <summary>
	/// Filled in by InitAsync for the multi-raid sub-screen, by SetAnimation from an NPC practice
	/// area, or by the NPC overload of ChangeCutieAvatar.
	/// </summary>
	private NpcAvatarAnimationData _npcAvatarData;

	private PlayerAvatarAnimation _playerAvatar;

	/// <summary>
	/// Null while no partner is shown; CoCancelPairTrainingPlayer returns the instance to the pool
	/// and nulls it, so the next setup takes a fresh one.
	/// </summary>
	private PlayerAvatarAnimation _pairPlayerAvatar;

	private OnBackButtonClick _onBackButtonClick;

	/// <summary>
	/// Holds only one pending callback, so a later ChangeCutieAvatar call replaces it, and a
	/// coroutine that is still running calls the newer one when it finishes.
	/// </summary>
	private OnComplete _onChangeCutieComplete;

	/// <summary>
	/// True while CoChangePlayer runs, so that ShowChangePlayerButton cannot bring the button back
	/// in the middle of the animation.
	/// </summary>
	private bool _isChangingPlayer;

	/// <summary>
	/// Time, on the realtimeSinceStartup clock, after which Update refreshes the stamina bar; it
	/// starts at 0, so the first Update refreshes at once.
	/// </summary>
	private float nextPhysicalUpdate;

	private PracticeListScene.SceneParam _practiceListSceneParam;

	/// <summary>
	/// Together with _currentId this identifies what the left slot shows; ChangeCutieAvatar
	/// compares both so it does not replay the swap for the avatar already shown. The defaults are
	/// Npc and 0.
	/// </summary>
	private AvatarType _currentShow;

	private int _currentId;

	private readonly Vector3 _avatarShowPosition = Vector3.zero;

	/// <summary>
	/// The player side exits 300 units to the right of the show position.
	/// </summary>
	private readonly Vector3 _avatarHidePosition = new Vector3(300f, 0f, 0f);

	private readonly Vector3 _cutieShowPosition = Vector3.zero;

	/// <summary>
	/// The left slot exits 300 units to the left, the mirror of the player side.
	/// </summary>
	private readonly Vector3 _cutieHidePosition = new Vector3(-300f, 0f, 0f);

	/// <summary>
	/// Stops a second cancel from starting while one is still running; ChangePairTrainingPlayer
	/// clears it when it takes over.
	/// </summary>
	private bool _isPairTrainingCanceling;

	public override BgmId bgmId => BgmId.Common;

	/// <summary>
	/// Clears history unless the current main scene is EventMainScene or MissionTopScene. In those
	/// two cases history is kept only when the list was opened by a link. For example, coming from
	/// MissionTopScene with an int scene param sets practiceListOpenedByLink, so this returns
	/// false.
	/// </summary>
	public override bool clearHistory
	{
		get
		{
			if (Singleton<SceneManager>.Instance.currentMainScene == null)
			{
				return true;
			}
			if (Singleton<SceneManager>.Instance.currentMainScene != typeof(EventMainScene) && Singleton<SceneManager>.Instance.currentMainScene != typeof(MissionTopScene))
			{
				return true;
			}
			return !PracticeServiceGenerated.New().GetState().practiceListOpenedByLink;
		}
	}

	public override void Init()
	{
		base.Init();
		Singleton<ThumbnailAtlasManager>.Instance.Clear();
		_practiceListSceneParam = new PracticeListScene.SceneParam();
		_coinNumber.SetNumber(MyUserData.Instance.coin);
		// Starts the balloon with empty text so no earlier message remains; HideFukidashi then
		// hides it.
		_fukidashi.Play(string.Empty, string.Empty, 0f, false, Fukidashi.FukidashiColor.Brown);
		HideChangePlayerButton();
		_cheerRoot.SetActive(value: false);
		_teamBandRoot.SetActive(value: false);
		// Format removes both handlers; every Init adds them again, so Init and Format must stay
		// paired or the handlers stack up.
		_teamBandViewer.onExpire += OnTeamBandExpire;
		_eventCheerViewer.onExpire += OnEventCheerExpire;
		HideFukidashi();
		SetupAdVideoBalloon();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		PracticeState practiceState = PracticeServiceGenerated.New().GetState();
		// An int param is an area type that came from a link. The list is reset only when no
		// PracticeListScene exists yet. This uses the _practiceListSceneParam that Init created.
		if (sceneParam is int)
		{
			practiceState.practiceListOpenedByLink = true;
			PracticeListScene scene = Singleton<SceneManager>.Instance.GetScene<PracticeListScene>();
			_practiceListSceneParam.isResetList = (scene == null);
			_practiceListSceneParam.areaType = (AreaLargeData.AreaType)sceneParam;
		}
		else if (sceneParam is PracticeListScene.SceneParam)
		{
			practiceState.practiceListOpenedByLink = false;
			_practiceListSceneParam = (PracticeListScene.SceneParam)sceneParam;
		}
	}

	public override void InitAsync(Action onComplete)
	{
		PracticeState practiceState = PracticeServiceGenerated.New().GetState();
		// A non-null value was stored by PrepairCacheScene before going to the shop or locker, and
		// this reopens the same sub-screen.
		if (practiceState.practiceListCurrentScene != null)
		{
			if (practiceState.practiceListCurrentScene == typeof(PracticeFacilityScene))
			{
				Singleton<SceneManager>.Instance.AddScene<PracticeFacilityScene>();
			}
			else if (practiceState.practiceListCurrentScene == typeof(PracticePairTrainingSelectScene))
			{
				Singleton<SceneManager>.Instance.AddScene<PracticePairTrainingSelectScene>();
			}
			else if (practiceState.practiceListCurrentScene == typeof(PracticeTeamMultiRaidDetailScene))
			{
				// Loads the raid's NPC data before SetAnimation runs, so the left slot shows that
				// NPC instead of the area's character.
				RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
				MultiRaidLargeData multiRaid = state.teamMultiRaid.multiRaid;
				NpcData npc = MasterDataManager.GetNpc(multiRaid.GetAttrsData().characterId);
				_npcAvatarData = new NpcAvatarAnimationData(npc);
				_currentShow = AvatarType.Npc;
				_currentId = _npcAvatarData.npcId;
				Singleton<SceneManager>.Instance.AddScene<PracticeTeamMultiRaidDetailScene>();
			}
			else if (practiceState.practiceListCurrentScene == typeof(PracticeTeamFishingDetailScene))
			{
				Singleton<SceneManager>.Instance.AddScene<PracticeTeamFishingDetailScene>();
			}
			else
			{
				// Reached when PracticeListScene itself was stored; the list resets only if no
				// cached instance of it is left.
				PracticeListScene scene = Singleton<SceneManager>.Instance.GetScene<PracticeListScene>();
				_practiceListSceneParam.isResetList = (scene == null);
				Singleton<SceneManager>.Instance.AddScene<PracticeListScene>(null, _practiceListSceneParam);
			}
		}
		else
		{
			Singleton<SceneManager>.Instance.AddScene<PracticeListScene>(null, _practiceListSceneParam);
		}
		SetAnimation();
		// Cleared after use, so a later fresh entry opens the practice list by default.
		practiceState.practiceListCurrentScene = null;
		// Also starts the once-a-second refresh timer that Update checks.
		UpdatePhysical();
		base.InitAsync(onComplete);
	}

	public void SetCoin(int coin)
	{
		_coinNumber.SetNumber(coin);
	}

	public void PlayCoin(int coin)
	{
		_coinNumber.PlayNumber(coin);
	}

	public void PlayMessage(string message)
	{
		_hiddenText.text = message;
		_fukidashi.Play(message, string.Empty, 0.03f, false, Fukidashi.FukidashiColor.Brown);
	}

	public void ShowFukidashi()
	{
		_fukidashi.Show();
	}

	public void HideFukidashi()
	{
		_fukidashi.Hide();
	}

	/// <summary>
	/// Registers each avatar prefab with the pool only once and reuses the avatar instances already
	/// held. For the left slot: with no area or no area character, the user's current Cutie is
	/// used; an area Cutie comes from master data, falling back to the current Cutie if it is
	/// missing; an area NPC leaves _cutieAvatarData null, so the NPC branch at the end plays. When
	/// both data exist, the Cutie sets _currentShow last and is the one that plays.
	/// </summary>
	private void SetAnimation()
	{
		if (!Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>())
		{
			Singleton<PoolingManager>.Instance.AddPoolingObject(_playerAnimationPrefab);
		}
		if (!Singleton<PoolingManager>.Instance.IsPooling<NpcAvatarAnimation>())
		{
			Singleton<PoolingManager>.Instance.AddPoolingObject(_npcAnimationPrefab);
		}
		if (!Singleton<PoolingManager>.Instance.IsPooling<CutieAvatarAnimation>())
		{
			Singleton<PoolingManager>.Instance.AddPoolingObject(_cutieAnimationPrefab);
		}
		if (_playerAvatar == null)
		{
			_playerAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}
		_playerAvatar.transform.parent = _playerRenderTarget.transform.parent;
		_playerAvatar.renderQueueAdjuster.targetWidget = _playerRenderTarget;
		_playerAvatar.transform.localPosition = Vector3.zero;
		_playerAvatar.transform.localScale = Vector3.one;
		_playerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
		PlayerAvatarAnimationData avatarAnimationData = PlayerAvatarAnimationData.Create(MyUserData.Instance.practicePlayer, PlayerAvatarAnimationData.CostumeType.Normal);
		_playerAvatar.SetUp(avatarAnimationData);
		_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
		if (_npcAvatar == null)
		{
			_npcAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
		}
		_npcAvatar.transform.parent = _cutieRenderTarget.transform.parent;
		_npcAvatar.renderQueueAdjuster.targetWidget = _cutieRenderTarget;
		_npcAvatar.transform.localPosition = Vector3.zero;
		_npcAvatar.transform.localScale = Vector3.one;
		_npcAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		if (_npcAvatarData == null)
		{
			PracticeState npcPracticeState = PracticeServiceGenerated.New().GetState();
			if (npcPracticeState.area != null && npcPracticeState.area.hasCharacter && npcPracticeState.area.characterType == (int)Obtero.Const.CharacterType.Npc)
			{
				NpcData npc = MasterDataManager.GetNpc(npcPracticeState.area.characterId.Value);
				_npcAvatarData = npc.avatarAnimationData;
				_currentShow = AvatarType.Npc;
				_currentId = _npcAvatarData.npcId;
				_npcAvatar.SetUp(_npcAvatarData);
			}
		}
		else
		{
			_npcAvatar.SetUp(_npcAvatarData);
		}
		if (_cutieAvatar == null)
		{
			_cutieAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<CutieAvatarAnimation>();
		}
		_cutieAvatar.transform.parent = _cutieRenderTarget.transform.parent;
		_cutieAvatar.renderQueueAdjuster.targetWidget = _cutieRenderTarget;
		_cutieAvatar.transform.localPosition = Vector3.zero;
		_cutieAvatar.transform.localScale = Vector3.one;
		_cutieAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		if (_cutieAvatarData == null)
		{
			PracticeState cutiePracticeState = PracticeServiceGenerated.New().GetState();
			if (cutiePracticeState.area == null || !cutiePracticeState.area.hasCharacter)
			{
				_cutieAvatarData = MyUserData.Instance.GetCurrentCutieData().avatarAnimationData;
			}
			else if (cutiePracticeState.area.characterType == (int)Obtero.Const.CharacterType.Cutie)
			{
				CutieData cutie = MasterDataManager.GetCutie(cutiePracticeState.area.characterId.Value);
				if (cutie == null)
				{
					_cutieAvatarData = MyUserData.Instance.GetCurrentCutieData().avatarAnimationData;
				}
				else
				{
					_cutieAvatarData = cutie.avatarAnimationData;
				}
			}
			if (_cutieAvatarData != null)
			{
				_currentShow = AvatarType.Cutie;
				_currentId = _cutieAvatarData.cutieId;
				_cutieAvatar.SetUp(_cutieAvatarData);
			}
		}
		// The user's own current Cutie plays TakeBoard, and any other Cutie plays Stand;
		// CoChangeCutieAvatar applies the same rule.
		if (_cutieAvatarData != null)
		{
			if (_cutieAvatarData.cutieId == MyUserData.Instance.GetCurrentCutieData().id)
			{
				_cutieAvatar.Play(CutieAvatarAnimation.AnimationName.TakeBoard);
			}
			else
			{
				_cutieAvatar.Play(CutieAvatarAnimation.AnimationName.Stand);
			}
		}
		else if (_npcAvatarData != null)
		{
			_npcAvatar.Play(NpcAvatarAnimation.AnimationName.Stand);
		}
	}

	public void SetBackButtonEvent(OnBackButtonClick onBackButtonClick)
	{
		_onBackButtonClick = onBackButtonClick;
	}

	/// <summary>
	/// The button appears only when the user has more than one player and no change animation is
	/// running; CoChangePlayer calls this with a delay when it finishes.
	/// </summary>
	public void ShowChangePlayerButton()
	{
		if (MyUserData.Instance.players.Count > 1 && !_isChangingPlayer)
		{
			_changePlayerButton.SetActive(value: true);
		}
	}

	public void HideChangePlayerButton()
	{
		_changePlayerButton.SetActive(value: false);
	}

	/// <summary>
	/// Fades the list out without changing scene, then stacks PracticePlayerScene on top of this
	/// screen.
	/// </summary>
	private void OnChangePlayerButtonClick()
	{
		PracticeListScene activeScene = Singleton<SceneManager>.Instance.GetActiveScene<PracticeListScene>();
		if (activeScene != null)
		{
			activeScene.FadeOut(isChangeScene: false, delegate
			{
				Singleton<SceneManager>.Instance.AddScene<PracticePlayerScene>();
			});
		}
	}

	/// <summary>
	/// Stops and starts by name so only one run exists; the string forms are needed because
	/// StopCoroutine(string) only stops coroutines started by name.
	/// </summary>
	public void ChangePlayer()
	{
		StopCoroutine("CoChangePlayer");
		StartCoroutine("CoChangePlayer");
	}

	/// <summary>
	/// The player runs out to the right, is rebuilt from MyUserData.practicePlayer, and runs back.
	/// This takes twice _avatarMoveTime in total, and the button returns 0.2 seconds after that.
	/// </summary>
	private IEnumerator CoChangePlayer()
	{
		_isChangingPlayer = true;
		HideChangePlayerButton();
		_playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Run);
		Holoville.HOTween.HOTween.To(_playerAvatar.transform, _avatarMoveTime, new Holoville.HOTween.TweenParms().Prop("localPosition", _avatarHidePosition).Ease(Holoville.HOTween.EaseType.Linear));
		yield return new WaitForSeconds(_avatarMoveTime);
		PlayerAvatarAnimationData animationData = PlayerAvatarAnimationData.Create(MyUserData.Instance.practicePlayer, PlayerAvatarAnimationData.CostumeType.Normal);
		_playerAvatar.SetUp(animationData);
		_playerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
		Holoville.HOTween.HOTween.To(_playerAvatar.transform, _avatarMoveTime, new Holoville.HOTween.TweenParms().Prop("localPosition", _avatarShowPosition).Ease(Holoville.HOTween.EaseType.Linear));
		yield return new WaitForSeconds(_avatarMoveTime);
		_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
		_isChangingPlayer = false;
		Invoke("ShowChangePlayerButton", 0.2f);
	}

	public void CancelPairTrainingPlayer()
	{
		// Does nothing when no partner is shown or a cancel is already running. Killing the tween
		// stops a partner that is still entering from fighting the exit tween.
		if (!(_pairPlayerAvatar == null) && !_isPairTrainingCanceling)
		{
			_isPairTrainingCanceling = true;
			StopCoroutine("CoChangePairTrainingPlayer");
			Holoville.HOTween.HOTween.Kill(_pairPlayerAvatar.transform);
			StartCoroutine("CoCancelPairTrainingPlayer");
		}
	}

	private IEnumerator CoCancelPairTrainingPlayer()
	{
		_pairPlayerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		_pairPlayerAvatar.Play(PlayerAvatarAnimation.AnimationName.Run);
		Holoville.HOTween.HOTween.To(_pairPlayerAvatar.transform, _avatarMoveTime, new Holoville.HOTween.TweenParms().Prop("localPosition", _avatarHidePosition).Ease(Holoville.HOTween.EaseType.Linear));
		yield return new WaitForSeconds(_avatarMoveTime);
		// The partner is released only after it has reached the hide position, so it never
		// vanishes on screen.
		_pairPlayerAvatar.Release();
		Singleton<PoolingManager>.Instance.ReleasePoolingObject(_pairPlayerAvatar);
		_pairPlayerAvatar = null;
		_isPairTrainingCanceling = false;
	}

	public void ChangePairTrainingPlayer()
	{
		// Stopping a cancel and clearing its flag lets a change take over the partner avatar that
		// is still on screen.
		StopCoroutine("CoCancelPairTrainingPlayer");
		_isPairTrainingCanceling = false;
		StopCoroutine("CoChangePairTrainingPlayer");
		StartCoroutine("CoChangePairTrainingPlayer");
	}

	private IEnumerator CoChangePairTrainingPlayer()
	{
		if (_pairPlayerAvatar != null)
		{
			Holoville.HOTween.HOTween.Kill(_pairPlayerAvatar.transform);
			// The exit time scales with the squared distance left to travel. Worked example: the
			// full distance squared is 300² = 90000; a partner at x = 150 has 150² = 22500 left, a
			// ratio of 0.25, so it exits in a quarter of _avatarMoveTime rather than half.
			float oriDistance = (_avatarShowPosition - _avatarHidePosition).sqrMagnitude;
			float curDistance = (_pairPlayerAvatar.transform.localPosition - _avatarHidePosition).sqrMagnitude;
			float moveOutTime = _avatarMoveTime * (curDistance / oriDistance);
			_pairPlayerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
			_pairPlayerAvatar.Play(PlayerAvatarAnimation.AnimationName.Run);
			Holoville.HOTween.HOTween.To(_pairPlayerAvatar.transform, moveOutTime, new Holoville.HOTween.TweenParms().Prop("localPosition", _avatarHidePosition).Ease(Holoville.HOTween.EaseType.Linear));
			yield return new WaitForSeconds(moveOutTime);
		}
		// The new partner is built from the practice state's pairTrainingPlayer at the hide
		// position, then runs in to the show position.
		SetupPairTrainingPlayer(_avatarHidePosition);
		_pairPlayerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
		_pairPlayerAvatar.Play(PlayerAvatarAnimation.AnimationName.Run);
		Holoville.HOTween.HOTween.To(_pairPlayerAvatar.transform, _avatarMoveTime, new Holoville.HOTween.TweenParms().Prop("localPosition", _avatarShowPosition).Ease(Holoville.HOTween.EaseType.Linear));
		yield return new WaitForSeconds(_avatarMoveTime);
		_pairPlayerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
	}

	/// <summary>
	/// Reuses the partner avatar that is on screen, if any, or else takes one from the pool, and
	/// places it at the given position.
	/// </summary>
	private void SetupPairTrainingPlayer(Vector3 position)
	{
		PlayerAvatarAnimationData avatarAnimationData = PlayerAvatarAnimationData.Create(PracticeServiceGenerated.New().GetState().pairTrainingPlayer, PlayerAvatarAnimationData.CostumeType.Normal);
		if (_pairPlayerAvatar == null)
		{
			_pairPlayerAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}
		_pairPlayerAvatar.gameObject.SetActive(value: true);
		_pairPlayerAvatar.transform.parent = _pairPlayerRenderTarget.transform.parent;
		_pairPlayerAvatar.renderQueueAdjuster.targetWidget = _pairPlayerRenderTarget;
		_pairPlayerAvatar.transform.localPosition = position;
		_pairPlayerAvatar.transform.localScale = Vector3.one;
		_pairPlayerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
		_pairPlayerAvatar.SetUp(avatarAnimationData);
	}

	public void ChangeCutieAvatar(NpcAvatarAnimationData npcAnimationData, OnComplete onComplete)
	{
		_onChangeCutieComplete = onComplete;
		// A different type or id starts a swap. For the same avatar the callback fires at once
		// only when no tween is running; during a tween the running coroutine calls the replaced
		// callback when it ends.
		if (_currentShow != AvatarType.Npc || _currentId != npcAnimationData.npcId)
		{
			_npcAvatarData = npcAnimationData;
			StopCoroutine("CoChangeCutieAvatar");
			StartCoroutine("CoChangeCutieAvatar", AvatarType.Npc);
		}
		else
		{
			bool isTweening = Holoville.HOTween.HOTween.IsTweening(_cutieAvatar.transform);
			if (!isTweening && _onChangeCutieComplete != null)
			{
				_onChangeCutieComplete();
			}
		}
	}

	public void ChangeCutieAvatar(CutieAvatarAnimationData cutieAnimationData, OnComplete onComplete)
	{
		_onChangeCutieComplete = onComplete;
		// Same rule as the NPC overload, but keyed on cutieId.
		if (_currentShow != AvatarType.Cutie || _currentId != cutieAnimationData.cutieId)
		{
			_cutieAvatarData = cutieAnimationData;
			StopCoroutine("CoChangeCutieAvatar");
			StartCoroutine("CoChangeCutieAvatar", AvatarType.Cutie);
		}
		else
		{
			bool isTweening = Holoville.HOTween.HOTween.IsTweening(_cutieAvatar.transform);
			if (!isTweening && _onChangeCutieComplete != null)
			{
				_onChangeCutieComplete();
			}
		}
	}

	private IEnumerator CoChangeCutieAvatar(AvatarType newAvatarType)
	{
		BaseAvatarAnimation oldAvatar = null;
		BaseAvatarAnimation newAvatar = null;
		// The old avatar comes from what is shown now. For a Cutie-to-Cutie swap the old and new
		// avatars are the same instance, which runs out, takes the new data and runs back.
		if (_currentShow == AvatarType.Npc)
		{
			oldAvatar = _npcAvatar;
		}
		else if (_currentShow == AvatarType.Cutie)
		{
			oldAvatar = _cutieAvatar;
		}
		if (newAvatarType == AvatarType.Npc)
		{
			newAvatar = _npcAvatar;
		}
		else if (newAvatarType == AvatarType.Cutie)
		{
			newAvatar = _cutieAvatar;
		}
		// Killing both tweens lets this swap interrupt an earlier one from wherever the avatars
		// stopped.
		Holoville.HOTween.HOTween.Kill(oldAvatar.transform);
		Holoville.HOTween.HOTween.Kill(newAvatar.transform);
		HideFukidashi();
		float oriDistance = (_cutieShowPosition - _cutieHidePosition).sqrMagnitude;
		float curDistance = (oldAvatar.transform.localPosition - _cutieHidePosition).sqrMagnitude;
		// Scaled as in CoChangePairTrainingPlayer; an avatar already at -300 gets a moveOutTime of
		// 0 and leaves at once.
		float moveOutTime = _avatarMoveTime * (curDistance / oriDistance);
		oldAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
		oldAvatar.Play("Run");
		Holoville.HOTween.HOTween.To(oldAvatar.transform, moveOutTime, new Holoville.HOTween.TweenParms().Prop("localPosition", _cutieHidePosition).Ease(Holoville.HOTween.EaseType.Linear));
		yield return new WaitForSeconds(moveOutTime);
		// Data and the _currentShow/_currentId pair change only once the old avatar is off-screen.
		// When the types differ, the old avatar stays parked at the hide position.
		if (newAvatarType == AvatarType.Npc)
		{
			_npcAvatar.SetUp(_npcAvatarData);
			_currentShow = AvatarType.Npc;
			_currentId = _npcAvatarData.npcId;
		}
		else if (newAvatarType == AvatarType.Cutie)
		{
			_cutieAvatar.SetUp(_cutieAvatarData);
			_currentShow = AvatarType.Cutie;
			_currentId = _cutieAvatarData.cutieId;
		}
		newAvatar.transform.localPosition = _cutieHidePosition;
		newAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		newAvatar.Play("Run");
		Holoville.HOTween.HOTween.To(newAvatar.transform, _avatarMoveTime, new Holoville.HOTween.TweenParms().Prop("localPosition", _cutieShowPosition).Ease(Holoville.HOTween.EaseType.Linear));
		yield return new WaitForSeconds(_avatarMoveTime);
		if (_currentShow == AvatarType.Cutie && _currentId == MyUserData.Instance.GetCurrentCutieData().id)
		{
			_cutieAvatar.Play(CutieAvatarAnimation.AnimationName.TakeBoard);
		}
		else
		{
			newAvatar.Play("Stand");
		}
		if (_onChangeCutieComplete != null)
		{
			_onChangeCutieComplete();
		}
	}

	/// <summary>
	/// Shows the user's current Cutie with no completion callback.
	/// </summary>
	public void ChangeCutieAvatar()
	{
		CutieAvatarAnimationData avatarAnimationData = MyUserData.Instance.GetCurrentCutieData().avatarAnimationData;
		ChangeCutieAvatar(avatarAnimationData, null);
	}

	public void SetTeamBand(TeamBandDetailData teamBand)
	{
		if (teamBand != null)
		{
			bool changeImmediately;
			// ChangeRemainingTime runs only when the viewer already had an expiry that differs
			// from the new one; the first setup, with no earlier expiry, does not call it.
			if (_teamBandViewer.expiredAt.HasValue)
			{
				DateTime? expiredAt = _teamBandViewer.expiredAt;
				changeImmediately = (!expiredAt.HasValue || expiredAt.GetValueOrDefault() != teamBand.expiredAt);
			}
			else
			{
				changeImmediately = false;
			}
			_teamBandRoot.SetActive(value: true);
			_teamBandViewer.Setup(teamBand);
			if (changeImmediately)
			{
				_teamBandViewer.ChangeRemainingTime();
			}
		}
		else
		{
			// Null hides the band; the expiry handler hides it in the same way when time runs out.
			_teamBandRoot.SetActive(value: false);
		}
	}

	private void OnTeamBandExpire()
	{
		_teamBandRoot.gameObject.SetActive(value: false);
	}

	public void SetEventCheer(TeamEventCheerLargeData cheerData)
	{
		// Same pattern as SetTeamBand, applied to the event cheer viewer and its root.
		if (cheerData != null)
		{
			bool changeImmediately;
			if (_eventCheerViewer.expiredAt.HasValue)
			{
				DateTime? expiredAt = _eventCheerViewer.expiredAt;
				changeImmediately = (!expiredAt.HasValue || expiredAt.GetValueOrDefault() != cheerData.expiredAt);
			}
			else
			{
				changeImmediately = false;
			}
			_cheerRoot.SetActive(value: true);
			_eventCheerViewer.Setup(cheerData);
			if (changeImmediately)
			{
				_eventCheerViewer.ChangeRemainingTime();
			}
		}
		else
		{
			_cheerRoot.SetActive(value: false);
		}
	}

	private void OnEventCheerExpire()
	{
		_cheerRoot.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Passing null to each setter hides all three banners.
	/// </summary>
	public void HideTeamBandAndCheer()
	{
		SetTeamBand(null);
		SetEventCheer(null);
		SetUserEventCheer(null);
	}

	public void SetUserEventCheer(UserEventCheerLargeData cheerData)
	{
		// Same pattern again, but it toggles the viewer's own object and has no expiry handler
		// here.
		if (cheerData != null)
		{
			bool changeImmediately;
			if (_userCheerViewer.expiredAt.HasValue)
			{
				DateTime? expiredAt = _userCheerViewer.expiredAt;
				changeImmediately = (!expiredAt.HasValue || expiredAt.GetValueOrDefault() != cheerData.expiredAt);
			}
			else
			{
				changeImmediately = false;
			}
			_userCheerViewer.gameObject.SetActive(value: true);
			_userCheerViewer.Setup(cheerData);
			if (changeImmediately)
			{
				_userCheerViewer.ChangeRemainingTime();
			}
		}
		else
		{
			_userCheerViewer.gameObject.SetActive(value: false);
		}
	}

	private void OnAddPhysicalButtonClick()
	{
		RecoveryPhysical();
	}

	public void RecoveryPhysical()
	{
		// On success both the ad balloon and the stamina bar refresh; going to the shop or to the
		// locker first records the open sub-screen; a failure goes to the system message error
		// handler.
		RecoveryPhysicalLogic.OpenRecoveryDialog(OnRecoverySuccess, OnRecoveryFailure, null, OnGoToShop, OnGoToLocker, null);
	}

	private void OnRecoverySuccess()
	{
		SetupAdVideoBalloon();
		UpdatePhysical();
	}

	private void OnGoToShop()
	{
		PrepairCacheScene();
	}

	private void OnGoToLocker()
	{
		PrepairCacheScene();
	}

	private void OnRecoveryFailure(Metadata meta)
	{
		Singleton<SystemMessageManager>.Instance.HandleError(meta);
	}

	/// <summary>
	/// Checks the active sub-screens in a fixed order and records the first one found in the
	/// practice state for InitAsync to reopen. The facility screen also saves its selected facility
	/// ids. The list scene is marked CacheType.Always so it is kept while the user is away.
	/// </summary>
	private void PrepairCacheScene()
	{
		PracticeState practiceState = PracticeServiceGenerated.New().GetState();
		PracticeFacilityScene facilityScene = Singleton<SceneManager>.Instance.GetActiveScene<PracticeFacilityScene>();
		PracticePairTrainingSelectScene pairTrainingScene = Singleton<SceneManager>.Instance.GetActiveScene<PracticePairTrainingSelectScene>();
		PracticeTeamMultiRaidDetailScene multiRaidScene = Singleton<SceneManager>.Instance.GetActiveScene<PracticeTeamMultiRaidDetailScene>();
		PracticeTeamFishingDetailScene fishingScene = Singleton<SceneManager>.Instance.GetActiveScene<PracticeTeamFishingDetailScene>();
		if (facilityScene != null)
		{
			practiceState.selectedUserFacilityIds = facilityScene.SelectedFacilityToIds();
			practiceState.practiceListCurrentScene = typeof(PracticeFacilityScene);
		}
		else if (pairTrainingScene != null)
		{
			practiceState.practiceListCurrentScene = typeof(PracticePairTrainingSelectScene);
		}
		else if (multiRaidScene != null)
		{
			practiceState.practiceListCurrentScene = typeof(PracticeTeamMultiRaidDetailScene);
		}
		else if (fishingScene != null)
		{
			practiceState.practiceListCurrentScene = typeof(PracticeTeamFishingDetailScene);
		}
		else
		{
			practiceState.practiceListCurrentScene = typeof(PracticeListScene);
		}
		PracticeListScene scene = Singleton<SceneManager>.Instance.GetScene<PracticeListScene>();
		if (scene != null)
		{
			scene.cacheType = SceneRootBase.CacheType.Always;
		}
		else
		{
			Debug.LogError("practiceListScene is null!");
		}
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Practice;
	}

	/// <summary>
	/// Global back navigation is passed to whatever callback a sub-screen set; with none set it
	/// does nothing.
	/// </summary>
	public override void OnGlobalNaviBack()
	{
		if (_onBackButtonClick != null)
		{
			_onBackButtonClick();
		}
	}

	private void Update()
	{
		// Uses real time, so the stamina bar still refreshes about once a second when the time
		// scale is changed.
		if (Time.realtimeSinceStartup >= nextPhysicalUpdate)
		{
			UpdatePhysical();
		}
	}

	private void UpdatePhysical()
	{
		MyUserData instance = MyUserData.Instance;
		_physicalBar.Set(instance.physical, instance.maxPhysical);
		nextPhysicalUpdate = Time.realtimeSinceStartup + 1f;
	}

	/// <summary>
	/// Releases the Cutie's bone animation and clears its data so the next SetAnimation chooses
	/// again. It unhooks the expiry handlers that Init added and drops the callbacks that other
	/// scenes supplied.
	/// </summary>
	public override void Format()
	{
		if (_cutieAvatar != null)
		{
			_cutieAvatar.ReleaseBoneAnimation();
			_cutieAvatarData = null;
		}
		_teamBandViewer.onExpire -= OnTeamBandExpire;
		_eventCheerViewer.onExpire -= OnEventCheerExpire;
		_onBackButtonClick = null;
		_onChangeCutieComplete = null;
		base.Format();
	}

	/// <summary>
	/// The balloon shows only when the ad-video feature is enabled and the user has an available
	/// HealthRecovery ad video; it is checked again after each successful recovery.
	/// </summary>
	private void SetupAdVideoBalloon()
	{
		UserAdVideoData userAdVideo = MyUserData.Instance.GetUserAdVideo(AdVideoRewardType.HealthRecovery);
		_adVideoBalloon.SetActive(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Ad_Video) && userAdVideo != null && userAdVideo.IsAvailable());
	}
}
