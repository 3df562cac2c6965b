/*
 * A ListContainer whose items are FilterableListItem rows. Rows flagged hidden are still created
 * but left inactive, and the "no items" root counts only the visible ones. The whole panel fades
 * through one shared HOTween tweener on the UIPanel alpha. Each new fade or slide first completes
 * any fade still running, so two tweens never drive the alpha at once.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class FilterableListContainer : ListContainer
{
	UIPanel _panel = null;
	Tweener _tweener = null;

	public override void Init()
	{
		// The panel is looked up before base.Init; without a UIPanel, fades only skip the alpha
		// changes.
		_panel = this.gameObject.GetComponent<UIPanel>();
		base.Init();
	}

	public void Add<T>(FilterableListItemParam listItemParam) where T : FilterableListItem
	{
		T item = CreateListItem<T>(true);
		item.SetUp(listItemParam);
	}
	public Coroutine FadeOutItems(float duration = 0.1f)
	{
		// A duration of 0 or less sets alpha to 0 at once and returns null instead of a coroutine.
		if (0f < duration)
		{
			return StartCoroutine(CoFadeItems(0.0f, duration));
		}

		if (_panel != null)
		{
			_panel.alpha = 0.0f;
		}
		return null;
	}

	public Coroutine FadeInItems(float duration = 0.1f)
	{
		if (0f < duration)
		{
			// Alpha is forced to 0 first, so a fade-in always runs from 0 to 1 over the full
			// duration, even if the panel was partly visible.
			if (_panel != null)
			{
				_panel.alpha = 0.0f;
			}
			return StartCoroutine(CoFadeItems(1f, duration));
		}

		if (_panel != null)
		{
			_panel.alpha = 1.0f;
		}

		return null;
	}

	public IEnumerator CoFadeItems(float target, float duration)
	{
		// Completing the old tween jumps alpha to that tween's target before the new one starts.
		if (_tweener != null && (_tweener.isComplete == false))
		{
			_tweener.Complete();
		}

		if (_panel != null)
		{
			_tweener = HOTween.To(_panel, duration, new TweenParms().Prop("alpha", target).Ease(EaseType.Linear));
		}

		// With no panel but an older finished tweener, the wait loop below ends at once, since
		// that tweener is already complete.
		if( _tweener == null )
			yield break;

		while (_tweener.isComplete == false)
		{
			yield return 0;
		}
	}


	/// <summary>
	/// NoItemRootをアクティブにするかどうかの判定を行って実際にアクティブにする
	/// </summary>
	protected override void UpdateNoItemActive()
	{
		if (noItemRoot == null)
		{
			return;
		}
		// Rows that are not FilterableListItem, or have no param, are not counted. Example: three
		// rows, all with hideFlag true, give a count of 0, so noItemRoot is shown.
		var totalCount = 0;
		foreach (var item in listItems)
		{
			var listItem = item as FilterableListItem;
			if (listItem == null || listItem.filterableParam == null)
			{
				continue;
			}
			if (listItem.filterableParam.hideFlag == false)
			{
				totalCount++;
			}
		}
		noItemRoot.SetActive(totalCount <= 0);
	}

	public override Coroutine StartSlide(int maxItemSlide = 10, bool waitForScaleChanged = false)
	{
		if (_tweener != null && !_tweener.isComplete)
		{
			_tweener.Complete();
		}
		// Any pending fade is completed first, and waitForScaleChanged is always passed as false,
		// whatever the caller gave.
		return base.StartSlide(maxItemSlide, false);
	}
}
