/*
 * Drives the footer's command view for the selected game. It fills the heal and yell counts, and
 * it enables, disables or hides the action buttons depending on three things: whether the main
 * player takes part, whether the game is an interleague showcase the user does not own, and the
 * first-time tutorial. Init builds the whole state, while SlideIn calls UpdateView first to
 * refresh the counts and the change and stamina buttons. SetupInTutorial runs last in both, so its
 * disables win over earlier enables. SlideOut hides the footer wave button that Init may have
 * shown for showcase games.
 */
using UnityEngine;

using static Obtero.Const;
using Obtero.Service;
using Obtero.Models.State;
using Obtero.Models.Data;

public class DTFViewCommand : DTFooterViewBase {
  [SerializeField]
  private Button _skillButton;
  [SerializeField]
  private Button _yellButton;
  [SerializeField]
  private GameObject _showcaseCantYell;
  [SerializeField]
  private Button _changeButton;
  [SerializeField]
  private Button _equipButton;
  [SerializeField]
  private Button _sterategyButton;
  [SerializeField]
  private Button _staminaButton;
  [SerializeField]
  private UISprite _notJoinLabel;
  [SerializeField]
  private UILabel _yellCount;
  [SerializeField]
  private UILabel _healCount;
  [SerializeField]
  private GameObject _buttonRoot;
  [SerializeField]
  private InterleagueCommandPanel _interleagueCommand;

  public Button skillButton {
    get { return _skillButton; }
  }

  public Button yellButton {
    get { return _yellButton; }
  }

  public Button equipButton {
    get { return _equipButton; }
  }

  public Button changeButton { get { return _changeButton; } }
  public Button staminaButton { get { return _staminaButton; } }
  public Button sterategyButton { get { return _sterategyButton; } }

  public override void Awake() {
    base.Awake();
    // The interleague panel, as the scene file held it.
    _interleagueCommand = Held( _interleagueCommand );
  }

  /// <summary>
  /// Init this instance.
  /// </summary>
  public override void Init() {
    base.Init();

    _buttonRoot.SetActive(true);

    _healCount.text  = MyUserData.Instance.remainStaminaRecoveryCount.ToString();

    GameState.GameDetailData gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
    _yellCount.text  = gameDetail.remainYellCount.ToString();

    GamePlayerData gamePlayer = gameDetail.GetGamePlayerData( MyUserData.Instance.mainPlayer.id );
    // The showcase check comes before the participation check. For someone else's showcase game,
    // the regular button row is hidden and the interleague panel takes its place, even when the
    // main player has data. Button enable states are not touched in this branch.
    if( gameDetail.isInterleagueShowcase == true && !gameDetail.IsMyGame() ) {
      _buttonRoot.SetActive( false );
      _interleagueCommand.gameObject.SetActive( true );
      _interleagueCommand.Setup( gameDetail );
      _notJoinLabel.gameObject.SetActive( false );
    } else if( gamePlayer == null ) {
      _skillButton.IsEnabled      = false;
      _yellButton.IsEnabled       = false;
      _changeButton.IsEnabled     = false;
      _equipButton.IsEnabled      = false;
      _staminaButton.IsEnabled    = false;
      _sterategyButton.IsEnabled  = false;
      _yellCount.color            = Color.gray;
      _notJoinLabel.gameObject.SetActive(true);
    }
    else{
      _yellButton.IsEnabled   = !gameDetail.isInterleagueShowcase;
      // Change is enabled only for an order number above zero, so 0 disables it. Stamina needs at
      // least one recovery left.
      _changeButton.IsEnabled = ( gamePlayer.orderNumber > 0 );
      _staminaButton.IsEnabled= ( MyUserData.Instance.remainStaminaRecoveryCount > 0 );
      _notJoinLabel.gameObject.SetActive(false);
    }

    // This runs after every branch, so in a showcase game the yell button is always hidden and the
    // can't-yell object shown instead.
    _yellButton.gameObject.SetActive( !gameDetail.isInterleagueShowcase );
    _showcaseCantYell.SetActive( gameDetail.isInterleagueShowcase );

    if( _dtFooter != null && _dtFooter.uiController != null ) _dtFooter.uiController.footerAboutWaveButton.gameObject.SetActive( gameDetail.isInterleagueShowcase );
    SetupInTutorial();
  }

  public void UpdateInterleaguePanel() {
    GameState.GameDetailData gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
    // The panel is visible only for a showcase game the user does not own, and only while the
    // footer is at Full or OverFull. In any other position it is hidden, yet UpdateView is still
    // called.
    _interleagueCommand.gameObject.SetActive( gameDetail.isInterleagueShowcase && !gameDetail.IsMyGame() && ( _dtFooter.footerPosition == DTFooterPosition.Full || _dtFooter.footerPosition == DTFooterPosition.OverFull ) );
    _interleagueCommand.UpdateView( gameDetail );
  }

  public override void SlideIn( DTFooterViewSetupCallback callback ) {
    UpdateView();
    base.SlideIn( callback );
  }

  /// <summary>
  /// Only the counts and the change and stamina buttons are refreshed here. Skill, yell, equip and
  /// strategy keep the states Init gave them.
  /// </summary>
  public void UpdateView() {
    _healCount.text = MyUserData.Instance.remainStaminaRecoveryCount.ToString();

    GameState.GameDetailData gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
    _yellCount.text = gameDetail.remainYellCount.ToString();

    GamePlayerData gamePlayer = gameDetail.GetGamePlayerData( MyUserData.Instance.mainPlayer.id );
    if( gamePlayer != null ) {
      _changeButton.IsEnabled     = ( gamePlayer.orderNumber > 0 );
      _staminaButton.IsEnabled  = ( MyUserData.Instance.remainStaminaRecoveryCount > 0 );
    }
    else{
      _changeButton.IsEnabled    = false;
      _staminaButton.IsEnabled   = false ;
    }

    SetupInTutorial();
  }

  public override void SlideOut( DTFooterViewSetupCallback callback ) {
    _dtFooter.uiController.footerAboutWaveButton.gameObject.SetActive( false );
    base.SlideOut(callback);
  }

  public Coroutine PlaySliderFillAnimation() {
    return _interleagueCommand.PlaySliderFillAnimation();
  }

  /// <summary>
  /// During the first-time game tutorial, once a yell has been sent, change, equip, strategy and
  /// stamina are disabled while skill and yell are left as they are.
  /// </summary>
  private void SetupInTutorial() {
    if( MyUserData.Instance.IsInTutorialPhase( TutorialPhaseLargeData.PhaseClass.FirstTimeGame ) ) {
      FirstTutorialState tutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
      if( tutorialState.sendYell ) {
        _changeButton.IsEnabled    = false;
        _equipButton.IsEnabled     = false;
        _sterategyButton.IsEnabled = false;
        _staminaButton.IsEnabled   = false;
      }
    }
  }
}
