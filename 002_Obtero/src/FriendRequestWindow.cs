/*
 * Shows a confirm or cancel dialog about one friend, with name, team, rank, friendship, position
 * icon and a pooled avatar. Open packs the texts, friend data and two callbacks into a SceneParam.
 * InitWithParam fills the labels, and InitAsync sets up the avatar before finishing base
 * initialization. A button tap or the Escape key only records which callback to run, then closes.
 * OnClose returns the avatar to the pool, and Format later runs the recorded callback and clears
 * the state.
 */
using UnityEngine;
using System;

public class FriendRequestWindow : WindowSceneRoot {
	
	[SerializeField]
	private UILabel _title;

	[SerializeField]
	private UILabel _description;

	[SerializeField]
	private UILabel _friendTeamName;

	[SerializeField]
	private UILabel _friendName;

	[SerializeField]
	private NumberImage _friendRank;

	[SerializeField]
	private NumberImage _friendship;

	[SerializeField]
	private UISprite _friendPositionIcon;

	[SerializeField]
	private UIWidget _friendAvatarRenderWidget;


	public delegate void ActionDelegate();

	private SceneParam _sceneParam;

	private PlayerAvatarAnimation _friendAvatar;

	/// <summary>
	/// Set by the button handlers and run in Format, so the callback fires after Close rather than
	/// during the tap.
	/// </summary>
	private ActionDelegate _selectedAction;


	public class SceneParam
	{
		public string title;
		public string description;
		public Obtero.Models.Data.PairTrainingPlayerData friend;
		public ActionDelegate onConfirm;
		public ActionDelegate onCancel;

		public SceneParam(
				string title, 
				string description, 
				Obtero.Models.Data.PairTrainingPlayerData friend)
		{
			this.title = title;
			this.description = description;
			this.friend = friend;
		}
	}

	public static void Open(
			string title, 
			string description, 
			Obtero.Models.Data.PairTrainingPlayerData friend, 
			ActionDelegate onConfirm,
			ActionDelegate onCancel)
	{
		SceneParam sceneParam = new SceneParam(title, description, friend);
		sceneParam.onConfirm = onConfirm;
		sceneParam.onCancel = onCancel;
		SceneManager.Instance.AddScene<FriendRequestWindow>(null, sceneParam);
	}
	
	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		_sceneParam = (SceneParam)sceneParam;

		var friend = _sceneParam.friend;

		_title.text = _sceneParam.title;
		_description.text = _sceneParam.description;
		_friendName.text = friend.name;
		_friendRank.number = friend.rank;
		_friendship.number = friend.friendship;
		_friendPositionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, friend.fieldingPositionType);
		// When the friend has no team, an empty string is shown.
		_friendTeamName.text = (_sceneParam.friend.team != null) ? _sceneParam.friend.team.fullName : string.Empty;
	}
	
	public override void InitAsync (System.Action onComplete)
	{
		// Without a SceneParam there is no friend to draw, so initialization finishes without an
		// avatar.
		if (_sceneParam == null) {
			base.InitAsync(onComplete);
			return;
		}

		// An avatar already held is reused. Otherwise one is taken from the pool, placed beside
		// the render widget, and that widget is set as its render-queue target.
		if (_friendAvatar == null) {
			_friendAvatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			_friendAvatar.transform.parent = _friendAvatarRenderWidget.transform.parent;
			_friendAvatar.transform.localPosition = Vector3.zero;
			_friendAvatar.transform.localScale = Vector3.one;

			_friendAvatar.renderQueueAdjuster.targetWidget = _friendAvatarRenderWidget;
		
			// アニメーション設定
			_friendAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		}
		
		var friendData = Obtero.Models.Data.PlayerAvatarAnimationData.Create(_sceneParam.friend, Obtero.Models.Data.PlayerAvatarAnimationData.CostumeType.Normal);
		// base.InitAsync and onComplete run only inside the SetUp callback, after the stand
		// animation is started.
		_friendAvatar.SetUp(friendData, () => {
			// 立ちモーションで初期化
			_friendAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);

			base.InitAsync(onComplete);
		});
	}

	public override void Awake()
	{
		base.Awake();
		WireTaps("OnConfirmButtonClick", "OnCancelButtonClick"); // as the prefab wired
	}

	private void OnConfirmButtonClick()
	{
		if (_sceneParam != null) {
			_selectedAction = _sceneParam.onConfirm;
		}
		Close();
	}

	private void OnCancelButtonClick()
	{
		if (_sceneParam != null) {
			_selectedAction = _sceneParam.onCancel;
		}
		Close();
	}

	/// <summary>
	/// Releases the avatar and returns it to the pool; nulling the field makes the next InitAsync
	/// take a fresh one.
	/// </summary>
	protected override void OnClose()
	{
		if (_friendAvatar != null) {
			_friendAvatar.Release();
			PoolingManager.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_friendAvatar);
			_friendAvatar = null;
		}

		base.OnClose();
	}

	public override void Format()
	{
		if (_selectedAction != null) {
			_selectedAction();
		}

		_sceneParam = null;
		_selectedAction = null;

		base.Format();
	}
	
	/// <summary>
	/// Escape acts the same as the cancel button.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnCancelButtonClick();
		}
	}
}
