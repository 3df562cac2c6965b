/*
 * Shows one team member as a pooled avatar with name, stamina icon, leader mark, farm mark and
 * weather icon, and poses the avatar by how long ago the member last accessed the game. Setting
 * memberData only blanks the labels and raises a dirty flag. Update draws the change on the next
 * frame, but only once Init has taken an avatar from the pool. A null member hides the slot and
 * disables its collider, so the slot cannot be tapped.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Logic;
using Beltelio.Util;

[RequireComponent(typeof(BoxCollider), typeof(UIButtonMessage))]
public class MemberAvatar : BaseScript {
	[SerializeField]
	GameObject _avatarRenderRoot = null;
	[SerializeField]
	RenderQueueAdjuster _renderQueueAdjuster = null;
	[SerializeField]
	UIWidget _renderQueueTargetOnActive = null;
	
	[SerializeField]
	PlayerAvatarAnimation _avatarPrefab = null;
	[SerializeField]
	GameObject _memberInfoRoot = null;
	[SerializeField]
	UILabel _memberName = null;
	[SerializeField]
	UISprite _stamina = null;
	[SerializeField]
	UISpriteAnimation _leader = null;
	[SerializeField]
	GameObject _farmMark = null;
	[SerializeField]
	UISprite _weatherIcon = null;
	[SerializeField]
	BaseAvatarAnimation.Direction _direction = BaseAvatarAnimation.Direction.FrontRight;
	
	/// <summary>
	/// Set by the memberData setter and cleared by Update, so several assignments within one frame
	/// cause a single redraw.
	/// </summary>
	bool _isDirty = false;
	PlayerAvatarAnimation _avatarInstance = null;
	TeamPlayerMinimumData _memberData = new TeamPlayerMinimumData();
	[SerializeField]
	Animation _sleepEffect = null;
	
	/// <summary>
	/// メンバーデータ
	/// </summary>
	public TeamPlayerMinimumData memberData {
		set {
			if (_memberData != value) {
				_memberData = value;
				
				_memberName.text = string.Empty;
				// An alpha of 0.001 rather than 0 keeps the stamina sprite nearly invisible until
				// ShowMember sets it back to 1.
				_stamina.alpha = 0.001f;
				_leader.gameObject.SetActive(false);
				_farmMark.SetActive(false);
				
				_isDirty = true;
			}
		}
		get {
			return _memberData;
		}
	}
	/// <summary>
	/// チームデータ
	/// </summary>
	public TeamLargeData teamData { get; set; }

	public override void Awake () {
		base.Awake();
		// as the prefab held it: the sleep effect's clip
		_sleepEffect.clip = new AnimationClip { name = "sleepEffect" };
	}

	public override void Init () {
		base.Init();
		
		// A second Init finds _avatarInstance already set and keeps it, so each component holds
		// one avatar. The PlayerAvatarAnimation pool is registered on first use from the prefab,
		// with a count of 1 and ShortageBehaviour.Add.
		if (_avatarPrefab != null && _avatarInstance == null) {
			if (!Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>()) {
				Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(_avatarPrefab, 1, 
					PoolingManager.ShortageBehaviour.Add, true);
			}
	
			_avatarInstance = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			_avatarInstance.transform.parent = _avatarRenderRoot.transform;
			// The avatar is scaled to 0.8 in x and y under the render root, and z stays 1.
			_avatarInstance.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			_avatarInstance.transform.localPosition = Vector3.zero;
			_avatarInstance.direction = _direction;
		}
	}
	
	void Update () {
		// Until an avatar exists, the flag stays set, so data assigned before Init is drawn on the
		// first Update after Init.
		if (_isDirty && _avatarInstance != null) {
			_isDirty = false;
			if (_memberData == null) {
				HideMember ();
			} else {
				ShowMember ();
			}
		}
	}
	
	void ShowMember() {
		// キャラクターの描画用カメラに登録して表示させる
		if (_renderQueueAdjuster != null) {
			_renderQueueAdjuster.targetWidget = _renderQueueTargetOnActive;
		}
		
		_memberInfoRoot.SetActive(true);
		// The collider lets the required UIButtonMessage receive taps, and HideMember disables it
		// again.
		GetComponent<Collider>().enabled = true;
		
		_memberName.text = _memberData.name;
		_stamina.spriteName = SpriteNameUtil.GetStaminaIconSpriteName(25, _memberData.stamina);
		_stamina.alpha = 1;
		_stamina.MakePixelPerfect();
		// The leader mark shows only when teamData is set and its adminUserId equals this member's
		// userId.
		_leader.gameObject.SetActive(teamData != null && teamData.adminUserId == _memberData.userId);
		// The farm mark needs a farmLeagueId that is present and above zero, so null or 0 hides
		// it.
		_farmMark.SetActive(_memberData.farmLeagueId.HasValue && _memberData.farmLeagueId.Value > 0);
		
		Weather.SetWeatherIcon (_weatherIcon, _memberData.playerWeatherAttribute, Weather.IconSize.Little);
		
		
		// アバター
		if (_avatarInstance != null && _memberData.playerAvatarAnimationData != null) {
			// Without animation data the avatar is left as it was, although the labels above are
			// still filled.
			_avatarInstance.gameObject.SetActive(true);
			_avatarInstance.SetUp(_memberData.playerAvatarAnimationData, null);

			var currentTime = Beltelio.Util.DateTimeUtil.Now;

			// With Enable_Early_Kickout the tiers are under 1 day, under 3 days and older; without
			// it they are under 1 day, under 5 days and older. The comparisons are strict, so a
			// member last seen exactly 24 hours ago falls into the second tier. For example, a
			// last access 4 days ago gives a paused Stand with a Normal face when the function is
			// on, and the plain Stand tier when it is off.
			if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout))
			{
				if (_memberData.lastAccessedAt > currentTime.AddDays(-1))
				{
					// 1日以内にログインしていたら元気
					_avatarInstance.isStaticFace = true;
					_avatarInstance.face = BaseAvatarAnimation.Face.Smiley;
					_avatarInstance.Play(PlayerAvatarAnimation.AnimationName.TeamShowdownStand);
					// Starts the loop at a random point, so avatars shown side by side do not move
					// in step.
					_avatarInstance.GotoTime(Random.Range(0f, 1f));
					_sleepEffect.gameObject.SetActive(false);
				}
				else if (_memberData.lastAccessedAt > currentTime.AddDays(-3))
				{
					//1～3日ぐらいログインしてなかったら普通
					_avatarInstance.isStaticFace = true;
					_avatarInstance.face = BaseAvatarAnimation.Face.Smiley;
					_avatarInstance.Play(PlayerAvatarAnimation.AnimationName.Stand);
					_sleepEffect.gameObject.SetActive(false);
				}
				else
				{
					//3日間ぐらい以上ログインしてなかったら疲れてる
					_avatarInstance.isStaticFace = true;
					_avatarInstance.face = BaseAvatarAnimation.Face.Normal;
					_avatarInstance.PlayThenPause(PlayerAvatarAnimation.AnimationName.Stand);
					_sleepEffect.gameObject.SetActive(false);
				}
			}
			else
			{
				if (_memberData.lastAccessedAt > currentTime.AddDays(-1))
				{
					// 1日以内にログインしていたら元気
					_avatarInstance.isStaticFace = true;
					_avatarInstance.face = BaseAvatarAnimation.Face.Smiley;
					_avatarInstance.Play(PlayerAvatarAnimation.AnimationName.TeamShowdownStand);
					_avatarInstance.GotoTime(Random.Range(0f, 1f));
					_sleepEffect.gameObject.SetActive(false);
				}
				else if (_memberData.lastAccessedAt > currentTime.AddDays(-5))
				{
					//5日以内にログインしてない場合は普通
					_avatarInstance.isStaticFace = true;
					// This tier sets no face, so the avatar keeps whatever face it already had.
					_avatarInstance.Play(PlayerAvatarAnimation.AnimationName.Stand);
					_sleepEffect.gameObject.SetActive(false);
				}
				else
				{
					//5日以上ログインしてない場合は寝てる
					_avatarInstance.isStaticFace = true;
					_avatarInstance.face = BaseAvatarAnimation.Face.ClosedEye;
					_avatarInstance.PlayThenPause(PlayerAvatarAnimation.AnimationName.Tired);
					_sleepEffect.gameObject.SetActive(true);
					_sleepEffect[_sleepEffect.clip.name].time = Random.Range(0f, _sleepEffect.clip.length);
				}
			}
		}
	}
	
	/// <summary>
	/// Also runs from Update when memberData is null. It releases the bone animation before
	/// deactivating the avatar, and it turns off the sleep effect even when no avatar exists.
	/// </summary>
	public void HideMember () {
		if (_avatarInstance != null) {
			_avatarInstance.ReleaseBoneAnimation();
			_avatarInstance.gameObject.SetActive(false);
		}
		
		_memberInfoRoot.SetActive(false);
		GetComponent<Collider>().enabled = false;
		_sleepEffect.gameObject.SetActive(false);
	}
}
