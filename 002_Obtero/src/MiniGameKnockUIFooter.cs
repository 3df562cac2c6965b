/*
 * Sets up the bonus strip of the knock minigame footer. Each bonus panel that is assigned is shown
 * only when its ratio is above 1, and the strip itself is shown when at least one bonus is active
 * and hidden otherwise. The event panels are exposed to callers, and isShowing reports the slide's
 * state.
 */
using UnityEngine;
using Beltelio.Scene;

public class MiniGameKnockUIFooter : BaseScript {

	[SerializeField]
	SlideInOutObject _bonusSlide = null;
	[SerializeField]
	UITable _bonusTable = null;
	[SerializeField]
	MinigameEncountAndBattlePoint _eventFierceFighting = null;
	[SerializeField]
	MiniGameCheer _eventBPCard = null;

	public bool isShowing
	{
		get
		{
			return _bonusSlide.isShow;
		}
	}

    public MinigameEncountAndBattlePoint eventFierceFighting
    {
        get
        {
            return _eventFierceFighting;
        }
    }

    public MiniGameCheer eventBPCard
    {
        get
        {
            return _eventBPCard;
        }
    }

	/// <summary>
	/// A ratio of exactly 1 means no bonus, so that panel is hidden; the table is repositioned only
	/// when something is shown, to lay out the remaining panels.
	/// </summary>
	public void Setup(float cheerBonusRatio, float encountAndBattlePointRatio)
	{
		bool hasBonus = false;
        if (_eventFierceFighting != null)
        {
            if (encountAndBattlePointRatio > 1)
            {
                _eventFierceFighting.Show();
                _eventFierceFighting.Setup(encountAndBattlePointRatio);
                hasBonus = true;
            } else
            {
                _eventFierceFighting.Hide ();
            }
        }

        if (_eventBPCard != null)
        {
            if (cheerBonusRatio > 1)
            {
                _eventBPCard.Show();
                _eventBPCard.Setup(cheerBonusRatio);
                hasBonus = true;
            } else
            {
                _eventBPCard.Hide();
            }
        }

        if (hasBonus)
		{
			ShowBonus (false);
			_bonusTable.Reposition();
		}else
		{
			HideBonus(false);
		}
	}

	public void ShowBonus(bool useAnimation = false)
	{
		_bonusSlide.gameObject.SetActive(true);
		// The flag passed to SlideIn is the inverse of useAnimation.
		_bonusSlide.SlideIn(!useAnimation, null);
	}

	public void HideBonus(bool useAnimation = false)
	{
		// Without animation the strip is simply deactivated; with animation it slides out and
		// stays active.
		if (!useAnimation)
		{
			_bonusSlide.gameObject.SetActive(false);
		}else
		{
			_bonusSlide.SlideOut (!useAnimation, null);
		}
	}
}
