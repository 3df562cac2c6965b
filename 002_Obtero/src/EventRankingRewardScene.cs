/*
 * Shows the player's own place in an event ranking above the reward list for the selected term.
 * InitWithParam picks the point label and unit from the raid type, and the love-point flag
 * overrides that choice. GetOwnData asks the event service for the player's rank, then shows
 * either the rank or the out-of-ranking view. It then finishes any pending scene init and, when
 * asked, builds the reward list. The footer button goes back to the ranking scene with the same
 * raid type.
 */
using UnityEngine;

using Obtero;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

public class EventRankingRewardScene : EventRankingRewardSceneBase
{
	#region 変数
	[SerializeField]
	private NumberImage _currentRankNo;
	[SerializeField]
	private GameObject _InRankerRoot;//順位表示用
	[SerializeField]
	private GameObject _OutRankerRoot;
	[SerializeField]
	private NumberImage _currentPoint;
	[SerializeField]
	private UILabel _currentPointLabel;
	[SerializeField]
	private UILabel _currentPointUnit;//BP

	[SerializeField]
	private AlignObject _currentPointAlign;
	#endregion // 変数

	#region メソッド
	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// Home-run derby gets its own label and a count unit; every other type shows battle points
		// with no unit. The love-point flag then replaces the label and clears the unit whatever
		// the raid type is.
		switch (_raidType)
		{
			case EventRaidType.PlayerDerbyPoint:
				_currentPointLabel.text = Localization.instance.Get("event_ranking_label_homerun");
				_currentPointUnit.text = Localization.instance.Get("homerun_count_unit");
				break;
			default:
				_currentPointLabel.text = Localization.instance.Get("event_ranking_label_bp");
				_currentPointUnit.text = "";
				break;
		}

		if(_isLovePoint)
		{
			_currentPointLabel.text = Localization.instance.Get("event_ranking_label_lp");
			_currentPointUnit.text = "";
		}
	}

	protected override void GetOwnData(bool afterSet = true)
	{
		base.GetOwnData(afterSet);
		// The old rows and the empty marker are cleared before the request, so the previous term's
		// rewards don't show while it runs.
		ClearList();
		_listContainer.NoItemRootSetActive(false);
		
		_svc.Ranking(
			null,
			_eventId,
			_selectedTerm.termNumber,
			_raidType,
			true,
			(EventUserRankingLargeData ownRank, System.Collections.Generic.List<EventUserRankingDetailData> rankings, PagerData pager, bool needRefresh) => {
			if (ownRank != null)
			{
				_currentPoint.SetNumber(ownRank.point);
				_currentRankNo.SetNumber(ownRank.rank);
				// A rank above 0 counts as ranked; 0 or below, or no own-rank data at all, shows
				// the out-of-ranking view with zeros.
				_InRankerRoot.gameObject.SetActive(ownRank.rank > 0);
				_OutRankerRoot.gameObject.SetActive(ownRank.rank <= 0);
			}
			else
			{
				_currentPoint.SetNumber(0);
				_currentRankNo.SetNumber(0);
				_InRankerRoot.gameObject.SetActive(false);
				_OutRankerRoot.gameObject.SetActive(true);
			}

			// Realigns the point display after the number widths have changed.
			_currentPointAlign.Reposition();

			// Only the first response after InitAsync completes init; later calls from tab changes
			// find nothing pending.
			CallCompleteInitAsync();
			
			// InitAsync passes false here because StartScene builds the reward list itself; tab
			// selection uses the default of true.
			if (afterSet)
			{
				SetReward();
			}
		}, OnFailureRanking);
	}

	

	
	private void OnTapBackRanking()
	{
		// Returns through scene history when the ranking scene came just before this one;
		// otherwise it switches there, carrying the event, raid type and love-point flag.
		if (Beltelio.Singleton<SceneManager>.Instance.previousMainScene == typeof(EventRankingScene))
		{
			Beltelio.Singleton<SceneManager>.Instance.BackScene();
		}
		else
		{
			ChangeEventRaidTypeScene<EventRankingScene>();
		}
	}

	protected override EventRaidType _defaultRaidType { get { return EventRaidType.Player; } }
	
	protected override SceneRoot.FooterParam GetFooterParam()
	{
		var buttons = new System.Collections.Generic.List<object>();
		// The caption names the home-run ranking for derby points and the personal ranking for
		// everything else.
		string captionKey = (_raidType == EventRaidType.PlayerDerbyPoint) ? "label_ranking_hr" : "label_ranking_personal";
		buttons.Add(
			new Button.ButtonParams(
				captionKey, OnTapBackRanking, SeId.Button, false, _buttonAtlas
			)
		);
		// The flag passed is true when no term tab controller was created.
		return new SceneRoot.FooterParam(CommonScene.FooterType.High, _tabController == null, buttons.ToArray());
	}
	
	public override string GetHeader()
	{
		return (_raidType == EventRaidType.PlayerDerbyPoint) ?
			Localization.instance.Get("header_event_ranking_reward_homerun") : Localization.instance.Get("header_event_ranking_reward_player");
	}
	#endregion // メソッド
}
