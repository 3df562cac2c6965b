/*
 * Shows a reward item's details in a popup that scales in from zero. Setup picks one of three info
 * panels by product type: game items get equip and experience stats, skill books get the star
 * animation for their grade and a personality icon, and every other type gets a text description.
 * Show then runs the scale tween, plays the grade animation if Setup chose one, and calls the
 * caller's callback when the tween ends. Setup must run before Show.
 */
using Holoville.HOTween;
using Beltelio.Scene;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class ItemInfoDialog : BaseScript
{
  [SerializeField]
  private GameObject _itemInfoDialog;
  [SerializeField]
  private GameObject _gameItemInfos;
  [SerializeField]
  private GameObject _skillBookItemInfos;
  [SerializeField]
  private GameObject _itemInfos;
  [SerializeField]
  private GameObject _cardTitle;
  [SerializeField]
  private UILabel _itemName;
  [SerializeField]
  private UILabel _itemDescription;
  [SerializeField]
  private UILabel _skillBookMessage;
  [SerializeField]
  private EquipStatusView _itemEquipParameters;
  [SerializeField]
  private ExperiencedItemParameters _itemExpParameters;
  [SerializeField]
  private GachaResultGradeStarAnimationBase[] _gradeAnimations;
  [SerializeField]
  private UISprite _personalityIcon;

  private Param _param;
  private Tweener _tweener;
  private GachaResultGradeStarAnimationBase _gradeAnimation;

  public UILabel skillBookMessage
  {
    get
    {
      return _skillBookMessage;
    }
  }

  public override void Awake()
  {
    base.Awake();
    // The prefab file pointed the dialog at its own object (shown and scaled as a whole) and held a star animation for each grade, 1 to 6.
    _itemInfoDialog = gameObject;
    // Fallback when no animations were assigned: six prefabs, named with suffixes 1 to 6, are
    // loaded and instantiated under this object, so index i holds grade i+1.
    if ( _gradeAnimations.Length == 0 )
    {
      _gradeAnimations = new GachaResultGradeStarAnimationBase[6];
      for ( int i = 0; i < 6; i++ ) _gradeAnimations[i] = Instantiate(Resources.Load<GachaResultGradeStarAnimationBase>("GachaResultGradeStarAnimation_" + (i + 1)), transform);
    }
  }

  public override void Format()
  {
    // Kills an unfinished open tween before the base reset so that it stops scaling the dialog.
    if ( _tweener != null )
    {
      _tweener.Kill();
    }

    base.Format();
  }

  public void Setup( Param param )
  {
    {
      // Hides every grade animation first, so that the stars of an earlier skill book do not stay
      // visible.
      var gradeAnimations = _gradeAnimations;
      var i = 0;
      for ( int count = gradeAnimations.Length; i < count; ++i )
      {
        gradeAnimations[i].gameObject.SetActive(false);
      }
    }

    // Cleared so that Show plays no grade animation unless the skill-book branch picks one.
    _gradeAnimation = null;
    _param = param;
    _itemName.text = _param.incentive.GetProductNameWithOutAmount();

    if ( _personalityIcon != null )
    {
      // The icon shows only for skill books; the field may be unassigned, hence the null checks.
      _personalityIcon.gameObject.SetActive(_param.incentive.productType == ProductType.Skillbook);
    }      

    if ( _param.incentive.productType == ProductType.GameItem )
    {
      _itemInfos.SetActive(false);
      _gameItemInfos.SetActive(true);
      _skillBookItemInfos.SetActive(false);

      var item = _param.incentive.GetGameItem();
      _itemEquipParameters.ShowCurrentParams(_param.fieldingPositionType, item);
      _itemExpParameters.SetParameter(FieldingPositionType.None, null, item, _param.incentive.productParameters.normalSkillId, _param.incentive.productParameters.activeSkillId);
    }
    else if ( _param.incentive.productType == ProductType.Skillbook )
    {
      _itemInfos.SetActive(false);
      _gameItemInfos.SetActive(false);
      _skillBookItemInfos.SetActive(true);

      var skillBook = _param.incentive.GetSkillBookItem();

      _skillBookMessage.text = string.Empty;

      // Grade is 1-based: grade 3 selects index 2, and a grade below 1 or above the array length
      // throws.
      _gradeAnimation = _gradeAnimations[skillBook.grade - 1];
      _gradeAnimation.gameObject.SetActive(true);

      if ( _personalityIcon != null )
      {
        // Built from the series' personality id, so id 4 gives personality_4, then sized to the
        // sprite's native pixels.
        _personalityIcon.spriteName = "personality_" + skillBook.GetSeriesData().personalityId;
        _personalityIcon.MakePixelPerfect();
      }
    }
    else
    {
      _itemInfos.SetActive(true);
      _gameItemInfos.SetActive(false);
      _skillBookItemInfos.SetActive(false);

      if ( _param.incentive.productType == ProductType.Item )
      {
        var item = _param.incentive.GetItem();
        _itemDescription.text = item.explanation;
        _cardTitle.SetActive(item.category == ItemData.Category.CardItem);
      }
      else
      {
        _cardTitle.SetActive(false);

        // Other product types get a localized template with the product name filled into its
        // placeholder.
        var descText = Localization.instance.Get("collection_exchange_result_sunfix");
        descText = string.Format(descText, _param.incentive.GetProductNameWithOutAmount());
        _itemDescription.text = descText;
      }
    }
  }

  public void Show( OnComplete onComplete )
  {
    _itemInfoDialog.gameObject.SetActive(true);
    // Starts at zero scale so the tween below grows the whole dialog to full size in half a
    // second, with an overshoot.
    _itemInfoDialog.transform.localScale = Vector3.zero;

    if ( _gradeAnimation != null )
    {
      StartCoroutine(_gradeAnimation.CoRouteAnimation());
    }

    _tweener = HOTween.To(_itemInfoDialog.transform,
                          0.5f,
                          new TweenParms().Prop("localScale", Vector3.one)
                          .Ease(EaseType.EaseOutBack)
                          .OnComplete(() =>
                                      {
                                        // Clearing both lets Format skip a finished tween and
                                        // stops a later Show without a new Setup from replaying
                                        // the grade animation.
                                        _tweener = null;
                                        _gradeAnimation = null;

                                        if ( onComplete != null )
                                        {
                                          onComplete();
                                        }
                                      }));
  }

  public delegate void OnComplete();

  public class Param
  {
    public Obtero.Const.FieldingPositionType fieldingPositionType;
    public ProductEntity incentive;
  }
}
