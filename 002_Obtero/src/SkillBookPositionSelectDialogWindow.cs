/*
 * Lets the user choose pitcher or fielder for a skill book and reports the choice, when the window
 * closes, through the callback given in the scene parameter. Picking a position highlights it and
 * closes the window at once. Closing without a pick reports the None set in Init.
 */
using Beltelio.Scene;
using UnityEngine;

public class SkillBookPositionSelectDialogWindow : WindowSceneRoot
{
  [SerializeField]
  private UISprite _pitcherSelected;
  [SerializeField]
  private UISprite _fielderSelected;

  private Obtero.Const.FieldingPositionType _selectPosition;
  private OnClosePositionSelectDelegate _onClose;

  public override void Awake()
  {
    base.Awake();
    // as the prefab wired: the close button and the pitcher and fielder buttons
    WireTaps("OnTapCloseButton", "OnSelectPitcher", "OnSelectFielder");
  }

  public override void Init()
  {
    base.Init();

    _selectPosition = Obtero.Const.FieldingPositionType.None;
  }

  public override void InitWithParam( object sceneParam )
  {
    base.InitWithParam(sceneParam);

    var param = sceneParam as Param;
    if ( param != null )
    {
      _onClose = param.onClose;

      // Shows the caller's current position; any value other than Pitcher, None included,
      // highlights the fielder button.
      UpdateSelected(param.positionType);
    }
  }

  private void UpdateSelected( Obtero.Const.FieldingPositionType positionType )
  {
    var pitcherButton = positionType == Obtero.Const.FieldingPositionType.Pitcher;
    _pitcherSelected.gameObject.SetActive(pitcherButton);
    _fielderSelected.gameObject.SetActive(!pitcherButton);
  }

  //ピッチャー選択
  private void OnSelectPitcher()
  {
    // The highlight updates before closing, so the chosen button shows as selected while the
    // window closes.
    _selectPosition = Obtero.Const.FieldingPositionType.Pitcher;
    UpdateSelected(_selectPosition);
    Close();
  }

  //野手選択
  private void OnSelectFielder()
  {
    _selectPosition = Obtero.Const.FieldingPositionType.Fielder;
    UpdateSelected(_selectPosition);
    Close();
  }

  private void OnTapCloseButton()
  {
    Close();
  }
  
  /// <summary>
  /// Runs the caller's callback with the current selection, which is None unless a position was
  /// picked.
  /// </summary>
  protected override void OnClose()
  {
    base.OnClose();

    if ( _onClose != null )
    {
      _onClose(_selectPosition);
    }
  }

  public override bool TryClose()
  {
    // Always closes the window and reports the close as handled.
    Close();

    return true;
  }

  public delegate void OnClosePositionSelectDelegate(Obtero.Const.FieldingPositionType positionType);

  public class Param
  {
    public Obtero.Const.FieldingPositionType positionType;
    public OnClosePositionSelectDelegate onClose;

    public Param( Obtero.Const.FieldingPositionType positionType, OnClosePositionSelectDelegate onClose )
    {
      this.positionType = positionType;
      this.onClose = onClose;
    }
  }
}
