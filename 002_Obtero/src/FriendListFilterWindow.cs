/*
 * Edits friend-list filter settings in a modal window and hands them back through a callback. Open
 * adds the window as a scene with a Param, and InitWithParam copies that Param into a private
 * _param. It then sets every toggle group and both pull-down lists from that copy. Each toggle tap
 * writes one enum value into _param and refreshes its group. Closing a pull-down records the
 * picked league or block id and calls Open again with the same _param. Only OnTapChange passes
 * _param to onChangeFilter before closing; OnTapClose closes without calling it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Obtero.Common;
using Obtero.Models.Data;

/// <summary>
/// フレンド一覧 絞り込み画面
/// </summary>
public class FriendListFilterWindow : WindowSceneRoot
{
	/// <summary>
	/// 初期化パラメータ
	/// </summary>
	public class Param
	{
		/// <summary>
		/// All means no position filtering; IsFiltering treats any other value as an active filter,
		/// and the two enums below follow the same rule.
		/// </summary>
		public enum PositionFilter
		{
			All,
			Pitcher,
			Fielder,
		}

		public enum TrainingAndCollectionFilter
		{
			All, 
			Yes, 
			No, 
		}

		public enum FavoriteFilter
		{
			All, 
			Yes, 
			No, 
		}

		/// <summary>
		/// OnTapChange invokes this with the window's own _param, not with the object the caller
		/// passed to Open.
		/// </summary>
		public delegate void OnChangeFilter(Param param);


		public OnChangeFilter onChangeFilter;

		public PositionFilter positionFilter;

		public TrainingAndCollectionFilter trainingAndCollectionFilter;

		public FavoriteFilter favoriteFilter;

		/// <summary>所属リーグ</summary>
		public int leagueId;

		/// <summary>所属ブロック</summary>
		public int blockId;


		/// <summary>
		/// Returns true when any of the three enums is not All or either id is non-zero. For
		/// example, all enums All, leagueId 0 and blockId 5 gives true, because the ids are
		/// combined with OR.
		/// </summary>
		public bool IsFiltering()
		{
			bool isFiltering = false;

			isFiltering |= (positionFilter != PositionFilter.All);
			isFiltering |= (trainingAndCollectionFilter != TrainingAndCollectionFilter.All);
			isFiltering |= (favoriteFilter != FavoriteFilter.All);
			isFiltering |= (leagueId != 0 || blockId != 0);

			return isFiltering;
		}
	}

	/// <summary>ポジションフィルタ「すべて」ボタン</summary>
	[SerializeField]
	private ToggleSelectButton _positionAllButton;

	/// <summary>ポジションフィルタ「ピッチャー」ボタン</summary>
	[SerializeField]
	private ToggleSelectButton _positionPitcherButton;

	/// <summary>ポジションフィルタ「フィルダー」ボタン</summary>
	[SerializeField]
	private ToggleSelectButton _positionFielderButton;

	/// <summary>トレ＆コレフィルタ「すべて」ボタン</summary>
	[SerializeField]
	private ToggleSelectButton _trainingAndCollectionAllButton;

	/// <summary>トレ＆コレフィルタ「はい」ボタン</summary>
	[SerializeField]
	private ToggleSelectButton _trainingAndCollectionYesButton;

	/// <summary>トレ＆コレフィルタ「いいえ」ボタン</summary>
	[SerializeField]
	private ToggleSelectButton _trainingAndCollectionNoButton;

	/// <summary>お気に入りフィルタ「すべて」ボタン</summary>
	[SerializeField]
	private ToggleSelectButton _favoriteAllButton;

	/// <summary>お気に入りフィルタ「お気に入り」ボタン</summary>
	[SerializeField]
	private ToggleSelectButton _favoriteYesButton;

	/// <summary>お気に入りフィルタ「お気に入り以外」ボタン</summary>
	[SerializeField]
	private ToggleSelectButton _favoriteNoButton;

	/// <summary>リーグプルダウンリスト</summary>
	[SerializeField]
	private PullDownList _leaguePullDownList;

	/// <summary>ブロックプルダウンリスト</summary>
	[SerializeField]
	private PullDownList _blockPullDownList;

	/// <summary>選択文言のフォントサイズ</summary>
	private const int _selectSize = 32;

	/// <summary>選択文言のデフォルト文言</summary>
	private const string _defaultText = "未指定";
	/// <summary>
	/// Indexes into the pull-down name lists, where index 0 is the _defaultText entry and index n
	/// is master entry n-1.
	/// </summary>
	private int _selectedLeagueIndex;
	private int _selectedBlockIndex;

	/// <summary>
	/// Working copy edited by the taps; the caller's Param is only read in InitWithParam.
	/// </summary>
	private Param _param = new Param();

	/// <summary>選択文言色</summary>
	private Color _selectColor = ColorSelector.GetColorByName("txt_09");


	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: each toggle button to its handler, and the decide and close buttons
		WireTaps(new GameObject[] { _positionAllButton.button.gameObject, _positionPitcherButton.button.gameObject, _positionFielderButton.button.gameObject, _trainingAndCollectionAllButton.button.gameObject, _trainingAndCollectionYesButton.button.gameObject, _trainingAndCollectionNoButton.button.gameObject, _favoriteAllButton.button.gameObject, _favoriteYesButton.button.gameObject, _favoriteNoButton.button.gameObject },
			new string[] { "OnTapPositionAllButton", "OnTapPositionPitcherButton", "OnTapPositionFielderButton", "OnTapTrainingAndCollectionAllButton", "OnTapTrainingAndCollectionYesButton", "OnTapTrainingAndCollectionNoButton", "OnTapFavoriteAllButton", "OnTapFavoriteYesButton", "OnTapFavoriteNoButton" });
		WireTaps("OnTapChange", "OnTapClose");
	}

	/// <summary>
	/// 画面開く
	/// </summary>
	public static void Open(Param param)
	{
		SceneManager.Instance.AddScene<FriendListFilterWindow>(
				onComplete: null,
				sceneParam: param);
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		var param = (Param)sceneParam;

		// Copies field by field, so edits here leave the caller's object untouched until
		// onChangeFilter hands _param back.
		_param.onChangeFilter = param.onChangeFilter;
		_param.positionFilter = param.positionFilter;
		_param.trainingAndCollectionFilter = param.trainingAndCollectionFilter;
		_param.favoriteFilter = param.favoriteFilter;
		_param.leagueId = param.leagueId;
		_param.blockId = param.blockId;

		UpdatePositionButtons();
		UpdateTrainingAndCollectionButtons();
		UpdateFavoriteButtons();

		var leagueNameList = GetLeagueNameList();
		// Id 0 means unspecified and maps to the leading default entry.
		if (_param.leagueId == 0) {
			_selectedLeagueIndex = 0;
		}
		else {
			// Matches by name because the list holds only names. The search starts at 1 to skip
			// the default entry, and if no name matches, the index keeps its previous value.
			var leagueMinimumData = MasterDataManager.GetLeagueData(_param.leagueId);
			for (int index = 1; index < leagueNameList.Count; index++) {
				if (leagueNameList[index].Equals(leagueMinimumData.name)) {
					_selectedLeagueIndex = index;
					break;
				}
			}
		}
		// OnLeaguePullDownListClose receives the picked index and turns it into _param.leagueId.
		_leaguePullDownList.SetUp(leagueNameList, _selectedLeagueIndex, null, OnTapClose, OnLeaguePullDownListClose);
		SetText(_leaguePullDownList.label, leagueNameList[_selectedLeagueIndex], _selectSize, _selectColor);

		// The block list depends on the chosen league, so it is built from _param.leagueId after
		// that id has been copied.
		var blockNameList = GetBlockNameList(_param.leagueId);
		if (_param.blockId == 0) {
			_selectedBlockIndex = 0;
		}
		else {
			var blockMinimumData = MasterDataManager.GetBlockData(_param.blockId);
			for (int index = 1; index < blockNameList.Count; index++) {
				if (blockNameList[index].Equals(blockMinimumData.name)) {
					_selectedBlockIndex = index;
					break;
				}
			}
		}
		_blockPullDownList.SetUp(blockNameList, _selectedBlockIndex, null, OnTapClose, OnBlockPullDownListClose);
		SetText(_blockPullDownList.label, blockNameList[_selectedBlockIndex], _selectSize, _selectColor);
	}

	private void OnTapPositionAllButton()
	{
		_param.positionFilter = Param.PositionFilter.All;
		UpdatePositionButtons();
	}

	private void OnTapPositionPitcherButton()
	{
		_param.positionFilter = Param.PositionFilter.Pitcher;
		UpdatePositionButtons();
	}

	private void OnTapPositionFielderButton()
	{
		_param.positionFilter = Param.PositionFilter.Fielder;
		UpdatePositionButtons();
	}

	/// <summary>
	/// The button for the current value gets isEnabled false and the other two get true. For
	/// example, Pitcher disables the pitcher button and enables All and Fielder.
	/// </summary>
	private void UpdatePositionButtons()
	{ 
		_positionAllButton.isEnabled = (_param.positionFilter != Param.PositionFilter.All);
		_positionPitcherButton.isEnabled = (_param.positionFilter != Param.PositionFilter.Pitcher);
		_positionFielderButton.isEnabled = (_param.positionFilter != Param.PositionFilter.Fielder);
	}

	private void OnTapTrainingAndCollectionAllButton()
	{
		_param.trainingAndCollectionFilter = Param.TrainingAndCollectionFilter.All;
		UpdateTrainingAndCollectionButtons();
	}

	private void OnTapTrainingAndCollectionYesButton()
	{
		_param.trainingAndCollectionFilter = Param.TrainingAndCollectionFilter.Yes;
		UpdateTrainingAndCollectionButtons();
	}

	private void OnTapTrainingAndCollectionNoButton()
	{
		_param.trainingAndCollectionFilter = Param.TrainingAndCollectionFilter.No;
		UpdateTrainingAndCollectionButtons();
	}

	/// <summary>
	/// Same scheme as UpdatePositionButtons: only the button matching the current value is
	/// disabled.
	/// </summary>
	private void UpdateTrainingAndCollectionButtons()
	{
		_trainingAndCollectionAllButton.isEnabled = (_param.trainingAndCollectionFilter != Param.TrainingAndCollectionFilter.All);
		_trainingAndCollectionYesButton.isEnabled = (_param.trainingAndCollectionFilter != Param.TrainingAndCollectionFilter.Yes);
		_trainingAndCollectionNoButton.isEnabled = (_param.trainingAndCollectionFilter != Param.TrainingAndCollectionFilter.No);
	}

	private void OnTapFavoriteAllButton()
	{
		_param.favoriteFilter = Param.FavoriteFilter.All;
		UpdateFavoriteButtons();
	}

	private void OnTapFavoriteYesButton()
	{
		_param.favoriteFilter = Param.FavoriteFilter.Yes;
		UpdateFavoriteButtons();
	}

	private void OnTapFavoriteNoButton()
	{
		_param.favoriteFilter = Param.FavoriteFilter.No;
		UpdateFavoriteButtons();
	}

	/// <summary>
	/// Same scheme as UpdatePositionButtons: only the button matching the current value is
	/// disabled.
	/// </summary>
	private void UpdateFavoriteButtons()
	{
		_favoriteAllButton.isEnabled = (_param.favoriteFilter != Param.FavoriteFilter.All);
		_favoriteYesButton.isEnabled = (_param.favoriteFilter != Param.FavoriteFilter.Yes);
		_favoriteNoButton.isEnabled = (_param.favoriteFilter != Param.FavoriteFilter.No);
	}

	/// <summary>
	/// Picking a different league resets the block to unspecified, since the block list is built
	/// per league; picking the same index keeps both. In either case Open adds the window again
	/// with this _param, so the block list is rebuilt for the league now chosen.
	/// </summary>
	private void OnLeaguePullDownListClose(int index)
	{
		if (_selectedLeagueIndex != index) {
			_selectedLeagueIndex = index;
			_param.leagueId = GetLeagueId(index);
			_selectedBlockIndex = 0;
			_param.blockId = 0;
		}
		Open(_param);
	}

	/// <summary>
	/// Resolves the block id against the current league and calls Open with _param, so
	/// InitWithParam sets the labels again from the updated values.
	/// </summary>
	private void OnBlockPullDownListClose(int index)
	{
		if (_selectedBlockIndex != index) {
			_selectedBlockIndex = index;
			_param.blockId = GetBlockId(_param.leagueId, index);
		}
		Open(_param);
	}

	/// <summary>
	/// Index 0 is _defaultText, followed by MasterDataManager.leagues in order; GetLeagueId relies
	/// on that same order to map an index back to an id.
	/// </summary>
	private List<string> GetLeagueNameList()
	{
		var nameList = new List<string>();
		nameList.Add(_defaultText);

		var leagues = MasterDataManager.leagues;
		foreach (var league in leagues) {
			nameList.Add(league.name);
		}

		return nameList;
	}

	/// <summary>
	/// Same layout as the league list, using the blocks returned for leagueId; GetBlockId reads
	/// that list again to map an index back to an id.
	/// </summary>
	private List<string> GetBlockNameList(int leagueId)
	{
		var nameList = new List<string>();
		nameList.Add(_defaultText);

		var blocks = MasterDataManager.GetBlockDataList(leagueId);
		foreach (var block in blocks) {
			nameList.Add(block.name);
		}

		return nameList;
	}

	/// <summary>
	/// For example, index 2 yields leagues[1].id, while index 0 yields 0 for unspecified.
	/// </summary>
	private int GetLeagueId(int index)
	{
		// ※-1を行っているのは「未指定」があるからです。
		return (index > 0) ? MasterDataManager.leagues[index - 1].id : 0;
	}

	/// <summary>
	/// With no league chosen, every index maps to 0. Otherwise index 3 yields the id of element 2
	/// in that league's block list.
	/// </summary>
	private int GetBlockId(int leagueId, int index)
	{
		// ※-1を行っているのは「未指定」があるからです。
		if (leagueId == 0) { 
			return 0;
		}
		return (index > 0) ? MasterDataManager.GetBlockDataList(leagueId)[index - 1].id : 0;
	}

	private void SetText(UILabel label, string text, int fontSize, Color textColor)
	{
		// 文字列設定
		if (text != null) {
			label.text = text;
		}

		// フォントサイズ設定
		var supporter = label.GetComponent<BitmapFontLabelSupporter>();
		// Labels that carry a BitmapFontLabelSupporter get their size through it; all others get
		// fontSize set directly.
		if (supporter == null) {
			label.fontSize = fontSize;
		}
		else {
			supporter.SetPixel(fontSize);
		}

		// テキストカラー設定
		label.color = textColor;
	}

	/// <summary>
	/// This is the only path that reports the filter back; closing any other way drops the edits
	/// made in this window.
	/// </summary>
	private void OnTapChange()
	{
		if (_param.onChangeFilter != null) {
			_param.onChangeFilter.Invoke(_param);
		}

		Close();
	}

	private void OnTapClose()
	{
		Close();
	}
}
