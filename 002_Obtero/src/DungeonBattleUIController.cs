/*
 * Drives the dungeon battle HUD from the shared state returned by DungeonLogic.GetState. Setup
 * reads the floor, HP, experience, chests, gathered BP, party size, fever and hero ratios, break
 * ratio and equipped items; during battle, the per-event methods then update single widgets. Show
 * and Hide meet IDungeonUIController by toggling the object and calling the callback at once.
 * PlayBpAnimation spawns a BP effect whose completion feeds PlayGotBpAnimation, which adds to the
 * running _gotBp total seeded by Setup. PlayerDamage lowers the stored hit points and animates the
 * gauge together, so state and display move in step.
 */
using UnityEngine;

using System;

using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Assets;

/// <summary>
/// Dungeon battle UIコントローラー
/// </summary>
public class DungeonBattleUIController : MonoBehaviour, IDungeonUIController
{
	[SerializeField] private UILabel _floorLabel;
	[SerializeField] private Collider _attackButtonCollider;
	
	[SerializeField] private GameObject _normalButtonBg;
	[SerializeField] private GameObject _breakButtonBg;
	[SerializeField] private GameObject	_breakRatio;
	[SerializeField] private UISprite 	_breakNumberSprite;
	
	[SerializeField] private DungeonHitPointGauge	  _hpGauge;
	[SerializeField] private DungeonExpMeter 		  _expMeter;
	[SerializeField] private GameObject 			  _levelUpEffect;
	[SerializeField] private DungeonProgessBar		  _progressBar;
	[SerializeField] private DungeonChestComponent 	  _commonChest;
	[SerializeField] private DungeonChestComponent 	  _silverChest;
	[SerializeField] private DungeonChestComponent 	  _goldenChest;
	[SerializeField] private NumberImageTweener _gotBpNumber;
	[SerializeField] private UILabel			 _partyNumber;
	[SerializeField] private GameObject			 _partyMax;
	[SerializeField] private Animation			 _partyBpUp;
	[SerializeField] private GameObject			_bpBurstEquipRoot;
	[SerializeField] private ItemIcon 			_bpBurstEquip;
	[SerializeField] private NumberImage 		_bpBurstNumber;
	[SerializeField] private GameObject 		_comboEquipRoot;
	[SerializeField] private ItemIcon 			_comboEquip;
	[SerializeField] private NumberImage 		_comboNumber;

	[SerializeField] private GameObject 		_cardFeverTime; 
	[SerializeField] private UISprite 			_cardFeverTimeSprite;
	[SerializeField] private UISprite 			_heroTime;
	
	/// <summary>
	/// Sprite names picked by CardFeverTimeSetup: x3 above a card ratio of 2, x2 above 1.
	/// </summary>
	private const string CardFeverTime2SpriteName = "foot_mega_icon_x2";
	private const string CardFeverTime3SpriteName = "foot_mega_icon_x3";
	
	[SerializeField] private Transform	_bpEffectRoot;
	[SerializeField] private GameObject _bpEffectPrefab;
	/// <summary>
	/// Newest BP effect clone made by PlayBpAnimation, which Hide destroys; null until the first
	/// animation.
	/// </summary>
	private DungeonBattleBpAnimationController _bpAnimationController;

	[SerializeField] private DungeonBossHitPointGauge _bossHpGauge;

	[SerializeField] private UIButtonMessage _pauseButton;

	/// <summary>
	/// Running BP total behind _gotBpNumber: Setup seeds it from state.getBp and PlayGotBpAnimation
	/// adds each finished amount, e.g. 100 then 30 tweens the number to 130.
	/// </summary>
	private int _gotBp = 0;

	void Awake()
	{
		// as the scene file filled: the BP effect's prefab carried its animation controller
		_bpEffectPrefab = Resources.Load<DungeonBattleBpAnimationController>("DungeonBattleBpAnimationController").gameObject;
		// as the scene file set: the pause button opens the scene's pause window
		_pauseButton.target = GetComponentInParent<DungeonScene>().gameObject; _pauseButton.functionName = "OnTapPauseButton";
	}

