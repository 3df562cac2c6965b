/*
 * Holds the working state of one practice session on a square-based board. Most properties are
 * proxies into the base class's initial-data object, viewed here as PracticeInitialData, and they
 * are marked JsonIgnore. The remaining members track what changes during play, such as square
 * edits, ability gauge gains, coins, cards and mini-game info. Ability values are derived from the
 * player's stored ability and gauge plus the gauge points gained here, and AddAbilityGauge clamps
 * those gains against several upper limits. The resume helpers store the initial data and this
 * state under two fixed keys, and restore or delete them under the same keys.
 */
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using AbilityType = Obtero.Const.AbilityType;

namespace Obtero.Models.State
{
	/// <summary>
	/// Extends MiniGameState, so the miniGame override, the export keys and the resume hooks below
	/// plug into that base's save and restore flow.
	/// </summary>
	public class PracticeState : MiniGameState
	{
        /// <summary>
        /// Lazily built working copy of the square list; null until squareDataList is first read,
        /// and reset to null whenever that setter runs.
        /// </summary>
        private  List<SquareData>	_squareDataList;										// スクエアデータ

		/// <summary>
		/// Resets every session field to a fresh default and copies the current team band from
		/// MyUserData, so the band travels with this state and OnResumeSuccess can put it back.
		/// </summary>
		public PracticeState()
		{
			initialData = new PracticeInitialData();
			practiceListCurrentScene = null;
			resumePhase = ResumePhase.Start;
			resumed = false;
			beforeFriendship = 0;
			pairTrainingPlayerIndex = null;
			raidInfo = null;
			teamBattle = null;
			facilityGotExperiencePoint = new Dictionary<long, int>();
			userGameItemsGotExperiencePoint = new Dictionary<long, int>();
			nextDotsList = new List<int>();
			completeCollectionTasks = new List<int>();
			selectedUserFacilityIds = new List<long>();
			teamBand = MyUserData.Instance.teamBand;
		}

		/// <summary>
		/// Casts the base _initialData with "as", so if the base holds another type this returns
		/// null and every proxy property below throws on access.
		/// </summary>
		private PracticeInitialData	initialData { get { return _initialData as PracticeInitialData; } set { _initialData = value; } }

		[JsonIgnore]
		public PlayerLargeData		player { get { return initialData.player; } set { initialData.player = value; } }		// プレイヤー
		[JsonIgnore]
		public override PlayerAvatarAnimationData	playerAvatarAnimationData { get { return PlayerAvatarAnimationData.Create( player, PlayerAvatarAnimationData.CostumeType.Normal ); } }

		[JsonIgnore]
		public PracticeLargeData	practice { get { return initialData.practice; } set { initialData.practice = value; } }				// 練習
		[JsonIgnore]
		public AreaLargeData		area { get { return initialData.area; } set { initialData.area = value; } }						// エリア
		[JsonIgnore]
		public string				practiceToken { get { return initialData.practiceToken; } set { initialData.practiceToken = value; } }		// 練習token

		[JsonIgnore]
		public List<long>			sortedPlayerIds { get; set; }									//ソート後プレイヤーIDリスト
		[JsonIgnore]
		public List<PairTrainingPlayerData>	pairTrainingPlayers { get { return initialData.pairTrainingPlayers; } set { initialData.pairTrainingPlayers = value; } }		// ペア練習プレイヤー

		[JsonIgnore]
		public List<UserFacilityLargeData>	userFacilities { get { return initialData.userFacilities; } set { initialData.userFacilities = value; } }	//ユーザー施設
		[JsonIgnore]
		public int					facilityExperiencePoint { get { return initialData.facilityExperiencePoint; } set { initialData.facilityExperiencePoint = value; } }	// 獲得経験値
        public Dictionary<long, int> facilityGotExperiencePoint { get; set; }										// ユーザー施設毎の獲得経験値

		/// <summary>
		/// Returns 0 for a facility that has no recorded gain instead of throwing on a missing key.
		/// </summary>
		public int					GetFacilityGotExperience( long userFacilityId  )
		{
			if( facilityGotExperiencePoint.ContainsKey( userFacilityId ) )
			{
				return facilityGotExperiencePoint[ userFacilityId ];
			}
			return 0;
		}

