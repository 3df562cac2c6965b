/*
 * Drives part of the global navi: a physical bar with a recovery countdown, and notification
 * objects that blink through one RollBlinkController. UpdateNotifications turns the user data into
 * one flag per notification and adds or removes that object from the blink targets only when its
 * flag changes. The last applied value of each flag is kept in a nullable field, where null means
 * not yet applied. Format clears those fields, the blink targets and any loaded event cheer
 * object, so the next update rebuilds everything.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class GlobalNaviPractice : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private Transform _labelRoot;
	[SerializeField]
	private RollBlinkController _blinkController;
	[SerializeField]
	private NumberImage _eventCheerNumber;
	[SerializeField]
	private GameObject _eventCheerNotification;
	[SerializeField]
	private GameObject _teamBandNotification;
	[SerializeField]
	private GameObject _eventUniqueCheerNotificationRoot;
	[SerializeField]
	private GameObject _raidBossNotification;
	[SerializeField]
	private GameObject _levelMaxNotification;
	[SerializeField]
	private GameObject _teamworkNotification;
	[SerializeField]
	private GameObject _bossFeverMaxNotification;
	[SerializeField]
	private GameObject _corpsBossNotification;
	[SerializeField]
	private GameObject _rivalGaugeFeverNotification;
	[SerializeField]
	private GameObject _meteorBossAppearanceNotification;
	[SerializeField]
	private GameObject _meteorBossFeverGauge;
	[SerializeField]
	private GameObject _dungeonBPBreakNotification;
	[SerializeField]
	private GameObject _physicalRecoveryRoot;
	[SerializeField]
	private UITable _physicalRecoveryTimeTable;
	[SerializeField]
	private NumberImage _physicalRecoveryTime;
	[SerializeField]
	private PhysicalBar _physicalBar;
	[SerializeField]
	private GameObject _loveCardNotification;
	[SerializeField]
	private NumberImage _loveCardCheerNumber;
	
	/// <summary>
	/// Name of the bundle most recently requested for the event cheer notification; it is set
	/// before loading starts so the load callback can tell whether it is still the wanted one.
	/// </summary>
	private string _prevEventUniqueCheerNotificationAssetBundleName = null;
	/// <summary>
	/// The instance cloned from that bundle, or null while none is loaded; while it exists it is
	/// also a blink target.
	/// </summary>
	private GameObject _prevEventUniqueCheerNotification = null;
	/// <summary>
	/// Null until the first UpdateNotifications call, which makes the first comparison always apply
	/// the flag; afterwards it holds the value last applied.
	/// </summary>
	private bool? _prevHasTeamBand = null;
	private bool? _prevHasEventCheer = null;
	private bool? _prevHasRaidBoss = null;
	private bool? _prevIsLevelMax = null;
	private bool? _prevTeamwork = null;
	private bool? _prevBossFeverMax = null;
	private bool? _prevHasCorpsBoss = null;
	private bool? _prevHasRivalGaugeFever = null;
	private bool? _prevHasMeteorBossAppearance = null;
	private bool? _prevMeteorBossFeverMax = null;
	private bool? _prevLoveCard = null;
	private bool? _prevDungeonBPBreak = null;

	public override void Init()
	{
		base.Init();
		// -1 makes the first UpdatePhysical see a changed minute count and reposition the table,
		// since any shown count is at least 1.
		_physicalRecoveryTime.number = -1;
		UpdatePhysical();
	}
	
	public override void Format()
	{
		base.Format();
		// Reset for the same reason as in Init, so the countdown is redrawn after reuse.
		_physicalRecoveryTime.number = -1;
		DestroyEventUniqueCheerNotification();
		_prevEventUniqueCheerNotificationAssetBundleName = null;
		_prevHasTeamBand = null;
		_prevHasEventCheer = null;
		_prevHasRaidBoss = null;
		_prevIsLevelMax = null;
		_prevTeamwork = null;
		_prevBossFeverMax = null;
		_prevHasCorpsBoss = null;
		_prevHasRivalGaugeFever = null;
		_prevHasMeteorBossAppearance = null;
		_prevMeteorBossFeverMax = null;
		_prevLoveCard = null;
		_prevDungeonBPBreak = null;
		// The list is replaced rather than emptied through Remove; the null flags above make the
		// next UpdateNotifications add back every object whose condition holds.
		_blinkController.targets = new List<GameObject>();
	}
	
	public void UpdatePhysical()
	{
		var recoveryTime = Obtero.Models.Data.MyUserData.Instance.PhysicalFullRecoveryTime();
		// Any positive remaining time shows the countdown; zero or negative hides it.
		bool isPhysicalRecovering = 0.0 < recoveryTime.TotalSeconds;
		if (isPhysicalRecovering)
		{
			// One minute is added before truncating to whole minutes, so 2 min 30 s shows 3 and 10
			// s shows 1.
			var clampedTimeSpan = recoveryTime.Add(new System.TimeSpan(0, 1, 0));
			// The table is repositioned only when the shown minute count changes.
			if (_physicalRecoveryTime.number != (int)clampedTimeSpan.TotalMinutes)
			{
				_physicalRecoveryTime.number = (int)clampedTimeSpan.TotalMinutes;
				_physicalRecoveryTimeTable.Reposition();
			}
			
			_physicalRecoveryRoot.SetActive(true);

			// The label shifts left by 47 to make room for the countdown and goes back to 0 when
			// the countdown is hidden.
			_labelRoot.LocalX(-47f);
		}
		else
		{
			_physicalRecoveryRoot.SetActive(false);

			_labelRoot.LocalX(0);
		}
		
		var physical = Obtero.Models.Data.MyUserData.Instance.physical;
		var maxPhysical = Obtero.Models.Data.MyUserData.Instance.maxPhysical;
		// During the first tutorial the bar is forced to a full 100 of 100, whatever the stored
		// values are.
		if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial())
		{
			physical = 100;
			maxPhysical = 100;
		}
		_physicalBar.Set(physical, maxPhysical);
	}
	
	private void LoadEventUniqueCheerNotification(CommonScene scene, string assetbundleName)
	{
		scene.BeginLoad<GameObject>(assetbundleName, assetbundleName).ContinueWith(PrefabLoadedPromise =>
		{
			// The callback quits when this object is destroyed, the load gave nothing, a later
			// update has switched to another bundle name, or an instance already exists, so a late
			// or superseded load never adds a second notification.
			if (this.isDestroiedObject || PrefabLoadedPromise.Result == null || _prevEventUniqueCheerNotificationAssetBundleName != assetbundleName || _prevEventUniqueCheerNotification != null)
			{
				return;
			}
			
			var prefab = PrefabLoadedPromise.Result;
			var parent = _eventUniqueCheerNotificationRoot.transform;
			var instance = Beltelio.Util.ObjectUtil.CloneGameObject(prefab, parent);
			ComponentSetupper.FindAndAddComponentInChildren(instance);
			// The ColorGroupWidget gets every UIWidget under the instance, inactive ones included
			// because of the true argument.
			var colorGroup = instance.AddComponent<ColorGroupWidget>();
			colorGroup.widgets = instance.GetComponentsInChildren<UIWidget>(true);

			_prevEventUniqueCheerNotification = instance;
			_blinkController.Add(_prevEventUniqueCheerNotification);
		});
	}
	
	private void DestroyEventUniqueCheerNotification()
	{
		// Unregisters from the blink controller before destroying, and does nothing when no
		// instance exists.
		if (_prevEventUniqueCheerNotification != null)
		{
			_blinkController.Remove(_prevEventUniqueCheerNotification);
			Destroy(_prevEventUniqueCheerNotification);
			_prevEventUniqueCheerNotification = null;
		}
	}
	
	public void UpdateNotifications(CommonScene scene)
	{
		bool hasTeamBand = Obtero.Models.Data.MyUserData.Instance.HasTeamBand();
		// The same pattern repeats for every notification below: Add or Remove runs only when the
		// flag differs from the stored one or none is stored yet, and then the flag is stored.
		if (!_prevHasTeamBand.HasValue || _prevHasTeamBand.Value != hasTeamBand)
		{
			if (hasTeamBand)
			{
				_blinkController.Add(_teamBandNotification);
			}
			else
			{
				_blinkController.Remove(_teamBandNotification);
			}
			_prevHasTeamBand = hasTeamBand;
		}
		
		var activeTeamEventCheers = Obtero.Models.Data.MyUserData.Instance.activeTeamEventCheers;
		// 応援ゲージ倍率アップキャンペーンがアクティブであれば表示
		bool hasEventCheer = activeTeamEventCheers.ContainsKey(Obtero.Models.Data.TeamEventCheerLargeData.Type.TeamEventCheer);
		// The ratio is pushed to the number image on every call while the campaign is active, not
		// only when the flag flips.
		if (hasEventCheer)
		{
			// ゲージ枠の倍率数値表示を更新
			int value = (int)activeTeamEventCheers[Obtero.Models.Data.TeamEventCheerLargeData.Type.TeamEventCheer].ratio;
			_eventCheerNumber.SetNumber(value);
		}
		if (!_prevHasEventCheer.HasValue || _prevHasEventCheer.Value != hasEventCheer)
		{
			if (hasEventCheer)
			{
				_blinkController.Add(_eventCheerNotification);
			}
			else
			{
				_blinkController.Remove(_eventCheerNotification);
			}
			_prevHasEventCheer = hasEventCheer;
		}

		// The bundle name comes from the first entry, in dictionary order, that is not the
		// TeamEventCheer type and has a non-null value; the break ignores any later entries.
		string assetbundleName = null;
		foreach (var item in activeTeamEventCheers)
		{
			// 応援ゲージ倍率アップキャンペーン以外のキャンペーンはキャンペーンごとのアセットバンドル名を使う
			if (item.Key == Obtero.Models.Data.TeamEventCheerLargeData.Type.TeamEventCheer)
			{
				continue;
			}
			if (item.Value != null)
			{
				var data = item.Value;
				// キャンペーンのアセットバンドルに設定されてれば使う
				var book = (Obtero.Models.Data.EventAssetBundleBookData)null;
				// The per-type lookup key is 5000 plus data.type, cast to AssetBundleType; for a
				// data.type of 3 the key is 5003.
				int type = 5000;
				type += (int)data.type;
				book = Obtero.Common.MasterDataManager.GetEventAssetBundleBook(data.eventId, (Obtero.Models.Data.EventAssetBundleBookData.AssetBundleType)type);
				if (book == null)
				{
					// sheetに個別data.typeごとのアセットバンドルが未設定ならグローバルナビの共通でつかうアセットバンドルを使う
					book = Obtero.Common.MasterDataManager.GetEventAssetBundleBook(data.eventId, Obtero.Models.Data.EventAssetBundleBookData.AssetBundleType.GlobalNaviTeamEventCheerNotification);
				}
				// With no book at either level, the name falls back to the key's number; a key
				// value of 2 gives default_global_navi_team_event_cheer_notification_2.
				if (book != null)
				{
					// イベント固有のアセットバンドルがあったので使う
					assetbundleName = book.assetbundleName;
				}
				else
				{
					// イベント固有のアセットバンドルがないので各キャンペーン共通のデフォルトアセットバンドルを使う
					assetbundleName = string.Format("default_global_navi_team_event_cheer_notification_{0}", (int)item.Key);
				}
				break;
			}
		}
		if (!string.IsNullOrEmpty(assetbundleName))
		{
			// 発生中のキャンペーンのアセットバンドル名が今と違うなら破棄して再生成
			if (_prevEventUniqueCheerNotificationAssetBundleName != assetbundleName)
			{
				DestroyEventUniqueCheerNotification();
				// Because the name is stored here and the load is asynchronous, a second change
				// before it finishes makes the first callback return early.
				_prevEventUniqueCheerNotificationAssetBundleName = assetbundleName;
				LoadEventUniqueCheerNotification(scene, _prevEventUniqueCheerNotificationAssetBundleName);
			}
		}
		else
		{
			// 発生中のキャンペーンがなければ破棄しておく
			DestroyEventUniqueCheerNotification();
			// Clearing the name also makes any load still in flight be discarded by its callback.
			_prevEventUniqueCheerNotificationAssetBundleName = null;
		}

		// チームマルチ
		bool hasRaidBoss = Obtero.Models.Data.MyUserData.Instance.HasTeamMultiRaid();
		if (!_prevHasRaidBoss.HasValue || _prevHasRaidBoss.Value != hasRaidBoss)
		{
			if (hasRaidBoss)
			{
				_blinkController.Add(_raidBossNotification);
			}
			else
			{
				_blinkController.Remove(_raidBossNotification);
			}
			_prevHasRaidBoss = hasRaidBoss;
		}
		
		// Each fever-based flag below reads this single record and requires it to be non-null, its
		// type to match, and its remaining time to be above zero.
		var teamFeverData = Obtero.Models.Data.MyUserData.Instance.teamEventFeverPoint;
		// レイドボスエンカウント率アップ
		bool isLevelMax = (teamFeverData != null &&
		                   teamFeverData.type == Obtero.Models.Data.TeamEventFeverPointLargeData.PointType.RaidEncounterOdds &&
		                   teamFeverData.level == Obtero.Models.Data.TeamEventFeverPointDetailData.Level.LevelMax &&
		                   teamFeverData.GetRemainTime().Ticks > 0L);
		// This flag and the meteor gauge flag check the level reaching LevelMax; the other fever
		// flags compare point with maxPoint instead.
		if (!_prevIsLevelMax.HasValue || _prevIsLevelMax.Value != isLevelMax)
		{
			if (isLevelMax)
			{
				_blinkController.Add(_levelMaxNotification);
			}
			else
			{
				_blinkController.Remove(_levelMaxNotification);
			}
			_prevIsLevelMax = isLevelMax;
		}

		// 共闘バトルポイント
		bool hasTeamwaorkBattlePoint = (teamFeverData != null &&
		                                teamFeverData.type == Obtero.Models.Data.TeamEventFeverPointLargeData.PointType.TeamworkBattlePoint &&
		                                teamFeverData.point >= teamFeverData.maxPoint &&
		                                teamFeverData.GetRemainTime().Ticks > 0L);
		if (!_prevTeamwork.HasValue || _prevTeamwork.Value != hasTeamwaorkBattlePoint)
		{
			if (hasTeamwaorkBattlePoint)
			{
				_blinkController.Add(_teamworkNotification);
			}
			else
			{
				_blinkController.Remove(_teamworkNotification);
			}
			_prevTeamwork = hasTeamwaorkBattlePoint;
		}
		
		// チーム討伐ミッションボス
		bool hasCorpsBoss = false;
		var corpsBoss = Obtero.Models.Data.MyUserData.Instance.teamCorpsRaidBoss;
		// The corps boss counts only while present and not expired; this flag has to be computed
		// before bossFeverMax, which reads it.
		if(corpsBoss != null && !corpsBoss.IsExpired()) hasCorpsBoss = true;
		if (!_prevHasCorpsBoss.HasValue || _prevHasCorpsBoss.Value != hasCorpsBoss)
		{
			if (hasCorpsBoss)
			{
				_blinkController.Add(_corpsBossNotification);
			}
			else
			{
				_blinkController.Remove(_corpsBossNotification);
			}
			_prevHasCorpsBoss = hasCorpsBoss;
		}
		
		// ボスゲージ
		bool hasHuntingTimeCheer = activeTeamEventCheers.ContainsKey(Obtero.Models.Data.TeamEventCheerLargeData.Type.BossHuntingTime);
		// The boss gauge notification is suppressed while a BossHuntingTime cheer is active or a
		// corps boss is present, even when the gauge is full.
		bool bossFeverMax = (!hasHuntingTimeCheer && !hasCorpsBoss && teamFeverData != null &&
		                     teamFeverData.type == Obtero.Models.Data.TeamEventFeverPointLargeData.PointType.CorpsBossGauge &&
		                     teamFeverData.point >= teamFeverData.maxPoint &&
		                     teamFeverData.GetRemainTime().Ticks > 0L);
		if (!_prevBossFeverMax.HasValue || _prevBossFeverMax.Value != bossFeverMax)
		{
			if (bossFeverMax)
			{
				_blinkController.Add(_bossFeverMaxNotification);
			}
			else
			{
				_blinkController.Remove(_bossFeverMaxNotification);
			}
			_prevBossFeverMax = bossFeverMax;
		}

		// ボーナスライバルフィーバー
		bool hasRivalGaugeFever = (teamFeverData != null &&
		                           teamFeverData.type == Obtero.Models.Data.TeamEventFeverPointLargeData.PointType.BonusRivalGauge &&
		                           teamFeverData.point >= teamFeverData.maxPoint &&
		                           teamFeverData.GetRemainTime().Ticks > 0L);
		if (!_prevHasRivalGaugeFever.HasValue || _prevHasRivalGaugeFever.Value != hasRivalGaugeFever)
		{
			if (hasRivalGaugeFever)
			{
				_blinkController.Add(_rivalGaugeFeverNotification);
			}
			else
			{
				_blinkController.Remove(_rivalGaugeFeverNotification);
			}
			_prevHasRivalGaugeFever = hasRivalGaugeFever;
		}

		// 隕石ボス出現中
		var meteorBossData = Obtero.Models.Data.MyUserData.Instance.userMeteorBossData;
		// Shown while meteor boss data exists and has not expired; unlike the gauge flag below, it
		// does not read the fever record.
		bool hasMeteorBossAppearance = (meteorBossData != null && !meteorBossData.IsExpired());
		if (!_prevHasMeteorBossAppearance.HasValue || _prevHasMeteorBossAppearance.Value != hasMeteorBossAppearance)
		{
			if (hasMeteorBossAppearance)
			{
				_blinkController.Add(_meteorBossAppearanceNotification);
			}
			else
			{
				_blinkController.Remove(_meteorBossAppearanceNotification);
			}
			_prevHasMeteorBossAppearance = hasMeteorBossAppearance;
		}
		
		// 隕石ボス出現ゲージ
		bool hasMeteorBossFeverGauge = (teamFeverData != null &&
		                                teamFeverData.type == Obtero.Models.Data.TeamEventFeverPointLargeData.PointType.MeteorBossFeverGauge &&
		                                teamFeverData.level == Obtero.Models.Data.TeamEventFeverPointDetailData.Level.LevelMax &&
		                                teamFeverData.GetRemainTime().Ticks > 0L);
		if (!_prevMeteorBossFeverMax.HasValue || _prevMeteorBossFeverMax.Value != hasMeteorBossFeverGauge)
		{
			if (hasMeteorBossFeverGauge)
			{
				_blinkController.Add(_meteorBossFeverGauge);
			}
			else
			{
				_blinkController.Remove(_meteorBossFeverGauge);
			}
			_prevMeteorBossFeverMax = hasMeteorBossFeverGauge;
		}

		// 愛カードキャンペーン
		var loveCardCheer = Obtero.Models.Data.MyUserData.Instance.GetEnableUserEventCheer(Obtero.Models.Data.UserEventCheerLargeData.Type.LoveCard, false);
		bool hasLoveCardCheer = false;
		// A cheer that exists but reports IsEnable false counts as absent, and the ratio number
		// then keeps the value it was last given.
		if (loveCardCheer != null && loveCardCheer.IsEnable())
		{
			hasLoveCardCheer = true;
			
			// ゲージ枠の倍率数値表示を更新
			_loveCardCheerNumber.SetNumber((int)loveCardCheer.ratio);
		}
		if (!_prevLoveCard.HasValue || _prevLoveCard.Value != hasLoveCardCheer)
		{
			if (hasLoveCardCheer)
			{
				_blinkController.Add(_loveCardNotification);
			}
			else
			{
				_blinkController.Remove(_loveCardNotification);
			}
			_prevLoveCard = hasLoveCardCheer;
		}
		
		// ダンジョンBP破壊ゲージ
		var hasDungeonBPBreakGauge = (teamFeverData != null &&
		                              teamFeverData.type == Obtero.Models.Data.TeamEventFeverPointLargeData.PointType.DungeonBPBreakGauge &&
										teamFeverData.point >= teamFeverData.maxPoint &&
		                              teamFeverData.GetRemainTime().Ticks > 0L);
		if (!_prevDungeonBPBreak.HasValue || _prevDungeonBPBreak.Value != hasDungeonBPBreakGauge)
		{
			if (hasDungeonBPBreakGauge)
			{
				_blinkController.Add(_dungeonBPBreakNotification);
			}
			else
			{
				_blinkController.Remove(_dungeonBPBreakNotification);
			}
			_prevDungeonBPBreak = hasDungeonBPBreakGauge;
		}

		// スタート
		if (!_blinkController.isRuning && _blinkController.targets.Count > 0)
		{
			// Starts only when the controller is idle and has at least one target, so repeated
			// calls while blinking leave the running cycle alone.
			_blinkController.StartBlink();
		}
	}
}
