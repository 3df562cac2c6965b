/*
 * Shows a star-rating pop-up that sends the chosen rating to the server and then either opens a
 * store page or moves to the opinion box scene. In the TapStar phase the star buttons set
 * _reviewStar and the decide button sends it through ReviewRequest. A successful reply stores the
 * returned URL, and ToAfter switches to the ToStore phase, where the decide button branches on
 * whether that URL is empty. _isRequesting is shared by both server calls so only one runs at a
 * time. While the pop-up is open the shared window shield is made transparent, and its earlier
 * maxAlpha is put back once the shield finishes hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Service;
using Obtero.Models.Data;

public class AppReviewPopUpWindow : WindowSceneRoot
{
  /// <summary>
  /// 表示フェーズ。
  /// </summary>
  public enum Phase
  {
    /// <summary>星タップ前の状態です。</summary>
    TapStar = 1,
    /// <summary>ストアに遷移する状態です。</summary>
    ToStore = 2,
  }

  /// <summary>
  /// パラメータです。
  /// </summary>
  public class Param
  {
    /// <summary>
    /// onClose may be null; OnTapCloseButton checks it before calling.
    /// </summary>
    public Param(OnCloseDelegate onClose)
    {
      this.onClose = onClose;
    }
    /// <summary>閉じる処理を表すデリゲートです。</summary>
    public OnCloseDelegate onClose { get; set; }

    /// <summary>閉じるデリゲートです</summary>
    public delegate void OnCloseDelegate();
  }

  [SerializeField] private UILabel _title = null;
  [SerializeField] private GameObject _beforeReviewRoot = null;
  /// <summary>
  /// Awake appends five generated buttons here, and index i is the button for i+1 stars.
  /// </summary>
  [SerializeField] private List<Button> _starButtons = null;
  [SerializeField] private GameObject _afterReviewRoot = null;
  /// <summary>
  /// Shown in the after phase; each sprite is lit by comparing its index with _reviewStar,
  /// separately from the star button list.
  /// </summary>
  [SerializeField] private List<UISprite> _afterReviewStars = null;
  [SerializeField] private UILabel _afterReviewCaption = null;
  [SerializeField] private Button _decideButton = null;

  private Param _param = null;
  private Phase _phase = Phase.TapStar;
  /// <summary>
  /// 0 means no star is chosen, which keeps the decide button disabled; a tap sets 1 to 5.
  /// </summary>
  private int _reviewStar = 0;
  /// <summary>
  /// Empty until the review call returns; if it is still empty or null after the review, the decide
  /// button leads to the opinion box instead of the store.
  /// </summary>
  private string _storeUrl = string.Empty;
  private bool _isRequesting = false;
  /// <summary>
  /// Holds the shield maxAlpha taken in ChangeShield so RestoreShield can put it back; 0.5 is used
  /// only if RestoreShield runs before any ChangeShield.
  /// </summary>
  private float _originalShieldMaxAlpha = 0.5f;

  public override void Awake()
  {
    // The scene file held the five star buttons and wired them and the decide button.
    for (int i = 1; i <= 5; i++)
    {
      GameObject star = new GameObject("_star" + i); star.transform.parent = _beforeReviewRoot.transform;
      // Copies the loop counter so each click handler keeps its own star count; a lambda capturing
      // i would see the value left after the loop, 6.
      int starCount = i;
      _starButtons.Add(star.AddComponent<Button>()); _starButtons[i - 1].onClicked = () => OnTapStar(starCount);
    }
    _decideButton.onClicked = OnTapDecideButton;
    base.Awake();
  }

  /// <summary>
  /// パラメータでウィンドウを初期化する時のメソッド。
  /// </summary>
  public override void InitWithParam(object sceneParam)
  {
    // A null parameter keeps the _param set by an earlier call.
    if (sceneParam != null)
    {
      _param = (Param)sceneParam;
    }

    // Every open starts over in the star phase with no rating and no store URL.
    _phase = Phase.TapStar;
    _reviewStar = 0;
    _storeUrl = string.Empty;

    ToBefore();

    base.InitWithParam(sceneParam);
  }

  /// <summary>
  /// 星タップ時のメソッド。
  /// </summary>
  /// <param name="starCount">選択された星のカウント。</param>
  private void OnTapStar(int starCount)
  {
    for (int i = 0; i < _starButtons.Count; i++)
    {
      Button button = _starButtons[i];
      // Example: starCount 3 lights indices 0 to 2 and turns off 3 and 4; starCount 0 turns them
      // all off.
      if (i < starCount)
      {
        button.UpdateButtonSprite("star_on");
      }
      else
      {
        button.UpdateButtonSprite("star_off");
      }
    }

    _reviewStar = starCount;
    // The rating can be sent only once at least one star is chosen.
    _decideButton.IsEnabled = _reviewStar > 0;
  }

  /// <summary>
  /// 星1タップ時のメソッド。
  /// </summary>
  public void OnTapStar1()
  {
    OnTapStar(1);
  }

  /// <summary>
  /// 星2タップ時のメソッド。
  /// </summary>
  public void OnTapStar2()
  {
    OnTapStar(2);
  }

  /// <summary>
  /// 星3タップ時のメソッド。
  /// </summary>
  public void OnTapStar3()
  {
    OnTapStar(3);
  }

  /// <summary>
  /// 星4タップ時のメソッド。
  /// </summary>
  public void OnTapStar4()
  {
    OnTapStar(4);
  }

  /// <summary>
  /// 星5タップ時のメソッド。
  /// </summary>
  public void OnTapStar5()
  {
    OnTapStar(5);
  }

  private void UpdateAfterReviewStar()
  {
    for (int i = 0; i < _afterReviewStars.Count; i++)
    {
      UISprite sprite = _afterReviewStars[i];
      if (i < _reviewStar)
      {
        sprite.spriteName = "star_on";
        sprite.alpha = 1f;
      }
      else
      {
        // Unselected stars are dimmed to half alpha as well as switched to the off sprite.
        sprite.spriteName = "star_off";
        sprite.alpha = 0.5f;
      }
    }
  }

  private void ToBefore()
  {
    _title.text = Localization.instance.Get("app_review_pop_up_title_before");
    // Passing 0 clears every star and disables the decide button until the user taps one.
    OnTapStar(0);
    _beforeReviewRoot.SetActive(true);
    _afterReviewRoot.SetActive(false);
    _decideButton.UpdateLabelSprite("txt_submit");
  }

  private void OnTapDecideButton()
  {
    // In TapStar the tap sends the rating; afterwards it acts on the URL the server returned.
    if (_phase == Phase.TapStar)
    {
      ReviewRequest();
    }
    else
    {
      if (IsToStore())
      {
        StoreRequest();
      }
      else
      {
        // This branch changes scene without closing the window here, so onClose is not called on
        // this path.
        SceneManager.Instance.ChangeScene<OpinionBoxScene>();
      }
    }
  }

  private void ReviewRequest()
  {
    // Ignores taps while a review or store call is pending; the flag is cleared on success below
    // or in HandleError.
    if (_isRequesting)
    {
      return;
    }
    _isRequesting = true;

    // API呼び出し
    MyPageServiceGenerated.New().Review(_reviewStar, (storeUrl) =>
    {
      // The URL is stored before ToAfter because ToAfter picks the caption and button label from
      // it.
      _storeUrl = storeUrl;
      ToAfter();
      _isRequesting = false;
    }, HandleError);
  }

  private void ToAfter()
  {
    // The phase moves on even when no URL came back; the decide button then leads to the opinion
    // box.
    _phase = Phase.ToStore;

    _beforeReviewRoot.SetActive(false);
    _afterReviewRoot.SetActive(true);
    if (IsToStore())
    {
      _afterReviewCaption.text = Localization.instance.Get("app_review_pop_up_to_store");
      _decideButton.UpdateLabelSprite("txt_to_store");
    }
    else
    {
      _afterReviewCaption.text = Localization.instance.Get("app_review_pop_up_opinion_box");
      _decideButton.UpdateLabelSprite("txt_to_opinion_box");
    }

    _title.text = Localization.instance.Get("app_review_pop_up_title_after");
    UpdateAfterReviewStar();
  }

  private void StoreRequest()
  {
    if (_isRequesting)
    {
      return;
    }
    _isRequesting = true;

    // Reports the store tap to the server first; the store page opens only after that call
    // succeeds.
    MyPageServiceGenerated.New().ReviewTapStore(() =>
    {
      ToStore();
      _isRequesting = false;
    }, HandleError);
  }

  private void ToStore()
  {
    // Opens the URL from the review reply, then closes through the same path as the back button,
    // so onClose runs.
    OpenLink(_storeUrl);
    OnTapCloseButton();
  }

  private bool IsToStore()
  {
    return !string.IsNullOrEmpty(_storeUrl);
  }

  private void OnTapCloseButton()
  {
    if (_param != null && _param.onClose != null)
    {
      _param.onClose();
    }

    // onClose runs before Close.
    Close();
  }

  public override void OnAndroidBackButton()
  {
    // Back closes the window in either phase without sending a rating.
    OnTapCloseButton();
  }

  protected override void StartPopUp()
  {
    // The shield is changed before base.StartPopUp, so the base pop-up starts with a clear shield.
    ChangeShield();

    base.StartPopUp();
  }

  protected override void HideWindowShieldComplete()
  {
    base.HideWindowShieldComplete();

    // Restores only after the base has finished hiding the shield.
    RestoreShield();
  }

  private void ChangeShield()
  {
    ShieldManager.Instance.windowShield.colors = Color.clear;
    // HandleError restores the shield before calling this again, so the value saved here is the
    // one in use, not the 0 set below.
    _originalShieldMaxAlpha = ShieldManager.Instance.windowShield.maxAlpha;
    ShieldManager.Instance.windowShield.maxAlpha = 0f;
  }

  private void RestoreShield()
  {
    ShieldManager.Instance.windowShield.RestoreColors();
    ShieldManager.Instance.windowShield.maxAlpha = _originalShieldMaxAlpha;
  }

  private void HandleError(Metadata meta)
  {
    // The shield is returned to normal before the error message is shown.
    RestoreShield();

    // ReturnTop、Quitはシールド再作成しない
    SystemMessageManager.Instance.HandleError(meta, () =>
    {
      // A null error also leaves the shield restored.
      if (meta.error != null &&
          meta.error.actionType != ErrorData.ActionType.Quit &&
          meta.error.actionType != ErrorData.ActionType.ReturnTop)
      {
        ChangeShield();
      }
    });

    // Cleared at once rather than in the message callback, so a new tap can send a request again.
    _isRequesting = false;
  }
}