		/// <summary>
		/// Overwrites any earlier value for the facility, unlike AddGameItemGotExperience, which
		/// accumulates.
		/// </summary>
		public void					SetFacilityGotExperience( long userFacilityId, int gotExperiencePoint )
		{
			facilityGotExperiencePoint[ userFacilityId ] = gotExperiencePoint;
		}

        public Dictionary<long, int> userGameItemsGotExperiencePoint { get; set; }									// ユーザー練習アイテム毎の獲得経験値

		public int					GetGameItemGotExperience( long userGameItemId )
		{
			if( userGameItemsGotExperiencePoint.ContainsKey( userGameItemId ) )
			{
				return userGameItemsGotExperiencePoint[ userGameItemId ];
			}
			return 0;
		}

		/// <summary>
		/// Accumulates per item: adding 5 and then 3 for the same id stores 8; the first add for an
		/// id creates the entry.
		/// </summary>
		public void					AddGameItemGotExperience( long userGameItemId, int addExperiencePoint )
		{
			if( userGameItemsGotExperiencePoint.ContainsKey( userGameItemId ) )
			{
				userGameItemsGotExperiencePoint[ userGameItemId ] += addExperiencePoint;
			}
			else
			{
				userGameItemsGotExperiencePoint[ userGameItemId ] = addExperiencePoint;
			}
		}

		[JsonIgnore]
		public StoryData			completeStory { get { return initialData.completeStory; } set { initialData.completeStory = value; } }									// 完了ストーリー
		[JsonIgnore]
		public StoryData			resultStory { get; set; }									// 結果ストーリー

		[JsonIgnore]
		public StoryData			growthLockMaxTotalAbilityStory { get { return initialData.growthLockMaxTotalAbilityStory; } set { initialData.growthLockMaxTotalAbilityStory = value; } }	// 成長ロック達成ストーリー
		[JsonIgnore]
		public List<StoryData>		maxTotalAbilityStories { get { return initialData.maxTotalAbilityStories; } set { initialData.maxTotalAbilityStories = value; } }			// 総合力マックスストーリー実績
		[JsonIgnore]
		public List<StoryData>		upperAbilityStories { get { return initialData.upperAbilityStories; } set { initialData.upperAbilityStories = value; } }					// 能力値上限ストーリーリスト
		[JsonIgnore]
		public int					bonusUpperAbility { get { return initialData.bonusUpperAbility; } set { initialData.bonusUpperAbility = value; } }							// 上限ボーナス数値
		[JsonIgnore]
		public int?					capAbility { get { return initialData.capAbility; } set { initialData.capAbility = value; } }	// 練習成長力による上限制限(能力単位)
		[JsonIgnore]
		public StoryData			capAbilityStory { get { return initialData.capAbilityStory; } set { initialData.capAbilityStory = value; } }							// 成長力による上限ストーリー
		/// <summary>
		/// Returns int.MaxValue when there is no cap, so taking a minimum with it has no effect;
		/// otherwise returns the player's stored ability plus the cap, e.g. ability 40 and cap 3
		/// give 43. Gauge gains made during this practice are not included.
		/// </summary>
		public int					GetUpperCapAbility( AbilityType abilityType )
			{
				if( !capAbility.HasValue ) 
				{
					return int.MaxValue;
				}
				int abilityValue = player.GetAbilityValue( abilityType );
				return abilityValue + capAbility.Value;
			}
		[JsonIgnore]
		public int					capLeagueTotalAbility { get { return initialData.capLeagueTotalAbility; } set { initialData.capLeagueTotalAbility = value; } }	// リーグ上限
		[JsonIgnore]
		public StoryData			capLeagueTotalAbilityStory { get { return initialData.capLeagueTotalAbilityStory; } set { initialData.capLeagueTotalAbilityStory = value; } }	// リーグによる上限ストーリー
		[JsonIgnore]
		public TutorialPracticeStoryInfoData	firstGameItemExpUpStory { get { return initialData.firstGameItemExpUpStory; } set { initialData.firstGameItemExpUpStory = value; } }	// 練習アイテム経験値増加チュートリアルストーリー

