/*
 * Lets the user choose which player a skill training acts on. InitAsync reads the player skill
 * state, makes sure it has a selected player (falling back to the main player), fills the detail
 * panel and builds the sorted list. Taps on list items change only the local _selectedPlayer and
 * the highlight. OnTapDecide writes the choice back to the state and returns, while the back
 * button returns without writing it. Sorting goes through a SortMenuWindow whose callback re-sorts
 * the list.
 */
using System;
using Beltelio;
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;

public class TrainingSkillSelectPlayerScene : SceneRoot
{
	[SerializeField] TrainingSkillPlayerList _list;
	[SerializeField] TrainingSkillPlayerDetailPanel _playerDetailPanel;
	[SerializeField] SortMenuButton _sortButton;
	[SerializeField] Button _decideButton;

	/// <summary>
	/// Rank, descending, is the order every Init starts from.
	/// </summary>
	readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(SortType.Rank, SortOrder.Descending);
	SortUtil.SortInfo _currentSort;
	PlayerSkillState _state;
	PlayerLargeData _selectedPlayer;
	Action _onCompleteAtInitAsync;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// as the scene file filled: the list's player item prefab
		_list.SetListItemPrefab(Resources.Load<TrainingSkillPlayerListItem>("TrainingSkillPlayerListItem"));
		base.Awake();
		// as the scene file wired: the decide and sort buttons
		WireTaps(new GameObject[] { _decideButton.gameObject, _sortButton.gameObject }, new string[] { "OnTapDecide", "OnTapSort" });
		WireTaps("OnTapBackButton"); // as the scene file wired: the back button
	}

	public override void Init()
	{
		// A clone lets OnSelectSort's Set change _currentSort without altering _defaultSort.
		_currentSort = _defaultSort.Clone();
		_sortButton.SetSprite(_currentSort);

		base.Init();
	}

	public override void InitAsync(Action onComplete)
	{
		_onCompleteAtInitAsync = onComplete;
		_state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();

		_selectedPlayer = null;
		// An id above zero means the state already holds a selection.
		if (_state.selectedPlayerId > 0)
		{
			_selectedPlayer = _state.selectedPlayer;
		}

		// プレイヤー選択されていない場合、メインユーザーを選択状態にする
		if (_selectedPlayer == null)
		{
			_selectedPlayer = MyUserData.Instance.mainPlayer;
			_state.selectedPlayerId = _selectedPlayer.id;
		}

		// The selection is re-read from the state, so the panel and list use the player the state
		// resolves for selectedPlayerId.
		_selectedPlayer = _state.selectedPlayer;
		_playerDetailPanel.Setup(_selectedPlayer);
		_decideButton.IsEnabled = _state.selectedPlayerId > 0;

		_list.onSelectPlayer += OnSelectPlayer;
		_list.RefreshList(_currentSort, _selectedPlayer);

		// base.InitAsync is called once with the stored callback, and the field is cleared
		// afterwards.
		if (_onCompleteAtInitAsync != null)
		{
			base.InitAsync(_onCompleteAtInitAsync);
			_onCompleteAtInitAsync = null;
		}
	}

	public override void Format()
	{
		_list.onSelectPlayer -= OnSelectPlayer;

		base.Format();
	}

	void OnSelectPlayer(PlayerLargeData player)
	{
		// リストアイテム側で選択不可のプレイヤーはタップ不可になるので、「現在選択しているプレイヤー」の判定のみでOK
		if (_selectedPlayer != null)
		{
			// 現在選択しているプレイヤー
			if (_selectedPlayer != null && _selectedPlayer.id == player.id)
			{
				return;
			}

			// 現在選択しているプレイヤーを未選択状態にする
			var beforeSelectItem = _list.GetListItem(_selectedPlayer);
			// When the list has no item object for the previous selection, the list is asked to
			// clear that selection by its data instead.
			if (beforeSelectItem != null)
			{
				beforeSelectItem.StopSelect();
			}
			else
			{
				_list.StopSelect(_selectedPlayer);
			}
		}


		// プレイヤーを選択した表示
		var afterSelectItem = _list.GetListItem(player);
		afterSelectItem.StartSelect();

		// 詳細表示を更新する
		_selectedPlayer = player;
		_playerDetailPanel.Setup(_selectedPlayer);

		// 決定ボタンを有効化する
		_decideButton.IsEnabled = _state.selectedPlayerId > 0;
	}

	/// <summary>
	/// Applies the chosen order, rebuilds the list while keeping the current selection, then
	/// updates the button icon to match.
	/// </summary>
	void OnSelectSort(SortUtil.SortInfo sortInfo)
	{
		_currentSort.Set(sortInfo);
		_list.RefreshList(_currentSort, _selectedPlayer);
		_sortButton.SetSprite(_currentSort);
	}

	#region UI Callback

	void OnTapDecide()
	{
		// This is the only place the screen commits a choice to the shared state.
		_state.selectedPlayerId = _selectedPlayer.id;
		SceneManager.Instance.BackScene();
	}

	void OnTapBackButton()
	{
		SceneManager.Instance.BackScene();
	}

	void OnTapSort()
	{
		// Opens the sort menu with the player sort types, and its result comes back through
		// OnSelectSort.
		SceneManager.Instance.AddScene<SortMenuWindow>(null,
			                           new SortMenuWindow.Param(Obtero.Const.playerSelectSortType,
				OnSelectSort), false);
	}

	#endregion
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.Empty;
	}

	public override void OnAndroidBackButton()
	{
		// The Android back key behaves like the on-screen back button.
		OnTapBackButton();
	}
}
