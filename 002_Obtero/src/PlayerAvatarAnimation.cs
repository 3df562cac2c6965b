/*
 * Drives a player avatar's bone animation on top of BaseAvatarAnimation: it picks the textures for
 * each body part, tints the mesh, swaps the cap art for helmets, and can freeze the avatar on a
 * clip. SetUp stores the avatar data and calls UpdateAtlas, whose completion callback reapplies
 * the cap through SetUpCap. ChangeBoneAnimation does the same after every successful clip change,
 * so the cap state carries over when clips switch. With data set, GetAssetsLoadingItems builds one
 * resource loader per texture slot from the data's ids; without data, CoLoadAtlasTexture loads one
 * prebuilt atlas chosen by helmet color. The tint is lifted before each bone change or release and
 * reapplied afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SmoothMoves;
using Obtero.Models.Data;
using Obtero.Assets;

public class PlayerAvatarAnimation : BaseAvatarAnimation {

	/// <summary>
	/// The setter runs SetUpCap at once, so the cap bone changes without waiting for the next clip;
	/// SetUpCap does nothing until both a bone animation and data exist.
	/// </summary>
	public bool wearHelmet
	{
		get {
			return _wearHelmet;
		}

		set {
			_wearHelmet = value;
			SetUpCap();
		}
	}

	/// <summary>
	/// Changing the color redraws the cap only while a helmet is worn; otherwise the value waits
	/// for the next SetUpCap call. It also picks the mob atlas that CoLoadAtlasTexture loads.
	/// </summary>
	public HelmetColor helmetColor
	{
		get {
			return _helmetColor;
		}

		set {
			_helmetColor = value;
			if (wearHelmet) {
				SetUpCap();
			}
		}
	}

	public PlayerAvatarAnimationData	data {
		get {
			return _data;
		}
	}

	/// <summary>
	/// Setting this does not repaint the mesh; the tint reaches the mesh only when ApplyColor runs,
	/// from Init, ChangeBoneAnimation or a direct call.
	/// </summary>
	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public enum HelmetColor {
		Blue,
		Red,
	}

	/// <summary>
	/// Serialized so the tint can be set in the inspector; Format puts it back to white.
	/// </summary>
	[SerializeField] private Color _color = Color.white;

	/// <summary>
	/// Set by PlayThenPause and cleared when CoPlayThenPause finishes. If the object was inactive
	/// when the pause was asked for, Init starts the coroutine later with _pauseAnimationName.
	/// </summary>
	private bool _needPauseAvatar = false;
	private AnimationName _pauseAnimationName = AnimationName.Stand;
	private bool _wearHelmet = false;
	private HelmetColor _helmetColor = HelmetColor.Blue;

	protected PlayerAvatarAnimationData _data = null;
	private CommonLoadingItem<Texture2D> _loadItem = null;

	protected override List<string> ignoringBoneOffsetAnimations {
		get {
			return _ignoringPlayerBoneOffsetAnimations;
		}
	}

	/// <summary>
	/// Matched as plain strings against clip names, so each entry must equal a clip name exactly to
	/// be left out of the base class's bone offsetting.
	/// </summary>
	private List<string> _ignoringPlayerBoneOffsetAnimations = new List<string> () {
		"BattingStay",
		"HeadSlidingPose",
		"Swing",
		"SwingReady",
		"SwingWait",
		"SwingAfter",
		"SwingPose",
		"SwingReadyPose",
		"SwingWaitRightArm",
		"SwingSlow",
		"SwingSlowPose",
		"SwingSlowAfter",
		"SwingSlowAfterPose",
		"StandingKneeBat",
	};

	/// <summary>
	/// Appends "Cap" to the base list, so the cap bone can have its texture swapped in SetUpCap.
	/// </summary>
	public override List<string> textureSwappableBoneNames {
		get	{
			List<string> list = base.textureSwappableBoneNames;
			foreach (string item in _textureSwappableBoneNames) {
				list.Add(item);
			}
			return list;
		}
	}

	private List<string> _textureSwappableBoneNames = new List<string>() {
		"Cap",
	};

	/// <summary>
	/// Returns only these two emblem bones; unlike textureSwappableBoneNames, the base class's own
	/// list is not merged in.
	/// </summary>
	protected override List<string> nonreversibleBoneNames {
		get {
			return _playerNonreversibleBoneNames;
		}
	}	

	private List<string> _playerNonreversibleBoneNames = new List<string>()
	{
		"CapEmblem",
		"BodyEmblem",
	};

	/// <summary>
	/// The mob atlases are loaded when no data is set. The game atlas supplies the helmet sprites,
	/// and the protector atlas, when present on the bone animation, gets its back cap recolored in
	/// SetUpCap.
	/// </summary>
	private const string _blueMobAtlasName = "PlayerAvatarMob";
	private const string _redMobAtlasName = "PlayerAvatarMobRed";
	private const string _gameAtlasName = "PlayerAvatarGame";
	private const string _protectorAtlasName = "PlayerAvatarProtector";

	// A face fixed for the avatar, numbered as BaseAvatarAnimation.Face; NoneFace fixes none.
	public enum FaceComponent {
		NoneFace = 0,
		Normal = 1,
		ClosedEye,
		Smiley,
		Sad,
		Angry
	}

	/// <summary>
	/// Play passes these names through ToString, so each member must match a clip name in the bone
	/// animation exactly, spelling included.
	/// </summary>
	public enum AnimationName {
		ActiveSkill,
		ActiveSkillCharge,
		BallThrow,
		BanzaiJump,
		Barbell,
		BaseCover,
		BaseCoverCatch,
		BatClean,
		BatCleanAttentionR,
		BatterPose,
		BattingFormStay_2Attention,
		BattingOverAction,
		BattingOverActionAfter,
		BattingOverLook,
		BattingReadyOverAction,
		BatterRoutine,
		BattingStay,
		BattingSummaryReady,
		BattingSummaryHitPose,
		BattingSummary,
		BattingSummaryAfter,
		BattingSafetyBunt,
		BatterItemEquip,
		Bounce,
		Bow,
		BowEnd,
		CalledShot,
		CatchOverAction,
		CatchCatcher,
		Cheer,
		Continue,
		Crouth,
		CrouchCatcher,
		GutsPoseWin,
		DashLeftGlove,
		DefenceStand,
		Delight,
		DelightRun,
		DivingCatchPose,
		Entry,
		Exhausted,
		Faint,
		FallOut,
		FeelDown,
		FishingAttack,
		FishingSit,
		FishingStand,
		FishingThrow,
		FishingHit,
		FishingHitLoop,
		FishingFishBefore,
		FishingFish,
		FishingFishOverAction,
		FlyCatch,
		FlyCatchPose,
		FlyCatchCatcher,
		FlyCatchCatched,
		GachaJumpReady,
		GachaJump,
		GachaJumpCatch,
		GachaMove,
		GachaRotation,
		GaraponPauseBat,
		GaraponPauseGlobe,
		GaraponPauseNormal,
		GaraponPauseSpike,
		GaraponMoveBat,
		GaraponMoveGlobe,
		GaraponMoveSpike,
		GaraponPauseSenaka,
		GloveClean,
		GloveCleanAttentionL,
		GloveCleanAttentionR,
		GoroCatchPose,
		GoroCatch,
		GutsPoseArms,
		GroundPitchingAfter,
		GroundCatchingWait,
		GroundCatching,
		GroundCatchingJump,
		GroundKnockerBallRight,
		GroundRun,
		HappyBouncing,
		HeadSlidingHighAngle,
		HeadSlidingPose,
		HighJump,
		HighFiveRun,
		HighFiveTarget,
		HighFiveTo,
		ItemEquip,
		ItemExchange,
		ItemExchangeJump,
		ItemExchangeStand,
		ItemExchangeStay,
		ItemHold,
		ItemReceive,
		ItemReceiveReadyShy,
		InFieldCatch,
		Joy,
		JoySingle,
		JumpSeat,
		JumpCatch,
		KnockJump,
		PitchingReady,
		PitchingReadyUp,
		PitchingReadyDown,
		PitchingReadyLeftArm,
		PitchingReadyWait,
		PitcherRoutine,
		PitchingWait,
		PitchingWaitLeftArm,
		Pitching,
		PitchingSnowballReady,
		PitchingSnowballReadyLeftArm,
		PitchingSummary,
		PitchingSummaryLeftArm,
		PitchingSummaryCatcher,
		PitchingSummaryCatcherRightArm,
		PitcherItemEquip,
		PitchingOverAction,
		PitchingOverActionShort,
		PitchingOverActionReadyShort,
		Pull,
		Run,
		RunCatcher,
		RunGloveLeftPose,
		RunGlove,
		RunnerStay,
		RunnerItemEquip,
		RunOverLook,
		SetPosition,
		ShoutWin,
		Sigh,
		Skip,
		SkillUp,
		SkillUpBatter,
		SkillUpRunner,
		SkillUpCatcher,
		Sliding,
		SoilCollect,
		SquatHide,
		Stand,
		StandGlove,
		StretchArm,
		StretchArmAttentionL,
		StretchArmAttentionR,
		StretchHelper,
		StretchHelperAttention,
		StretchLeg,
		StretchLegAttentionL,
		StretchLegAttentionR,
		StretchPair,
		StretchPairAttention,
		SwingAfter,
		SwingReady,
		SwingReadyRightArm,
		SwingRightArmAfter,
		SwingWait,
		SwingWaitRightArm,
		Swing,
		Tired,
		TiredRun,
		Toss,
		ThunderPose,
		Yell,
		YellJoy,
		YellStay,
		BattingPickupHeroPose,
		PitchingPickupHeroPose,
		TeamShowdownStand,
		RareSchoolRun,
		CoverEye,
		Fear,
		CyclingDamage,
		CyclingJump,
		CyclingStay,
		CyclingTalk1,
		CyclingTalk2,
		CyclingTalkStay,

		// ダンジョン
		DungeonCheer,
		DungeonDamage,
		DungeonJoy,
		DungeonJoyFriend,
		DungeonRun,
		DungeonRunFriend,
		DungeonSwing,
		DungeonSwingWait,
		DungeonStayYell,
		DungeonYell,

		JumpCatchFail,
	};

	public enum EventName {
		COMPLETE,					// アニメーションが終わった
		HIT,                        // ボールをバットで打つ
		CATCH,                      // エモートで他のプレイヤーを抱っこする
	}

	/// <summary>
	/// Both overloads forward the enum member's name to the string-based Play of the base class.
	/// </summary>
	public void Play(AnimationName animationName, Direction direction)
	{
		Play(animationName.ToString(), direction);
	}

	public void Play(AnimationName animationName)
	{
		Play(animationName.ToString());
	}

	/// <summary>
	/// The tint goes on after the base init. A pause asked for while the object was inactive, when
	/// no coroutine could start, is carried out here.
	/// </summary>
	public override void Init()
	{
		base.Init();
		ApplyColor();
		if (_needPauseAvatar) {
			StartCoroutine(CoPlayThenPause(_pauseAnimationName));
		}
	}

	/// <summary>
	/// The mesh is set back to white before the field is reset, so the mesh does not keep the last
	/// tint.
	/// </summary>
	public override void Format()
	{
		RestoreColor();
		color = Color.white;
		base.Format();
	}

	private void RestoreColor()
	{
		RestoreColor(boneAnimation);
	}

	/// <summary>
	/// The inverse of ApplyColor: updateColors is switched off and the mesh color set to white. A
	/// null bone animation is ignored, so this can run before any exists.
	/// </summary>
	private void RestoreColor(BoneAnimation ba)
	{
		if(ba != null) {
			ba.updateColors = false;
			ba.SetMeshColor(Color.white);
		}
	}

	public void ApplyColor()
	{
		if(boneAnimation != null) {
			boneAnimation.updateColors = true;
			boneAnimation.SetMeshColor(color);
		}
	}

	/// <summary>
	/// The tint is lifted from the current bone animation, the base switches clips, then the tint
	/// goes onto whatever boneAnimation is now. The cap is set up only after a successful switch,
	/// so the helmet or cap state is reapplied to the new bone animation.
	/// </summary>
	protected override bool ChangeBoneAnimation(string animationClipName)
	{
		RestoreColor();
		bool result = base.ChangeBoneAnimation(animationClipName);
		ApplyColor();
		if(result)
		{
			SetUpCap();
		}
		return result;
	}

	/// <summary>
	/// Clears the helmet, the data and any pending pause before the base release; helmet color and
	/// tint are kept.
	/// </summary>
	public override void Release()
	{
		_wearHelmet = false;
		_data = null;
		_needPauseAvatar = false;
		base.Release();
	}

	/// <summary>
	/// The cap texture swap and the tint are undone on the instance being released before the base
	/// handles it.
	/// </summary>
	protected override void ReleaseBoneAnimationInternal(BoneAnimation ba)
	{
		ba.RestoreBoneTexture("Cap");
		RestoreColor(ba);
		base.ReleaseBoneAnimationInternal(ba);
	}

	/// <summary>
	/// Materials from any earlier setup are restored and destroyed first, including the mob atlas
	/// loader through DestroyCreatedMaterial. Passing null clears the data and leaves figure as it
	/// was, and helmet color goes back to Blue only for non-null data. UpdateAtlas then reloads the
	/// textures and reapplies the cap.
	/// </summary>
	public void SetUp (Obtero.Models.Data.PlayerAvatarAnimationData data, OnUpdateAtlasDelegate callback = null)
	{
		if(boneAnimation != null) {
			boneAnimation.RestoreOriginalMaterials();
		}
		DestroyCreatedMaterial();
		_data = data;
		if (data != null) {
			figure = data.figure;
		}
		// The field is set directly, so SetUpCap does not run here; the UpdateAtlas callback runs
		// it once the textures are in place.
		_wearHelmet = false;
		if (data != null) {
			_helmetColor = HelmetColor.Blue;
		}
		UpdateAtlas(callback);
	}

	/// <summary>
	/// The caller's callback is wrapped so the cap is set up before it runs. The this != null test
	/// uses Unity's destroyed-object comparison and skips SetUpCap if the component was destroyed
	/// while loading.
	/// </summary>
	public override void UpdateAtlas(OnUpdateAtlasDelegate callback = null) 
	{
		base.UpdateAtlas(() => {
			if(this != null) {
				SetUpCap();
			}
			if(callback != null) {
				callback.Invoke();
			}
		});
	}

	/// <summary>
	/// Example: capId 70000 with a non-school costume gives isProtector false, so HairTop shows and
	/// CapEmblem is hidden. Any other cap id gives true, which hides HairTop and shows CapEmblem. A
	/// worn helmet hides both, and a school uniform always counts as not protector.
	/// </summary>
	private void SetUpCap ()
	{
		if(boneAnimation == null || _data == null) {
			return;
		}

		bool isProtector = _data.capId != 70000 && _data.costumeType != PlayerAvatarAnimationData.CostumeType.SchoolUniform;

		boneAnimation.HideBone("HairTop", wearHelmet || isProtector);
		boneAnimation.HideBone("CapEmblem", wearHelmet || !isProtector);

		// Blue maps to no suffix and Red to "_red"; a red helmet thus uses "front_helmet_red" and
		// "back_helmet_red" from the game atlas.
		string colorStr = HelmetColor.Blue == helmetColor ? string.Empty : "_red";
		if (wearHelmet) {
			// Both the front and back sprites of the Cap bone point to helmet sprites in the game
			// atlas. Without a helmet, RestoreBoneTexture undoes any earlier swap.
			boneAnimation.SwapBoneTexture("Cap", textureAtlas.name, "front_cap", _gameAtlasName, "front_helmet" + colorStr);
			boneAnimation.SwapBoneTexture("Cap", textureAtlas.name, "back_cap", _gameAtlasName, "back_helmet" + colorStr);
		}
		else {
			boneAnimation.RestoreBoneTexture("Cap");
		}

		// The back cap sprite is swapped to its colored variant only if the bone animation holds
		// the protector atlas. For Blue the suffix is empty, so the sprite swaps to the same name.
		// The loop stops at the first match.
		foreach (var item in boneAnimation.textureAtlases) {
			if (item.name == _protectorAtlasName) {
				boneAnimation.SwapBoneTexture("Cap", _protectorAtlasName, "back_cap", _protectorAtlasName, "back_cap" + colorStr);
				break;
			}
		}
	}

	/// <summary>
	/// Icon 1 gives Faint, 2 gives Exhausted and 3 gives Tired; 4 and any other value fall to
	/// Stand.
	/// </summary>
	public void PlayStaminaAnimation(int staminaIconNumber)
	{
		AnimationName playAnimationName = AnimationName.Stand;
		switch (staminaIconNumber) {
			case 1:
				playAnimationName = AnimationName.Faint;
				break;
			case 2:
				playAnimationName = AnimationName.Exhausted;
				break;
			case 3:
				playAnimationName = AnimationName.Tired;
				break;
			case 4:
				playAnimationName = AnimationName.Stand;
				break;
		}
		this.Play(playAnimationName);
	}

	public void StandThenPause()
	{
		PlayThenPause(AnimationName.Stand);
	}

	/// <summary>
	/// The request is recorded before the active check, so Init can replay it later; Unity cannot
	/// start a coroutine on an inactive GameObject.
	/// </summary>
	public void PlayThenPause(AnimationName animationName)
	{
		_needPauseAvatar = true;
		_pauseAnimationName = animationName;
		if(gameObject.activeInHierarchy)
		{
			StartCoroutine(CoPlayThenPause(animationName));
		}
	}

	/// <summary>
	/// Waiting to the end of the frame before and after Play gives the clip one frame to pose. Stop
	/// and StopAutoWink then leave the avatar frozen on that pose, and the pending flag is cleared.
	/// </summary>
	private IEnumerator CoPlayThenPause(AnimationName animationName)
	{
		yield return new WaitForEndOfFrame();
		Play(animationName);
		yield return new WaitForEndOfFrame();
		Stop();
		StopAutoWink();
		_needPauseAvatar = false;
	}

	/// <summary>
	/// True exactly when data is set, which matches GetAssetsLoadingItems: it builds per-part
	/// loaders only when data is set.
	/// </summary>
	protected override bool useRenderTexture
	{
		get { return _data != null; }
	}

	/// <summary>
	/// The coroutine is hosted on the RenderManager singleton, not on this component, so
	/// deactivating this GameObject does not stop it.
	/// </summary>
	protected override void LoadAtlasTexture(OnCompleteLoadAtlasTexture callback)
	{
		Beltelio.Singleton<RenderManager>.Instance.StartCoroutine(CoLoadAtlasTexture(callback));
	}

	/// <summary>
	/// With data set this ends at once without loading; in that case the per-part textures come
	/// from GetAssetsLoadingItems.
	/// </summary>
	private IEnumerator CoLoadAtlasTexture(OnCompleteLoadAtlasTexture callback)
	{
		if(_data != null) {
			yield break;
		}

		var path = GetAtlasPath(helmetColor);
    Debug.Log("PATH:"+path);
		var loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath(path);
		// Load is awaited only if the loader has no result yet. The loader is kept in _loadItem so
		// DestroyCreatedMaterial can unload it.
		if (loadItem.Result == null) {
			yield return loadItem.Load();
		}
		callback(loadItem.Result);
		_loadItem = loadItem;
	}

	/// <summary>
	/// Example: Red gives textureRootPath + "PlayerAvatarAnimation/PlayerAvatarMobRed". The format
	/// string has no placeholders, so the atlas name passes through unchanged.
	/// </summary>
	public static string GetAtlasPath (HelmetColor helmetColor)
	{
		var name = HelmetColor.Blue == helmetColor ? _blueMobAtlasName : _redMobAtlasName;
		return textureRootPath + string.Format("PlayerAvatarAnimation/" + name, new object[0]);
	}

	/// <summary>
	/// The mob atlas loader is unloaded and dropped before the base cleanup, so the next SetUp or
	/// load starts without it.
	/// </summary>
	protected override void DestroyCreatedMaterial()
	{
		if (_loadItem != null) {
			_loadItem.Unload(false);
			_loadItem = null;
		}
		base.DestroyCreatedMaterial();
	}

	/// <summary>
	/// Maps each atlas slot name to a loader for "Textures/AvatarAnimation/PlayerAvatarAnimation/"
	/// plus a relative path. Loaders are only created here and not loaded. Without data it returns
	/// null.
	/// </summary>
	protected override Dictionary<string, CommonLoadingItem<Texture2D>> GetAssetsLoadingItems()
	{
		if(_data == null)
		{
			return null;
		}

		var file2NamedPathDict = new Dictionary<string, string> ();

		// common
		file2NamedPathDict.Add ("_blank", "common/_blank");
		file2NamedPathDict.Add ("ball", "common/ball");
		file2NamedPathDict.Add ("shadow", "common/shadow");
		file2NamedPathDict.Add ("sweat", "common/sweat");
		file2NamedPathDict.Add ("swing_effect", "common/swing_effect");

		// 顔、体
		file2NamedPathDict.Add ("back_forearm_l", string.Format ("back/head/{0:000}/back_forearm_l_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("back_forearm_r", string.Format ("back/head/{0:000}/back_forearm_r_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("back_hair_back", string.Format ("back/head/{0:000}/back_hair_back_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("back_hair_top", string.Format ("back/head/{0:000}/back_hair_top_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("back_head", string.Format ("back/head/{0:000}/back_head_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("back_inner_l", string.Format ("back/inner/back_inner_l_{0:00}", _data.innerId));
		file2NamedPathDict.Add ("back_inner_r", string.Format ("back/inner/back_inner_r_{0:00}", _data.innerId));

		file2NamedPathDict.Add ("front_forearm_l", string.Format ("front/head/{0:000}/front_forearm_l_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("front_forearm_r", string.Format ("front/head/{0:000}/front_forearm_r_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("front_face_01", string.Format ("front/head/{0:000}/front_face_{0:000}_1", _data.avatarId));
		file2NamedPathDict.Add ("front_face_02", string.Format ("front/head/{0:000}/front_face_{0:000}_2", _data.avatarId));
		file2NamedPathDict.Add ("front_face_03", string.Format ("front/head/{0:000}/front_face_{0:000}_3", _data.avatarId));
		file2NamedPathDict.Add ("front_face_04", string.Format ("front/head/{0:000}/front_face_{0:000}_4", _data.avatarId));
		file2NamedPathDict.Add ("front_face_05", string.Format ("front/head/{0:000}/front_face_{0:000}_5", _data.avatarId));
		file2NamedPathDict.Add ("front_head", string.Format ("front/head/{0:000}/front_head_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("front_hair_back", string.Format ("front/head/{0:000}/front_hair_back_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("front_hair_top", string.Format ("front/head/{0:000}/front_hair_top_{0:000}", _data.avatarId));
		file2NamedPathDict.Add ("front_inner_l", string.Format ("front/inner/front_inner_l_{0:00}", _data.innerId));
		file2NamedPathDict.Add ("front_inner_r", string.Format ("front/inner/front_inner_r_{0:00}", _data.innerId));

		// 道具
		file2NamedPathDict.Add ("bat", string.Format ("item/bat/bat_{0}", _data.batImageNumber));
		file2NamedPathDict.Add ("glove_l", string.Format ("item/glove/glove_l_{0}", _data.gloveImageNumber));
		file2NamedPathDict.Add ("glove_r", string.Format ("item/glove/glove_r_{0}", _data.gloveImageNumber));

		// For a school uniform, the cap, emblem, face and belt ids come from the fixed base item
		// table, not from the data, and body parts are picked by gender. Otherwise each part uses
		// the data's own ids.
		if (_data.costumeType == Obtero.Models.Data.PlayerAvatarAnimationData.CostumeType.SchoolUniform) {
			// 帽子ID
			int capId = Obtero.Models.Data.PlayerAvatarAnimationData.DICT_BASE_AVATAR_ITEM_ID [Obtero.Models.Data.ItemBase.ItemType.Cap];
			// エンブレムID
			int emblemId = Obtero.Models.Data.PlayerAvatarAnimationData.DICT_BASE_AVATAR_ITEM_ID [Obtero.Models.Data.ItemBase.ItemType.Emblem];
			// フェイスID
			int faceId = Obtero.Models.Data.PlayerAvatarAnimationData.DICT_BASE_AVATAR_ITEM_ID [Obtero.Models.Data.ItemBase.ItemType.Face];
			// ベルトID
			int beltId = Obtero.Models.Data.PlayerAvatarAnimationData.DICT_BASE_AVATAR_ITEM_ID [Obtero.Models.Data.ItemBase.ItemType.Belt];

			// 制服（学生服）の場合

			// 背中用
			file2NamedPathDict.Add ("back_spike_l", string.Format ("back/school/back_spike_l_school_{0}", _data.gender));
			file2NamedPathDict.Add ("back_spike_r", string.Format ("back/school/back_spike_r_school_{0}", _data.gender));
			file2NamedPathDict.Add ("back_spike_r_stand", string.Format ("back/school/back_spike_r_stand_school_{0}", _data.gender));
			file2NamedPathDict.Add ("back_sleeve_l", string.Format ("back/school/back_sleeve_l_school_{0}", _data.gender));
			file2NamedPathDict.Add ("back_sleeve_r", string.Format ("back/school/back_sleeve_r_school_{0}", _data.gender));
			file2NamedPathDict.Add ("back_body", string.Format ("back/school/back_body_school_{0}", _data.gender));
			file2NamedPathDict.Add ("back_leg_l", string.Format ("back/school/back_leg_l_school_{0}", _data.gender));
			file2NamedPathDict.Add ("back_leg_r", string.Format ("back/school/back_leg_r_school_{0}", _data.gender));
			file2NamedPathDict.Add ("back_leg_r_stand", string.Format ("back/school/back_leg_r_stand_school_{0}", _data.gender));
			file2NamedPathDict.Add ("back_cap", string.Format ("back/cap/back_cap_{0}", capId));

			// 前用
			file2NamedPathDict.Add ("front_spike_l", string.Format ("front/school/front_spike_l_school_{0}", _data.gender));
			file2NamedPathDict.Add ("front_spike_l_stand", string.Format ("front/school/front_spike_l_stand_school_{0}", _data.gender));
			file2NamedPathDict.Add ("front_spike_r", string.Format ("front/school/front_spike_r_school_{0}", _data.gender));
			file2NamedPathDict.Add ("front_sleeve_l", string.Format ("front/school/front_sleeve_l_school_{0}", _data.gender));
			file2NamedPathDict.Add ("front_sleeve_r", string.Format ("front/school/front_sleeve_r_school_{0}", _data.gender));
			file2NamedPathDict.Add ("front_body", string.Format ("front/school/front_body_school_{0}", _data.gender));
			file2NamedPathDict.Add ("front_leg_l", string.Format ("front/school/front_leg_l_school_{0}", _data.gender));
			file2NamedPathDict.Add ("front_leg_l_stand", string.Format ("front/school/front_leg_l_stand_school_{0}", _data.gender));
			file2NamedPathDict.Add ("front_leg_r", string.Format ("front/school/front_leg_r_school_{0}", _data.gender));
			file2NamedPathDict.Add ("front_body_emblem", string.Format ("front/emblem/front_body_emblem_{0}", emblemId));
			// ベルトは制服が男性の時のみ読み込む
			if( _data.gender == 1 ) {
				file2NamedPathDict.Add ("front_belt", string.Format ("front/belt/front_belt_{0}", beltId));
			}
			file2NamedPathDict.Add ("front_cap", string.Format ("front/cap/front_cap_{0}", capId));
			file2NamedPathDict.Add ("front_cap_emblem", string.Format ("front/emblem/front_cap_emblem_{0}", emblemId));
			file2NamedPathDict.Add ("front_glasses", string.Format ("front/glasses/front_glasses_{0}", faceId));
		} else {
			// 一般（プロテクタースパイク等）の場合

			// 背中用
			file2NamedPathDict.Add ("back_spike_l", string.Format ("back/spike/back_spike_l_{0}", _data.spikeImageNumber));
			file2NamedPathDict.Add ("back_spike_r", string.Format ("back/spike/back_spike_r_{0}", _data.spikeImageNumber));
			file2NamedPathDict.Add ("back_spike_r_stand", string.Format ("back/spike/back_spike_r_stand_{0}", _data.spikeImageNumber));
			file2NamedPathDict.Add ("back_sleeve_l", string.Format ("back/uniform/back_sleeve_l_{0}", _data.uniformId));
			file2NamedPathDict.Add ("back_sleeve_r", string.Format ("back/uniform/back_sleeve_r_{0}", _data.uniformId));
			file2NamedPathDict.Add ("back_body", string.Format ("back/uniform/back_body_{0}", _data.uniformId));
			file2NamedPathDict.Add ("back_leg_l", string.Format ("back/uniform/back_leg_l_{0}", _data.uniformId));
			file2NamedPathDict.Add ("back_leg_r", string.Format ("back/uniform/back_leg_r_{0}", _data.uniformId));
			file2NamedPathDict.Add ("back_leg_r_stand", string.Format ("back/uniform/back_leg_r_stand_{0}", _data.uniformId));
			file2NamedPathDict.Add ("back_cap", string.Format ("back/cap/back_cap_{0}", _data.capId));

			// 前用
			file2NamedPathDict.Add ("front_spike_l", string.Format ("front/spike/front_spike_l_{0}", _data.spikeImageNumber));
			file2NamedPathDict.Add ("front_spike_l_stand", string.Format ("front/spike/front_spike_l_stand_{0}", _data.spikeImageNumber));
			file2NamedPathDict.Add ("front_spike_r", string.Format ("front/spike/front_spike_r_{0}", _data.spikeImageNumber));
			file2NamedPathDict.Add ("front_sleeve_l", string.Format ("front/uniform/front_sleeve_l_{0}", _data.uniformId));
			file2NamedPathDict.Add ("front_sleeve_r", string.Format ("front/uniform/front_sleeve_r_{0}", _data.uniformId));
			file2NamedPathDict.Add ("front_body", string.Format ("front/uniform/front_body_{0}", _data.uniformId));
			file2NamedPathDict.Add ("front_leg_l", string.Format ("front/uniform/front_leg_l_{0}", _data.uniformId));
			file2NamedPathDict.Add ("front_leg_l_stand", string.Format ("front/uniform/front_leg_l_stand_{0}", _data.uniformId));
			file2NamedPathDict.Add ("front_leg_r", string.Format ("front/uniform/front_leg_r_{0}", _data.uniformId));
			file2NamedPathDict.Add ("front_body_emblem", string.Format ("front/emblem/front_body_emblem_{0}", _data.emblemId));
			file2NamedPathDict.Add ("front_belt", string.Format ("front/belt/front_belt_{0}", _data.beltId));
			file2NamedPathDict.Add ("front_cap", string.Format ("front/cap/front_cap_{0}", _data.capId));
			file2NamedPathDict.Add ("front_cap_emblem", string.Format ("front/emblem/front_cap_emblem_{0}", _data.emblemId));
			file2NamedPathDict.Add ("front_glasses", string.Format ("front/glasses/front_glasses_{0}", _data.glassesId));
		}

		var result = new Dictionary<string, CommonLoadingItem<Texture2D>>();
		// Dictionary.Add throws on a duplicate key, so each slot name above may appear only once
		// per branch.
		foreach (KeyValuePair<string, string> kvp in file2NamedPathDict) {
			string path = "Textures/AvatarAnimation/PlayerAvatarAnimation/" + kvp.Value;
			CommonLoadingItem<Texture2D> loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath (path);
			result.Add (kvp.Key, loadItem);
		}

		return result;
	}
}