		[JsonIgnore]
		public List<SquareData>		squareDataList
			{
				get
				{
					// On the first read after a reset, copies the initial list and replays every
					// recorded edit onto it. changedSquareData has no JsonIgnore but this list
					// does, so edits survive serialization and are replayed here. Every recorded
					// index must exist in the new list.
					if( _squareDataList == null && initialData.squareDataList != null )
					{
						_squareDataList = new List<SquareData>( initialData.squareDataList );	// 変更前のloadDataをクローン
						foreach( var pair in changedSquareData )
						{
							_squareDataList[ pair.Key ] = pair.Value;
						}
					}
					return _squareDataList; 
				}
				set
				{
					// Replaces the source list and drops the cache so the next read rebuilds it.
					// changedSquareData is kept, so earlier edits are applied to the new list too.
					initialData.squareDataList = value;
					_squareDataList = null;
				}
			}								// スクエアデータ配列
		/// <summary>
		/// Square index mapped to its replacement data; ChangeSquareData fills it and the
		/// squareDataList getter replays it.
		/// </summary>
		public Dictionary<int, SquareData>	changedSquareData = new Dictionary<int, SquareData>();	// 変更されたスクエアデータ

		/// <summary>
		/// Raw gauge points gained in this practice per ability type, added on top of the player's
		/// initial gauge; AddAbilityGauge may lower an entry when a limit is hit.
		/// </summary>
		public Dictionary<AbilityType, int>	increasedAbilityGauges = new Dictionary<AbilityType, int>();	// 能力値ゲージの増加分

		public int					lastStoppedSquareIndex { get; set; }						// 最後に止まったスクエアインデックス
		public List<int>			nextDotsList { get; set; }									// 参照中のプレイヤーから見える範囲の次のスクエア情報

		private int					_gotCoin = 0;												// 獲得コイン
		/// <summary>
		/// Negative assignments are clamped, so setting -5 stores 0.
		/// </summary>
		public int					gotCoin{ get { return _gotCoin; } set { _gotCoin = value; if( _gotCoin < 0 ) _gotCoin = 0; } }			// 獲得コイン

		private AreaLargeData.AreaType				_practiceType = AreaLargeData.AreaType.Normal;
		public AreaLargeData.AreaType	practiceType{ get{ return _practiceType; } set{ _practiceType = value; } }		// 練習モード

		public int                  currentLap { get; set; }                                    //現在の周回数(ズームされているものは 0:外周, 1:内周)

		public int					remainDiceCount { get; set; }								// ダイス残り数
		/// <summary>
		/// Plain public field with no JsonIgnore, so it is included when this object is serialized.
		/// </summary>
		public bool					started = false;											// ダイスを振って移動開始したかどうか

		public PracticeGetCardRequest		processingPracticeGetCardRequest { get; set; }		// 処理中練習カード取得リクエスト
		public PracticeConsumeCardRequest	processingPracticeConsumeCardRequest { get; set; } 	// 処理中練習カード消費リクエスト
		public List<int>			consumedCardIds = new List<int>();							// 消費済みカードID配列
		public List<int>			gotCard = new List<int>();									// 獲得予定のカードID配列
		public List<int>			collectionItemIds = new List<int>();						// お宝アイテムID配列

		[JsonIgnore]
		public PracticeCardResultHistoryData	cardResultHistory { get; set; }					// 獲得したカード結果履歴

		[JsonIgnore]
		public PracticeRaidInfoResponse	raidInfoResponse { get; set; }			// レイドバトルクリアリクエスト結果
		[JsonIgnore]
		public PracticeTeamBattleInfoResponse	teamBattleInfoResponse { get; set; }	// チームバトルクリアリクエスト結果
		[JsonIgnore]
		public PracticeDerbyInfoResponse	derbyInfoResponse { get; set; }	// ダービークリアリクエスト結果

