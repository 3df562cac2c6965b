/*
 * Fills the challenge-mode panel on the dungeon result screen from the current dungeon state:
 * floor, game item, leader ability, BP card timer, stamina, chance amulets, hero time and BP break
 * meter. SetBattleController must be called before Setup, since the floor and hero-time updates
 * reach the battle background through it. Setup wires the brave-mode switch and runs every Update
 * method; these are public so single parts can be refreshed later. Toggling the switch writes the
 * choice back into the state.
 */
using UnityEngine;
using Obtero;
using Obtero.Models.Data;
using Obtero.Assets;
using Beltelio;
using Beltelio.Assets;

/// <summary>
/// チャレンジリザルト表示
/// </summary>
public class DungeonResultChallenge : MonoBehaviour
{
  [SerializeField]
  private NumberImage _selectedFloor;
  [SerializeField]
  private UISprite _floorSelectButtonBg;
  [SerializeField]
  private UISprite _floorSelectIcon;

  [SerializeField]
  private ItemIcon _selectedGameItem;
  [SerializeField]
  private GameObject _noSelectGameItem;
  [SerializeField]
  private GameObject _gameItemMax;

  [SerializeField]
  private NumberImage _cardNum;
  [SerializeField]
  private GameObject _bpUpTimeRoot;
  [SerializeField]
  private RemainingTimeViewer _bpUpTime;
  [SerializeField]
  private UISprite _bpUpRatio;

  [SerializeField]
  private UISprite _selectedAbilityIcon;
  [SerializeField]
  private GameObject _abilityMax;

  [SerializeField]
  private OnAndOffSwitch _braveModeSwitch;
  [SerializeField]
  private PhysicalBar _physicalBar;
  [SerializeField]
  private NumberImage _chanceAmuletNum;

  [SerializeField]
  private RemainingTimeViewer _remainHeroTime;
  [SerializeField]
  private UISprite _heroTimeBackground;

  [SerializeField]
  private DungeonBPBreakMeter _breakMeter;

  private Obtero.Models.State.DungeonState _state;
  /// <summary>
  /// Fetched from DungeonLogic on first read only and reused afterwards.
  /// </summary>
  private Obtero.Models.State.DungeonState state
  {
    get
    {
      if (_state == null)
      {
        _state = DungeonLogic.GetState();
      }
      return _state;
    }
  }

  private DungeonBattleController _battleController;

  public void SetBattleController(DungeonBattleController controller)
  {
    _battleController = controller;
  }

  public void Setup()
  {
    // Removing before adding keeps repeated Setup calls from registering SetBraveMode twice.
    _braveModeSwitch.onValueChange -= SetBraveMode;
    _braveModeSwitch.onValueChange += SetBraveMode;
    _braveModeSwitch.onTapDelegate = OnTapBraveModeButton;

    //前回のブレイブモードを反映する
    int chanceAmuletAmount = state.GetChanceAmuletAmount();
    // Brave mode starts on only if it was on last time and at least one chance amulet is held.
    _braveModeSwitch.InitState(state.useBraveMode && chanceAmuletAmount > 0);
    UpdateSelectedFloor();
    UpdateGameItem();
    UpdateAbilityIcon();
    UpdateBPCard();
    UpdatePhysical();
    UpdateChanceAmuletNum();
    UpdateHeroTime();
    UpdateBPBreakMeter();
  }

  public void UpdateSelectedFloor()
  {
    _selectedFloor.SetNumber(state.selectedFloor);

    // Boss floors get the red button and boss music; both branches crossfade the music over 0.5 s
    // and then set the sky for the floor.
    if (state.HasBossInSelectedFloor())
    {
      //ボスボタン
      _floorSelectIcon.spriteName = "btn_floor_change_dragon";
      _floorSelectIcon.MakePixelPerfect();
      _floorSelectButtonBg.spriteName = "btn_floor_change_bgred";
      SoundManager.Instance.Crossfade(BgmId.DungeonBoss, 0.5f, (SoundManager.OnFadeComplete)null);
    }
    else
    {
      _floorSelectIcon.spriteName = "btn_floor_change_icn";
      _floorSelectIcon.MakePixelPerfect();
      _floorSelectButtonBg.spriteName = "btn_floor_change_bg";
      SoundManager.Instance.Crossfade(BgmId.DungeonNormal, 0.5f, (SoundManager.OnFadeComplete)null);
    }

    _battleController.backgroundController.SetSkyBg(state.selectedFloor);
  }

