/*
 * Fills a fixed set of ranking rows from daily team ranking data and animates the board in and
 * out. Setup activates one row per ranking, hides the leftover rows and may start one row
 * blinking. SlideIn and SlideOut then move the title and every active row, with each row starting
 * 0.02 seconds after the one before it. A shared counter of rows still moving lets the caller's
 * completion callback fire once, after the last active row finishes.
 */
using Holoville.HOTween;
using Obtero.Models.Data;
using UnityEngine;

public class TeamShowdownTeamRankingBoard : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// Used in two ways: SlideIn places the title at this absolute local position before tweening
	/// it home, while SlideOut tweens it to the remembered home plus this offset.
	/// </summary>
	private static readonly Vector3 _titleSlideoutPosition = new Vector3 (-410.0f, 0.0f, 0.0f);

	[SerializeField]
	private Transform _title;

	[SerializeField]
	private TeamShowdownTeamRankingItem[] _teamRankingItems;

	/// <summary>
	/// Count of active rows whose slide has not finished yet; SlideIn and SlideOut share it, and
	/// each resets it to zero before counting.
	/// </summary>
	private int _remainItemSliding;

	public delegate void CompleteDelegate ();
	private CompleteDelegate _onSlideInComplete;
	private CompleteDelegate _onSlideOutComplete;

	/// <summary>
	/// The title's home position, captured on first use so that later calls never re-read it while
	/// the title sits off to the side.
	/// </summary>
	private Vector3? _titleOriginalPosition;


	public void Setup (System.Collections.Generic.List<EventTeamDailyRankingDetailData> rankings, int? blinkIndex)
	{
		if (rankings == null || _teamRankingItems == null)
		{
			Debug.LogError ("teams == null || _teamRankingItems == null");
			return;
		}

		if (_titleOriginalPosition == null)
		{
			_titleOriginalPosition = _title.localPosition;
		}
		// Snaps the title home so that a board reused after SlideOut starts in place.
		_title.localPosition = _titleOriginalPosition.Value;

		for (int i = 0; i < _teamRankingItems.Length; ++i)
		{
			TeamShowdownTeamRankingItem item = _teamRankingItems[i];

			if (item == null)
			{
				Debug.LogError ("_teamRankingItems[" + i + "] is null");
			}
			else if (i < rankings.Count)
			{
				EventTeamDailyRankingDetailData ranking = rankings[i];

				item.gameObject.SetActive (true);
				item.Setup (ranking.team.fullName, ranking.point);
			}
			else
			{
				item.gameObject.SetActive (false);
			}
		}

		// blinkIndex indexes the rows, not the rankings; null or out of range means no row blinks.
		if (blinkIndex != null && blinkIndex.Value >= 0 && blinkIndex.Value < _teamRankingItems.Length)
		{
			TeamShowdownTeamRankingItem item = _teamRankingItems [blinkIndex.Value];

			if (item != null)
			{
				item.StartBlink ();
			}
		}
	}

	public void SlideIn (CompleteDelegate onComplete = null)
	{
		_onSlideInComplete = onComplete;

		if (_titleOriginalPosition == null)
		{
			_titleOriginalPosition = _title.localPosition;
		}
		_title.localPosition = _titleSlideoutPosition;

		HOTween.Kill (_title);
		HOTween.To (_title, 0.4f, new TweenParms ()
					.Prop("localPosition", _titleOriginalPosition.Value)
					.Ease(EaseType.EaseOutBack));

		// If no row is active, the counter stays zero and onComplete is not called.
		_remainItemSliding = 0;

		for (int i = 0; i < _teamRankingItems.Length; ++i)
		{
			TeamShowdownTeamRankingItem item = _teamRankingItems[i];

			if (item == null)
			{
				Debug.LogError ("_teamRankingItems[" + i + "] is null");
			}
			else if (item.gameObject.activeSelf)
			{
				_remainItemSliding++;
				item.Hide ();
				item.SlideIn (
					i * 0.02f,
					OnOneItemSlideInComplete);
			}
		}
	}

	private void OnOneItemSlideInComplete ()
	{
		_remainItemSliding--;

		if (_remainItemSliding <= 0 && _onSlideInComplete != null)
		{
			_onSlideInComplete.Invoke();
			_onSlideInComplete = null;
		}
	}

	public void SlideOut (CompleteDelegate onComplete = null)
	{
		_onSlideOutComplete = onComplete;

		if (_titleOriginalPosition == null)
		{
			_titleOriginalPosition = _title.localPosition;
		}

		HOTween.To (_title.transform, 0.4f, new TweenParms ()
					.Prop ("localPosition", _titleOriginalPosition.Value + _titleSlideoutPosition)
					.Ease (EaseType.EaseInBack));

		_remainItemSliding = 0;

		for (int i = 0; i < _teamRankingItems.Length; ++i)
		{
			TeamShowdownTeamRankingItem item = _teamRankingItems [i];

			if (item == null)
			{
				Debug.LogError ("_teamRankingItems[" + i + "] is null");
			}
			else if (item.gameObject.activeSelf)
			{
				_remainItemSliding++;
				item.SlideOut (
					i * 0.02f,
					OnOneItemSlideOutComplete);
			}
		}
	}

	private void OnOneItemSlideOutComplete ()
	{
		_remainItemSliding--;

		if (_remainItemSliding <= 0 && _onSlideOutComplete != null)
		{
			_onSlideOutComplete.Invoke ();
			_onSlideOutComplete = null;
		}
	}

	public void SetActive (bool isActive)
	{
		gameObject.SetActive (isActive);
	}

	public override void Format ()
	{
		base.Format ();
		_onSlideInComplete = null;
		_onSlideOutComplete = null;
	}
}