		private  List<AreaLargeData>			_areas = new List<AreaLargeData>();						// エリア一覧
		[JsonIgnore]
		public List<AreaLargeData>			areas { get{ return _areas; } set{ _areas = value; } }
		private  List<AreaStatusDataEntity>	_areaStatuses = new List<AreaStatusDataEntity>();		// エリアステータス一覧
		[JsonIgnore]
		public List<AreaStatusDataEntity>	areaStatuses { get{ return _areaStatuses; } set{ _areaStatuses = value; } }
		private  List<PracticeLargeData>		_practices = new List<PracticeLargeData>();				// 練習一覧
		[JsonIgnore]
		public List<PracticeLargeData>		practices { get{ return _practices; } set{ _practices = value; } }
		private  List<PracticeStatusEntity>	_practiceStatuses = new List<PracticeStatusEntity>();	// 練習ステータス一覧
		[JsonIgnore]
		public List<PracticeStatusEntity>	practiceStatuses { get{ return _practiceStatuses; } set{ _practiceStatuses = value; } }

		/// <summary>
		/// Returns null both when the explanation list was never set and when no entry matches the
		/// id.
		/// </summary>
		public EventPracticeUnlockExplanationLargeData	GetEventPracticeUnlockExplanation( int practiceId )
		{
			if( eventPracticeUnlockExplanations == null ) return null;
			return eventPracticeUnlockExplanations.Find( x => x.practiceId == practiceId );
		}
		[JsonIgnore]
		public List<EventPracticeUnlockExplanationLargeData>	eventPracticeUnlockExplanations;	// イベント練習解放条件データ

		private  List<TeamMultiRaidLargeData>	_teamMultiRaids;			// チームレイド一覧
		[JsonIgnore]
		public List<TeamMultiRaidLargeData>		teamMultiRaids { get{ return _teamMultiRaids; } set{ _teamMultiRaids = value; } }
		private  List<TeamMultiRaidAttackedPlayerData>	_teamMultiRaidAttackedPlayers;			// チームレイドアタック済みプレイヤー一覧
		[JsonIgnore]
		public List<TeamMultiRaidAttackedPlayerData>	teamMultiRaidAttackedPlayers { get{ return _teamMultiRaidAttackedPlayers; } set{ _teamMultiRaidAttackedPlayers = value; } }
		private  float?							_teamMultiRaidComboRatio;				// チームレイド負担ひらめき消費コスト
		[JsonIgnore]
		public float?						teamMultiRaidComboRatio { get{ return _teamMultiRaidComboRatio; } set{ _teamMultiRaidComboRatio = value; } }

		public PracticeLargeData	GetPracticeData( int practiceId )
		{
			return _practices.Find( practice => practice.id == practiceId );
		}

		public PracticeStatusEntity	GetPracticeStatus( int practiceId )
		{
			return _practiceStatuses.Find(  pStatus => pStatus.practiceId == practiceId );
		}

		/// <summary>
		/// Keeps only the statuses whose practice is found in _practices and belongs to the area;
		/// statuses with an unknown practice id are skipped.
		/// </summary>
		public List<PracticeStatusEntity>	GetPracticeStatuses( int areaId )
		{
			List<PracticeStatusEntity>	dataList = new List<PracticeStatusEntity>();
			foreach( var pStatus in _practiceStatuses )
			{
				PracticeLargeData	practice = GetPracticeData( pStatus.practiceId );
				if( practice != null && practice.areaId == areaId ) 
				{
					dataList.Add( pStatus );
				}
			}
			return dataList;
		}

		public AreaLargeData	GetAreaData( int areaId )
		{
			return areas.Find( area => area.id == areaId );
		}

