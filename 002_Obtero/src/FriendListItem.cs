using Obtero.Models.Data;
using Beltelio.Util;
using System;
using UnityEngine;

/// <summary>
/// One row of the friend screens. It serves three list types: friends, received requests and sent
/// requests. FriendListItemParam is built by one of three constructors, which stores the matching
/// data, callbacks and ListType. SetUp shows the player, team and last-login text and activates
/// only that type's button group. Taps arrive by message name at the private OnTap methods, which
/// forward to the param, and the param calls whatever delegates its constructor was given. The
/// favourite and training toggles pass the row itself back, so the callback can update the param's
/// flags and then call the row's sprite and button methods.
/// </summary>
public class FriendListItem : PlayerAvatarListItemBase
{
	[SerializeField]
	private UILabel _userNameLabel = null;

	[SerializeField]
	private UILabel _teamNameLabel = null;

	[SerializeField]
	private UILabel _loginLabel = null;

	[SerializeField]
	private GameObject _friendButtons = null;

	[SerializeField]
	private GameObject _recieveRequestButtons = null;

	[SerializeField]
	private GameObject _sendRequestButtons = null;

	[SerializeField]
	private UISprite _positionIcon = null;

	[SerializeField]
	private UISprite _leagueIcon = null;

	[SerializeField]
	private Button _favoriteButton = null;
	[SerializeField]
	private UISprite _favoriteButtonSprite = null;

	[SerializeField]
	private UISprite _trainingAndCollectionButtonSprite = null;

	private FriendListItemParam _itemParam = null;
	public FriendListItemParam itemParam
	{
		get
		{
			return this._itemParam;
		}
	}

	/// <summary>
	/// Number of days after which the login label shows a fixed "over the limit" text instead of an
	/// elapsed-time string.
	/// </summary>
	private static int _friendLastAccessdLimitDays = 14;

	public override void Awake()
	{
		base.Awake();
		// The prefab held each button group's buttons, wired to their handlers.
		object[] taps = { _friendButtons, "_mailButton", "OnTapMailButton", _friendButtons, "_removeButton", "OnTapRemoveFriendButton", _recieveRequestButtons, "_acceptButton", "OnTapAcceptRequestButton",
			_recieveRequestButtons, "_rejectButton", "OnTapRejectRequestButton", _sendRequestButtons, "_cancelButton", "OnTapCancelSendRequestButton" };
		// The array is read in triples (parent group, child name, handler name), so its 15 entries
		// create 5 UIButtonMessage children. Each sends the named message to this GameObject, so
		// renaming an OnTap method breaks the tap without a compile error.
		for (int i = 0; i < taps.Length; i += 3)
		{
			UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>((GameObject)taps[i]); m.name = (string)taps[i + 1]; m.target = gameObject; m.functionName = (string)taps[i + 2];
		}
		// as the prefab wired: the row's detail button, the training and collection switch and the favourite button
		WireTaps("OnTapDetailButton");
		// The two arrays pair by index: the training sprite's object goes with
		// OnTapTrainingAndCollectionButton, and the favourite button with OnTapFavoriteButton.
		WireTaps(new GameObject[] { _trainingAndCollectionButtonSprite.gameObject, _favoriteButton.gameObject }, new string[] { "OnTapTrainingAndCollectionButton", "OnTapFavoriteButton" });
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		// All three groups are hidden before the param is read, so a null param leaves a reused
		// row with no buttons showing.
		_friendButtons.SetActive(false);
		_recieveRequestButtons.SetActive(false);
		_sendRequestButtons.SetActive(false);

		_itemParam = (FriendListItemParam) listItemParam;
		// The cast throws for a param of another type; only null returns here.
		if (_itemParam == null)
		{
			return;
		}

		// Without a player, the position icon, avatar data and name label keep whatever the row
		// showed before.
		if (_itemParam.player != null)
		{
			var fieldingPositionType = (Obtero.Const.FieldingPositionType)_itemParam.player.positionType;
			this._positionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, fieldingPositionType);

			_avatarAnimationData = PlayerAvatarAnimationData.Create<AppealPlayerData>(_itemParam.player, PlayerAvatarAnimationData.CostumeType.Normal);
		}

		
		if (_itemParam.player != null)
		{
			_userNameLabel.text = _itemParam.player.name;
		}

