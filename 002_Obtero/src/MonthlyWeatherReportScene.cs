/*
 * Scene showing a scrollable list of monthly weather calendars. InitAsync asks the weather report
 * service for its list. On success it builds one MonthlyWeatherItem parameter per month, from the
 * report start month to the end month inclusive, then fills, repositions and scrolls the list.
 * Base initialisation is finished whether the request succeeds or fails. A drag-start handler
 * turns on the character tween once; Format removes that handler and empties the list. The footer
 * offers the team board and the strategy board.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Service;
using Obtero.Models.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonthlyWeatherReportScene : SceneRoot
{
	private List<MonthlyWeatherItem.Param> _paramList = new List<MonthlyWeatherItem.Param>();

	[SerializeField]
	private UIAtlas _buttonAtlas;
	[SerializeField]
	private ListContainer _monthWeatherListContainer;

	[SerializeField]
	private TweenPosition _chara;
	private bool _charaTweened;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file's list held a MonthlyWeatherItem prefab.
		_monthWeatherListContainer.SetListItemPrefab(Resources.Load<MonthlyWeatherItem>("MonthlyWeatherItem"));
		base.Awake();
	}

	public override void InitAsync(Action onComplete)
	{
		WeatherReportServiceGenerated.New().List(()=>{
			// This is the count of whole months between the two dates. For example, a start in
			// November and an end in February of the next year gives 12 + (2 − 11) = 3, which
			// makes 4 items.
			var diff = (MasterDataManager.weatherReportEndAt.Year-MasterDataManager.weatherReportStartAt.Year) * 12 + (MasterDataManager.weatherReportEndAt.Month-MasterDataManager.weatherReportStartAt.Month);
			for(int i=0;i<=diff;i++){
				// AddMonths keeps the start date's day, but MonthlyWeatherItem uses only the year
				// and month.
				_paramList.Add(new MonthlyWeatherItem.Param(MasterDataManager.weatherReportStartAt.AddMonths(i)));
			}
			_monthWeatherListContainer.Set<MonthlyWeatherItem,MonthlyWeatherItem.Param>(_paramList);
			_monthWeatherListContainer.Reposition();
			_monthWeatherListContainer.ScrollToItem(1);
			base.InitAsync(onComplete);
		},(meta)=>{
			Singleton<SystemMessageManager>.Instance.HandleError(meta);
			// On error the message is handled and base initialisation still runs, so onComplete is
			// still reached.
			base.InitAsync(onComplete);
		});

		// Format unsubscribes this handler, which keeps it from being added twice when the scene
		// is set up again.
		_monthWeatherListContainer.onDragWillStart += OnDragWillStart;
		_charaTweened = false;
		// The character tween stays off until the first drag on the list.
		_chara.enabled = false;
	}

	public override void Format()
	{
		_monthWeatherListContainer.Clear();
		_monthWeatherListContainer.onDragWillStart -= OnDragWillStart;
		_paramList.Clear();
		base.Format();
	}

	protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

	public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

	public override void OnGlobalNaviBack()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }

    protected override FooterParam GetFooterParam()
    {
        return new FooterParam(
            CommonScene.FooterType.Empty,
            false,
            true,
            new Button.ButtonParams(
                                "label_team_board",
                               OnTeamBoardButtonClick,
                               SeId.Button, false, _buttonAtlas),
            new Button.ButtonParams(
                                "label_strategy_board",
                                OnStrategyBoardButtonClick,
                                SeId.Button, false, _buttonAtlas)
           );
    }

	private void OnTeamBoardButtonClick()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamBoardScene>(null, true);
    }

    private void OnStrategyBoardButtonClick()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamStrategyBoardScene>(null, true);
    }

	private void OnDragWillStart()
	{
		// _charaTweened makes the tween start only on the first drag; later drags do nothing.
		if(!_charaTweened){
			_charaTweened = true;
			_chara.enabled = true;
		}
	}
}
