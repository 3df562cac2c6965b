/*
 * Abstract UI controller for event stage scenes. It refreshes the stamina gauge, BP card count,
 * ability icon, chance amulet count and team cheer viewer from the state a subclass provides. It
 * also exposes the card root, card image prefab and smoke animation used by the stage cheer card.
 * Most refreshers skip their work when the matching widget is not assigned. A counter lets several
 * callers share the alpha shield, which stays up until every ShowAlphaShield has a matching
 * HideAlphaShield.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using Obtero.Models.State;

public abstract class EventStageUIController : BaseScript
{
    [SerializeField]
    private PhysicalBar _physicGauge = null;

    [SerializeField]
    private UISprite _abilityIcon = null;

    [SerializeField]
    private NumberImage _chanceAmuletNumber = null;

    [SerializeField]
    protected EventCheerViewer _eventCheerViewer = null;

    [SerializeField]
    private NumberImage _cardAmount = null;

    [SerializeField]
    private Transform _cardRoot;
    [SerializeField]
    private GameObject _cardImagePrefab;
    [SerializeField]
    private AnimationPrefab _cardSmokeAnimation;

    [SerializeField]
    private ColorObject _alphaShield = null;

    /// <summary>
    /// Number of open ShowAlphaShield requests, kept at zero or above.
    /// </summary>
    private int _alphaShieldDisplayCount;

    #region Set up

    public abstract EventStageState GetState();

    public Transform cardRoot
    {
        get
        {
            return this._cardRoot;
        }
    }

    public GameObject cardImagePrefab
    {
        get
        {
            return this._cardImagePrefab;
        }
    }

    public AnimationPrefab cardSmokeAnimation
    {
        get
        {
            return this._cardSmokeAnimation;
        }
    }
    #endregion

    #region Physical

    public virtual void UpdatePhysical()
    {
        if (this._physicGauge != null)
        {
            var user = Obtero.Models.Data.MyUserData.Instance;
            this._physicGauge.Set(user.physical, user.maxPhysical);
        }
    }

    #endregion

    #region Cards

    public void UpdateBPCardAmount()
    {
        if (this._cardAmount != null)
        {
            _cardAmount.number = GetState().GetTeamEventCheerAmount();
        }
    }

    #endregion

    #region おまじない

    public virtual void UpdateAbilitySelectButtonIcon()
    {
        var state = this.GetState();
        if (state.abilityType.HasValue && this._abilityIcon!= null)
        {
            this._abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon(state.abilityType.Value);
            this._abilityIcon.MakePixelPerfect();
        }
    }

    #endregion

    #region チャンスアミュレット

    public void UpdateChanceAmuletAmount()
    {
        if (this._chanceAmuletNumber != null)
        {
            this._chanceAmuletNumber.number = GetState().GetChanceAmuletAmount();
        }
    }

    #endregion

    #region 応援団（チーム）
    /// <summary>
    /// Always loads the current cheer into the viewer. It then shows the viewer, or refreshes its
    /// remaining time when it is already shown.
    /// </summary>
    public virtual void ExcuteTeamEventCheer()
    {
        var state = this.GetState();
        if (this._eventCheerViewer != null)
        {
            this._eventCheerViewer.Setup(state.teamEventCheer);
            if (!this._eventCheerViewer.isShow)
            {
                this._eventCheerViewer.Show();
            }
            else
            {
                this._eventCheerViewer.ChangeRemainingTime();
            }
        }
    }

    /// <summary>
    /// Hides the viewer and returns when the state has no cheer and the viewer is shown or sliding.
    /// Otherwise it remembers the old expiry and loads the current cheer. If a cheer exists, a
    /// hidden viewer is shown with force, and a shown viewer refreshes its remaining time only when
    /// the expiry has changed, for example when a new cheer moves the end time later.
    /// </summary>
    public virtual void UpdateTeamEventCheer(bool force = false)
    {
        var state = this.GetState();
        if (this._eventCheerViewer != null)
        {
            bool isShow = state.HasEventCheer();

            if (!isShow)
            {
                if (this._eventCheerViewer.isShow || this._eventCheerViewer.slideInOut.isTweenShowing)
                {
                    this._eventCheerViewer.Hide();
                    return;
                }
            }

            var expired = this._eventCheerViewer.expiredAt;
            this._eventCheerViewer.Setup(state.teamEventCheer);
            if (isShow)
            {
                if (!this._eventCheerViewer.isShow)
                {
                    this._eventCheerViewer.Show(force);
                }
                else if (expired.HasValue && expired.Value != state.teamEventCheer.expiredAt)
                {
                    this._eventCheerViewer.ChangeRemainingTime();
                }
            }
        }
    }

    /// <summary>
    /// Each call restarts the fade from 0 to 0.8 over 0.3 seconds.
    /// </summary>
    public void ShowAlphaShield()
    {
        _alphaShieldDisplayCount++;

        _alphaShield.alpha = 0;
        _alphaShield.ChangeAlpha(0.8f, 0.3f);
        _alphaShield.gameObject.SetActive(true);
    }

    /// <summary>
    /// For example, two shows and one hide leave the count at 1 and the shield up. The second hide
    /// reaches 0, fades the shield to 0 over 0.3 seconds and then deactivates it, unless a new show
    /// raised the count during the fade.
    /// </summary>
    public void HideAlphaShield()
    {
        _alphaShieldDisplayCount--;

        if (_alphaShieldDisplayCount > 0)
        {
            // まだ表示リクエストが残っている
            return;
        }
        else if (_alphaShieldDisplayCount < 0)
        {
            _alphaShieldDisplayCount = 0;
        }

        _alphaShield.ChangeAlpha(0, 0.3f, () =>
        {
            if (_alphaShieldDisplayCount == 0 && _alphaShield.gameObject != null)
            {
                _alphaShield.gameObject.SetActive(false);
            }
        });
    }

    #endregion

}