	/// <summary>
	/// 時間や値の更新は、DungeonBattleUIControllerクラスの各メソッドを使う。
	/// </summary>
	public void Setup()
	{
		// SwitchUI in DungeonUIController calls this before Show, so every widget is filled from
		// the state before the panel appears.
		var state = DungeonLogic.GetState();

		// 現在のフロアの設定
		var floor = state.selectedFloor;
		_floorLabel.text = floor.ToString();
		
		// HPゲージの設定
		_hpGauge.gaugeTimes = 1;
		_hpGauge.Setup();
		
		_hpGauge.gameObject.SetActive(true);
		
		// 経験値の設定
		var currentExp = state.tempDungeonPlayer.currentExp;
		
		var totalExp = state.tempDungeonPlayer.totalExpToNextLevel;
		// LevelUp is handed to the meter as its callback, so the meter itself triggers the
		// level-up effect and HP refresh.
		_expMeter.Setup(currentExp, totalExp, LevelUp);
		
		_levelUpEffect.SetActive(false);

		_commonChest.Setup(state.commonChestCount);
		_silverChest.Setup(state.silverChestCount);
		_goldenChest.Setup(state.goldenChestCount);

		_gotBp = state.getBp;
		_gotBpNumber.SetNumber(state.getBp);
		// false refreshes the party count without playing the BP-up animation.
		UpdateCheerAllyCount(false);

		CardFeverTimeSetup();
		HeroTimeSetup();
		AttackButtonBgSetup();

		// 経験値関連のゲームアイテム
		if (state.gameItemExperience != null)
		{
			// The format comes from the experience item only when one is equipped; otherwise the
			// number keeps its previous format.
			_bpBurstNumber.SetNumberFormat(state.gameItemExperience.experiencePoint.ToString());
		}
		// The cast drops any fractional part of the ratio, e.g. 1.9 shows as 1; the combo
		// percentage below is cut the same way.
		_bpBurstNumber.SetNumber((long)state.gameItemBpRatio);

		// bpUpGameItemId is nullable, and .Value is read only inside the check, so the icon is
		// filled only when an item is set.
		var isBpUpActive = (state.bpUpGameItemId != null);
		_bpBurstEquipRoot.SetActive(isBpUpActive);
		if (isBpUpActive)
		{
			_bpBurstEquip.SetGameItemData(state.bpUpGameItemId.Value);
		}

		_comboNumber.SetNumber((int)state.gameItemComboPercentage);
		var isComboActive = (state.comboGameItemId != null);
		_comboEquipRoot.SetActive(isComboActive);
		if (isComboActive)
		{
			_comboEquip.SetGameItemData(state.comboGameItemId.Value);
		}

		_progressBar.Setup(
			state.HasBossInSelectedFloor(),
			state.dungeonInfo.totalBattleNumber,
			state.isRevival
		);
	}

	#region IDungeonUIController implementation

	public void Show(Action onShowComplete)
	{
		gameObject.SetActive(true);

		if (onShowComplete != null)
		{
			onShowComplete();
		}
	}

	public void Hide(Action onHideComplete)
	{
		// Deactivates first, then destroys the newest BP effect clone before the callback runs.
		gameObject.SetActive(false);
		
		if (_bpAnimationController != null)
		{
			Destroy(_bpAnimationController.gameObject);
		}

		if (onHideComplete != null)
		{
			onHideComplete();
		}
	}

	#endregion

	#region Member

	public void PlayerDamage(int damage)
	{
		var state = DungeonLogic.GetState();
		
		// Update BM info
		state.tempDungeonPlayer.hitPoint -= damage;
		
		// Update UI
		_hpGauge.Add(-damage, 0.2f);
	}

