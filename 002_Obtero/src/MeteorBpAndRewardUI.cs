/*
 * Extends the point display with a BP reward track. The BP incentive sections of the current event
 * are scanned to find the last one already reached and the next one still ahead. A slider shows
 * the progress between them, beside the next reward's icon and the BP still needed. SetUp sets
 * this without animation; later, each UpdateUI refreshes the remaining BP and either tweens the
 * slider or, once the next point is reached, runs CoGetDirection to show the reward and advance.
 * The isNowGetDirection flag stops a second reward animation from starting while one runs.
 */
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class MeteorBpAndRewardUI : MeteorPointUI
{
	[SerializeField] private Transform _itemIconRoot;
	[SerializeField] private GameObject _labelsRoot;
	[SerializeField] private GameObject _remainRoot;
	[SerializeField] private GameObject _completeRoot;
	[SerializeField] private NumberImage _remainBp;
	[SerializeField] private UISlider _rewardProgress;
	[SerializeField] private UISprite _getIcon;

	private ItemIcon _itemIcon;
	private bool isNowGetDirection;
	private EventPointIncentiveSectionLargeData _currentSection;
	private EventPointIncentiveSectionLargeData _prevSection;


	/// <summary>
	/// Fraction of the way from the previous section's point (or 0) to the next one: with points
	/// 100 and 300 and a value of 250 it gives 150 / 200 = 0.75. With no next section it is 1.
	/// </summary>
	public float GetIncentiveProgress()
	{
		if (_currentSection == null)
		{
			return 1;
		}

		var prevPoint = _prevSection != null ? _prevSection.point : 0;
		return (float)(_currentValue - prevPoint) / (float)(_currentSection.point - prevPoint);
	}

	public override void SetUp(long value)
	{
		base.SetUp(value);

		if (_itemIcon == null)
		{
			_itemIcon = ItemIcon.CreateItemIcon(_itemIconRoot);
		}

		GetIncentiveSection(out _prevSection, out _currentSection);

		// No section left ahead: the complete view is shown only when the event has BP sections at
		// all; otherwise the widgets keep whatever state they had.
		if (_currentSection == null)
		{
			var meteorState = MeteorLogic.GetState();
			if (!meteorState.eventId.HasValue)
			{
				return;
			}

			var bpIncentiveSections = MasterDataManager.GetEventPointIncentiveSections(meteorState.eventId.Value, EventPointType.BP);
			if ((bpIncentiveSections == null) || (bpIncentiveSections.Count == 0))
			{
				return;
			}

			_currentSection = null;
			_remainRoot.SetActive(false);
			_completeRoot.SetActive(true);
		}
		else
		{
			_remainRoot.SetActive(true);
			_completeRoot.SetActive(false);

			SetItemIcon();
			UpdateRemainBp();

			_getIcon.gameObject.SetActive(false);
			_rewardProgress.value = GetIncentiveProgress();
		}
	}

	/// <summary>
	/// The scan stops at the first section whose point exceeds the value, so it relies on ascending
	/// order: for points 100, 300, 600 and value 350, prev is 300 and current is 600.
	/// </summary>
	void GetIncentiveSection(out EventPointIncentiveSectionLargeData prevSection, out EventPointIncentiveSectionLargeData currentSection)
	{
		prevSection = null;
		currentSection = null;

		var meteorState = MeteorLogic.GetState();
		if (!meteorState.eventId.HasValue)
		{
			return;
		}

		var bpIncentiveSections = MasterDataManager.GetEventPointIncentiveSections(meteorState.eventId.Value, EventPointType.BP);
		if (bpIncentiveSections == null)
		{
			return;
		}

		var current = default(EventPointIncentiveSectionLargeData);
		for (var i = 0; i < bpIncentiveSections.Count; i++)
		{
			current = bpIncentiveSections[i];
			if (_currentValue < current.point)
			{
				break;
			}

			prevSection = current;
		}

		// With value 700 the loop ends on 600, already reached; clearing current here means no
		// next section is reported.
		if (current != null && current.point <= _currentValue)
		{
			current = null;
		}

		currentSection = current;
	}

	void SetItemIcon()
	{
		if (_currentSection != null)
		{
			// 1つだけ表示する仕様なので最初のアイテムのみ
			var product = _currentSection.GetProducts();
			if (product.Count > 0)
			{
				var icon = product[0];

				if (icon != null)
				{
					_itemIcon.SetData(icon);
				}
			}
		}
	}

	void UpdateRemainBp()
	{
		if (_currentSection != null)
		{
			var remain = _currentSection.point - _currentValue;
			if (remain > 0)
			{
				_labelsRoot.SetActive(true);
				_remainBp.number = remain;
			}
			else
			{
				_labelsRoot.SetActive(false);
			}
		}
	}

	protected override void UpdateUI()
	{
		base.UpdateUI();

		UpdateRemainBp();

		// While a reward animation runs, only the remaining BP label follows the value; the
		// coroutine calls UpdateUI again when it ends.
		if (isNowGetDirection)
		{
			return;
		}

		if ((_currentSection != null) && (_currentSection.point <= _currentValue))
		{
			EventPointIncentiveSectionLargeData prevSection = null;
			var current = default(EventPointIncentiveSectionLargeData);
			// Scans again with the new value, so current is the section after the one just
			// reached, or null if none remains.
			GetIncentiveSection(out prevSection, out current);

			isNowGetDirection = true;
			StartCoroutine(CoGetDirection(current));
		}
		else if (_currentSection != null)
		{
			var progress = GetIncentiveProgress();
			// The tween duration equals the progress change, so moving from 0.2 to 0.7 takes half
			// a second.
			HOTween.To(
				_rewardProgress,
				progress - _rewardProgress.value,
				new TweenParms().Prop("value", progress)
			);
		}
	}

	IEnumerator CoGetDirection(EventPointIncentiveSectionLargeData nextSection)
	{
		// _currentSection is still the section just reached here, so a value at or past its point
		// fills the slider to 1.
		float progress = (nextSection == null) || (_currentSection.point <= _currentValue) ? 1 : GetIncentiveProgress();
		var tween = HOTween.To(_rewardProgress, progress - _rewardProgress.value, new TweenParms().Prop("value", progress));

		while (!tween.isComplete)
		{
			yield return null;
		}

		// Progress is below 1 only if the value was under _currentSection.point when the coroutine
		// began; the sections then stay unchanged.
		if (progress >= 1)
		{
			_getIcon.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.5f);

			_prevSection = _currentSection;
			_currentSection = nextSection;

			if (nextSection != null)
			{
				SetItemIcon();
				// The slider restarts from empty for the new section rather than tweening back
				// down.
				_rewardProgress.value = 0;

				_getIcon.gameObject.SetActive(false);
			}
			else
			{
				// NEXT END
				_remainRoot.SetActive(false);
				_completeRoot.SetActive(true);
			}
		}

		isNowGetDirection = false;

		// Runs again so that a value which has also passed the new section's point starts the next
		// animation at once.
		UpdateUI();
	}
}
