using System.Collections.Generic;
using UnityEngine;

using Obtero.Models.Data;

/// <summary>
/// Saved-phrase footer. In Send mode, tapping a phrase posts it as a chat message. The header
/// button toggles between Send and Edit.
/// </summary>
public class DTFViewSetPhrases : DTFooterViewBase {
  /// <summary>
  /// グリッドページャー.
  /// </summary>
  [SerializeField]
  private TimelineGridPager _gridPager;
  /// <summary>
  /// Header label.
  /// </summary>
  [SerializeField]
  private UILabel           _headerLabel;
  /// <summary>
  /// Header button label.
  /// </summary>
  [SerializeField]
  private UISprite          _headerButtonLabel;

  /// <summary>
  /// Mode.
  /// </summary>
  private TimelineGridItemSetPhrases.Mode _mode;

  /// <summary>
  /// The data list.
  /// </summary>
  private List<TimelineGridItemBase.GridItemParam> _dataList = new List<TimelineGridItemBase.GridItemParam>();

  public override void Awake() {
    base.Awake();
    // The pager shows four phrases a page, as the scene file filled it.
    _gridPager.Held( 4, Resources.Load<TimelineGridItemSetPhrases>( "TimelineGridItemSetPhrases" ) );
    // as the scene file wired
    WireTaps( "OnClickHeaderButton" );
  }

  /// <summary>
  /// Init.
  /// </summary>
  /// <param name="dtFooter">Dt footer.</param>
  public override void Initialize(DTFooter dtFooter) {
    base.Initialize( dtFooter );

    // The panel always starts in Send mode.
    _mode = TimelineGridItemSetPhrases.Mode.Send;
    // This runs before the item models exist, so it only affects items the pager already holds.
    UpdateMode();

    // モデルの作成
    List<UserPhraseLargeData> userPhraseLargeDataList = MyUserData.Instance.userPhrases;

    foreach( UserPhraseLargeData userPhraseData in userPhraseLargeDataList ) {
      // アイテムモデルの作成
      TimelineGridItemSetPhrases.GridItemSetPhrasesParam gridItemParam = new TimelineGridItemSetPhrases.GridItemSetPhrasesParam(
        userPhraseData.id,
        userPhraseData.phrase,
        OnClickItem
      );
      _dataList.Add( gridItemParam );
    }
  }

  /// <summary>
  /// Slides the in.
  /// </summary>
  /// <param name="callback">Callback.</param>
  public override void SlideIn( DTFooterViewSetupCallback callback ) {
    UpdateMode();
    // The base slide-in is deferred until the pager has finished building its items from the list.
    _gridPager.Setup( () => base.SlideIn( callback ), _dataList, true );
  }

  /// <summary>
  /// Raises the click item event.
  /// </summary>
  /// <param name="item">Item.</param>
  public void OnClickItem( TimelineGridItemBase item ) {
    // A null item is skipped. The cast expects only phrase items from this pager.
    TimelineGridItemSetPhrases setPhraseItem = (TimelineGridItemSetPhrases)item;
    if( setPhraseItem != null ) {
      string message = setPhraseItem.setPhrasesParam.text;
      // Null or empty phrases are never submitted. Non-empty ones go out as a Message action with
      // value 0.
      if( message != null && message.Length > 0 ) _dtFooter.DTSubmit( Obtero.Const.GameActionType.Message, 0, message );
    }
  }

  /// <summary>
  /// Raises the click header button event.
  /// </summary>
  private void OnClickHeaderButton() {
    // Any mode other than Send or Edit is left unchanged.
    switch( _mode ) {
      case TimelineGridItemSetPhrases.Mode.Send:
        _mode = TimelineGridItemSetPhrases.Mode.Edit;
        break;
      case TimelineGridItemSetPhrases.Mode.Edit:
        _mode = TimelineGridItemSetPhrases.Mode.Send;
        break;
    }

    UpdateMode();
  }

  /// <summary>
  /// Updates the mode.
  /// </summary>
  private void UpdateMode() {
    // モードに合わせてViewを更新
    foreach( TimelineGridItemBase item in _gridPager.items ) {
      // Every pager item is assumed to be a phrase item. Any other type makes the cast throw.
      TimelineGridItemSetPhrases setPhraseItem = (TimelineGridItemSetPhrases)item;
      setPhraseItem.mode = _mode;
    }
    _headerButtonLabel.spriteName = _mode.GetHeaderButtonLabelSpriteName();
    // The sprite is resized to match the newly selected sprite.
    _headerButtonLabel.MakePixelPerfect();
    _headerLabel.text = _mode.GetHeaderLabel();
  }
}
