/*
 * Shows a dialog where the user picks a league and block from pull-downs, and reports the choice
 * through a callback when it closes. InitWithParam stores the Param, and StartScene loads its
 * values into the pull-downs. OnTapSubmit sets a flag before closing, so OnClose calls onClose
 * only after a submit and not after a cancel or close.
 */
using UnityEngine;
using Beltelio;

/// <summary>
/// 変更ダイアログ表示ウィンドウ
/// </summary>
public class TeamRankingFormDialogWindow : WindowSceneRoot {
	/// <summary>
	/// セレクトブロックの専用フォームビュー
	/// </summary>
	[SerializeField]
	private SelectBlockFormView _pullDowns;
	/// <summary>
	/// 選択決定イベント
	/// </summary>
	public delegate void OnSelectBlockDelegate(int? leagueId, int? blockId, TeamRankingScene.RankingType rankingType);

	public class Param {
		public int blockId = 0;
		public int leagueId = 1;
		public TeamRankingScene.RankingType rankingType = TeamRankingScene.RankingType.Team;
		public OnSelectBlockDelegate onClose = null;
		public Param(int blockId, int leagueId, TeamRankingScene.RankingType rankingType, OnSelectBlockDelegate onClose){
			this.blockId = blockId;
			this.leagueId = leagueId;
			this.rankingType = rankingType;
			this.onClose = onClose;
		}
	}

	protected Param _param;

	private bool _submit;

	public override void Awake () {
		base.Awake ();
		// as the scene file wired
		WireTaps ("OnTapSubmit", "OnTapClose");
	}

	public override void Init () {
		base.Init ();
		// Clears any earlier submit, so only a tap after this Init can trigger the callback.
		_submit = false;
	}

	/// <summary>
	/// パラメータから初期化
	/// </summary>
	/// <param name="sceneParam">Scene parameter.</param>
	public override void InitWithParam(object sceneParam) {
		// A null sceneParam leaves _param null, which skips loading the pull-downs and the
		// callback.
		_param = (Param)sceneParam;
		base.InitWithParam(sceneParam);
	}

	/// <summary>
	/// ビューの表示・開始
	/// </summary>
	public override void StartScene() {
		if (_param != null) {
			_pullDowns.SetValues(_param.leagueId, _param.blockId);
		}

		base.StartScene();
	}

	protected void OnTapSubmit() {
		// Must be set before Close, because OnClose reads it to decide whether to report the
		// selection.
		_submit = true;
		Close();
	}

	/// <summary>
	/// 閉じる判定
	/// </summary>
	public override bool TryClose() {
		// Cancel path: plays the cancel sound and closes with _submit unset, so no callback fires.
		SoundManager.Instance.PlaySE(SeId.Cancel, 0);
		Close();
		return true;
	}

	private void OnTapClose() {
		Close();
	}

	protected override void OnClose ()
	{
		base.OnClose ();
		if (_param != null && _submit) {
			var paramForm = _pullDowns.GetParam ();
			if (_param.onClose != null) {
				// Reports the pull-downs' current values rather than the initial ones, with
				// rankingType passed through unchanged.
				_param.onClose (paramForm.leagueId, paramForm.blockId, _param.rankingType);
			}
		}
	}
	/// <summary>
	/// プルダウン系の親に対してのプルダウン開始保証
	/// </summary>
	void OnClickPullDown(){
		if (popObject != null) {
			popObject.PopDown ();
		}
	}
	/// <summary>
	/// プルダウン終了イベント
	/// </summary>
	protected virtual void OnClosePullDown() {
		if (popObject != null) {
			popObject.PopUp ();
		}
	}
}