	public void PlayAddExpAnimation()
	{
		_expMeter.PlayAddExpAnimation();
	}

	private void LevelUp()
	{
		// Turning the effect off before on restarts it even when a previous level-up left it
		// active.
		_levelUpEffect.SetActive(false);
		_levelUpEffect.SetActive(true);
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.DungeonLevelUp);
		_hpGauge.UpdatePlayerInfo();
	}
	
	public void UpdateProgressBar()
	{
		// Progress is read from state.battleIndex, so callers advance the index before calling.
		_progressBar.UpdateProgress(DungeonLogic.GetState().battleIndex);
	}
	
	#endregion
	
	#region support BP,item	
	public void UpdateCheerAllyCount(bool allyIncreased)
	{
		var partyNum = DungeonLogic.GetState().partyPlayerCount;
		_partyNumber.text = (partyNum).ToString();
		
		// Six or more shows the max marker: 6 shows it, 5 hides it.
		if (partyNum >= 6)
		{
			_partyMax.SetActive(true);
		}
		else
		{
			_partyMax.SetActive(false);
		}
		
		// One member or fewer hides the BP-up indicator; from two it is shown, and its animation
		// plays only when allyIncreased is true.
		if (partyNum <= 1)
		{
			_partyBpUp.gameObject.SetActive(false);
		}
		else
		{
			_partyBpUp.gameObject.SetActive(true);
			if( allyIncreased == true ) _partyBpUp.Play();
		}
	}
	
	public void UpdateChest(int dropItemGrade, int number = 1)
	{
		// The grade arrives as an int and is cast to the enum; a value matching none of the three
		// cases changes no chest.
		switch((DungeonDropItemData.DropItemGrade)dropItemGrade){
			case DungeonDropItemData.DropItemGrade.Common:
				_commonChest.UpdateChest(number);
			break;
			
			case DungeonDropItemData.DropItemGrade.Sliver:
				_silverChest.UpdateChest(number);
			break;
			
			case DungeonDropItemData.DropItemGrade.Golden:
				_goldenChest.UpdateChest(number);
			break;
			
		}
	}

	public void CardFeverTimeSetup()
	{
		var state = DungeonLogic.GetState();
		
		var bpRatio = state.battleBpCardRatio;
		// Thresholds are strict: ratio 3 uses x3, 2 and 1.5 use x2, and 1 or less hides the icon.
		if (bpRatio > 2f)
		{
			_cardFeverTime.SetActive(true);
			_cardFeverTimeSprite.spriteName = CardFeverTime3SpriteName;
		}
		else if (bpRatio > 1f)
		{
			_cardFeverTime.SetActive(true);
			_cardFeverTimeSprite.spriteName = CardFeverTime2SpriteName;
		}
		else
		{
			_cardFeverTime.SetActive(false);
		}
	}
	
	public void HeroTimeSetup()
	{
		var state = DungeonLogic.GetState();
		// A ratio above 1 shows the hero icon, which needs state.eventId to hold a value, since
		// .Value is read.
		if (state.battleHeroTimeRatio > 1f) 
		{
			_heroTime.gameObject.SetActive(true);
			var assetInfo = AssetInfo.FromEventUniqueUIAtlas(state.eventId.Value);
			// The event's atlas is used only if its bundle is already cached; otherwise the
			// default dungeon atlas is used.
			if (!Beltelio.Assets.AssetBundleDatabase.IsCached( assetInfo.AssetBundleName, Beltelio.Assets.AssetBundleLoadOptions.Default ) )
			{
				assetInfo = AssetInfo.GetDefaultDungeonUniqueUIAtlas();
			}
			// Loading completes asynchronously, and MakePixelPerfect runs only on success, so the
			// sprite is sized to the loaded frame.
			_heroTime.Show(assetInfo.AssetBundleName, assetInfo.AssetName, "battle_footer_cheer").OnCompleted(op=>
			{
				if(op.Success)
				{
					_heroTime.MakePixelPerfect();
				}
			});
		}
		else
		{
			_heroTime.gameObject.SetActive(false);
		}
	}
	
	public void AttackButtonBgSetup()
	{
		var state = DungeonLogic.GetState();
		var banaba = state.bpBreakRatio;
		// A break ratio above 1 swaps to the break background and names the number sprite by
		// appending the ratio, e.g. 2 gives smash_baloon_x2.
		if (banaba > 1f) 
		{
			_normalButtonBg.SetActive(false);
			_breakButtonBg.SetActive(true);
			_breakRatio.SetActive(true);
			_breakNumberSprite.spriteName = "smash_baloon_x" + banaba;
		}
		else 
		{
			_normalButtonBg.SetActive(true);
			_breakButtonBg.SetActive(false);
			_breakRatio.SetActive(false);
		}
	}
	#endregion

	public void SetAttackButton(bool isEnable)
	{
	}


	/// <summary>
	/// BPだらだらあげるやつ、戦闘画面の
	/// </summary>
	public void PlayBpAnimation(int initBp, int finalBp, Vector3 bpPosition)
	{
		// Each call clones a new effect under _bpEffectRoot, and the field keeps only the newest.
		var bpEffect = ObjectUtil.CloneGameObject(_bpEffectPrefab, _bpEffectRoot);
		_bpAnimationController = bpEffect.GetComponent<DungeonBattleBpAnimationController>();

		_bpAnimationController.InitialBpAnimation();
		// The completion callback forwards finalBp to PlayGotBpAnimation, which raises the
		// gathered-BP total after the effect ends.
		_bpAnimationController.StartShowBp(initBp, finalBp, _partyNumber, _bpBurstNumber, _cardFeverTimeSprite, bpPosition, () => PlayGotBpAnimation(finalBp));
	}

	// メーターを増やす
	public void PlayGotBpAnimation(int finalBp)
	{
		_gotBp += finalBp;
		// Tweens to the new total over 0.2 with linear easing, passing ResetType.Kill for a tween
		// still in progress.
		_gotBpNumber.TweenTo(_gotBp, 0.2f, Holoville.HOTween.EaseType.Linear, NumberImageTweener.ResetType.Kill);
	}

	public void ShowBossHpGauge(int currentHp, int maxHp, int bossId)
	{
		var bossName = string.Empty;

		// Missing master data leaves the boss name empty rather than failing.
		var bossMasterData = MasterDataManager.GetDungeonMonster(bossId);
		if (bossMasterData != null)
		{
			bossName = bossMasterData.name;
		}

		_bossHpGauge.Setup(currentHp, maxHp, bossName);
		_bossHpGauge.gameObject.SetActive(true);
		
		// Setup runs before activation and SlideIn after, so the gauge slides in already filled.
		_bossHpGauge.SlideIn();
	}

	public void HideBossHpGauge(bool isInstantly)
	{
		if (isInstantly)
		{
			// Instant hiding deactivates the gauge; otherwise SlideOut animates it away.
			_bossHpGauge.gameObject.SetActive(false);
		}
		else
		{
			_bossHpGauge.SlideOut();
		}
	}

	public void UpdateBossHpTo(int currentHp)
	{
		if (_bossHpGauge != null)
		{
			// Stop runs before the absolute value is assigned directly, unlike UpdateBossHpBy,
			// which passes a relative change.
			_bossHpGauge.Stop();
			_bossHpGauge.currentPoint = currentHp;
		}
	}

	public void UpdateBossHpBy(int damage)
	{
		if (_bossHpGauge != null)
		{
			_bossHpGauge.Add(-damage, 0.2f);
		}
	}

	public void SetPauseButton(bool isEnable)
	{
		// Toggles the UIButtonMessage that Awake pointed at the scene's OnTapPauseButton.
		_pauseButton.enabled = isEnable;
	}
}
