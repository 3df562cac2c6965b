/*
 * Holds the signed-in user's client-side state as a lazily created singleton that extends
 * UserLargeData: players, items, game items, extensions, cuties, skill books, team, game schedule,
 * tutorial progress, event cheers and assorted UI preferences. Server results arrive through the
 * Update* and AddOrUpdate* methods. These either replace a whole list, usually turning null or
 * empty input into an empty list, or upsert single records found by an id. Screens read the state
 * back through getters and the Get*, Is*, Has* and Check* queries. Some values live outside the
 * object: the token and world id are mirrored into PlayerPrefs and a compressed file, position and
 * practice choices sit only in PlayerPrefs, and the serif and neighbor lists are static, so they
 * outlast Clear and Initialize. Current physical, the daily stamina-recovery reset and the next
 * game-list refresh time are recomputed from stored timestamps on every read, against
 * DateTimeUtil.Now and the MasterDataManager day boundaries.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Util;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Obtero.Models.Data.Response;
using GameStateData = Obtero.Models.State.GameState.GameDetailData;
using Obtero.Models.Data.Request;
using Obtero.Logic;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Inherits the raw user fields (id, playerId, teamId, physical, createdAt, userCutieId and
	/// others) from UserLargeData and layers caches, lookups and derived values on top of them.
	/// </summary>
	public class MyUserData : UserLargeData
	{
		#region Constant

		/// <summary>
		/// Serves as a file name in two places: it goes through JsonExporter.GetFilePath for reads
		/// and writes, and it is passed straight to TextFileUtil.DeleteDocumentDirectoryFile for
		/// deletion.
		/// </summary>
		public const string tokenDataFileName = "token";
		public const string worldDataFileName = "world";
		public const float defaultPollingTimeInterval = 30f;

		#endregion

		#region Variable

		/// <summary>
		/// Backing store for Instance; Clear and Initialize set it to null so that the next access
		/// builds a fresh object.
		/// </summary>
		private static MyUserData _instance;

		public int _adCount = -1;     // 現在の動画広告視聴数
		public int _adTotal = 10;     // 一日の最大動画広告の視聴数
		public string advertisingId;
		public bool advertisingTrackingEnabled;
		/// <summary>
		/// These two are static, so unlike the instance fields they keep their values when Clear or
		/// Initialize swaps the singleton.
		/// </summary>
		public static string getIAPDate;
		public static int getIAPTime = 0;

		/// <summary>
		/// Replaced as a whole through the players setter or UpdatePlayersData; single records are
		/// read and changed through the DataUtil helpers in GetPlayer, RemovePlayer and
		/// UpdatePlayer.
		/// </summary>
		private List<PlayerLargeData> _players;
		/// <summary>
		/// Starts as null and is kept sorted by avatarId once set. UpdateUnlockedAvatars must run
		/// before unlockedAvatars, AddOrUpdateUnlockedAvatars or CheckUnlockedAvatar, because each
		/// of them dereferences this list.
		/// </summary>
		private List<UserUnlockedAvatarLargeData> _unlockedAvatars;
		private bool _isUnreadTeamTimeline = false;

		/// <summary>決済を行うサーバーのID。Apple用の値です</summary>
		public string billingServerID = "2";

		// Polling
		public float pollingTimeInterval = defaultPollingTimeInterval;
		/// <summary>
		/// Stays at DateTimeUtil.Null until the remainStaminaRecoveryCount setter first runs, and
		/// the daily reset in the getter is skipped while it holds that value.
		/// </summary>
		private DateTime _remainStaminaRecoveryCountUpdatedAt = DateTimeUtil.Null;
		/// <summary>
		/// Starts as an empty list rather than null, so GetCurrentGameItemEquipmentSet can be
		/// called before the server has sent any sets.
		/// </summary>
		private List<UserGameItemEquipmentSetData> _userGameItemEquipmentSetList = new List<UserGameItemEquipmentSetData>();

		// Mail:
		private MailData _mailData;

		// News:
		private NewsData _newsData;

		// GameList:
		private GameReadData _gameReadData;
		/// <summary>
		/// Unlike the mail, news and game read caches, this one is not loaded in the constructor;
		/// eventReadData loads it on first access.
		/// </summary>
		private EventReadData _eventReadData;
		/// <summary>
		/// Public field behind gameListResponse. Writing it directly skips the gameIndex sort, the
		/// nextGame rebinding and the _updateGameDate recompute that the property setter performs.
		/// </summary>
		public GameListResponse _gameListResponse;

		// BalType
		private int _remainStaminaRecoveryCount = 0;

		// FriendRequest
		private int _friendRequestReceivedCount = 0;
		/// <summary>
		/// The two friend request counters are written only by UpdateFriendRequestsCount, which
		/// clamps negative input to 0.
		/// </summary>
		private int _friendRequestSentCount = 0;

		// UserItem == GachaItem
		private ReadData _gotItems;
		/// <summary>
		/// Never null after construction, because the constructor and UpdateUserItemData always
		/// pass a list through the userItems setter.
		/// </summary>
		private List<UserItemLargeData> _userItems;
		/// <summary>
		/// Null until UpdateUserGameItemData runs. GetUserItemByType, CountUserGameItems,
		/// GetMyEquippedItemsData and UpdateGameItemEquip iterate it without a null check;
		/// GetBestUserGameItem does check.
		/// </summary>
		private List<UserGameItemLargeData> _userGameItems = null;
		/// <summary>
		/// Null until UpdateUserExtensions runs; GetExtensionHavingAmount, RemoveUserExtension and
		/// AddOrUpdateUserExtension all dereference it.
		/// </summary>
		private List<UserExtensionLargeData> _userExtensions;
		private List<UserAvatarItemEquipmentSetData> _userAvatarItemEquipmentSetList = new List<UserAvatarItemEquipmentSetData>();
		private List<UserPhraseLargeData> _userPhrases = null;
		/// <summary>
		/// A positive value means the user is past the beginner league; IsInFarmLeague tests
		/// exactly that.
		/// </summary>
		private int _farmLeagueId = 0;
		/// <summary>
		/// SetLockedIds can replace these three with null references. AddOrUpdateIds then recreates
		/// the list, and each IsLocked* method treats a null list as "nothing locked".
		/// </summary>
		private List<long> _lockedUserGameItemIds = new List<long>();
		private List<long> _lockedUserExtensionIds = new List<long>();
		private List<long> _lockedUserSkillBookIds = new List<long>();

		/// <summary>
		/// Null until the matching Update* method runs; those methods turn null or empty input into
		/// a new empty list.
		/// </summary>
		private List<UserCutieLargeData> _userCuties = null;
		private List<UserUnlockedCutieData> _unlockCuties = null;

		private List<UserCutieGrowthItemData> _cutieGrowthItems = null;
		private UserCutieGrowthItemProgressData _userCutieGrowthItemProgress = null;
		private List<UserCutieCureItemData> _cutieCureItems = null;
		private List<UserCutieUtilityItemData> _cutieUtilityItems = null;
		/// <summary>
		/// Each record is identified by the pair skillBookId and removedLeagueId, so one skill book
		/// can appear once per removed league.
		/// </summary>
		private List<UserSkillBookData> _skillBooks = null;
		/// <summary>
		/// Static, so the serif list is shared across instances and is not reset by Clear or
		/// Initialize.
		/// </summary>
		private static List<CutieSerifData> _cutieSerifDatas = new List<CutieSerifData>();

		//PasswordPublishWarning
		private bool _isCachedPublishedPassword = false;                  //該当日にパスワード設定変換ダイアログが表示されていたらtrue、表示されていなければfalse

		//UserNeighbors
		private static List<UserNeighborLargeData> _userNeighbors = new List<UserNeighborLargeData>();

		/// <summary>
		/// While this is null, both GetUserAdVideo overloads return null; AddOrUpdateUserAdVideo
		/// creates the list on first insert.
		/// </summary>
		private List<UserAdVideoData> _userAdVideos = null;
		#endregion

		#region Private Constructor

		/// <summary>
		/// Only reachable through Instance, Initialize or the Instance setter. Each construction
		/// reloads the mail, news, game and got-item read states from their local caches.
		/// </summary>
		private MyUserData()
		{
			isLoggedIn = false;
			isLoggingIn = false;

			session = string.Empty;

			// This goes through the userItems setter, which runs UpdateGotItemStatus. The list is
			// empty here, so nothing reaches _gotItems, which is loaded only below; any non-empty
			// list sent through that setter needs _gotItems loaded first.
			userItems = new List<UserItemLargeData>();
			// The players setter skips the achievement check for an empty list, so nothing is
			// triggered during construction.
			players = new List<PlayerLargeData>();

			_mailData = MailData.LoadMailFromCache();
			_newsData = NewsData.LoadNewsFromCache();
			_gameReadData = GameReadData.LoadGameFromCache();
			_gotItems = ReadData.Load("gotItems");

			shownTodayNews = false;

			// Gift
			giftExclusionCategories = new List<Const.GiftCategory>();
			giftSortOrder = Const.SortOrder.Descending;

			// Friend
			friendListFilterParam = new FriendListFilterWindow.Param();
			friendListSort = new SortUtil.SortInfo(Const.SortType.Login, Const.SortOrder.Descending);

			// Collection
			collectionFriendWishListFilterParam = new CollectionFriendWishListFilterWindow.SceneParam();
			collectionWishlistSort = new SortUtil.SortInfo(Const.SortType.CollectionRequest, Const.SortOrder.Descending);
		}

		#endregion

		#region UserLargeData

		public bool isLoggedIn
		{
			get;
			set;
		}
		public bool isLoggingIn
		{
			get;
			set;
		}

		public string session
		{
			get;
			set;
		}

		/// <summary>○現在の動画広告視聴数</summary>
		public int GetAdCount
		{
			get
			{
				return _adCount;
			}
			set
			{
				_adCount = value;
			}
		}

		/// <summary>○一日の最大動画広告の視聴数</summary>
		public int GetAdTotal
		{
			get
			{
				return _adTotal;
			}
			set
			{
				_adTotal = value;
			}
		}

		/// <summary>
		///	○PlayerPrefsにトークンがない時、保存ファイルからトークンを取る
		/// </summary>
		public string token
		{
			// Every read reaches PlayerPrefs, and on a miss it reads the compressed token file;
			// nothing is cached on the object.
			get
			{
				return GetToken();
			}
			set
			{
				SaveToken(value);
			}
		}

		/// <summary>
		/// Each read goes through GetWorldId, so the value is read from PlayerPrefs (or the world
		/// file) on every access.
		/// </summary>
		public int worldId
		{
			get
			{
				return GetWorldId();
			}
			set
			{
				SaveWorldId(value);
			}
		}

		/// <summary>
		/// ○世界データを返す
		/// "world"を取れない場合は「null」を返す
		/// </summary>
		public WorldData currentWorld
		{
			get
			{
				// Resolves in three steps: no master worlds gives null; an unset id (0 or below)
				// gives the master's default world; otherwise a linear search by id runs, and null
				// is returned when no world matches.
				List<WorldData> worlds = MasterDataManager.worlds;
				if (worlds == null || worlds.Count == 0)
				{
					return null;
				}
				if (worldId <= 0)
				{
					// GetWorldId returns 0 when neither PlayerPrefs nor the file holds a world id,
					// so a user who never picked a world lands here.
					return MasterDataManager.GetWorld(string.Empty);
				}
				foreach (WorldData world in worlds)
				{
					// worldId is re-read from PlayerPrefs on each iteration, because the property
					// does not cache its value.
					if (world.id == worldId)
					{
						return world;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// ○世界名前を取る、世界の名前は「スターリーグ, ドリームリーグ」
		/// </summary>
		public string worldName
		{
			get
			{
				// currentWorld is evaluated twice, once for the check and once for the name. When
				// no world resolves, a fixed placeholder string is returned instead of a name.
				if (currentWorld == null)
				{
					return "未選擇世界";
				}
				return currentWorld.name;
			}
		}

		public int cumulativeLoginDaysCount
		{
			get;
			set;
		}

		/// <summary>
		/// ○初心者保護期間の終了日時
		/// </summary>
		public DateTime beginnerEndAt
		{
			get
			{
				// With the campaign function enabled, an account created at 10:00 on day 1 stays a
				// beginner until 10:00 on day 8. With it disabled, the end time equals createdAt,
				// so isBeginner is false from the start.
				return ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Beginner_Limited_Campaign) ? createdAt.AddDays(7) : createdAt;
			}
		}

		/// <summary>
		/// ○初心者保護期間か
		/// </summary>
		public bool isBeginner
		{
			get
			{
				return DateTimeUtil.Now < beginnerEndAt;
			}
		}

		/// <summary>
		/// ○ユーザ自分のデータを「PlayerLargeData」で返す
		/// </summary>
		[JsonIgnore]
		public PlayerLargeData mainPlayer
		{
			get
			{
				// Finds the inherited playerId in _players and returns null when the players list
				// has not been loaded yet.
				return GetPlayer(playerId);
			}
		}
		
		
		/// <summary>
		/// 練習試合する選手を返す
		/// </summary>
		[JsonIgnore]
		public PlayerLargeData practicePlayer
		{
			get
			{
				PlayerLargeData player = null;
				// The id is stored as a string. Int64.Parse throws if the stored text is not a
				// valid 64-bit integer.
				if (PlayerPrefs.HasKey("kwt_practice_player_id"))
				{
					string playerIdStr = PlayerPrefs.GetString("kwt_practice_player_id");
					long playerId = Int64.Parse(playerIdStr);
					player = GetPlayer(playerId);
				}
				// Covers both a missing key and a stored id whose player no longer exists in
				// _players.
				if (player == null)
				{
					player = mainPlayer;
				}
				return player;
			}
			set
			{
				// サーバー側でmainPlayerの存在チェックしてないので厄介、クライアント側でチェックしなければならない
				long playerId = value == null || GetPlayer(value.id) == null ? mainPlayer.id : value.id;
				// The comparison uses the getter, which already falls back to mainPlayer. Choosing
				// the main player while no key is stored therefore writes nothing, and reads still
				// resolve to the main player.
				if (practicePlayer.id != playerId)
				{
					PlayerPrefs.SetString("kwt_practice_player_id", playerId.ToString());
					PlayerPrefs.Save();
				}
			}
		}

		[JsonIgnore]
		public Const.FieldingPositionType gachaDrawPositionType
		{
			get
			{
				// The stored int is cast straight back to the enum. Without a stored key, the main
				// player's own fielding position is returned, which needs players to be loaded.
				if (PlayerPrefs.HasKey("kwt_draw_gacha_position_type"))
				{
					int positionInt = PlayerPrefs.GetInt("kwt_draw_gacha_position_type");
					return (Const.FieldingPositionType)positionInt;
				}
				return mainPlayer.fieldingPositionType;
			}

			set
			{
				// None stands in for "no key stored". Setting None on a fresh install therefore
				// writes nothing, and the getter keeps returning the main player's position.
				Const.FieldingPositionType currentPostion = Const.FieldingPositionType.None;
				if (PlayerPrefs.HasKey("kwt_draw_gacha_position_type"))
				{
					currentPostion = (Const.FieldingPositionType)PlayerPrefs.GetInt("kwt_draw_gacha_position_type");
				}

				if (currentPostion != value)
				{
					PlayerPrefs.SetInt("kwt_draw_gacha_position_type", (int)value);
					PlayerPrefs.Save();
				}
			}
		}

		public void RegisterGachaDrawPositionType()
		{
			// Seeds the stored position from the main player only once; a value that is already
			// saved is never overwritten here.
			if (!PlayerPrefs.HasKey("kwt_draw_gacha_position_type"))
			{
				PlayerPrefs.SetInt("kwt_draw_gacha_position_type", (int)mainPlayer.fieldingPositionType);
				PlayerPrefs.Save();
			}
		}

		[JsonIgnore]
		public Const.FieldingPositionType cutieSkillBookPositionType
		{
			get
			{
				// Uses the same scheme as gachaDrawPositionType under its own PlayerPrefs key, so
				// the two choices are independent.
				if (PlayerPrefs.HasKey("kwt_cutie_skill_book_position_type"))
				{
					int positionInt = PlayerPrefs.GetInt("kwt_cutie_skill_book_position_type");
					return (Const.FieldingPositionType)positionInt;
				}
				return mainPlayer.fieldingPositionType;
			}

			set
			{
				Const.FieldingPositionType currentPostion = Const.FieldingPositionType.None;
				if (PlayerPrefs.HasKey("kwt_cutie_skill_book_position_type"))
				{
					currentPostion = (Const.FieldingPositionType)PlayerPrefs.GetInt("kwt_cutie_skill_book_position_type");
				}

				if (currentPostion != value)
				{
					PlayerPrefs.SetInt("kwt_cutie_skill_book_position_type", (int)value);
					PlayerPrefs.Save();
				}
			}
		}

		public void RegisterCutieSkillBookPositionType()
		{
			// Same one-time seeding as RegisterGachaDrawPositionType, for the skill book position
			// key.
			if (!PlayerPrefs.HasKey("kwt_cutie_skill_book_position_type"))
			{
				PlayerPrefs.SetInt("kwt_cutie_skill_book_position_type", (int)mainPlayer.fieldingPositionType);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// ○チームデータ、もしは「null」
		/// </summary>
		[JsonIgnore]
		public TeamLargeData team
		{
			get;
			set;
		}

		/// <summary>
		/// ○プライベートチームの管理者かどうかを判断
		/// </summary>
		[JsonIgnore]
		public bool isPrivateLeader
		{
			get
			{
				if (team == null)
				{
					return false;
				}
				// True only when the team is private, has an admin at all, and that admin is this
				// user's inherited id.
				return team.isPrivate && (team.adminUserId.HasValue) && team.adminUserId == id;
			}
		}

		/// <summary>
		/// ○自分プレイヤーのデータ
		/// </summary>
		[JsonIgnore]
		public List<PlayerLargeData> players
		{
			get
			{
				return _players;
			}
			set
			{
				// The incoming list itself is stored rather than copied, so later changes the
				// caller makes to it show up here.
				_players = value;
				if (_players != null && _players.Count > 0)
				{
					// A bulk replacement runs the rank achievement check with null; a null or
					// empty list skips the check.
					AchievementManager.Instance.CheckRankAchievement(null);
				}
			}
		}
		public PlayerLargeData GetPlayer(long id)
		{
			return DataUtil.GetByLongId(id, _players);
		}
		public void RemovePlayer(PlayerLargeData player)
		{
			// Removal goes through DataUtil.RemoveByLongId on the current list; no achievement
			// check runs.
			DataUtil.RemoveByLongId(player, _players);
		}
		public void UpdatePlayer(PlayerLargeData player)
		{
			// Replaces through DataUtil.ReplaceByLongId and then runs the rank achievement check
			// for that player.
			DataUtil.ReplaceByLongId(player, _players);
			AchievementManager.Instance.CheckRankAchievement(player);
		}
		public void UpdatePlayer(PlayerNormalData playerNormal)
		{
			// Merges into the held record only; a null argument or an id that is not held is
			// ignored, so this overload never adds a player.
			if (playerNormal == null)
			{
				return;
			}
			PlayerLargeData player = GetPlayer(playerNormal.id);
			if (player == null)
			{
				return;
			}
			player.Merge(playerNormal);
			AchievementManager.Instance.CheckRankAchievement(player);
		}
		public void UpdatePlayer(PlayerMinimumData playerMinimum)
		{
			// Same merge-only rule as the PlayerNormalData overload, but without the rank
			// achievement check.
			if (playerMinimum == null)
			{
				return;
			}
			PlayerLargeData player = GetPlayer(playerMinimum.id);
			if (player == null)
			{
				return;
			}
			player.Merge(playerMinimum);
		}

		/// <summary>
		/// アバターの解放状態の情報
		/// </summary>
		[JsonIgnore]
		public List<UserUnlockedAvatarLargeData> unlockedAvatars
		{
			// Getterのみ提供する。
			// 変更はUpdate処理で行う。そうしないとタイムセール中のオススメ機能誤表示バグになり得る。
			get
			{
				// 防御的コピー
				return new List<UserUnlockedAvatarLargeData>(_unlockedAvatars);
			}
		}
		public void UpdateUnlockedAvatars(List<UserUnlockedAvatarLargeData> avatars)
		{
			// Null input keeps the previous list. Otherwise the caller's list object is stored and
			// sorted in place, so the caller sees it reordered.
			if (avatars != null)
			{
				_unlockedAvatars = avatars;
				SortUnlockedAvatars();
			}
		}
		/// <summary>
		/// アバター情報を更新する。
		/// 問い合わせした課金情報と現在保持している課金情報でマージし更新する用途。
		/// </summary>
		/// <param name="avatars"></param>
		public void AddOrUpdateUnlockedAvatars(List<UserUnlockedAvatarLargeData> avatars)
		{
			if (avatars == null)
			{
				return;
			}

			// Example: held avatars [1, 5] and input [5', 3] give [1, 3, 5'] after the sort.
			// Existing entries are matched by avatarId, not by record id.
			foreach (var avatar in avatars)
			{
				var index = _unlockedAvatars.FindIndex(data => data.avatarId == avatar.avatarId);
				if (index < 0)
				{
					// 未所持
					_unlockedAvatars.Add(avatar);
				}
				else
				{
					// 所持済み
					_unlockedAvatars[index] = avatar;
				}
			}

			SortUnlockedAvatars();
		}
		private void SortUnlockedAvatars()
		{
			// Ascending by avatarId, so readers of unlockedAvatars always get the same order
			// whichever update method ran last.
			_unlockedAvatars.Sort((a, b) => a.avatarId - b.avatarId);
		}
		public bool CheckUnlockedAvatar(int avatarId)
		{
			// A linear search by avatarId over the held list; it does not look at any expiry.
			return _unlockedAvatars.Find(data => data.avatarId == avatarId) != null;
		}

		/// <summary>
		/// ○チームタイムライン未読フラグ
		/// </summary>
		public bool isUnreadTeamTimeline
		{
			get
			{
				return _isUnreadTeamTimeline;
			}
			set
			{
				_isUnreadTeamTimeline = value;
			}
		}

		public MailData mailData
		{
			get
			{
				// Reloads from the local cache whenever the field is null, so this getter never
				// hands out a null it could fill.
				if (_mailData == null)
				{
					_mailData = MailData.LoadMailFromCache();
				}
				return _mailData;
			}
		}

		public NewsData newsData
		{
			get
			{
				// Same lazy reload from the local cache as mailData.
				if (_newsData == null)
				{
					_newsData = NewsData.LoadNewsFromCache();
				}
				return _newsData;
			}
		}

		public bool shownTodayNews
		{
			get;
			set;
		}

		public GameReadData gameReadData
		{
			get
			{
				// Loaded in the constructor as well; this covers the case where it has since
				// become null.
				if (_gameReadData == null)
				{
					_gameReadData = GameReadData.LoadGameFromCache();
				}
				return _gameReadData;
			}
		}

		public EventReadData eventReadData
		{
			get
			{
				if (_eventReadData == null)
				{
					// The only one of the read-state caches that is first loaded here rather than
					// in the constructor.
					_eventReadData = EventReadData.LoadFromCache();
				}
				return _eventReadData;
			}
		}

		/// <summary>
		/// 選択中のゲーム
		/// </summary>
		public GameStateData selectedGame { get; set; }

		/// <summary>
		/// GameListResponseと一致する配列でキャッシュするやつ
		/// </summary>
		public List<GameStateData> gameDetailDatas { get; set; }

		/// <summary>
		/// next_gameが指定されている時にはこれに保存してる
		/// </summary>
		public virtual GameMinimumData nextGame { get; set; }

		/// <summary>
		/// ○ユーザ自分のゲーム情報
		///	ゲーム参加しない時、もしはゲーム情報を取れないの時、「null」を返す
		/// /api/gameでロードする
		/// setterでgameListInvalidateTimeを更新する
		/// </summary>
		public virtual GameListResponse gameListResponse
		{
			get
			{
				return _gameListResponse;
			}
			set
			{
				// A null value skips the sort and the nextGame rebinding but is still stored, and
				// the refresh time is still recomputed.
				if (value != null)
				{
					// 念のためにgameIndexでソートをしておく
					value.games.Sort((a, b) => a.gameIndex - b.gameIndex);

					// Points nextGame at the matching game object from the new response, so it
					// reflects the fresh status. Without a match, the old object is kept.
					if (nextGame != null)
					{
						var data = value.games.Find(m => m.id == nextGame.id);
						if (data != null)
						{
							nextGame = data;
						}
					}
				}

				_gameListResponse = value;
				// Has to run after the field is stored, because GetNextUpdateTime reads
				// gameListResponse. For a null response this gives the next day boundary, capped
				// at 60 minutes from now.
				_updateGameDate = GetNextUpdateTime();
			}
		}

		/// <summary>
		/// ○更新するゲーム情報する日付
		/// </summary>
		public virtual DateTime _updateGameDate { get; private set; }

		/// <summary>
		/// ○ゲームを再取得するか確認する
		/// </summary>
		/// <returns>true:再取得する, false:再取得しない</returns>
		public bool IsGameListUpdate()
		{
			// The checks run in a fixed order: users still in the first tutorial never refetch,
			// kicked-out phases never refetch, a missing response always refetches, and otherwise
			// the stored refresh time decides.
			if (!Instance.IsPassedTutorial())
			{
				Debug.Log("In Tutorial");
				return false;
			}

			if (Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.TeamKickout) ||
				 Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FarmKickout) ||
				 Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FarmExpiredKickout))
			{
				Debug.Log("Is Kickout");
				return false;
			}

			// UpdateUserTeamData clears the response when the team changes, so a team switch
			// triggers a refetch on the next check.
			if (gameListResponse == null)
			{
				return true;
			}

			if (DateTimeUtil.Now >= _updateGameDate)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// gameListResponseがが取れない場合はMasterDataManager.nextBeginningTimeOfDateをゲーム情報を更新する日付にする
		/// </summary>
		/// <returns>ゲーム情報を再取得する日付</returns>
		public DateTime GetNextUpdateTime()
		{
			// Starts from the next day boundary, moves to the draw-lots time before matching, then
			// pulls earlier to the nearest per-game milestone, and finally caps the result at 60
			// minutes from now.
			var nextDate = MasterDataManager.nextBeginningTimeOfDate;
			if (gameListResponse != null)
			{
				switch (gameListResponse.scheduleStatus)
				{
					case GameData.ScheduleStatus.BeforeMatching:
						nextDate = MasterDataManager.drawLotsTimeOfDate;
						break;
					default:
						break;
				}

				// limitDate carries over between loop iterations. An EndGame game leaves it at
				// whatever an earlier game set, so such a game adds no new milestone of its own.
				var limitDate = MasterDataManager.nextBeginningTimeOfDate;
				if (gameListResponse.games != null && gameListResponse.games.Count > 0)
				{
					var games = gameListResponse.games;
					foreach (var game in games)
					{
						switch (game.gameStatus)
						{
							case GameData.GameStatus.BeforeDecideStartingMember:
								limitDate = game.announceStarterAt;
								break;
							case GameData.GameStatus.AfterDecideStartingMember:
								limitDate = game.playAt;
								break;
							case GameData.GameStatus.PlayInning:
								limitDate = game.startInningAt;
								break;
							case GameData.GameStatus.WaitingInning:
								limitDate = game.startInningAt;
								break;
							case GameData.GameStatus.WaitingDeploy:
								limitDate = game.GetUpdateAt();
								break;
							case GameData.GameStatus.EndGame:
								//不定期なので特に長さ条件の代入はしない
								break;
						}

						// The earliest time wins. Example: next day boundary in 5 h and one game
						// announcing its starters in 2 h gives 2 h, before the 60-minute cap.
						if (limitDate < nextDate)
						{
							nextDate = limitDate;
						}
					}
					// During Koshien, the game with the highest gameIndex decides: if it has ended
					// and is not the final, its GetUpdateAt time becomes a candidate.
					if (MasterDataManager.currentSeason.isKoshienOpen)
					{
						int maxIndex = 0;
						foreach (var game in games)
						{
							if (maxIndex < game.gameIndex)
							{
								maxIndex = game.gameIndex;
							}
						}
						// Found by the highest gameIndex rather than by list position, although
						// the setter already sorts the list by gameIndex.
						var lastGame = games.Find(m => m.gameIndex == maxIndex);
						if (lastGame.gameStatus == GameData.GameStatus.EndGame && !lastGame.IsKoshienFinalGame())
						{
							limitDate = lastGame.GetUpdateAt();
						}
					}
					if (limitDate < nextDate)
					{
						nextDate = limitDate;
					}
				}
			}
			var MaxMinutes = 60;
			// Example: a candidate 3 h away becomes now plus 60 minutes, while one 20 minutes away
			// is kept as it is.
			if ((nextDate - DateTimeUtil.Now).TotalMinutes > MaxMinutes)				// ゲーム情報はN分更新する
			{
				nextDate = DateTimeUtil.Now.AddMinutes(MaxMinutes);
			}
			return nextDate;
		}

		public GameData GetInSessionShowcaseGame()
		{
			// Assumes gameListResponse has been loaded; the response is dereferenced without a
			// null check.
			var games = gameListResponse.interleagueShowcaseGames;
			return GetInSessionGame(games);
		}

		public GameData GetInSessionGame (List<GameData> games)
		{
			// 配列の一番前が最後のゲーム
			foreach (var game in games)
			{
				// Returns the first game, in list order, whose status has not reached EndGame.
				if (game.gameStatus < GameData.GameStatus.EndGame)
				{
					return game;
				}
			}

			// ゲームが見つからなかったら最後を返還
			if (games.Count > 0)
			{
				// Every game has ended, so the last element of the list is returned; an empty list
				// gives null.
				return games[games.Count - 1];
			}

			return null;
		}

		public GameData GetInSessionGameCheckTime()
		{
			// Reads the regular games, while the showcase variant below reads
			// interleagueShowcaseGames; both assume a loaded response.
			var games = gameListResponse.games;
			return GetInSessionGameCheckTime(games);
		}

		public GameData GetInSessionShowcaseGameCheckTime()
		{
			var games = gameListResponse.interleagueShowcaseGames;
			return GetInSessionGameCheckTime(games);
		}

		public GameData GetInSessionGameCheckTime (List<GameData> games)
		{
			// A null or empty list gives null, and a single game is returned whatever its state.
			if (games != null && games.Count > 0)
			{
				// 配列の一番後ろから初めて時間を比較する
				if (1 == games.Count)
				{
					return games[0];
				}

				//Mathf.Maxで、配列管理外にアクセスした時の値をガードする
				for (int i = Mathf.Max(games.Count - 1, 1); 0 <= i; --i)
				{
					GameData game = games[i];
					if (game.IsAlreadyOpenGame())
					{
						return game;
					}
					GameData beforeGame = 0 < i ? games[i - 1] : null;
					if (beforeGame != null)
					{
						if (!beforeGame.IsAlreadyOpenGame())
						{
							continue;
						}
						// The earlier game stays current while its status is before WaitingDeploy
						// or DateTimeUtil.Now is before its GetEndAt time.
						if (beforeGame.gameStatus < GameData.GameStatus.WaitingDeploy
                            || DateTimeUtil.Now < beforeGame.GetEndAt())
						{
							return beforeGame;
						}
					}
					// Reached when the earlier game has finished, or at index 0 where there is no
					// earlier game.
					return game;
				}
			}

			return null;
		}

		public bool IsAllGameEnd()
		{
			// Gives false as soon as one game is not finished or its result has not been shown; an
			// empty games list gives true.
			var games = gameListResponse.games;

			foreach (var game in games)
			{
				// ゲームが終了していない
				if (game.gameStatus < GameData.GameStatus.WaitingDeploy)
				{
					return false;
				}

				// 結果表示が完了しているか
				//ゲーム結果の表示に失敗した時ハラオチする不具合を対応(isShowCompleteは応答が返ってこなくて保存しない場合がある)
				if (game.gameStatus >= GameData.GameStatus.WaitingDeploy && !Instance.gameReadData.IsShownCompleteGame(game) && game.currentInning < 9)
				{
					return false;
				}
			}

			return true;
		}

		public bool isExistUnreadCollectionWishlist
		{
			get;
			set;
		}

		public TeamBandDetailData teamBand { get; set; }

		public bool HasTeamBand()
		{
			if (teamBand != null)
			{
				// A band exists only while the current time is strictly before expiredAt; no band
				// gives false.
				return DateTimeUtil.Now < teamBand.expiredAt;
			}
			return false;
		}

		public List<TeamEventCheerDetailData> teamEventCheers { get; set; }

		public Dictionary<TeamEventCheerLargeData.Type, TeamEventCheerDetailData> activeTeamEventCheers
		{
			get
			{
				// Rebuilt on every access. The result holds one entry per cheer type, the enabled
				// cheer with the highest ratio, and it is empty when nothing is enabled.
				Dictionary<TeamEventCheerLargeData.Type, TeamEventCheerDetailData> list = new Dictionary<TeamEventCheerLargeData.Type, TeamEventCheerDetailData>();

				if (teamEventCheers != null && teamEventCheers.Count > 0)
				{
					foreach (var cheer in teamEventCheers)
					{
						if (cheer.IsEnable())
						{
							if (!list.ContainsKey(cheer.type))
							{
								list[cheer.type] = cheer;
							}
							// 処理からして倍率違いが来ることを想定しているが、実際には来ないはず。
							else if (list[cheer.type].ratio < cheer.ratio)
							{
								list[cheer.type] = cheer;
							}
						}
					}
				}

				return list;
			}
		}

		public TeamEventCheerDetailData GetTeamEventCheer(TeamEventCheerLargeData.Type type = TeamEventCheerLargeData.Type.TeamEventCheer)
		{
			// Returns null when no enabled cheer of the type exists; on equal ratios the first one
			// in list order is kept.
			TeamEventCheerDetailData cheer = null;
			if (teamEventCheers != null && teamEventCheers.Count > 0)
			{
				foreach (var eventCheer in teamEventCheers)
				{
					if (eventCheer.type == type)
					{
						if (eventCheer.IsEnable()) 
						{
							// 処理からして倍率違いが来ることを想定しているが、実際には来ないはず。
							if (cheer == null || cheer.ratio < eventCheer.ratio)
							{
								cheer = eventCheer;
							}
						}
					}
				}
			}
			return cheer;
		}

        public TeamEventCheerDetailData GetTeamEventCheer(string type)
		{
			switch (type)
			{
				// This wire name is mapped by hand; every other string must spell an enum member
				// name exactly.
				case "rank_improvement":
					return GetTeamEventCheer(TeamEventCheerLargeData.Type.RankImprovement);
				default:
					TeamEventCheerDetailData detailData;
					try
					{
						// Enum.Parse is case-sensitive here, and an unknown name throws. The catch
						// logs the error and falls back to the plain TeamEventCheer type, so the
						// caller still gets a usable lookup.
						detailData = GetTeamEventCheer((TeamEventCheerLargeData.Type)Enum.Parse(typeof(TeamEventCheerLargeData.Type), type));
					}
					catch (Exception e)
					{
						Debug.LogError("TeamEventCheerLargeData.Type  Exception:" + e);
						detailData = GetTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventCheer);
					}
					return detailData;
			}
		}

		public void AddOrUpdateTeamEventCheer(TeamEventCheerLargeData teamEventCheer)
		{
			// The input is always copied into a fresh detail object through Merge. The type check
			// picks the Merge overload that can take detail-only fields.
			TeamEventCheerDetailData detail = new TeamEventCheerDetailData();
			if (teamEventCheer is TeamEventCheerDetailData)
			{
				detail.Merge(teamEventCheer as TeamEventCheerDetailData);
			}
			else
			{
				detail.Merge(teamEventCheer);
			}

			if (teamEventCheers != null)
			{
				for (int i = 0; i < teamEventCheers.Count; ++i)
				{
					// Matches by id and replaces only the first hit before returning; with no hit,
					// the copy is appended.
					if (teamEventCheers[i].id == detail.id)
					{
						teamEventCheers[i] = detail;
						return;
					}
				}
				teamEventCheers.Add(detail);
			}
			else
			{
				// The first insert creates the list, so teamEventCheers is non-null from this call
				// on.
				teamEventCheers = new List<TeamEventCheerDetailData>();
				teamEventCheers.Add(detail);
			}
		}

		public bool HasTeamEventCheer()
		{
			// Only the TeamEventCheer type counts here; other cheer types do not make this true.
			return GetTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventCheer) != null;
		}

		public List<UserEventCheerLargeData> userEventCheers { get; set; }

		/// <summary>
		/// ○有効な個人カテゴリーのデータを取得する。
		/// </summary>
		/// <param name="type">個人カテゴリータイプ</param>
		/// <param name="ignoreExpiredAt">有効期限チェックを無効にする場合()</param>
		/// <returns></returns>
		public UserEventCheerLargeData GetEnableUserEventCheer(UserEventCheerLargeData.Type type, bool ignoreExpiredAt = false)
		{
			// With ignoreExpiredAt set, expired entries compete too, and the highest ratio of the
			// type wins; a null or empty list gives null.
			UserEventCheerLargeData cheer = null;
			if (userEventCheers != null && userEventCheers.Count > 0)
			{
				foreach (var eventCheer in userEventCheers)
				{
					if (eventCheer.type == type)
					{
						if (ignoreExpiredAt || eventCheer.IsEnable())
						{
							// 処理からして倍率違いが来ることを想定しているが、実際には来ないはず。
							if (cheer == null || cheer.ratio < eventCheer.ratio)
							{
								cheer = eventCheer;
							}
						}
					}
				}
			}
			return cheer;
		}

		public bool HasTeamMultiRaid()
		{
			// True if at least one raid is not expired; a null list gives false.
			if (teamMultiRaids != null)
			{
				foreach (var raid in teamMultiRaids)
				{
					if (!raid.IsExpired())
					{
						return true;
					}
				}
			}

			return false;
		}

		public TeamCorpsRaidEnemyData teamCorpsRaidBoss;

		public List<TeamMultiRaidLargeData> teamMultiRaids;

		public TeamEventFeverPointDetailData teamEventFeverPoint { get; set; }

		/// <summary>
		/// ギフト枚数を取ってくる
		/// </summary>
		public GiftCountResponse giftCount { get; set; }

		public bool hasGift { get; set; }

		public UserMeteorBossData userMeteorBossData;

		/// <summary>
		/// ○ギフトリストから除外するカテゴリー
		/// </summary>
		public List<Obtero.Const.GiftCategory> giftExclusionCategories { get; set; }

		/// <summary>
		/// ○ギフトリストのソート
		/// </summary>
		public Const.SortOrder giftSortOrder { get; set; }

		/// <summary>
		/// ○フレンドリストフィールター設定
		/// </summary>
		public FriendListFilterWindow.Param friendListFilterParam { get; set; }

		/// <summary>
		/// ○フレンドリストソート設定
		/// </summary>
		public SortUtil.SortInfo friendListSort { get; set; }

		/// <summary>
		/// ○コレクション依頼リストソートの状態を保存
		/// </summary>
		public SortUtil.SortInfo collectionWishlistSort	{ get; set; }

		/// <summary>
		/// ○図鑑お気に入りリストのフィールタリングの状態を保存
		/// </summary>
		public CollectionFriendWishListFilterWindow.SceneParam collectionFriendWishListFilterParam { get; set; }
		#endregion

		public static MyUserData Instance
		{
			get
			{
				// Lazily creates the singleton on first read. The setter can install any instance,
				// including null, which makes the next read build a new one.
				if (_instance == null)
				{
					_instance = new MyUserData();
				}

				return _instance;
			}
			set { _instance = value; }
		}

		public static void Clear()
		{
			// Only the instance reference is dropped; the static serif and neighbor lists keep
			// their contents.
			_instance = null;
		}

		//NetworkResponse.Fieldと同じメソッド。
		public static MyUserData Initialize()
		{
			// Same as Clear followed by a read of Instance, so the caller gets the freshly built
			// object back at once.
			_instance = null;
			return Instance;
		}

		#region BalType
		public override int physical
		{
			get
			{
				// Stored physical is a snapshot taken at physicalUpdatedAt. The current value adds
				// one point per physicalRecoverySpeed seconds elapsed since then, capped at
				// maxPhysical.
				int currentPhysical = base.physical;
				int recoverySpeed = physicalRecoverySpeed;
				DateTime updatedAt = physicalUpdatedAt;

				// At or above the cap, the stored value is returned unchanged, so an over-cap
				// value from the server is kept rather than clipped.
				if (currentPhysical >= maxPhysical)
				{
					return currentPhysical;
				}

				double pastSec = DateTimeUtil.Now.Subtract(updatedAt).TotalSeconds;
				// Example: stored 5, max 10, speed 300 s, and 1000 s elapsed gives 1000 / 300 = 3
				// (truncated), so 8 is returned; 2000 s elapsed gives 6, which is capped to 10.
				int recoveredPhysical = (int)(pastSec / recoverySpeed);

				int retPhysical = currentPhysical + recoveredPhysical;
				if (retPhysical > maxPhysical)
				{
					retPhysical = maxPhysical;
				}

				return retPhysical;
			}
			set
			{
				// Writes the raw snapshot; UpdatePhysical pairs this with a new timestamp so the
				// getter does not count old elapsed time again.
				base.physical = value;
			}
		}

		/// <summary>
		/// ○残りの体力回復回数を取得
		/// </summary>
		/// <value>The remain stamina recovery count.</value>
		public int remainStaminaRecoveryCount
		{
			get
			{
				// The daily reset happens inside this getter: once the last write is older than
				// the start of the current day, the count is refilled to maxStaminaRecoveryCount
				// and the stamp moves to that day start.
				if (!DateTimeUtil.IsNullDate(_remainStaminaRecoveryCountUpdatedAt))
				{
					DateTime lastBeginTime = MasterDataManager.lastBeginningTimeOfDate; //最終日時の初め
					// Example: written yesterday at 23:00, read today after the day boundary, the
					// count becomes the max and the stamp becomes today's boundary, so the reset
					// fires once per day.
					if (_remainStaminaRecoveryCountUpdatedAt < lastBeginTime)
					{
						_remainStaminaRecoveryCount = maxStaminaRecoveryCount;
						_remainStaminaRecoveryCountUpdatedAt = lastBeginTime;
					}
				}

				return _remainStaminaRecoveryCount;
			}
			set
			{
				// Every write stamps the current time, which arms the daily reset check in the
				// getter.
				_remainStaminaRecoveryCount = value;
				_remainStaminaRecoveryCountUpdatedAt = DateTimeUtil.Now;
			}
		}

		public int maxStaminaRecoveryCount
		{
			get;
			set;
		}

		/// <summary>
		/// ○体力と体力復帰時間の更新
		/// </summary>
		/// <param name="physical">体力量</param>
		/// <param name="physicalUpdatedAt">体力更新時間</param>
		public void UpdatePhysical(int physical, DateTime physicalUpdatedAt)
		{
			// Both writes go to base fields; after this call, the physical getter recomputes
			// recovery from the new snapshot and time.
			this.physical = physical;
			this.physicalUpdatedAt = physicalUpdatedAt;
		}
		#endregion

		#region FriendRequest
		/// <summary>
		/// ○フレンドリクェスト来たカウント
		/// </summary>
		public int friendRequestReceivedCount
		{
			get
			{
				return _friendRequestReceivedCount;
			}
		}

		/// <summary>
		/// ○送ったフレンドリクェスト数
		/// </summary>
		public int friendRequestSentCount
		{
			get
			{
				return _friendRequestSentCount;
			}
		}

		#endregion

		#region ユーザーアイテム
		[JsonIgnore]
		public List<UserItemLargeData> userItems
		{
			get
			{
				return _userItems;
			}
			// Every assignment marks all held item ids as got, so the collection state follows
			// whole-list refreshes.
			private set
			{
				_userItems = value;
				UpdateGotItemStatus();
			}
		}
		[JsonIgnore]
		public List<UserGameItemLargeData> userGameItems 
		{
			get 
			{
				return _userGameItems;
			} 
			private set 
			{
				_userGameItems = value;
			} 
		}
		public List<UserExtensionLargeData> userExtensions
		{
			get
			{
				return _userExtensions;
			}
			private set
			{
				_userExtensions = value;
			}
		}
		public int GetExtensionHavingAmount(Const.ElementalAttribute elementalAttribute)
		{
			// Counts matching records rather than summing any amount field; each extension is a
			// separate record.
			return _userExtensions.FindAll(m => m.elementalAttribute == elementalAttribute).Count;
		}

		public UserExtensionLargeData RemoveUserExtension(long userExtensionId)
		{
			// Returns the removed extension, or null when the id is not held; List.Remove with
			// null simply returns false.
			var userServant = _userExtensions.Find(m => m.id == userExtensionId);
			_userExtensions.Remove(userServant);

			return userServant;
		}

		/// <summary>
		/// ○ユーザートークンの保存
		/// PlayerPrefsと保存ファイルの両方にトークンを保存する
		/// </summary>
		public void SaveToken(string token)
		{
			// The token is written to both PlayerPrefs and a compressed file, so GetToken can
			// recover it from the file if PlayerPrefs loses the key.
			PlayerPrefs.SetString("kwt_token", token);
			PlayerPrefs.Save();
			// 「iOSのPlayerPrefsの値が、クリアをしても残る」という対策。
			var path = JsonExporter.GetFilePath(tokenDataFileName);
			TextFileUtil.WriteTextToCompressFile(path, token);
		}

		public void DeleteToken()
		{
			// Clears both stores, so the next GetToken returns string.Empty.
			PlayerPrefs.DeleteKey("kwt_token");
			PlayerPrefs.Save();
			TextFileUtil.DeleteDocumentDirectoryFile(tokenDataFileName);
		}

		/// <summary>
		/// ○ユーザートークンを取る
		/// 「PlayerPref」で、「kwt_token」がないの場合、保存ファイルからトークンを取る
		/// ※ どちらもないの場合は、「string.Empty」を返す
		/// </summary>
		/// <returns>The token.</returns>
		private string GetToken()
		{
			// PlayerPrefs is checked first. On a miss, the file is read and copied back into
			// PlayerPrefs, so later reads skip the file.
			if (PlayerPrefs.HasKey("kwt_token"))
			{
				return PlayerPrefs.GetString("kwt_token");
			}

			var path = JsonExporter.GetFilePath(tokenDataFileName);
			if (TextFileUtil.IsExist(path))
			{
				var token = TextFileUtil.ReadTextFromCompressFile(path);
				PlayerPrefs.SetString("kwt_token", token);
				PlayerPrefs.Save();
				return token;
			}

			return string.Empty;
		}

		/// <summary>
		/// ○ユーザー世界idの保存
		/// PlayerPrefsと保存ファイルの両方に世界idを保存する
		/// </summary>
		public void SaveWorldId(int worldId)
		{
			// Mirrors SaveToken: the world id goes to PlayerPrefs as an int and to the world file
			// as decimal text.
			PlayerPrefs.SetInt("kwt_world", worldId);
			PlayerPrefs.Save();
			// 「iOSのPlayerPrefsの値が、クリアをしても残る」という対策。
			var path = JsonExporter.GetFilePath(worldDataFileName);
			TextFileUtil.WriteTextToCompressFile(path, worldId.ToString());
		}

		public void DeleteWorldId()
		{
			PlayerPrefs.DeleteKey("kwt_world");
			PlayerPrefs.Save();
			// After this call, GetWorldId returns 0 and currentWorld resolves through the
			// default-world path.
			TextFileUtil.DeleteDocumentDirectoryFile(worldDataFileName);
		}

		/// <summary>
		/// ○世界のIDを取る
		/// 「PlayerPref」で、「kwt_world」がないの場合、保存ファイルから世界IDを取る
		/// ※ どちらもないの場合は、「0」を返す
		/// </summary>
		/// <returns>世界ID</returns>
		private int GetWorldId()
		{
			if (PlayerPrefs.HasKey("kwt_world"))
				return PlayerPrefs.GetInt("kwt_world");

			var path = JsonExporter.GetFilePath(worldDataFileName);
			if (TextFileUtil.IsExist(path))
			{
				// int.Parse throws if the file holds anything other than decimal integer text.
				var world = int.Parse(TextFileUtil.ReadTextFromCompressFile(path));
				PlayerPrefs.SetInt("kwt_world", world);
				PlayerPrefs.Save();
				return world;
			}

			// 0 means no world stored, which currentWorld treats as "use the default world".
			return 0;
		}

		/// <summary>
		/// ○ユーザーアイテムくださいIdで、ユーザーアイテム情報を返す
		/// </summary>
		/// <returns>ユーザー</returns>
		/// <param name="itemId">アイテムId</param>
		public UserItemLargeData GetUserItemByItemId(int itemId)
		{
			//ユーザーアイテムを回る
			foreach (var userItem in userItems)
			{
				// Returns the first record for the item id, or null if none is held.
				if (itemId == userItem.itemId)
				{
					return userItem;
				}
			}
			//もしは、何も返さない
			return null;
		}

		/// <summary>
		/// アイテムカテゴリからユーザーの持つアイテム一覧を返す
		/// </summary>
		/// <param name="category">アイテムカテゴリ</param>
		/// <returns>検索結果</returns>
		public List<UserItemLargeData> GetUserItemByCategory(ItemData.Category category)
		{
			return _userItems.FindAll(delegate(UserItemLargeData item)
			{
				// Filters on the master category through userItem.item and returns a new list.
				return item.item.category == category;
			});
		}

		public int CountUserItems(ItemData.Category category)
		{
			// Sums havingAmount across the category. Example: records holding 2 and 3 give 5.
			int count = 0;
			List<UserItemLargeData> userItems = GetUserItemByCategory(category);
			foreach (var userItem in userItems)
			{
				count += userItem.havingAmount;
			}
			return count;
		}

		public int GetItemHavingAmount(int itemId)
		{
			UserItemLargeData userItem = GetUserItemByItemId(itemId);
			// An item that is not held counts as 0 rather than null.
			return userItem != null ? userItem.havingAmount : 0;
		}

		public List<UserItemBase> GetUserItemByType(ItemBase.ItemType itemType, bool excludeInitial = false)
		{
			List<UserItemBase> results = new List<UserItemBase>();

			// Game-item types are looked up in _userGameItems and every other type in _userItems;
			// both are filtered by the master type.
			if(itemType.IsGameItem())
			{
				var userGameItems = _userGameItems;
				if (excludeInitial)
				{
					// FindAll builds a new list, so dropping the initial items never changes the
					// held lists.
					userGameItems = userGameItems.FindAll(m => m.isInitialItem == false);
				}

				foreach (var userItem in userGameItems)
				{
					if (userItem.masterData.type == itemType)
					{
						results.Add(userItem);
					}
				}
			}
			else
			{
				var userItems = _userItems;
				if(excludeInitial)
				{
					userItems = userItems.FindAll(m => m.isInitialItem == false);
				}

				foreach (var userItem in userItems)
				{
					if (userItem.masterData.type == itemType)
					{
						results.Add(userItem);
					}
				}
			}

			return results;
		}

		public List<UserItemBase> GetCanSellUserItemByType(ItemBase.ItemType itemType)
		{
			// Sellable here means of the given type and not an initial item.
			return GetUserItemByType(itemType, true);
		}

		private void UpdateGotItemStatus()
		{
			// Marks every held item id as got in _gotItems, skipping ids that are already marked.
			foreach (UserItemLargeData userItem in _userItems)
			{
				if (!IsGotItem(userItem.itemId))
				{
					_gotItems.Read(userItem.itemId);
				}
			}
		}

		/// <summary>
		/// ユーザーアイテムを追加する(既に持っていたら、更新する)
		/// </summary>
		/// <param name="userItem">ユーザーアイテム</param>
		public void AddOrUpdateUserItem(UserItemLargeData userItem)
		{
			if (userItem == null)
			{
				return;
			}
			// A positive amount replaces the record with the same itemId or appends it; zero or
			// less removes every record with that itemId.
			if (userItem.havingAmount > 0)
			{
				int index = _userItems.FindIndex(item => item.itemId == userItem.itemId);
				if (index != -1)
				{
					_userItems[index] = userItem;
				}
				else
				{
					_userItems.Add(userItem);
				}
			}
			else
			{
				_userItems.RemoveAll(item => item.itemId == userItem.itemId);
			}

			// The got mark is set even when the item was just removed, so the collection keeps
			// items the user no longer holds.
			if (!IsGotItem(userItem.itemId))
			{
				_gotItems.Read(userItem.itemId);
			}
		}

		public void AddOrUpdateUserItem(List<UserItemLargeData> userItemList, bool updateCollection = false)
		{
			// A null or empty list is a no-op; each element goes through the single-item upsert in
			// order.
			if (userItemList == null || userItemList.Count <= 0)
			{
				return;
			}

			foreach (var userItem in userItemList)
			{
				AddOrUpdateUserItem(userItem);
			}
		}

		/// <summary>
		/// ○アルバムの図鑑開封を確認する
		/// </summary>
		/// <param name="itemId">アイテムId</param>
		/// <returns>開封の場合は「true」、未開封の場合は「false」</returns>
		public bool IsGotItem(int itemId)
		{
			// Reads the got-item record loaded from the "gotItems" cache in the constructor.
			return _gotItems.HasRead(itemId);
		}

		#endregion

		#region ユーザーゲームアイテム

		public UserGameItemLargeData GetUserGameItem(long id)
		{
			// Looks the record up through DataUtil.GetByLongId on the current game item list.
			return DataUtil.GetByLongId<UserGameItemLargeData>(id, _userGameItems);
		}
		public UserGameItemLargeData GetBestUserGameItem(int gameItemId)
		{
			// Gathers every held copy of the game item and then keeps the one with the highest
			// GetHigherSkillLevel; returns null when none is held.
			List<UserGameItemLargeData> list = new List<UserGameItemLargeData>();

			if (_userGameItems != null)
			{
				foreach (UserGameItemLargeData item in _userGameItems)
				{
					if (item.gameItemId == gameItemId)
					{
						list.Add(item);
					}
				}
			}

			// スキルレベルが最も高いものを選ぶ
			UserGameItemLargeData best = null;
			foreach (UserGameItemLargeData item in list)
			{
				// The comparison is strict, so among copies with equal skill levels the first one
				// in list order wins.
				if (best == null || best.GetHigherSkillLevel() < item.GetHigherSkillLevel())
				{
					best = item;
				}
			}

			return best;
		}

		public bool AddOrUpdateUserGameItem(UserGameItemLargeData userGameItem)
		{
			// 追加か更新
			if(!DataUtil.ReplaceByLongId<UserGameItemLargeData>(userGameItem, _userGameItems))
			{
				_userGameItems.Add (userGameItem);
				return true;
			}
			return false;
		}

		public List<UserGameItemLargeData>  AddOrUpdateUserGameItems (List<UserGameItemLargeData> userGameItems)
		{
			// Returns null for null or empty input; otherwise returns a list of only the newly
			// added items, which can be empty when every input was an update.
			if (userGameItems == null || userGameItems.Count <= 0)
				return null;

			List<UserGameItemLargeData> outData = new List<UserGameItemLargeData>();
			foreach (var userGameItem in userGameItems)
			{
				if (AddOrUpdateUserGameItem(userGameItem))
				{
					outData.Add(userGameItem);
				}
			}
			return outData;
		}

		public int CountUserGameItems(long gameItemId)
		{
			// Counts records, one per owned copy, and needs _userGameItems to be loaded.
			return userGameItems.FindAll(ugi => ugi.gameItemId == gameItemId).Count;
		}

		public void RemoveUserGameItem(long userGameItemId)
		{
			// Removes by record id, not by master gameItemId.
			_userGameItems.RemoveAll(delegate (UserGameItemLargeData item) {
				return item.id == userGameItemId;
			});
		}

		/// <summary>
		/// ユーザーのエクステンションを追加する(既に持っていたら、更新する)
		/// </summary>
		public void AddOrUpdateUserExtension(UserExtensionLargeData userExtension)
		{
			// Same upsert as AddOrUpdateUserGameItem, but the caller is not told whether the
			// extension was new.
			if (!DataUtil.ReplaceByLongId(userExtension, _userExtensions))
			{
				_userExtensions.Add(userExtension);
			}
		}

		#endregion

		#region 装備アイテム

		public void ResetMyEquippedAvaterItem()
		{
			// Needs mainPlayer to be resolvable, which means players must be loaded.
			mainPlayer.equippedItem.ResetAvatarItem();
		}

		public PlayerAvatarAnimationData GetMyAvatarAnimationData()
		{
			return PlayerAvatarAnimationData.Create(mainPlayer, PlayerAvatarAnimationData.CostumeType.Normal);
		}

		public void UpdateGameItemEquip(List<UserGameItemLargeData> updateUserGameItems, List<PlayerLargeData> players)
		{
			// Everything is unequipped first, so any game item missing from the update list ends
			// up unequipped once the update is merged.
			foreach (var userGameItem in userGameItems)
			{
				userGameItem.isEquipped = false;
				userGameItem.priority = 0;
			}

			// Only the updated items come from the server; their isEquipped and priority values
			// become the new state.
			AddOrUpdateUserGameItems(updateUserGameItems);

			UpdatePlayersData(players);

			// The current equipment set's item list is rebuilt from the equipped updates, so it
			// matches the items after this call.
			UserGameItemEquipmentSetData currentEquipItemSet = GetCurrentGameItemEquipmentSet();
			currentEquipItemSet.userItems = new List<UserEquipmentSetGameItemData>();

			foreach (var updateUserGameItem in updateUserGameItems)
			{
				if (updateUserGameItem.isEquipped)
				{
					UserEquipmentSetGameItemData equipItem = new UserEquipmentSetGameItemData();
					equipItem.priority = updateUserGameItem.priority;
					equipItem.userGameItemId = updateUserGameItem.id;
					currentEquipItemSet.userItems.Add(equipItem);
				}
			}
		}

		public UserEquippedItemsData GetMyEquippedItemsData(int priority = 1)
		{
			// Each of the three slots gets the first equipped item of that type at the given
			// priority, or null when there is none.
			List<UserGameItemLargeData> list = userGameItems.FindAll(m => m.isEquipped && m.priority == priority);

			return new UserEquippedItemsData(
				list.Find(m => m.gameItem.type == ItemBase.ItemType.Bat)
				, list.Find(m => m.gameItem.type == ItemBase.ItemType.Glove)
				, list.Find(m => m.gameItem.type == ItemBase.ItemType.Spike)
				);
		}

		public List<UserGameItemLargeData> GetMyAllEquippedItemsDataList(bool excutePrioritySort = false)
		{
			// Reads through Instance rather than this object, which matters only if more than one
			// MyUserData exists.
			List<UserGameItemLargeData> items = Instance.userGameItems.FindAll(m => m.isEquipped);

			// 優先度1～3、次いでスロットData.Category.Bat/Glove/Spike順でソートする
			if (excutePrioritySort)
			{
				// Example: priority 1 Glove, priority 1 Bat and priority 2 Bat sort to priority 1
				// Bat, priority 1 Glove, priority 2 Bat.
				items.Sort((x, y) =>
					{
						if (x.priority != y.priority)
						{
							return x.priority.CompareTo(y.priority);
						}
						if (x.gameItem.type != y.gameItem.type)
						{
							// Bat and Glove are ordered explicitly so that Bat always comes first;
							// any other pair of types falls back to enum order.
							if (x.gameItem.type == ItemBase.ItemType.Glove && y.gameItem.type == ItemBase.ItemType.Bat)
							{
								return 1;
							}
							else if (x.gameItem.type == ItemBase.ItemType.Bat && y.gameItem.type == ItemBase.ItemType.Glove)
							{
								return -1;
							}
							else
							{
								return x.gameItem.type.CompareTo(y.gameItem.type);
							}
						}
						return 0;
					});
			}
			return items;
		}

		public void UpdateAvatarItemEquip(List<UserItemLargeData> updateUserItems, List<PlayerLargeData> players)
		{
			// 装備アイテムのみを解除
			foreach (var userItem in userItems)
			{
				// Only the AvatarItem category is unequipped; other categories keep their equipped
				// flag.
				ItemData item = userItem.item;
				if (item.category == ItemData.Category.AvatarItem)
				{
					userItem.isEquipped = false;
				}
			}

			// 先にローカルでアバターアイテムを初期状態に戻しておく
			ResetMyEquippedAvaterItem();

			// Passing false keeps the list overload's default; each item is upserted, or removed
			// when its amount is zero.
			AddOrUpdateUserItem(updateUserItems, false);
			UpdatePlayersData(players);

			UserAvatarItemEquipmentSetData currentEquipItemSet = GetCurrentAvatarItemEquipmentSet();
			// Like the game item version, the current avatar set is rebuilt from the equipped
			// entries of the update list.
			currentEquipItemSet.itemIds = new List<int>();
			foreach (var updateUserItem in updateUserItems)
			{
				if (updateUserItem.isEquipped)
				{
					currentEquipItemSet.itemIds.Add(updateUserItem.itemId);
				}
			}
		}

		//UserItemのアイテムタイプのUserItemデータを取ってくる
		public Dictionary<ItemBase.ItemType, UserItemLargeData> GetEquippedAvatarItem()
		{
			Dictionary<ItemBase.ItemType, UserItemLargeData> dic = new Dictionary<ItemBase.ItemType, UserItemLargeData>();

			foreach (ItemBase.ItemType itemType in ItemBase.avatarItemTypes)
			{
				// Every avatar item type gets a key, with null when nothing of that type is
				// equipped.
				UserItemLargeData userItem = _userItems.Find(m => (m.masterData.type == itemType && m.isEquipped));

				dic.Add(itemType, userItem); 
			}
			return dic;
		}

		public UserEquippedAvaterItemsData GetMyEquippedAvaterItemsData()
		{
			// Builds item and master pairs and then picks, for each of five slots, the equipped
			// avatar-category item, or null when none is equipped.
			List<UserItemMasterPair> pairList = GetUserItemMasterPairList();

			Dictionary<ItemBase.ItemType, UserItemMasterPair> dic = new Dictionary<ItemBase.ItemType, UserItemMasterPair>();

			ItemBase.ItemType[] typeList = new ItemBase.ItemType[] {
				ItemBase.ItemType.Cap,
				ItemBase.ItemType.Belt,
				ItemBase.ItemType.Face,
				ItemBase.ItemType.Uniform,
				ItemBase.ItemType.Emblem
			};

			foreach (ItemBase.ItemType type in typeList)
			{
				UserItemMasterPair pair = pairList.Find(m => m.masterData.type == type && m.userItemData.isEquipped == true && m.masterData.category == ItemData.Category.AvatarItem);
				dic.Add(type, pair);
			}

			// The constructor takes the slots in the order Cap, Face, Belt, Uniform, Emblem, which
			// differs from the order of typeList above.
			UserEquippedAvaterItemsData itemData = new UserEquippedAvaterItemsData(
				dic[ItemBase.ItemType.Cap], dic[ItemBase.ItemType.Face], dic[ItemBase.ItemType.Belt], dic[ItemBase.ItemType.Uniform], dic[ItemBase.ItemType.Emblem]);

			return itemData;
		}

		//UserItemDataとMasterDataManagerから探す部分を結合するクラスを作る
		public List<UserItemMasterPair> GetUserItemMasterPairList()
		{
			List<UserItemMasterPair> pairList = new List<UserItemMasterPair>();

			foreach (UserItemLargeData userItem in userItems)
			{
				// The master data comes from MasterDataManager.GetItem by itemId for every held
				// item.
				ItemData master = MasterDataManager.GetItem(userItem.itemId);

				pairList.Add(new UserItemMasterPair(userItem, master));
			}
			return pairList;
		}

		public List<UserGameItemEquipmentSetData> userGameItemEquipmentSetList { get { return _userGameItemEquipmentSetList; } }

		public void UpdateGameItemEquipmentSetList(List<UserGameItemEquipmentSetData> userGameItemEquipmentSetList)
		{
			// Null becomes an empty list, so the current-set lookup always has a list to search.
			// The list is then sorted in place.
			if (userGameItemEquipmentSetList == null)
			{
				userGameItemEquipmentSetList = new List<UserGameItemEquipmentSetData>();
			}

			_userGameItemEquipmentSetList = userGameItemEquipmentSetList;
			UserEquipmentSetExt.SortEquipmentSetList(_userGameItemEquipmentSetList);
		}

		public UserGameItemEquipmentSetData GetCurrentGameItemEquipmentSet()
		{
			// The choice of the current set is left to UserEquipmentSetExt.GetEquippedSet.
			return UserEquipmentSetExt.GetEquippedSet(_userGameItemEquipmentSetList);
		}

		public List<UserAvatarItemEquipmentSetData> userAvatarItemEquipmentSetList { get { return _userAvatarItemEquipmentSetList; } }

		public void UpdateAvatarItemEquipmentSetList(List<UserAvatarItemEquipmentSetData> userAvatarItemEquipmentSetList)
		{
			if (userAvatarItemEquipmentSetList == null)
			{
				userAvatarItemEquipmentSetList = new List<UserAvatarItemEquipmentSetData>();
			}

			_userAvatarItemEquipmentSetList = userAvatarItemEquipmentSetList;
			UserEquipmentSetExt.SortEquipmentSetList(_userAvatarItemEquipmentSetList);
		}

		public UserAvatarItemEquipmentSetData GetCurrentAvatarItemEquipmentSet()
		{
			return UserEquipmentSetExt.GetEquippedSet(_userAvatarItemEquipmentSetList);
		}

		#endregion

		#region データ
		public List<UserPhraseLargeData> userPhrases 
		{
			get 
			{
				return _userPhrases;
			} 
			set 
			{
				_userPhrases = value;
			} 
		}

		/// <summary>
		/// ○ユーザーのチームデータを取る
		/// </summary>
		/// <returns>The block-.</returns>
		public BlockMinimumData GetBlockData()
		{
			// Null without a team; otherwise the team's blockId is resolved through the master
			// data.
			return team != null ? MasterDataManager.GetBlockData(team.blockId) : null;
		}

		public List<BlockMinimumData> GetBlockDataList()
		{
			// league always resolves, to the team's league or to the beginner league, so the
			// master lookup runs with or without a team.
			return MasterDataManager.GetBlockDataList(league.id);
		}

		/// <summary>
		/// ○所属球団DataのgetterのStub。Stubの場合はnullを返却する。
		/// </summary>
		[JsonIgnore]
		public LeagueMinimumData league
		{
			get
			{
				// A user without a team is treated as belonging to the beginner league.
				return team != null ? team.block.league : MasterDataManager.GetBeginnerLeague();
			}
		}

		/// <summary>
		/// ○ユーザー所属のbeginnerLeague以降のfarmLeagueId
		/// </summary>
		public int farmLeagueId 
		{
			get 
			{
				return _farmLeagueId;
			} 
			set 
			{ 
				_farmLeagueId = value; 
			} 
		}

		/// <summary>
		/// ○ユーザー所属のbeginnerLeague以降かどうか
		/// </summary>
		public bool IsInFarmLeague()
		{
			// 0 (the default) or any negative value means not in a farm league.
			return _farmLeagueId > 0;
		}

		public void UpdateUserData(UserLargeData userData)
		{
			// Merge runs first, and then the listed fields are copied explicitly. The physical
			// assignment goes through the override setter to the base field.
			Merge(userData);

			teamId = userData.teamId;
			maxPhysical = userData.maxPhysical;
			physical = userData.physical;
			coin = userData.coin;
			gold = userData.gold;
			medal = userData.medal;
			physicalUpdatedAt = userData.physicalUpdatedAt;
			updatedAt = userData.updatedAt;
			createdAt = userData.createdAt;
			physicalRecoverySpeed = userData.physicalRecoverySpeed;
			userCode = userData.userCode;
			isAgreedPurchase = userData.isAgreedPurchase;
			maxPlayerAmount = userData.maxPlayerAmount;
			gachaPoint = userData.gachaPoint;
			inviterCode = userData.inviterCode;
			gachaVoucher = userData.gachaVoucher;
		}

		/// <summary>
		/// マイアイテムの情報を更新
		/// </summary>
		/// <param name="newItems">New items.</param>
		public void UpdateUserItemData(List<UserItemLargeData> newItems)
		{
			// Both branches go through the userItems setter, so the got-item marks are refreshed
			// from the new list.
			if (newItems == null)
			{
				userItems = new List<UserItemLargeData>();
			}
			else
			{
				userItems = newItems;
			}
		}

		/// <summary>
		/// Null becomes an empty list, which lets the methods that iterate _userGameItems without a
		/// null check run safely afterwards.
		/// </summary>
		public void UpdateUserGameItemData(List<UserGameItemLargeData> newItems)
		{
			if (newItems == null)
			{
				userGameItems = new List<UserGameItemLargeData>();
			}
			else
			{
				userGameItems = newItems;
			}
		}

		/// <summary>
		/// ○ユーザー所属データを更新する
		/// ※所属を切り替える時、更新した後の新しい所属データが必要する時、このメソッドを使う
		/// </summary>
		/// <param name="newTeamData">New team data.</param>
		public void UpdateUserTeamData(TeamLargeData newTeamData)
		{
			// The previous team id is kept so that a team change can be detected after the new
			// data is stored; null team data resets teamId to 0.
			int currentTeamId = teamId;

			team = newTeamData;
			teamId = (newTeamData != null) ? newTeamData.id : 0;

			//所属チームidが新しいチームIdと違うの場合、
			if (currentTeamId != teamId)
			{
				//タイムラインのチームIDを確認する
				TeamState teamState = StateManager.Instance.GetState<TeamState>();
				// On a team change, the team state's timeline re-checks the team id, and the game
				// list is cleared so IsGameListUpdate asks for a refetch.
				if (teamState != null)
				{
					teamState.timelineData.CheckTeamId(Instance.teamId);
				}
				//更新が必要だから、null
				gameListResponse = null;
			}
		}

		public void UpdatePlayersData(List<PlayerLargeData> newPlayers)
		{
			// Null is ignored and keeps the current players; a non-null list goes through the
			// players setter and its achievement check.
			if (newPlayers == null)
			{
				return;
			}
			players = newPlayers;
		}

		/// <summary>
		/// ユーザーの持ってるフレーズの更新
		/// </summary>
		/// <param name="newUserPhrases">UserPhraseDataのリスト</param>
		public void UpdateUserPhrases(List<UserPhraseLargeData> newUserPhrases)
		{
			userPhrases = newUserPhrases;
		}

		/// <summary>
		/// ユーザーの持ってるフレーズの更新
		/// </summary>
		/// <param name="newUserPhrases">UserPhraseDataのリスト</param>
		public bool UpdateUserPhrases(UserPhraseLargeData newUserPhrases)
		{
			// Replace only: an unknown phrase is logged and false is returned, and nothing is
			// appended.
			bool ret = DataUtil.ReplaceByLongId(newUserPhrases, _userPhrases);
			if (!ret)
			{
				Debug.LogError("Can not update user phrase: " + newUserPhrases.id);
			}
			return ret;
		}
		/// <summary>
		/// 体力完全回復時間を返す0時刻
		/// </summary>
		/// <returns></returns>
		public TimeSpan PhysicalFullRecoveryTime()
		{
			// Uses the stored snapshot, not the recomputed physical value, and subtracts the time
			// that has already elapsed.
			int currentPhysical = base.physical;
			int recoverySpeed = physicalRecoverySpeed;
			DateTime updatedAt = physicalUpdatedAt;

			double pastSec = DateTimeUtil.Now.Subtract(updatedAt).TotalSeconds;
			// Example: max 10, stored 5, speed 300 s and 1000 s elapsed gives 5 * 300 - 1000 = 500
			// s. The span turns negative once full recovery is already reached.
			return new TimeSpan(0, 0, (int)(((maxPhysical - currentPhysical) * recoverySpeed) - pastSec));
		}

		public void UpdateRemainStaminaRecoveryCount(int remainCount)
		{
			// これが無いとクライアントで負の値を保持してしまうので防ぐ
			if (remainCount < 0)
			{
				// Both branches assign through the property, so the update time is stamped as
				// well.
				remainStaminaRecoveryCount = 0;
			}
			else
			{
				remainStaminaRecoveryCount = remainCount;
			}
		}

		public void UpdateRemainStaminaRecoveryCount(int remainCount, int maxCount)
		{
			UpdateRemainStaminaRecoveryCount(remainCount);

			// これが無いとクライアントで負の値を保持してしまうので防ぐ
			if (maxCount < 0)
			{
				// The max is clamped the same way, and it is what the daily reset in
				// remainStaminaRecoveryCount refills to.
				maxStaminaRecoveryCount = 0;
			}
			else
			{
				maxStaminaRecoveryCount = maxCount;
			}
		}

		/// <summary>
		/// 自分のデータの拡張アイテムを更新
		/// </summary>
		/// <param name="newExtensions">New extensions.</param>
		public void UpdateUserExtensions(List<UserExtensionLargeData> newExtensions)
		{
			if (newExtensions == null)
			{
				// Null becomes an empty list, so the extension methods that dereference
				// _userExtensions work after this call.
				userExtensions = new List<UserExtensionLargeData>();
			}
			else
			{
				userExtensions = newExtensions;
			}
		}

		/// <summary>
		/// ○フレンドリクエストのカウントを更新
		/// </summary>
		/// <param name="sentCount">送ったフレンドリクエスト数</param>
		/// <param name="receivedCount">受け取ったフレンドリクエスト数</param>
		public void UpdateFriendRequestsCount(int sentCount, int receivedCount)
		{
			// Each count is clamped at 0 on its own.
			if (sentCount < 0)
			{
				_friendRequestSentCount = 0;
			}
			else
			{
				_friendRequestSentCount = sentCount;
			}

			if (receivedCount < 0)
			{
				_friendRequestReceivedCount = 0;
			}
			else
			{
				_friendRequestReceivedCount = receivedCount;
			}
		}

		/// <summary>
		/// ○プレイヤーデータ更新
		/// </summary>
		/// <param name="info">プレイヤーデータ</param>
		public void MergePlayingInfo(GamePlayingInfoData info)
		{
			//プレイヤーデータ更新
			mainPlayer.Merge(info.player);
		}

		public bool CheckMembersRequiredForGame ()
		{
			// Without a team, false is returned instead of asking the team.
			return team != null ? team.CheckMembersRequiredForGame () : false;
		}

		/// <summary>
		/// 最適なゲームアイテムと（もし何も持っていないかEventGameItemLargeDataがない場合はアイテムがnull、倍率が1.0fが返る）
		/// </summary>
		/// <param name="gameItemData">取得したゲームアイテムデータ</param>
		/// <param name="eventGameItemData">使用したEventGameItemLargeData</param>
		/// <param name="ratio">倍率</param>
		public void GetBestGameItemAndRatio(int eventId, Const.MinigameType minigameType, out GameItemData gameItemData, out EventGameItemLargeData eventGameItemData, out float ratio)
		{
			// Picks, across the event's game items, the owned copy whose skill-level ratio is
			// highest. With no owned item, the results are null items and a ratio of 1.0.
			float ratioMax = 1.0f;
			UserGameItemLargeData userGameItemData = null;
			EventGameItemLargeData eventGameItem = null;

			// イベントアイテムとスキル倍率の関係性
			var eventGameItems = MasterDataManager.GetEventGameItem(eventId);
			foreach (var item in eventGameItems)
			{
				// Only the best-skill copy of each game item takes part, as chosen by
				// GetBestUserGameItem.
				var userGI = GetBestUserGameItem(item.gameItemId);
				if (userGI == null)
				{
					continue;
				}

				// スキルLvの取得
				var lv = userGI.GetHigherSkillLevel();

				var effect = item.GetEffect<EventGameItemRatioAttrsData>();
				// The minigame filter applies only when a concrete type is asked for and the
				// effect lists allowed types; an empty or null list allows every type.
				if (minigameType != Const.MinigameType.None && effect.minigameTypes != null && effect.minigameTypes.Count > 0)
				{
					// 許可リストにない
					var available = effect.minigameTypes.Contains(minigameType);
					if (!available)
					{
						continue;
					}
				}

				// The skill level is 1-based, and levels beyond the table use its last entry.
				// Example: ratios [1.1, 1.2, 1.5] give 1.2 at level 2 and 1.5 at level 5.
				var i = lv - 1;
				var n = effect.skillRatios.Count;

				if (i >= n)
				{
					i = n - 1;
				}
				
				// 倍率設定なしなので倍率1.0扱い
				float r = 1.0f;
				// A negative index (level 0) or an empty ratio table keeps the default of 1.0.
				if (0 <= i && i < n)
				{
					r = effect.skillRatios[i];
				}

				// The first eligible item is always taken, even with a ratio below 1.0; later
				// items replace it only with a strictly higher ratio.
				if (userGameItemData == null || ratioMax < r)
				{
					ratioMax = r;
					userGameItemData = userGI;
					eventGameItem = item;
				}
			}

			gameItemData = userGameItemData != null ? userGameItemData.gameItem : null;
			eventGameItemData = eventGameItem;
			ratio = userGameItemData != null ? ratioMax : 1.0f;
		}

		#endregion
		#region Tutorial

		public UserTutorialPhaseLargeData userTutorialPhase { get; set; }

		public bool IsPassedTutorialPhase(TutorialPhaseLargeData.PhaseClass phaseClass)
		{
			// No phase record means the user is still in the first tutorial, so no phase counts as
			// passed.
			if (userTutorialPhase == null)
			{
				return false;
			}

			string phaseClassName = TutorialPhaseLargeData.GetPhaseClassName(phaseClass);
			// Walks the phases in their sorted order. Reaching the user's current phase first
			// means the target lies ahead (false); reaching a phase of the target class first
			// means it lies behind (true).
			foreach (TutorialPhaseLargeData phase in MasterDataManager.sortedTutorialPhases)
			{
				if (phase.id == userTutorialPhase.tutorialPhaseId)
				{
					return false;
				}
				else if (phaseClassName == phase.phaseClass)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass phaseClass)
		{
			if (userTutorialPhase == null)
			{
				return false;
			}

			// True only when the user's current phase belongs to the given class; an unknown phase
			// id gives false.
			TutorialPhaseLargeData phase = MasterDataManager.GetTutorialPhase(userTutorialPhase.tutorialPhaseId);
			if (phase == null)
			{
				return false;
			}
			return phase.phaseClass == TutorialPhaseLargeData.GetPhaseClassName(phaseClass);
		}

		public bool IsInFirstTutorial()
		{
			// A missing phase record is what marks a user who has not finished the first tutorial.
			return userTutorialPhase == null;
		}

		public bool IsInGameTutorial()
		{
			// Inside the FirstTimeGame phase, the flags split the steps: neither passed means the
			// game step, and game passed without gacha means the gacha step below.
			return IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame) && !userTutorialPhase.isPassedGacha && !userTutorialPhase.isPassedGame;
		}

		public bool IsInGachaTutorial()
		{
			return IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame) && !userTutorialPhase.isPassedGacha && userTutorialPhase.isPassedGame;
		}
		public bool IsPassedTutorial()
		{
			// Passing the FirstTimeGame phase is what counts as passing the tutorial, and
			// IsGameListUpdate gates the game list on it.
			return IsPassedTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame);
		}

		public bool IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass phaseClass)
		{
			if (userTutorialPhase == null)
			{
				return false;
			}

			string phaseClassName = TutorialPhaseLargeData.GetExpansionPhaseClassClassName(phaseClass);
			// Same order walk as IsPassedTutorialPhase, over the expansion phases and the user's
			// expansion phase id; a null phase list gives false.
			if (MasterDataManager.sortedTutorialExpansionPhases != null)
			{
				foreach (TutorialPhaseLargeData phase in MasterDataManager.sortedTutorialExpansionPhases)
				{
					if (phase.id == userTutorialPhase.tutorialExpansionPhaseId)
					{
						return false;
					}
					else if (phaseClassName == phase.phaseClass)
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool IsInTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass phaseClass)
		{
			if (userTutorialPhase == null)
			{
				return false;
			}

			// Mirrors IsInTutorialPhase for the expansion phase id.
			TutorialPhaseLargeData phase = MasterDataManager.GetTutorialExpansionPhase(userTutorialPhase.tutorialExpansionPhaseId);
			if (phase == null)
			{
				return false;
			}
			return phase.phaseClass == TutorialPhaseLargeData.GetExpansionPhaseClassClassName(phaseClass);
		}
		#endregion

		/// <summary>
		/// ○一回でも見たのタテキPopupを保存するリスト
		/// </summary>
		public List<Const.ExternalRewardType> isShowRewards
		{
			get;
			set;
		}

		public List<UserCutieLargeData> userCuties
		{
			get
			{
				return _userCuties;
			}
		}

		public List<UserUnlockedCutieData> unlockCuties
		{
			get
			{
				return _unlockCuties;
			}
		}

		public List<UserCutieGrowthItemData> cutieGrowthItems
		{
			get
			{
				return _cutieGrowthItems;
			}
		}

		public int GetCutieGrowthItemHavingAmount(int cutieGrowthItemId)
		{
			// Null or missing records count as 0 held.
			if (_cutieGrowthItems == null)
			{
				return 0;
			}

			UserCutieGrowthItemData target = _cutieGrowthItems.Find(m => m.cutieGrowthItemId == cutieGrowthItemId);
			return target != null ? target.havingAmount : 0;
		}

		public void UpdateUserCuties(List<UserCutieLargeData> cuties)
		{
			if (cuties == null || cuties.Count == 0)
			{
				// Null or empty input becomes a new empty list, so later upserts have a list to
				// work on.
				_userCuties = new List<UserCutieLargeData>();
			}
			else
			{
				_userCuties = cuties;
			}
		}

		public void AddOrUpdateUserCutie(UserCutieLargeData cutie)
		{
			// Null is ignored. Otherwise the cutie is appended when DataUtil.ReplaceByLongId
			// reports false, which needs UpdateUserCuties to have run first.
			if (cutie == null)
			{
				return;
			}

			// ユーザの持つ中からIDを検索し、追加または更新する
			if (!DataUtil.ReplaceByLongId(cutie, _userCuties))
			{
				_userCuties.Add(cutie);
			}
		}

		public void UpdateCutieChangeInfo(CutieChangeInfoData info)
		{
			if (info == null)
			{
				return;
			}

			// Switches the inherited current cutie id first and then upserts that cutie, so
			// GetCurrentUserCutie finds the new one.
			this.userCutieId = info.userCutieId;
			if (!DataUtil.ReplaceByLongId(info.userCutie, _userCuties))
			{
				_userCuties.Add(info.userCutie);
			}

			// Replaces the static serif list outright, and it may become null; GetCutieSerifData
			// checks for that.
			_cutieSerifDatas = info.cutieSerifs;
		}

		public void UpdateCutieSerifData(List<CutieSerifData> serifs)
		{
			if (serifs == null)
			{
				return;
			}

			// Null is ignored here, unlike in UpdateCutieChangeInfo.
			_cutieSerifDatas = serifs;
		}

		public CutieSerifData GetCutieSerifData(string key, int cutieId)
		{
			if (_cutieSerifDatas == null)
			{
				return null;
			}

			// Collects every serif whose key compares equal and whose cutie id matches, then
			// returns one of them at random, or null when none matches.
			var serifs = _cutieSerifDatas.FindAll(m => 0 == String.Compare(m.serifKey, key) && m.cutieId == cutieId);
			if (serifs.Count > 0)
			{
				System.Random r = new System.Random();
				// Next(count) returns an index from 0 to count - 1, so each matching serif is
				// equally likely.
				var serif = serifs[r.Next(serifs.Count)];
				return serif;
			}

			return null;
		}

		public void UpdateUserUnlockCuties(List<UserUnlockedCutieData> cuties)
		{
			if (cuties == null || cuties.Count == 0)
			{
				_unlockCuties = new List<UserUnlockedCutieData>();
			}
			else
			{
				// Same null or empty to empty-list rule as the other cutie lists.
				_unlockCuties = cuties;
			}
		}

		public void AddOrUpdateUserUnlockCuties(List<UserUnlockedCutieData> cuties)
		{
			if (cuties != null && cuties.Count > 0)
			{
				foreach (var item in cuties)
				{
					// Each element goes through the single-record upsert; null or empty input is a
					// no-op.
					AddOrUpdateUserUnlockCuties(item);
				}
			}
		}

		public bool AddOrUpdateUserUnlockCuties(UserUnlockedCutieData cutie)
		{
			// Returns true only when the record was appended, meaning the cutie is newly unlocked.
			if (!DataUtil.ReplaceByLongId(cutie, _unlockCuties))
			{
				_unlockCuties.Add(cutie);
				return true;
			}
			return false;
		}

		public void UpdateUserCutieGrowthItems(List<UserCutieGrowthItemData> items)
		{
			if (items == null || items.Count == 0)
			{
				_cutieGrowthItems = new List<UserCutieGrowthItemData>();
			}
			else
			{
				_cutieGrowthItems = items;
			}
		}
		public void AddOrUpdateUserCutieGrowthItem(List<UserCutieGrowthItemData> items)
		{
			if (items != null && items.Count > 0)
			{
				foreach (var item in items)
				{
					AddOrUpdateUserCutieGrowthItem(item);
				}
			}
		}

		public void AddOrUpdateUserCutieGrowthItem(UserCutieGrowthItemData userItem)
		{
			if (userItem == null)
			{
				return;
			}

			// Same rule as AddOrUpdateUserItem, keyed by cutieGrowthItemId: a positive amount
			// upserts, and zero or less removes.
			if (userItem.havingAmount > 0)
			{
				int index = _cutieGrowthItems.FindIndex(item => item.cutieGrowthItemId == userItem.cutieGrowthItemId);
				if (index != -1)
				{
					_cutieGrowthItems[index] = userItem;
				}
				else
				{
					_cutieGrowthItems.Add(userItem);
				}
			}
			else
			{
				_cutieGrowthItems.RemoveAll(item => item.cutieGrowthItemId == userItem.cutieGrowthItemId);
			}
		}

		public UserCutieGrowthItemProgressData userCutieGrowthItemProgress
		{
			get
			{
				return _userCutieGrowthItemProgress;
			}
		}

		public void UpdateUserCutieGrowthItemProgress(UserCutieGrowthItemProgressData progress)
		{
			// Stored as given, null included.
			_userCutieGrowthItemProgress = progress;
		}

		public List<UserCutieCureItemData> cutieCureItems
		{
			get
			{
				return _cutieCureItems;
			}
		}

		public void UpdateUserCutieCureItems(List<UserCutieCureItemData> items)
		{
			if (items == null || items.Count == 0)
			{
				_cutieCureItems = new List<UserCutieCureItemData>();
			}
			else
			{
				_cutieCureItems = items;
			}
		}
		public void AddOrUpdateUserCutieCureItem(List<UserCutieCureItemData> items)
		{
			if (items != null && items.Count > 0)
			{
				foreach (var item in items)
				{
					AddOrUpdateUserCutieCureItem(item);
				}
			}
		}

		public void AddOrUpdateUserCutieCureItem(UserCutieCureItemData userItem)
		{
			if (userItem == null)
			{
				return;
			}

			// Same amount-driven upsert or remove, keyed by cutieCureItemId.
			if (userItem.havingAmount > 0)
			{
				int index = _cutieCureItems.FindIndex(item => item.cutieCureItemId == userItem.cutieCureItemId);
				if (index != -1)
				{
					_cutieCureItems[index] = userItem;
				}
				else
				{
					_cutieCureItems.Add(userItem);
				}
			}
			else
			{
				_cutieCureItems.RemoveAll(item => item.cutieCureItemId == userItem.cutieCureItemId);
			}
		}

		public int GetCutieCureItemHavingAmount(int cutieCureItemId)
		{
			if (_cutieCureItems == null)
			{
				return 0;
			}

			UserCutieCureItemData target = _cutieCureItems.Find(m => m.cutieCureItemId == cutieCureItemId);
			return target != null ? target.havingAmount : 0;
		}

		public List<UserCutieUtilityItemData> cutieUtilityItems
		{
			get
			{
				return _cutieUtilityItems;
			}
		}

		public void UpdateUserCutieUtilityItems(List<UserCutieUtilityItemData> items)
		{
			if (items == null || items.Count == 0)
			{
				_cutieUtilityItems = new List<UserCutieUtilityItemData>();
			}
			else
			{
				_cutieUtilityItems = items;
			}
		}
		public void AddOrUpdateUserCutieUtilityItem(List<UserCutieUtilityItemData> items)
		{
			if (items != null && items.Count > 0)
			{
				foreach (var item in items)
				{
					AddOrUpdateUserCutieUtilityItem(item);
				}
			}
		}

		public void AddOrUpdateUserCutieUtilityItem(UserCutieUtilityItemData userItem)
		{
			if (userItem == null)
			{
				return;
			}

			// Same amount-driven upsert or remove, keyed by cutieUtilityItemId.
			if (userItem.havingAmount > 0)
			{
				int index = _cutieUtilityItems.FindIndex(item => item.cutieUtilityItemId == userItem.cutieUtilityItemId);
				if (index != -1)
				{
					_cutieUtilityItems[index] = userItem;
				}
				else
				{
					_cutieUtilityItems.Add(userItem);
				}
			}
			else
			{
				_cutieUtilityItems.RemoveAll(item => item.cutieUtilityItemId == userItem.cutieUtilityItemId);
			}
		}

		public int GetCutieUtilityItemHavingAmount(int cutieUtilityItemId)
		{
			if (_cutieUtilityItems == null)
			{
				return 0;
			}

			UserCutieUtilityItemData target = _cutieUtilityItems.Find(m => m.cutieUtilityItemId == cutieUtilityItemId);
			return target != null ? target.havingAmount : 0;
		}

		public int GetCutieSpecialityLevelDownItemHavingAmount()
		{
			// Returns 0 when the master data defines no such item; otherwise the held amount of
			// that utility item.
			CutieUtilityItemData utilityItem = MasterDataManager.GetCutieSpecialityLevelDownItem();
			if (utilityItem == null)
			{
				return 0;
			}
			return GetCutieUtilityItemHavingAmount(utilityItem.id);
		}

		public UserCutieLargeData GetCurrentUserCutie()
		{
			// Resolves the inherited userCutieId against the held cuties through DataUtil.
			return DataUtil.GetByLongId<UserCutieLargeData>(userCutieId, _userCuties);
		}

		public CutieData GetCurrentCutieData()
		{
			// Null when the current cutie is not held; otherwise the cutie's master data.
			UserCutieLargeData cuttie = GetCurrentUserCutie();
			if (cuttie == null)
			{
				return null;
			}

			return cuttie.master;
		}

		public UserCutieLargeData GetUserCutieData(int cutieId)
		{
			// Searches by master cutieId, not by record id, and returns the first match;
			// _userCuties must be loaded.
			foreach (UserCutieLargeData userCutieData in _userCuties)
			{
				if (userCutieData.cutieId == cutieId)
				{
					return userCutieData;
				}
			}
			return null;
		}

		public UserUnlockedCutieData GetUserUnlockedCutieData(int cutieId)
		{
			// Same first-match search over the unlocked cuties by master cutieId.
			foreach (UserUnlockedCutieData userUnlockedCutieData in _unlockCuties)
			{
				if (userUnlockedCutieData.cutieId == cutieId)
				{
					return userUnlockedCutieData;
				}
			}
			return null;
		}

		public List<UserSkillBookData> skillBooks
		{
			get
			{
				return _skillBooks;
			}
		}

		public UserSkillBookData GetSkillBook(int skillBookId)
		{
			if (_skillBooks == null)
			{
				return null;
			}

			// Returns the first record for the skill book whatever its removedLeagueId, unlike
			// GetSkillBookHavingAmount.
			return _skillBooks.Find(m => m.skillBookId == skillBookId);
		}
		public int GetSkillBookHavingAmount(int skillBookId, int removedLeagueId = 0)
		{
			if (_skillBooks == null)
			{
				return 0;
			}

			// By default only the record with removedLeagueId 0 is counted; books tied to a
			// removed league need that league id passed in.
			UserSkillBookData target = _skillBooks.Find(m => m.skillBookId == skillBookId && m.removedLeagueId == removedLeagueId);
			return target != null ? target.havingAmount : 0;
		}

		public void UpdateUserSkillBooks(List<UserSkillBookData> items)
		{
			if (items == null || items.Count == 0)
			{
				_skillBooks = new List<UserSkillBookData>();
			}
			else
			{
				_skillBooks = items;
			}
		}

		public void AddOrUpdateUserSkillBook(List<UserSkillBookData> items)
		{
			if (items != null && items.Count > 0)
			{
				foreach (var item in items)
				{
					AddOrUpdateUserSkillBook(item);
				}
			}
		}

		public void AddOrUpdateUserSkillBook(UserSkillBookData item)
		{
			if (item == null)
			{
				return;
			}

			if (item.havingAmount > 0)
			{
				// Matches on both skillBookId and removedLeagueId, so copies for different removed
				// leagues stay separate records.
				int index = _skillBooks.FindIndex(i => item.skillBookId == i.skillBookId && item.removedLeagueId == i.removedLeagueId);
				if (index != -1)
				{
					_skillBooks[index] = item;
				}
				else
				{
					_skillBooks.Add(item);
				}
			}
			else
			{
				_skillBooks.RemoveAll(i => item.skillBookId == i.skillBookId && item.removedLeagueId == i.removedLeagueId);
			}
		}

		public UserSkillBookData UpdateUserSkillBookAmount(long userSkillBookId, long changeAmount)
		{
			// Finds the record by id, applies the signed change and returns it. Example: holding 3
			// and a change of -3 leaves 0, so the record is removed from the list but still
			// returned.
			UserSkillBookData target = _skillBooks.Find(m => m.id == userSkillBookId);
			if (target != null)
			{
				target.havingAmount += (int)changeAmount;

				if (target.havingAmount <= 0)
				{
					_skillBooks.Remove(target);
				}
			}
			return target;
		}

		/// <summary>
		/// 現在のプッシュ通知スイッチの状態。
		/// Key：カテゴリ、Value：1だったら通知ON。
		/// </summary>
		public Dictionary<int, int> pushSwitchSettings { get; set; }

		/// <summary>
		/// スイッチの状態を配列から更新する。
		/// 変更を受けた部分だけを部分的に更新する。全部更新するわけではない。
		/// </summary>
		/// <param name="listedSettings"></param>
		public void UpdatePushSwitchSettings(List<UserPushNotificationSwitchDetailData> listedSettings)
		{
			// Only the categories in the list are written; all other categories keep their earlier
			// values. The list itself must be non-null.
			if (pushSwitchSettings == null)
			{
				pushSwitchSettings = new Dictionary<int, int>();
			}

			foreach (var setting in listedSettings)
			{
				pushSwitchSettings[setting.category] = setting.isEnable;
			}
		}

		public bool IsPushCategoryActivated(int category)
		{
			if (pushSwitchSettings == null)
			{
				return false;
			}

			if (pushSwitchSettings.ContainsKey(category))
			{
				// Only the value 1 counts as on; any other value, or a missing category, counts as
				// off.
				return pushSwitchSettings[category] == 1;
			}
			else
			{
				return false;
			}
		}

		public List<LocalPushScheduleLargeData> localNotifications { get; set; }

		/// <summary>
		/// ○ミッション情報
		/// </summary>
		public List<UserNeighborLargeData> userNeighbors
		{
			get
			{
				return _userNeighbors;
			}
		}

		public void UpdateMissionNeighbors(List<UserNeighborLargeData> neighbors)
		{
			if (neighbors == null)
			{
				return;
			}

			// Null keeps the current list. The field is static, so the neighbors survive Clear and
			// Initialize.
			_userNeighbors = neighbors;
		}

		public void UpdateMissionNeighbor(UserNeighborLargeData neighbor)
		{
			// Upserts by neighborId, replacing the matching record or appending a new one.
			int index = _userNeighbors.FindIndex(m => m.neighborId == neighbor.neighborId);
			if (index != -1)
			{
				_userNeighbors[index] = neighbor;
			}
			else
			{
				_userNeighbors.Add(neighbor);
			}
		}
		#region KoshienMission
		public List<UserMissionProgressLargeData> userMissionProgresses { get; set; }
		#endregion
		public KoshienSpotLargeData koshienSpot { get; set; }

        #region event
        public string collaborationCode
        {
            get;
            set;
        }

        // 優先度付きのインセンティブを保持
        //  - Keyをプライオリティとした辞書だとサーバの要求スキーマのため扱いにくい
        //  - 先頭から弾いて処理をしたいのが主な利用法
        public List<int> incentiveIds { get; set; }
		public int headIncentiveId
		{
			// Returns 0 when the list is null or empty, so 0 serves as "no pending incentive".
			get { return incentiveIds != null && incentiveIds.Count > 0 ? incentiveIds[0] : 0; }
		}
		// 指定したインセンティブを削除する
		public bool ReceivedIncentive(int id)
		{
			// Removes the first occurrence of the id and returns false when it is absent;
			// incentiveIds must be non-null.
			return incentiveIds.Remove(id);
		}
        #endregion

        public void SetLockedIds(List<long> lockUserGameItemIds, List<long> lockUserExtensionIds, List<long> lockUserSkillBookIds)
        {
            // The given lists are stored by reference, and null is accepted for any of them.
            _lockedUserGameItemIds = lockUserGameItemIds;
            _lockedUserExtensionIds = lockUserExtensionIds;
            _lockedUserSkillBookIds = lockUserSkillBookIds;
        }

		public void AddOrUpdateLockUserGameItem(long itemId, bool isLock)
		{
			// The field is passed by ref so that AddOrUpdateIds can replace a null field with a
			// new list.
			AddOrUpdateIds(ref _lockedUserGameItemIds, itemId, isLock);
		}
		public void AddOrUpdateLockUserExtension(long itemId, bool isLock)
		{
			AddOrUpdateIds(ref _lockedUserExtensionIds, itemId, isLock);
		}
		public void AddOrUpdateLockUserSkillBook(long itemId, bool isLock)
		{
			AddOrUpdateIds(ref _lockedUserSkillBookIds, itemId, isLock);
		}

		public void AddOrUpdateIds(ref List<long> ids, long itemId, bool isLock)
		{
			// A null list is replaced through the ref parameter, so the caller's field points at
			// the new list.
			if (ids == null)
			{
				ids = new List<long>();
			}

			// 追加
			if(isLock)
			{
				// Locking an id that is already locked changes nothing, so the list never holds
				// duplicates.
				if(!ids.Exists(m => m == itemId))
				{
					ids.Add(itemId);
				}
			}
			// 削除
			else
			{
				if(ids.Exists(m => m == itemId))
				{
					// Unlocking removes every copy of the id; an id that is not present changes
					// nothing.
					ids.RemoveAll(m => m == itemId);
				}
			}
		}

        public bool IsLockedUserGameItem(long itemId)
        {
            if (_lockedUserGameItemIds != null)
            {
                // A null lock list counts as nothing locked.
                return _lockedUserGameItemIds.Exists(m => m == itemId);
            }
			return false;
        }

		public bool IsLockedUserExtension(long itemId)
		{
			if(_lockedUserExtensionIds != null)
			{
				return _lockedUserExtensionIds.Exists(m => m == itemId);
			}
			return false;
		}

		public bool IsLockedUserSkillBook(long itemId)
		{
			if(_lockedUserSkillBookIds != null)
			{
				return _lockedUserSkillBookIds.Exists(m => m == itemId);
			}
			return false;
		}

        /// <summary>
        /// 次の累積ログインボーナスを取得
        /// </summary>
        /// <returns></returns>
        public CumulativeLoginBonusSectionProductLargeData GetNextCumulativeLoginBonus()
        {
            if (MasterDataManager.cumulativeLoginBonuses == null)
            {
                return null;
            }

            // Returns the first master entry, in master order, whose required day count is above
            // the user's count, so it relies on that list being ordered by day count.
            var next = MasterDataManager.cumulativeLoginBonuses.Find(m => Instance.cumulativeLoginDaysCount < m.loginDaysCount);

            return next;
        }

        public int? GetNextCumulativeLoginBonusRemainDaysCount()
        {
            var next = GetNextCumulativeLoginBonus();

            if (next == null)
            {
                return null;
            }

            // Example: 3 days logged and the next bonus at 5 gives 2; null means no further bonus
            // exists.
            var remains = next.loginDaysCount - Instance.cumulativeLoginDaysCount;
            return remains;
        }
        
        #region Main-406
        /// <summary>
        /// ○伝達番号情報
        /// </summary>
        public PasswordPublishInformationData passwordPublishInformation { get; set; }
		public bool isCachedPublishePassword
		{
			get
			{
				return _isCachedPublishedPassword;
			}
			set
			{
				_isCachedPublishedPassword = value;
			}
		}

		/// <summary>
		/// ○パスワード発行ダイアログを表示するか
		/// </summary>
		public bool isPasswordPublishWarning
		{
			get
			{
				// A dialog already shown on the day suppresses it first, and then missing
				// information or an already-published password suppress it too.
				if(isCachedPublishePassword)
				{
					return false;       //既にダイアログを表示していたら表示しない
				}

				if(passwordPublishInformation == null)
				{
					return false;       //値取れていないなら表示しない
				}

				if(passwordPublishInformation.isPublishedPassword)
				{
					return false;       //発行済みなら表示しない
				}
				// Example: with warningSuspendedDays 7, a user registered 3 days ago is still
				// inside the quiet window, so no dialog is shown; after 7 days it is.
				if(passwordPublishInformation.registeredAt > DateTimeUtil.Now.AddDays(-passwordPublishInformation.warningSuspendedDays))
				{
					return false;       //まだでいいと言っているので表示しない
				}

				return true;
			}
		}

		/// <summary>
		/// ○アカウント連携ダイアログを表示するか
		/// </summary>
		public bool isSnsTokenPublishWarning
		{
			get
			{
				// Same checks as isPasswordPublishWarning, but keyed on hasSnsToken and without
				// the per-day cached flag.
				if (passwordPublishInformation == null)
				{
					return false;       //値取れていないなら表示しない
				}
				if(passwordPublishInformation.hasSnsToken)
				{
					return false;       //発行済みなら表示しない
				}
				if(passwordPublishInformation.registeredAt > DateTimeUtil.Now.AddDays(-passwordPublishInformation.warningSuspendedDays))
				{
					return false;       //まだでいいと言っているので表示しない
				}

				return true;
			}
		}

		/// <summary>
		/// 忘れる予定
		/// </summary>
		/// <value><c>true</c> if has sns token; otherwise, <c>false</c>.</value>
		public bool hasSnsToken
		{
			set
			{
				// Write-only property; it is ignored while passwordPublishInformation is null.
				if(passwordPublishInformation != null)
				{
					passwordPublishInformation.hasSnsToken = value;
				}
			}
		}
        #endregion
		#region PaymentLimit

		/// <summary>
		/// 一つでも付完成間近のイベントガチャに使用チケットが所持してるか確認
		/// </summary>
		/// <returns></returns>
		public bool HasTicketOfNearlyFinishedGacha()
		{
			// Looks for gacha tickets expiring within the next 24 hours that the user holds at
			// least one of.
			var items = MasterDataManager.GetItemsByType(ItemBase.ItemType.EventTicket);
			if (items == null) 
			{
				return false;
			}
			var ticketitems = items.FindAll(item => item.category == ItemData.Category.GachaTicket);
			var now = DateTimeUtil.Now;
			for (int i = 0; i < ticketitems.Count; i++)
			{
				bool hasExpired = ticketitems[i].expiredAt <= now;
				TimeSpan limit = ticketitems[i].expiredAt - now;
				// Example: a ticket expiring in 30 h is skipped, one expiring in 5 h is checked,
				// and one expiring exactly now counts as expired.
				if (hasExpired || limit.TotalHours > 24) 
				{
					continue;
				}
				else 
				{
					if (CanPlayGachaByEventTicket(ticketitems[i])) 
					{
						return true;
					}
				}
			} 
			return false;
		}

		private bool CanPlayGachaByEventTicket (ItemData data)
		{
			// The type and category checks are repeated here, so this method gives the right
			// answer on its own for any item.
			if (data.type != ItemBase.ItemType.EventTicket || data.category != ItemData.Category.GachaTicket)
			{
				return false;
			}

			UserItemLargeData userItemData = MyUserData.Instance.GetUserItemByItemId(data.id);
			if(userItemData == null)
			{
				return false;
			}

			// At least one copy must be held; the amount used by a draw is not consulted.
			return userItemData.havingAmount >= 1;
		}

		/// <summary>
		/// 一つでも使用と消える図鑑完成間近のイベントがあるか確認
		/// </summary>
		/// <returns></returns>
		public bool CanExcangeNearlyFinishedCollection()
		{
			// Looks for a collection ending within 24 hours whose items the user can already
			// exchange.
			List<CollectionData> collections = MasterDataManager.GetCollections();
			if (collections == null)
			{
				return false;
			}
			var now = DateTimeUtil.Now;
			for (int i = 0; i < collections.Count; i++)
			{
				// A strict comparison is used, so a collection ending exactly now still counts,
				// unlike a ticket expiring exactly now above.
				bool hasEnded = collections[i].endAt < now;
				TimeSpan limit = collections[i].endAt - now;
				if (hasEnded || limit.TotalHours > 24) 
				{
					continue;
				}
				else 
				{
					if (CanExcangeCollections(collections[i])) 
					{
						return true;
					}
				}
			}
			return false;
		}

		private bool CanExcangeCollections(CollectionData data)
		{
			if (data == null)
				return false;
			// Every item of the collection must be held in at least the smallest task amount; a
			// collection with no items passes at once.
			List<CollectionItemData> itemlist = data.GetCollectionItemList();
			int minAmount = GetCollectionExchangeMinAmount(data);
			for (int i = 0; i < itemlist.Count; i++)
			{
				UserItemLargeData userItemData = MyUserData.Instance.GetUserItemByItemId(itemlist[i].itemId);
				// A missing record counts as not enough, so one absent item rules out the whole
				// collection.
				if(userItemData == null || userItemData.havingAmount < minAmount)
				{
					return false;
				}
			}
			return true;
		}

		private int GetCollectionExchangeMinAmount(CollectionData data)
		{
			var taskList = data.GetCollectionTaskList();
			// Returns the smallest task amount and int.MaxValue when there are no tasks. Example:
			// amounts [3, 1, 5] give 3 and then 1, and the loop stops.
			int result = int.MaxValue;

			for (int i = 0; i < taskList.Count; i++)
			{
				if( !(taskList[i].amount < result) )
				{
					continue;
				}

				result = taskList[i].amount;

				// No task amount can go lower than 1 in practice here, so the scan stops early.
				if(result == 1)
				{
					break;
				}
			}
			return result;
		}
		#endregion

		/// <summary>
		/// ○2次予約声
		/// </summary>
		public int farmOfferLeagueId { get; set; }

		/// <summary>
		/// ○Tipsのポップアップを表示する為のIDリスト
		/// </summary>
		public List<int> showingTipIds {get; set;}

		#region Main-420
		/// <summary>
		/// ○SNS連携条件をチェックする
		/// 変更された場合のみ更新する
		/// </summary>
		/// <param name="snsType">Sns type.</param>
		/// <param name="status">If set to <c>true</c> status.</param>
		public void ChangeSNSTokenPublishCondition(Const.SnsType snsType, bool status)
		{
			// Upserts the link state by SNS type into hasSnsTokens, creating the list if needed;
			// it is a no-op when the information is missing.
			if(passwordPublishInformation == null)
			{
				return;
			}

			if (passwordPublishInformation.hasSnsTokens == null)
			{
				passwordPublishInformation.hasSnsTokens = new List<SnsTokenData>();
			}

			foreach (var snsToken in passwordPublishInformation.hasSnsTokens)
			{
				// The first entry of the type is updated and the method returns, so at most one
				// entry per type is ever touched.
				if (snsToken.type == (int)snsType)
				{
					snsToken.hasSnsToken = status;
					return;
				}
			}

			// No entry for this type yet, so a new one is appended.
			SnsTokenData data = new SnsTokenData();
			data.type = (int)snsType;
			data.hasSnsToken = status;
			passwordPublishInformation.hasSnsTokens.Add(data);
		}

		/// <summary>
		/// ○SNS連携がされているか確認する
		/// </summary>
		/// <returns><c>true</c>, if SNS token publish condition was checked, <c>false</c> otherwise.</returns>
		/// <param name="snsType">Sns type.</param>
		public bool CheckSnsTokenPublishCondition(Const.SnsType snsType)
		{

			if (passwordPublishInformation == null)
			{
				return false;
			}

			if (passwordPublishInformation.hasSnsTokens == null)
			{
				return false;
			}

			// Returns the link state of the first entry of the type; a missing list or missing
			// entry gives false.
			bool result = false;
			foreach (var snsToken in passwordPublishInformation.hasSnsTokens)
			{
				if (snsToken.type == (int)snsType)
				{
					result = snsToken.hasSnsToken;
					break;
				}
			}

			return result;
		}

		public bool CheckSnsTokenPublishWarning(Const.SnsType snsType)
		{
			bool hasToken = CheckSnsTokenPublishCondition(snsType);
			// Unlike isSnsTokenPublishWarning, this dereferences passwordPublishInformation
			// directly, so callers must ensure it has been set. The quiet window rule is the same,
			// inclusive at the boundary.
			return !hasToken && passwordPublishInformation.registeredAt <= DateTimeUtil.Now.AddDays(-passwordPublishInformation.warningSuspendedDays);
		}
		#endregion

		#region UserAdVideo
		public UserAdVideoData GetUserAdVideo(Const.AdVideoRewardType type)
		{
			// Maps the reward type to its master record first and then finds the user record by
			// that master id; a missing list or missing master record gives null.
			var data = MasterDataManager.GetAdVideoRewardByType(type);
			return _userAdVideos == null || data == null ? null : _userAdVideos.Find(m => m.adVideoRewardId == data.id);
		}

		public UserAdVideoData GetUserAdVideo(int adVideoRewardId)
		{
			return _userAdVideos == null ? null : _userAdVideos.Find(m => m.adVideoRewardId == adVideoRewardId);
		}

		public void UpdateUserAdVideos(List<UserAdVideoData> items)
		{
			// Only null is turned into an empty list; an empty input list is stored as it is.
			if (items == null)
			{
				_userAdVideos = new List<UserAdVideoData>();
			}
			else
			{
				_userAdVideos = items;
			}
		}

		public void AddOrUpdateUserAdVideo(UserAdVideoData item)
		{
			if (item == null)
			{
				return;
			}

			// The first insert creates the list holding just this item.
			if (_userAdVideos == null)
			{
				_userAdVideos = new List<UserAdVideoData> { item };
				return;
			}

			// Upserts by adVideoRewardId, replacing the matching record or appending a new one.
			int index = _userAdVideos.FindIndex(i => i.adVideoRewardId == item.adVideoRewardId);
			if (index != -1)
			{
				_userAdVideos[index] = item;
			}
			else
			{
				_userAdVideos.Add(item);
			}
		}
		#endregion

		public Const.WeatherAttribute todayWeather;
	}
}
