/*
 * Shows a filter window for the friend wishlist with two groups of toggle buttons, one for team
 * (all, belong, other) and one for friend (all, granted). Open packs the caller's callback and
 * current filters into a SceneParam and adds the scene, and InitWithParam keeps that object and
 * sets the button states. Each tap writes one field of that same object and refreshes only its own
 * group. Decide hands the object to the callback before closing, while Close leaves without
 * calling it.
 */
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;
using UnityEngine.UI;
using Beltelio;

public class CollectionFriendWishListFilterWindow : WindowSceneRoot{

	//教室絞り込み
	public enum TeamFilter{
		All,  //すべて
		Belong, //所属の教室
		Other, //それ以外の教室
	}
	
	//友達絞り込み
	public enum FriendFilter{
		All, //すべて
		Granted //付与可能
	}
	
	//フィルター種類
	public enum FilterType{
		/// <summary>
		/// Starts at 1; the values only pick which button group UpdateFilterButton refreshes.
		/// </summary>
		TeamFilter = 1,
		FriendFilter = 2,
	}

	//絞り込み完了時のデリゲート
	public delegate void OnChangeFilter(SceneParam param);

	[SerializeField]
	ToggleSelectButton _teamAllButton;
	
	[SerializeField]
	ToggleSelectButton _teamBelongButton;
	
	[SerializeField]
	ToggleSelectButton _teamOtherButton;
	
	[SerializeField]
	ToggleSelectButton _friendAllButton;
	
	[SerializeField]
	ToggleSelectButton _friendGrantedButton;
	
	public SceneParam _sceneParam;

	#region データ
	public class SceneParam{
		public OnChangeFilter onChangeFilter;
		public TeamFilter teamFilter;
		public FriendFilter friendFilter;
	}
	#endregion

	public static void Open(OnChangeFilter onChangeFilter, TeamFilter teamFilter, FriendFilter friendFilter){
		var sceneParam = new SceneParam();
		sceneParam.onChangeFilter = onChangeFilter;
		sceneParam.teamFilter = teamFilter;
		sceneParam.friendFilter = friendFilter;
		SceneManager.Instance.AddScene<CollectionFriendWishListFilterWindow>(sceneParam:sceneParam);
	}

	public override void Awake() {
		base.Awake();
		// as the scene file wired: the filter buttons, decide and close
		WireTaps(new GameObject[] { _teamAllButton.button.gameObject, _teamBelongButton.button.gameObject, _teamOtherButton.button.gameObject, _friendAllButton.button.gameObject, _friendGrantedButton.button.gameObject },
			new string[] { "OnTapTeamAllButton", "OnTapTeamBelongButton", "OnTapTeamOtherButton", "OnTapFriendAllButton", "OnTapFriendGrantedButton" });
		// Handlers are named by string, so renaming OnTapDecide, OnTapClose or any filter handler
		// means changing its string here as well.
		WireTaps("OnTapDecide", "OnTapClose");
	}

	public override void InitWithParam(object sceneParam) {
		base.InitWithParam(sceneParam);
		_sceneParam = sceneParam as SceneParam;

		if (_sceneParam == null)
			return; //パラメータがない場合はreturn

		// The two groups read separate fields, so refreshing friend before team gives the same
		// result as the other order.
		UpdateFilterButton(FilterType.FriendFilter);
		UpdateFilterButton(FilterType.TeamFilter);
	}
	
	private void UpdateFilterButton(FilterType filterType){
		//更新対象のフィルターボタンに応じて
		switch (filterType){
		case FilterType.TeamFilter:
			// The button of the current choice is disabled and the rest enabled; with teamFilter
			// Belong, All and Other can be tapped and Belong cannot.
			_teamAllButton.isEnabled = (_sceneParam.teamFilter != TeamFilter.All);
			_teamBelongButton.isEnabled = (_sceneParam.teamFilter != TeamFilter.Belong);
			_teamOtherButton.isEnabled = (_sceneParam.teamFilter != TeamFilter.Other);
			break;
		case FilterType.FriendFilter:
			_friendAllButton.isEnabled = (_sceneParam.friendFilter != FriendFilter.All);
			_friendGrantedButton.isEnabled = (_sceneParam.friendFilter != FriendFilter.Granted);
			break;
		}
	}
	#region 絞り込み項目
	private void OnTapTeamAllButton(){
		_sceneParam.teamFilter = TeamFilter.All;
		UpdateFilterButton(FilterType.TeamFilter);
	}
	
	private void OnTapTeamBelongButton(){
		_sceneParam.teamFilter = TeamFilter.Belong;
		UpdateFilterButton(FilterType.TeamFilter);
	}
	
	private void OnTapTeamOtherButton(){
		_sceneParam.teamFilter = TeamFilter.Other;
		UpdateFilterButton(FilterType.TeamFilter);
	}
	
	private void OnTapFriendAllButton(){
		_sceneParam.friendFilter = FriendFilter.All;
		UpdateFilterButton(FilterType.FriendFilter);
	}
	
	private void OnTapFriendGrantedButton(){
		_sceneParam.friendFilter = FriendFilter.Granted;
		UpdateFilterButton(FilterType.FriendFilter);
	}
	#endregion

	#region 決定・キャンセルボタン
	//決定をタップ
	private void OnTapDecide(){
		// The callback receives the same SceneParam the taps changed, callback field included;
		// with no callback the window just closes.
		if (_sceneParam.onChangeFilter != null)
			_sceneParam.onChangeFilter(_sceneParam);

		Close();
	}

	//キャンセルをタップ
	private void OnTapClose(){
		Close();
	}
	#endregion

}