		if (_itemParam.team != null)
		{
			_teamNameLabel.text = _itemParam.team.fullName;
			_leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(_itemParam.team.GetLeagueId());
			_leagueIcon.gameObject.SetActive(true);
		}
		else
		{
			_teamNameLabel.text = Localization.instance.Get("friend_list_no_team_name");
			// The icon is hidden here and shown again when a reused row later gets a team.
			_leagueIcon.gameObject.SetActive(false);
		}

		// The elapsed time is measured from DateTimeUtil.Now. Example: a last access 20 days ago
		// gives TotalDays 20 > 14 and the limit text; 3 days ago gives the gap string instead.
		var timeSpan = DateTimeUtil.Now - _itemParam.lastAccessdAt;

		if (timeSpan.TotalDays > _friendLastAccessdLimitDays)
		{
			_loginLabel.text = Localization.instance.Get("friend_last_accessd_limit_over");
		}
		else
		{
			_loginLabel.text = DateTimeUtil.ParseToGapString(timeSpan);
		}

		// Exactly one group becomes active, chosen by the ListType the constructor set.
		_friendButtons.SetActive(this._itemParam.listType == FriendListItemParam.ListType.Friend);
		_recieveRequestButtons.SetActive(this._itemParam.listType == FriendListItemParam.ListType.RecieveRequest);
		_sendRequestButtons.SetActive(this._itemParam.listType == FriendListItemParam.ListType.SendRequest);