  public void UpdateGameItem()
  {
    if (state.selectedGameItem == null)
    {
      _selectedGameItem.gameObject.SetActive(false);
      _noSelectGameItem.SetActive(true);
      _gameItemMax.SetActive(false);
    }
    else
    {
      _selectedGameItem.gameObject.SetActive(true);
      _noSelectGameItem.SetActive(false);
      _gameItemMax.SetActive(state.selectedGameItem.isMaxExperiencePoint);

      _selectedGameItem.SetGameItemData(state.selectedGameItem, 1);
    }
  }

  public void UpdateAbilityIcon()
  {
    // With no ability chosen the icon and marker keep their current state; the marker shows once
    // the value reaches the upper limit plus the bonus.
    if (state.abilityType.HasValue)
    {
      _selectedAbilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon(state.abilityType.Value);
      _selectedAbilityIcon.MakePixelPerfect();

      var type = state.abilityType.Value;
      var value = state.player.GetAbilityValue(type);
      var maxValue = state.player.GetUpperAbility(type) + state.player.GetUpperAbilityBonus();
      _abilityMax.SetActive(value >= maxValue);
    }
  }

  public void UpdateBPCard()
  {
    _cardNum.SetNumber(state.GetTeamEventCheerAmount());
    // The timer is hidden first and shown only while a cheer is active, with the bonus choosing
    // the ratio sprite.
    _bpUpTimeRoot.SetActive(false);

    if (state.HasEventCheer(false))
    {
      _bpUpTimeRoot.SetActive(true);
      _bpUpTime.Setup(state.teamEventCheer.expiredAt);
      _bpUpRatio.spriteName = string.Format("wait_timer_icon_{0}", state.eventCheerBonus);
      _bpUpRatio.MakePixelPerfect();
    }
  }

  public void UpdatePhysical()
  {
    var user = MyUserData.Instance;
    _physicalBar.Set(user.physical, user.maxPhysical);
  }

  public void UpdateChanceAmuletNum()
  {
    _chanceAmuletNum.SetNumber(state.GetChanceAmuletAmount());
  }

  public void UpdateHeroTime()
  {
    _battleController.backgroundController.UpdateHeroTimeBg();

    var heroTime = state.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.DungeonHeroTime, false);

    if (heroTime != null)
    {
      _remainHeroTime.gameObject.SetActive(true);
      _remainHeroTime.Setup(heroTime.expiredAt);
      _remainHeroTime.onExpire += () =>
      {
        _battleController.backgroundController.UpdateHeroTimeBg(false);
      };

      // Uses the event's own atlas when it is cached and the default dungeon atlas otherwise; the
      // background is resized only if loading succeeds.
      var stageCheerAtlas = AssetInfo.FromEventUniqueUIAtlas(state.eventId.Value);

      if (!AssetBundleDatabase.IsCached(stageCheerAtlas.AssetName, AssetBundleLoadOptions.Default))
      {
        stageCheerAtlas = AssetInfo.GetDefaultDungeonUniqueUIAtlas();
      }

      _heroTimeBackground.Show(stageCheerAtlas.AssetBundleName, stageCheerAtlas.AssetName, "stage_cheer_background")
        .OnCompleted(op =>
        {
          if (op.Success)
          {
            _heroTimeBackground.MakePixelPerfect();
          }
        });
    }
    else
    {
      _remainHeroTime.gameObject.SetActive(false);
    }
  }

  private void SetBraveMode(bool isModeOn)
  {
    state.useBraveMode = isModeOn;
  }

  public void UpdateBPBreakMeter()
  {
    // Reads the _state field directly, so the state property must already have been read, as Setup
    // does.
    var current = (int)_state.teamEventFever.point;
    var max = (int)_state.teamEventFever.maxPoint;

    //期限外でBP初期化されていない場合は、初期化する
    if (_state.teamEventFever.IsExpired() && current >= max)
    {
      _state.teamEventFever.point = 0;
      current = (int)_state.teamEventFever.point;
    }

    _breakMeter.Setup(current, max);
  }

  /// <summary>
  /// On tap with no amulets the switch is locked and the purchase window opens; otherwise the
  /// switch may change.
  /// </summary>
  private void OnTapBraveModeButton()
  {
    var amuletAmount = state.GetChanceAmuletAmount();
    //完全にクライアントだけの処理
    if (amuletAmount <= 0)
    {
      _braveModeSwitch.canChangeValue = false;
      DungeonLogic.OpenChanceAmuletBuyConfirmWindow();
    }
    else
    {
      _braveModeSwitch.canChangeValue = true;
    }
  }
}