		public AreaStatusDataEntity	GetAreaStatus( int areaId )
		{
			return areaStatuses.Find(  areaStatus => areaStatus.areaId == areaId );
		}
		/// <summary>
		/// Overload by area type: keeps the statuses whose area is found in areas and has that
		/// type, and skips unknown area ids.
		/// </summary>
		public List<AreaStatusDataEntity>	GetAreaStatus( AreaLargeData.AreaType areaType )
		{
			List<AreaStatusDataEntity>	dataList = new List<AreaStatusDataEntity>();
			foreach( var areaStatus in _areaStatuses )
			{
				AreaLargeData	area = GetAreaData( areaStatus.areaId );
				if( area != null && area.type == areaType ) 
				{
					dataList.Add( areaStatus );
				}
			}
			return dataList;
		}

		/// <summary>
		/// イベントかつ遊べるエリアを取得します。入場可能チェックもしてます。
		/// </summary>
		public List<AreaLargeData>	GetCanPracticeEventAreas()
		{
			// Only event areas that have a status entry and whose status reports CanPractice are
			// returned; areas with no status are left out.
			var eventAreas = new List<AreaLargeData>();
			foreach( var data in _areas )
			{
				if( !data.isEvent ) continue;

				var areaStatus = GetAreaStatus( data.id );
				if( areaStatus != null && areaStatus.CanPractice() )
				{
					eventAreas.Add( data );
				}
			}

			return eventAreas;
		}

		//初期練習コイン
		[JsonIgnore]
		public long initialCoin { get; set; }

		[JsonIgnore]
		public PlayerLargeData		afterPlayer { get; set; }		//変更後のプレイヤー

		[JsonIgnore]
		public bool	isRankup { get { return player != null && afterPlayer != null ? ( afterPlayer.rank > player.rank ) : false; } }	// ランク変動したか否か

		[JsonIgnore]
		public bool	isPairTraining { get { return pairTrainingPlayerIndex != null; } }		// ペア練習中かどうか

		/// <summary>
		/// Looks up the pair partner by the stored index, which must be within pairTrainingPlayers;
		/// null when no pair training is active.
		/// </summary>
		[JsonIgnore]
		public PairTrainingPlayerData	pairTrainingPlayer
			{
				get
				{
					if( pairTrainingPlayerIndex != null )
					{
						var index = pairTrainingPlayerIndex.Value;
						return pairTrainingPlayers[ index ];
					}
					return null;
				}
			}
		/// <summary>
		/// A null value means no pair training, which is what isPairTraining checks.
		/// </summary>
		public int?					pairTrainingPlayerIndex { get; set; }	//ペア練習プレイヤーインデックス
		[JsonIgnore]
		public int					beforeFriendship { get; set; }			// 変更前の練習相手の親密度
		public int					excellentCount { get; set; }			// 調子イイゼ表示回数

		[JsonIgnore]
		public StoryData			gameItemExperiencePointStory { get { return initialData.gameItemExperiencePointStory; } set { initialData.gameItemExperiencePointStory = value; } }			// 練習アイテム経験値が入った場合
		[JsonIgnore]
		public StoryData			gameItemExperiencePointDisabledStory { get { return initialData.gameItemExperiencePointDisabledStory; } set { initialData.gameItemExperiencePointDisabledStory = value; } }	// 練習アイテム経験値が無効な場合
		[JsonIgnore]
		public StoryData			gameItemExperiencePointCompletedStory { get { return initialData.gameItemExperiencePointCompletedStory; } set { initialData.gameItemExperiencePointCompletedStory = value; } }	// 練習アイテム経験値クリアした場合

		public int					gameItemExperienceUpTimes;		// 練習アイテム経験値増加回数

		public  TeamBandDetailData	teamBand { get; set; }			// バンドデータ

		public bool	HasTeamBand()
		{
			if( teamBand != null )
			{
				// True only while a band exists and its expiry time is still later than now.
				return Beltelio.Util.DateTimeUtil.Now < teamBand.expiredAt;
			}
			return false;
		}

		/// <summary>
		/// Returns the first non-null mini game in a fixed order: raid, then team battle, then
		/// derby; null when none is set.
		/// </summary>
		[JsonIgnore]
		public override MiniGameInfo miniGame
			{
				get
				{
					if( raidInfo != null )
					{
						return raidInfo;
					}
					if( teamBattle!= null )
					{
						return teamBattle;
					}
					if( derbyInfo!= null )
					{
						return derbyInfo;
					}
					return null;
				}
			}

