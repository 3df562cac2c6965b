/*
 * Fills the interleague command panel from the main player's user data and the game detail. Setup
 * sets the player name once and then calls UpdateView. UpdateView refreshes stamina, the heal
 * button and count, the stamina icon and its colour, the remaining cheers and their stamina cost,
 * and passes the detail on to the team gauges.
 */
#region

using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

#endregion

public class InterleagueCommandPanel : MonoBehaviour
{
    /// <summary>
    /// Icon size passed to the stamina icon sprite name lookup.
    /// </summary>
    private readonly int _iconSize = 37;

    [SerializeField] private Button _healButton;
    [SerializeField] private UILabel _healCount;
    [SerializeField] private ShirinkWidthLabel _playerName;
    [SerializeField] private StaminaSlider _staminaSlider;
    [SerializeField] private UISprite _stmainaIcon;
    [SerializeField] private UISprite _stmainaColorSprite;
    [SerializeField] private UILabel _waveCount;
    [SerializeField] private UILabel _waveCost;
    [SerializeField] private InterleaguePanel _interleaguePanel;

    public void Setup(GameState.GameDetailData detail)
    {
        var userLargeData = MyUserData.Instance.mainPlayer;

        _playerName.text = userLargeData.name;

        UpdateView(detail);
    }

    public void UpdateView(GameState.GameDetailData detail)
    {
        var userLargeData = MyUserData.Instance.mainPlayer;

        _staminaSlider.SetStamina(userLargeData.stamina, userLargeData.maxStamina);

        // The heal button is enabled only when stamina is below its maximum and recoveries remain,
        // so full stamina disables it even when recoveries are left.
        _healButton.IsEnabled = userLargeData.stamina < userLargeData.maxStamina &&
                                MyUserData.Instance.remainStaminaRecoveryCount > 0;
        _healCount.text = MyUserData.Instance.remainStaminaRecoveryCount.ToString();

        _stmainaIcon.spriteName = SpriteNameUtil.GetStaminaIconSpriteName(_iconSize, userLargeData.stamina);
        // Icon numbers 1 to 3 each select their own bar colour; any other number uses the base
        // colour name.
        switch (userLargeData.GetStaminaIconNumber())
        {
            case 1:
                _stmainaColorSprite.color = ColorSelector.GetColorByName("img_stamina_bar_1");
                break;

            case 2:
                _stmainaColorSprite.color = ColorSelector.GetColorByName("img_stamina_bar_2");
                break;

            case 3:
                _stmainaColorSprite.color = ColorSelector.GetColorByName("img_stamina_bar_3");
                break;

            default:
                _stmainaColorSprite.color = ColorSelector.GetColorByName("img_stamina_bar");
                break;
        }

        _waveCount.text = detail.remainCheerCount.ToString();
        // The cost is shown with its sign flipped, so a stored value of 10 is displayed as -10.
        _waveCost.text = (MasterDataManager.cheerSubtractStamina * -1).ToString();
        _interleaguePanel.Setup(detail);
    }

    public Coroutine PlaySliderFillAnimation()
    {
        // Uses the default isMyTeam = true, so the own-team gauge is animated when it exists.
        return _interleaguePanel.PlaySliderFillAnimation();
    }
}
