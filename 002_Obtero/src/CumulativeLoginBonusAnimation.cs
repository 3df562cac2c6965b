/*
 * Plays the cumulative login bonus presentation in two stages. Setup fills the cutie portrait and
 * speech bubble, the item name and icon, and the login day count, then hides the next button and
 * reports back after DURATION_TIME_SETUP. Play starts the fireworks, the character animation and a
 * sound, and after DURATION_TIME_ANIMATION shows the button with a pulsing fade. The pulse is two
 * tweens that start each other, and _buttonTweener holds the latest one so Format can kill the
 * loop.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Obtero;
using Obtero.Models.Data;
using System.Collections.Generic;

public class CumulativeLoginBonusAnimation : Beltelio.Scene.BaseScript
{
  public delegate void OnCompleteSetup();

  public const float DURATION_TIME_SETUP = 0.5f;
  public const float DURATION_TIME_ANIMATION = 1f;
  [SerializeField]
  private CharacterTalker _cutieCharacterTalker;
  [SerializeField]
  private Fukidashi _fukidashi;
  [SerializeField]
  private UILabel _cutieNameLabel;
  [SerializeField]
  private UILabel _itemNameLabel;
  [SerializeField]
  private UILabel _itemExplanationLabel;
  [SerializeField]
  private ItemIcon _itemIcon;
  [SerializeField]
  private NumberImage _daysCountImage;
  [SerializeField]
  private Animation _charactersAnimation;
  [SerializeField]
  private List<Animation> _fireworkAnimations = new List<Animation>();
  [SerializeField]
  private GameObject _nextButtonObject;
  [SerializeField]
  private UISprite _buttonSprite;

  private Tweener _buttonTweener;

  public override void Awake()
  {
    base.Awake();
    // The scene file wired the next button to the scene's handler.
    UIButtonMessage m = _nextButtonObject.AddComponent<UIButtonMessage>(); m.target = GetComponentInParent<CumulativeLoginBonusScene>().gameObject; m.functionName = "OpenNextBonusWindow";
  }

  public override void Format()
  {
    base.Format();

    if (_buttonTweener != null)
    {
      _buttonTweener.Kill();
    }
  }

  public void Setup(CumulativeLoginBonusProductLargeData bonus, OnCompleteSetup onComplete)
  {
    SetupCutie();
    SetupItemExplanation(bonus);
    _itemIcon.SetData(bonus.cumulativeLoginBonus);
    _daysCountImage.SetNumber(MyUserData.Instance.cumulativeLoginDaysCount);
    SetActiveNextButton(false);
    StartCoroutine(CoWait(DURATION_TIME_SETUP, onComplete));
  }

  private void SetupCutie()
  {
    var cutie = MyUserData.Instance.GetCurrentCutieData();

    // Without a current cutie, a fixed cutie from master data is used so the talker still gets an
    // id.
    if (cutie == null)
    {
      cutie = Obtero.Common.MasterDataManager.GetCutie(201);
    }

    _cutieCharacterTalker.SetUp(cutie.id, CharacterPicture.Size.Large);
    _cutieCharacterTalker.expression = Obtero.Const.CharacterExpression.Joy;

    var serif = MyUserData.Instance.GetCutieSerifData("cumulative_login_bonus_serif", cutie.id);
    // Falls back to a shared localized line when this cutie has no serif for the bonus.
    var serifContent = (serif != null) ? serif.serif : Localization.instance.Get("cumulative_login_bonus_default_cutie_serif");

    _cutieNameLabel.text = cutie.name;
    _fukidashi.text = serifContent;
    _fukidashi.ChangeColor(Fukidashi.FukidashiColor.Pink);
    _fukidashi.Show(null, true);
  }

  private void SetupItemExplanation(CumulativeLoginBonusProductLargeData bonus)
  {
    // The localized title is a format string whose first placeholder takes the product name.
    _itemNameLabel.text = string.Format(Localization.instance.Get("cumulative_login_bonus_item_title_label"), bonus.cumulativeLoginBonus.GetProductName());
    _itemExplanationLabel.text = Localization.instance.Get("cumulative_login_bonus_item_explanation_label");
  }

  private IEnumerator CoWait(float duration, OnCompleteSetup onComplete)
  {
    yield return new WaitForSeconds(duration);

    if (onComplete != null)
    {
      onComplete();
    }
  }

  public void Play()
  {
    foreach (var e in _fireworkAnimations)
    {
      e.Play();
    }

    _charactersAnimation.Play();
    Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FacilityLvlup);

    // The next button stays hidden until the animation time has passed, so the scene's next
    // handler cannot be reached mid-celebration.
    StartCoroutine(CoWait(DURATION_TIME_ANIMATION, () =>
    {
      SetActiveNextButton(true);
      PlayWeakStart();
    }));
  }

  private void PlayStrongStart()
  {
    // Fades to full alpha over DURATION_TIME_ANIMATION, then hands over to the weak fade; together
    // with PlayWeakStart this loops between alpha 1 and 0.5 until Format kills the tweener.
    _buttonTweener = HOTween.To(_buttonSprite, DURATION_TIME_ANIMATION, new TweenParms().Prop("alpha", 1f).OnComplete(() =>
    {
      PlayWeakStart();
    }));
  }

  private void PlayWeakStart()
  {
    _buttonTweener = HOTween.To(_buttonSprite, DURATION_TIME_ANIMATION, new TweenParms().Prop("alpha", 0.5f).OnComplete(() =>
    {
      PlayStrongStart();
    }));
  }

  public void SetActiveNextButton(bool state)
  {
    _nextButtonObject.SetActive(state);
  }
}