		public PracticeRaidInfo	raidInfo { get; set; }							// レイドバトルステートからコピーしたデータ
		public int?					raidLevel { get; set; }						// レイドバトル挑むレベル
		public PracticeTeamBattleInfo	teamBattle { get; set; }						// チームバトルステートからコピーしたデータ
		public PracticeDerbyInfo	derbyInfo { get; set; }						// ダービーステートからコピーしたデータ
		[JsonIgnore]
		public int					maxPlayerFriendship{ get{ return initialData.maxPlayerFriendship; } set { initialData.maxPlayerFriendship = value; } }	// プレイヤー親密度最大値(最大値以上には上げられない)

		public FishingPracticeData	fishingPracticeData { get; set; } // フィッシング練習データ
		public ShowdownPracticeData	showdownPracticeData { get; set; } // シャドー練習データ
		public CorpsPracticeData	corpsPracticeData { get; set; } // 菅隊練習データ
		public DuelPracticeInfoData	duelPracticeData { get; set; } // スタートダッシュ練習データ
		public MeteorPracticeData	meteorPracticeData { get; set; } // 隕石練習データ
		public DungeonPracticeData	dungeonPracticeData { get; set; } // ダンジョン練習データ
		
		//======================================================
		// ゲッター
		//======================================================

		//変更スクエアデータをセット
		public void ChangeSquareData( int index, SquareData data )
		{
			// Reading squareDataList here builds the cache first if needed. The change is written
			// both to the live list and to the change map, so a later rebuild replays it. When
			// there is no square data, the change is dropped entirely.
			if( squareDataList == null ) return;

			squareDataList[index] = data;
			changedSquareData[index] = data;
		}

		public int GetPlayerMaxTotalAbility()						// プレイヤー最大総合力の取得
		{
			return player.GetMaxTotalAbilityWithBonus();
		}
		/// <summary>
		/// Stored ability plus the whole levels in the total gauge. Example: ability 50, initial
		/// gauge 30, gained 250, max 100 gives (30+250)/100 = 2, so 52.
		/// </summary>
		public int GetAbility( AbilityType abilityType )			// プレイヤー能力値の取得
		{
			var a = player.GetAbilityValue( abilityType );
			var ig = GetIncreasedAbility( abilityType );
			return a + ig;
		}
		/// <summary>
		/// Remainder of the total gauge within the current level; with the numbers above it is 280
		/// % 100 = 80. A max gauge of 0 throws DivideByZeroException.
		/// </summary>
		public int GetAbilityGauge( AbilityType abilityType )		// プレイヤー現在能力値ゲージの取得
		{
			var currentGauge = GetCurrentAbilityGauge( abilityType );
			var maxGauge = GetMaxAbilityGauge( abilityType );
			return currentGauge % maxGauge;
		}
		public int GetIncreasedAbilityGauge( AbilityType abilityType )	// プレイヤー能力値の増加分の取得
		{
			var increasedGauge = 0;
			// TryGetValue leaves 0 when the type has no entry, so an untouched ability reports no
			// gain.
			increasedAbilityGauges.TryGetValue( abilityType, out increasedGauge );
			return increasedGauge ;
		}
		/// <summary>
		/// Whole levels gained, counting the initial gauge; shares its gauge sum with GetAbility
		/// and GetAbilityGauge, so all three stay consistent.
		/// </summary>
		private int GetIncreasedAbility( AbilityType abilityType )	// プレイヤー能力値の増加分の取得
		{
			var currentGauge = GetCurrentAbilityGauge( abilityType );
			var maxGauge = GetMaxAbilityGauge( abilityType );
			var increasedAbility = currentGauge / maxGauge;
			return increasedAbility;
		}
		private int GetCurrentAbilityGauge( AbilityType abilityType )	// プレイヤー現在能力値ゲージの取得
		{
			var initialGauge = GetInitialAbilityGauge( abilityType );
			var increasedGauge = GetIncreasedAbilityGauge( abilityType );
			return initialGauge + increasedGauge;
		}