		// The training and favourite sprites are refreshed only for friends; request rows leave
		// them as they were.
		if (this._itemParam.listType == FriendListItemParam.ListType.Friend)
		{
			UpdateTrainingAndCollectionButtonSprite();

			//ファボ処理を一瞬でできるようにする設計になったので、このメソッドでボタンをdisableにはしない
			EnableFavoriteButtonImmediate();

			UpdateFavoriteButtonSprite();
		}
	}

	private void OnTapDetailButton()
	{
		// Every constructor stores onDetail, so this works for all three list types, provided the
		// caller passed one.
		this._itemParam.OnDetail();
	}

	private void OnTapMailButton()
	{
		this._itemParam.OnMail();
	}

	private void OnTapRemoveFriendButton()
	{
		this._itemParam.OnRemoveFriend();
	}

	private void OnTapRejectRequestButton()
	{
		this._itemParam.OnRejectRequest();
	}

	private void OnTapAcceptRequestButton()
	{
		this._itemParam.OnAcceptRequest();
	}

	private void OnTapCancelSendRequestButton()
	{
		this._itemParam.OnCancelRequest();
	}

	//練習対戦とファボ登録状態の表示用ボタンということでボタンにサウンドを持たせています
	private void OnTapTrainingAndCollectionButton()
	{
		// The row passes itself so the callback can flip the param's flag and then call
		// UpdateTrainingAndCollectionButtonSprite.
		this._itemParam.OnChangeTrainingAndCollectionStatus(this);
	}

	public void UpdateTrainingAndCollectionButtonSprite()
	{
		// Reads the status flag from the current param, so SetUp or a tap callback must have set
		// it first.
		if(this._trainingAndCollectionButtonSprite != null)
		{
			this._trainingAndCollectionButtonSprite.spriteName =
				_itemParam.trainingAndCollectionStatus ? "training_and_collection_on" : "training_and_collection_off";
			this._trainingAndCollectionButtonSprite.MakePixelPerfect();
		}
	}

	private void OnTapFavoriteButton()
	{
		// The favourite callback gets this row so it can call DisableFavoriteButton,
		// UpdateFavoriteButtonSprite and the Enable methods.
		this._itemParam.OnChangeFavoriteStatus(this);
	}

	public void UpdateFavoriteButtonSprite()
	{
		if(this._favoriteButtonSprite != null)
		{
			this._favoriteButtonSprite.spriteName = itemParam.isFavoriteFriend ? "favorite_on" : "favorite_off";
			this._favoriteButtonSprite.MakePixelPerfect();
		}
	}

	//API通信前に一旦disabledにして、通信後に再びenabledにして（失敗したら再びdisabled）という処理で連続タップの防止に利用します
	public void DisableFavoriteButton()
	{
		if(this._favoriteButton != null)
		{
			this._favoriteButton.IsEnabled = false;
		}
	}

	public void EnableFavoriteButtonImmediate()
	{
		if(this._favoriteButton != null)
		{
			this._favoriteButton.IsEnabled = true;
		}
	}

	//DisableFavoriteButtonを通信直前ではなく、OnTapFavoriteButtonの直後に行うようになったため、
	// ①通信エラー後②通信成功後の両方でコールバック内でDisabledにされているボタンをEnableにしないといけない。
	// ただ、②の直後はdisabled=>enabledの処理をやめた方が見た目がすっきりするため①のみ現在の処理を行うと決めました。
	// そのため、0.25秒待ってからenabledにする処理を作りました
	public void EnableFavoriteButtonWithDelay()
	{
		// Invoke finds the method by its name string, so renaming EnableFavoriteButtonImmediate
		// breaks this without a compile error.
		this.Invoke("EnableFavoriteButtonImmediate", 0.25f);
	}

	//itemParamのhoge?というアクセスだとnullアクセスエラーになる場合があるので明記しています
	public class FriendListItemParam : ListItemParam
	{
		public enum ListType
		{
			Friend,
			RecieveRequest,
			SendRequest,
		}

		/// <summary>
		/// Only the delegates and data for the type chosen by the constructor are filled in; the
		/// rest stay null, which is why each On method checks for null.
		/// </summary>
		private OnDetailButton _onDetail;
		private OnMailButton _onMail;
		private OnFriendListDelegate _onRemoveFriend;
		private OnReceiveRequestListDelegate _onRejectRequest;
		private OnReceiveRequestListDelegate _onAcceptRequest;
		private OnSendRequestListDelegate _onCancelRequest;
		private UserFriendData _friendData = null;
		private ReceivedUserFriendRequestData _receivedData = null;
		private SendUserFriendRequestData _sendData = null;

		private OnChangeTrainingAndCollectionStatusButton _onChangeTrainingAndCollectionStatus;
		private OnChangeFavoriteStatusButton _onChangeFavoriteStatus;

		public UserMinimumData user { get; private set; }

		public TeamMinimumData team { get; private set; }

		public AppealPlayerData player { get; private set; }

		/// <summary>
		/// These two flags have public setters so tap callbacks can change them; outside the friend
		/// constructor they stay false.
		/// </summary>
		public bool trainingAndCollectionStatus { get; set; }

		public bool isFavoriteFriend { get; set; }

		public long id { get; private set; }

		public DateTime lastAccessdAt { get; private set; }

		public DateTime createdAt { get; private set; }

		public DateTime updateAt { get; private set; }

		public ListType listType { get; private set; }

		public FriendListItemParam(UserFriendData data,
		                           OnDetailButton onDetail,
		                           OnMailButton onMail,
		                           OnFriendListDelegate onRemoveFriend,
		                           OnChangeTrainingAndCollectionStatusButton onChangeTrainingAndCollectionStatus,
		                           OnChangeFavoriteStatusButton onChangeFavoriteStatus,
		                           Action<object> onSelect = null,
		                           object val = null) : base(val, onSelect)
		{
			// user must be non-null here, since lastAccessdAt is read from it below; the same
			// holds for the other two constructors.
			this.user = data.targetUser;
			this.team = data.targetUserTeam;
			this.player = data.targetPlayer;
			this._friendData = data;
			// Both flags start from the friend data, and only this constructor reads them.
			this.trainingAndCollectionStatus = this._friendData.GetPairTrainingAndCollectionStatus();
			this.isFavoriteFriend = this._friendData.IsFavoriteFriend();

			this._onDetail = onDetail;
			this._onMail = onMail;
			this._onRemoveFriend = onRemoveFriend;
			this._onChangeTrainingAndCollectionStatus = onChangeTrainingAndCollectionStatus;
			this._onChangeFavoriteStatus = onChangeFavoriteStatus;

			this.id = data.id;
			this.lastAccessdAt = this.user.lastAccessedAt;
			this.createdAt = data.createdAt;
			this.updateAt = data.updatedAt;
			this.listType = ListType.Friend;
		}

		public FriendListItemParam(ReceivedUserFriendRequestData data,
		                           OnDetailButton onDetail,
		                           OnReceiveRequestListDelegate onReject,
		                           OnReceiveRequestListDelegate onAccept,
		                           Action<object> onSelect = null,
		                           object val = null) : base(val, onSelect)
		{
			// A received request shows the sender, and its reject and accept callbacks both
			// receive the original request data.
			this.user = data.fromUser;
			this.team = data.fromUserTeam;
			this.player = data.fromPlayer;
			this._receivedData = data;

			this._onDetail = onDetail;
			this._onRejectRequest = onReject;
			this._onAcceptRequest = onAccept;

			this.id = data.id;
			this.lastAccessdAt = this.user.lastAccessedAt;
			this.createdAt = data.createdAt;
			this.updateAt = data.updatedAt;
			this.listType = ListType.RecieveRequest;
		}

		public FriendListItemParam(SendUserFriendRequestData data,
			                       OnDetailButton onDetail,
			                       OnSendRequestListDelegate onCancel,
			                       Action < object > onSelect = null,
			                       object val = null) : base(val, onSelect)
		{
			// A sent request shows its target user, and only the cancel callback is stored.
			this.user = data.targetUser;
			this.team = data.targetUserTeam;
			this.player = data.targetPlayer;
			this._sendData = data;
			
			this._onDetail = onDetail;
			this._onCancelRequest = onCancel;
			
			this.id = data.id;
			this.lastAccessdAt = this.user.lastAccessedAt;
			this.createdAt = data.createdAt;
			this.updateAt = data.updatedAt;
			this.listType = ListType.SendRequest;
		}

		public void OnDetail()
		{
			if (this._onDetail != null)
			{
				// Passes the player's id, so player must be non-null whenever a detail callback
				// was given.
				this._onDetail(this.player.id);
			}
		}

		public void OnMail()
		{
			if (this._onMail != null)
			{
				// Passes the user's id and display name together.
				this._onMail(this.user.id, this.user.name);
			}
		}

		public void OnRemoveFriend()
		{
			if (this._onRemoveFriend != null)
			{
				// Passes the stored friend data; in the two request modes it is null and so is the
				// callback.
				this._onRemoveFriend(this._friendData);
			}
		}

		public void OnRejectRequest()
		{
			if (this._onRejectRequest != null)
			{
				this._onRejectRequest(this._receivedData);
			}
		}

		public void OnAcceptRequest()
		{
			if (this._onAcceptRequest != null)
			{
				this._onAcceptRequest(this._receivedData);
			}
		}

		public void OnCancelRequest()
		{
			if (this._onCancelRequest != null)
			{
				this._onCancelRequest(this._sendData);
			}
		}

		public void OnChangeTrainingAndCollectionStatus(FriendListItem friendItem)
		{
			if(this._onChangeTrainingAndCollectionStatus != null)
			{
				this._onChangeTrainingAndCollectionStatus(friendItem);
			}
		}

		public void OnChangeFavoriteStatus(FriendListItem friendItem)
		{
			if(this._onChangeFavoriteStatus != null)
			{
				this._onChangeFavoriteStatus(friendItem);
			}
		}

		/// <summary>
		/// Each delegate's argument matches what the On method above passes: ids, the stored data
		/// object, or the row itself.
		/// </summary>
		public delegate void OnDetailButton(long playerId);

		public delegate void OnMailButton(long userId, string userName);

		public delegate void OnFriendListDelegate(UserFriendData friendData);

		public delegate void OnReceiveRequestListDelegate(ReceivedUserFriendRequestData receivedData);

		public delegate void OnSendRequestListDelegate(SendUserFriendRequestData sendData);

		public delegate void OnChangeTrainingAndCollectionStatusButton(FriendListItem friendItem);

		public delegate void OnChangeFavoriteStatusButton(FriendListItem friendItem);
	}
}
