/*
 * Shows a balloon on the mini-game result screen that lists the bonuses currently in effect: team
 * cheer, user cheer and, if its viewer is assigned, a unique bonus. Setup reads the mini-game
 * state, turns on each viewer whose bonus applies, places them in successive slots and sizes the
 * background to match. Each viewer's expiry handler lowers a shared count and hides the whole
 * balloon once no viewer is left.
 */
using Beltelio.Scene;
using Obtero.Models.State;
using UnityEngine;

public class MiniGameResultBonusBalloon : BaseScript
{
    [SerializeField] UserEventCheerViewer _userCheer;
    [SerializeField] EventCheerViewer _cheer;
    [SerializeField] EventUniqueViewer _unique;
    [SerializeField] UISprite _bgSprite;
    /// <summary>
    /// Number of viewers still shown. Setup sets it, and each expiry handler lowers it by one.
    /// </summary>
    int _activeCount;

    /// <summary>
    /// Slot positions, indexed by how many viewers were placed before this one. The first active
    /// viewer always takes entry 0.
    /// </summary>
    [SerializeField] Vector3[] _positions = new Vector3[] {
        new Vector3(0, -26, 0), new Vector3(0, 31, 0),
    };

    /// <summary>
    /// Background heights, indexed by active count minus one. For example, two active viewers
    /// select 134.
    /// </summary>
    [SerializeField] int[] _bgHeights = new int[] {
        78, 134,
    };

    public void Setup()
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();

        int activeCount = 0;

        // チームブースト
        if (state.HasEventCheer(false))
        {
            _cheer.gameObject.SetActive(true);
            _cheer.Setup(state.teamEventCheer);
            // activeCount is still 0 here, so the team cheer, when present, always takes the first
            // slot.
            _cheer.transform.localPosition = _positions[activeCount];
            _cheer.onExpire += OnTeamCheerExpire;
            activeCount++;
        }
        else
        {
            _cheer.gameObject.SetActive(false);
        }

        // ファンチームブースト
        if (state.HasUserEventCheer(false))
        {
            _userCheer.gameObject.SetActive(true);
            _userCheer.Setup(state.userEventCheer);
            _userCheer.transform.localPosition = _positions[activeCount];
            _userCheer.onExpire += OnUserCheerExpire;
            activeCount++;
        }
        else
        {
            _userCheer.gameObject.SetActive(false);
        }

        // ユニーク応援倍率
        if (_unique != null)
        {
            if (state.IsEnableEventUniqueAdditionalBonus())
            {
                _unique.gameObject.SetActive(true);
                _unique.Setup(state.miniGame.eventId, state.EventUniqueAdditionalBonusExpiredAt(), state.GetEventUniqueAdditionalBonusValue());
                _unique.transform.localPosition = _positions[activeCount];
                _unique.onExpire += OnUniqueExpire;
                activeCount++;
            }
            else
            {
                _unique.gameObject.SetActive(false);
            }
        }

        if (activeCount > 0)
        {
            _bgSprite.height = _bgHeights[activeCount - 1];
            Show();
        }
        else
        {
            Hide();
        }

        // Saved after layout so the expiry handlers count down from the number actually shown.
        _activeCount = activeCount;
    }

    void OnTeamCheerExpire()
    {
        // Unsubscribing means this expiry is counted only once per subscription.
        _cheer.onExpire -= OnTeamCheerExpire;

        _activeCount--;

        // Only the last remaining viewer's expiry hides the balloon. The background height is not
        // recalculated as viewers expire.
        if (_activeCount <= 0)
        {
            Hide();
        }
    }

    void OnUserCheerExpire()
    {
        _userCheer.onExpire -= OnUserCheerExpire;

        _activeCount--;

        if (_activeCount <= 0)
        {
            Hide();
        }
    }

    void OnUniqueExpire()
    {
        _unique.onExpire -= OnUniqueExpire;

        _activeCount--;

        if (_activeCount <= 0)
        {
            Hide();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