		//======================================================
		// セッター
		//======================================================
		public void AddAbilityGauge( AbilityType type, int gauge )	// プレイヤー能力値ゲージの加算
				{
					// Zero and negative amounts are rejected with ArgumentException; the clamping
					// below assumes gains only ever grow.
					if( gauge < 1 ) throw new ArgumentException( "positive value required" );
					
					if( !increasedAbilityGauges.ContainsKey( type ) )
					{
						increasedAbilityGauges[ type ] = 0;
					}
					increasedAbilityGauges[ type ] += gauge;

					// Computed after the addition, so the total and the current ability already
					// include this gain.
					int	currentTotalAbility = GetCurrentTotalAbility();
					int	maxTotalAbility = GetPlayerMaxTotalAbility();
					int	currentAbility = GetAbility( type );
					int upper = GetUpperAbility( type );

					// The total cap is the smallest of the player's max total with bonus, the
					// league cap and, when growth is locked, the lock league's max total.
					maxTotalAbility = Mathf.Min( maxTotalAbility, capLeagueTotalAbility );	//リーグ上限
					if( player.IsLockGrowth() )
					{
						maxTotalAbility = Mathf.Min( maxTotalAbility, player.GetGrowthLockLeague().maxTotalAbility );	//成長ロック上限
					}

					// 個別能力成長力上限
					if( capAbility != null )
					{
						// The growth cap limits whole levels gained in this practice. It only
						// applies once the gain exceeds the cap, and then it pulls the upper limit
						// back to the stored ability plus the cap, e.g. a gain of 4 with a cap of
						// 3 gives an upper of base+3.
						int capIncreased = GetIncreasedAbility( type );
						if( capIncreased > capAbility.Value )
						{
							int	abilityValue = player.GetAbilityValue( type ); ; 
							upper = Math.Min( upper, abilityValue + capAbility.Value );
						}
					}
			
					//総合力上限
					if( currentTotalAbility >= maxTotalAbility )
					{
						// Lets this ability hold only what keeps the total within the max.
						// Example: ability 60, total 310, max 300 gives upper at most 60-310+300 =
						// 50.
						upper = Math.Min( upper, ( currentAbility - currentTotalAbility + maxTotalAbility ) );
					}

					if( currentAbility >= upper )
					{
						var maxAbilityGauge = GetMaxAbilityGauge( type );
						var	currentAbilityValue = player.GetAbilityValue( type );
						// Gauge from level 0 to the current stored value, taken as stored ability
						// times max plus the initial gauge, before any gain is added.
						var currentGauge = currentAbilityValue * maxAbilityGauge + GetInitialAbilityGauge( type );
						var upperGauge = upper * maxAbilityGauge ;
						// Sets the gain so that the total gauge equals exactly upper levels.
						// Example: stored ability 50, max 100, initial 30, upper 52 gives
						// 5200-5030 = 170, then (30+170)/100 = 2, so the ability is 52 with 0 left
						// on the gauge. Max(0, …) stops the gain from going negative.
						increasedAbilityGauges[ type ] = Math.Max( 0, upperGauge - currentGauge );
					}
				}

		public int	GetInitialAbilityGauge( AbilityType abilityType )	// プレイヤー初期能力値ゲージの取得
		{
			return player.GetAbilityGauge( abilityType );
		}
		public int	GetMaxAbilityGauge( AbilityType abilityType )		// プレイヤー最大能力値ゲージの取得
		{
			return player.GetAbilityGaugeMaxScale( abilityType );
		}
		/// <summary>
		/// The player's own upper value for the type raised by bonusUpperAbility from the initial
		/// data.
		/// </summary>
		public int	GetUpperAbility( AbilityType type )					// 能力値上限の取得
		{
			return player.GetUpperAbility( type ) + bonusUpperAbility;
		}

		/// <summary>
		/// The smaller of the growth-cap limit and the upper value; with no capAbility the cap side
		/// is int.MaxValue, so the upper value wins.
		/// </summary>
		public int GetPracticeUpperAbility( AbilityType abilityType )	// 練習後の上限を含めた能力値上限の取得
		{
			int	upperCap = GetUpperCapAbility( abilityType );
			int	upper = GetUpperAbility( abilityType );
			return Mathf.Min( upperCap, upper );
		}

		[JsonIgnore]
		public List<UserGiftLargeData> overflowUserGifts { get; set; }				// オーバーフローアイテム

		// 現在の総合力計算
		public int GetCurrentTotalAbility()
		{ 
			int	totalAbility = 0;
			foreach( var t in player.positionData.abilityTypesForPractice )
			{
				totalAbility += GetAbility( t );
			}
			return totalAbility;
		}

		/// <summary>
		/// アンロックストーリー(難易度解放時ストーリー)を持っていればtrueを返す
		/// </summary>
		public bool	HasUnlockStory()
		{
			return eventPracticeUnlockStory == null ? false : true;
		}

		public  StoryData	eventPracticeUnlockStory;								// イベント練習解放条件達成時ストーリー
		[JsonIgnore]
		public  bool		canRequestFriend;										// フレンド申請可能か否か


		/// <summary>
		/// アンロックステージを持っていればtrueを返す
		/// </summary>
		public bool	HasUnlockStages()
		{
			// False for both a null list and an empty list.
			return eventUnlockPractices==null|| eventUnlockPractices.Count <= 0 ? false : true;
		}

		public List<PracticeLargeData>	eventUnlockPractices;								// イベント解放された練習

		public List<int>		completeCollectionTasks;						// お宝完成達成タスクリスト

		public List<TeamMultiRaidAttackedPlayerData>	GetTeamMultiRaidAttackedPlayer( long teamMultiRaidId )
		{
			// Returns null when the attacked-player list is not loaded, but an empty list when it
			// is loaded and nothing matches; callers can tell these two cases apart.
			return teamMultiRaidAttackedPlayers == null ? null : teamMultiRaidAttackedPlayers.FindAll( m => m.teamMultiRaidId == teamMultiRaidId );
		}

		[JsonIgnore] public Type				practiceListCurrentScene;
		[JsonIgnore] public bool				practiceListOpenedByLink;
		[JsonIgnore] public List<long>			selectedUserFacilityIds;

		/// <summary>
		/// These two key literals are repeated in RestoreFromResumeData and DeleteResumeData; all
		/// three places must stay in step.
		/// </summary>
		public override string initialDataExportKey { get { return "practiceInitial"; } }
		public override string stateExportKey { get { return "practiceState"; } }
		public void SaveResumeInitialData() { SaveResumeInitialData<PracticeInitialData>(); }
		public override void SaveResumeData() { SaveResumeData<PracticeState>(); }
		/// <summary>
		/// Restores the initial data and this state from the same two keys, through the base
		/// class's generic helper.
		/// </summary>
		public static PracticeState RestoreFromResumeData() { return RestoreFromResumeData<PracticeInitialData, PracticeState>( "practiceInitial", "practiceState" ); }
		/// <summary>
		/// Saved progress counts as resumable only while the initial data's expiry time is still
		/// later than now.
		/// </summary>
		protected override bool CheckResumedData() { return initialData.expiredAt > Beltelio.Util.DateTimeUtil.Now; }
		/// <summary>
		/// After the base resume work, puts the restored team band back into MyUserData, the
		/// reverse of the copy made in the constructor.
		/// </summary>
		protected override void OnResumeSuccess()
		{
			base.OnResumeSuccess();

			MyUserData.Instance.teamBand = teamBand;
		}
		public static void DeleteResumeData() { DeleteResumeData( "practiceInitial", "practiceState" ); }

		//======================================================
		// 練習中断からの再練習のハンドリング
		//======================================================
		public enum ResumePhase
		{
			Start,
			Idle,
			DiceRolled,
			UseCard,
			GetCard,
			RaidPlay,
			RaidAttack,
			TeamBattlePlay,
			TeamBattleAttack,
			DerbyPlay,
			DerbyComplete,
		}
		public ResumePhase resumePhase { get; set; }
	}
}
