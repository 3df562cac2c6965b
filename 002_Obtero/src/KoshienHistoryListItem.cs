/*
 * A row of the champions history list that shows one season's winner and a newspaper thumbnail.
 * Its Param carries either a Koshien entry-team record or an interleague block record, and
 * whichever one is non-null decides the labels, the thumbnail and which newspaper opens. SetUp
 * fills the labels and starts the thumbnail load. Init retries the load, and Format marks it for
 * reload when the thumbnail never arrived; the isLoaded flag keeps one request per bound record.
 * Tapping the team name opens that team's page, and tapping the paper opens the full newspaper
 * scene.
 */
using UnityEngine;
using Beltelio;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Service;

public class KoshienHistoryListItem : FilterableListItem
{
    public delegate void OnSelectDelegate (KoshienEntryTeamHistoryData selectedItemData);

    public class Param : FilterableListItemParam
    {
        public OnSelectDelegate OnSelect;
		public int leagueId;
		/// <summary>
		/// Only one of these two record fields is set, depending on which constructor built the
		/// Param.
		/// </summary>
		private KoshienEntryTeamHistoryData _koshienData;
		private InterleagueChampionBlockData _interleagueData;
		public Param (KoshienEntryTeamHistoryData data, int leagueId, OnSelectDelegate onSelect)
		:
			base (null,data)
        {
			this.OnSelect = onSelect;
			this.leagueId = leagueId;
			_koshienData = data;
        }
		public Param (InterleagueChampionBlockData data, int leagueId, OnSelectDelegate onSelect)
		:
			base (null,data)
		{
			this.OnSelect = onSelect;
			this.leagueId = leagueId;
			_interleagueData = data;
		}
		public KoshienEntryTeamHistoryData koshienData { get { return _koshienData; } }
		public InterleagueChampionBlockData interleagueData { get { return _interleagueData; } }
    }

	[SerializeField]
	private KoshienThumbPageContent _pageContent;
    [SerializeField]
    private UILabel _seasonLabel;
    [SerializeField]
    private UILabel _teamName;
	[SerializeField]
	private UILabel _victoryLabel;

	/// <summary>
	/// Zero means there is no team to open. Interleague rows show a block rather than a team, so
	/// they keep zero and OnClickTeam ignores their taps.
	/// </summary>
	private int teamId = 0;
	/// <summary>
	/// True once a thumbnail request has been sent for the current record.
	/// </summary>
	private bool isLoaded = false;

	public override void Awake ()
	{
		base.Awake ();
		// as the prefab wired: the team name and the paper button
		WireTaps (new GameObject[] { _teamName.gameObject }, new string[] { "OnClickTeam" });
		WireTaps ("OnClickPaper");
	}

    #region Implements of ListItemComponent
    private Param _param;

	public override void SetUp (ListItemParam listItemParam)
	{
		base.SetUp (listItemParam);
        this._param = listItemParam as Param;

		if (_param != null) {
			if (_param.koshienData != null) {
				teamId = _param.koshienData.teamId;

				_seasonLabel.text = string.Format (Localization.instance.Get ("koshien_history_season_label_text"), MasterDataManager.GetSeasonNumber (_param.koshienData.seasonId));
				_teamName.text = _param.koshienData.teamName;
				_victoryLabel.text = Localization.instance.Get ("koshien_history_victory_label_text");
			} else if (_param.interleagueData != null) {
				teamId = 0;
				_seasonLabel.text = string.Format (Localization.instance.Get ("koshien_history_season_label_text"), MasterDataManager.GetSeasonNumber (_param.interleagueData.seasonId));

				BlockMinimumData data = MasterDataManager.GetBlockData (_param.interleagueData.blockId);
				// For interleague winners, the block's name from master data fills the team-name
				// label.
				_teamName.text = data.name;
				_victoryLabel.text = Localization.instance.Get ("interleague_history_victory_label_text");
			}

			// The flag is cleared before loading because a recycled row may still hold the
			// previous record's value.
			isLoaded = false;
			LoadThumb ();
		}
	}
	private void LoadThumb()
	{
		// An inactive page content is skipped without setting the flag, so a later Init can start
		// the load once the row is active.
		if (_param != null && _pageContent.gameObject.activeSelf && isLoaded == false) {
			Debug.Log ("LOAD:" + _seasonLabel.text);

			if (_param.koshienData != null) {
				// The flag is set before the asynchronous load so that repeated Init calls don't
				// request the thumbnail twice.
				isLoaded = true;
				_pageContent.SetAsync(new KoshienThumbPageContent.Param(_param.koshienData.newspaperThumbImageName, () => {

					SceneManager.Instance.ChangeScene<KoshienResultPaperScene>(_param.koshienData.newspaperImageName, true);
				}));
			} else if (_param.interleagueData != null) {
				isLoaded = true;
				_pageContent.SetAsync(new KoshienThumbPageContent.Param(_param.interleagueData.newspaperThumbImageName, () => {
					
					SceneManager.Instance.ChangeScene<KoshienResultPaperScene>(_param.interleagueData.newspaperImageName, true);
				}));
			}
		}
	}

	public override void Init ()
	{
		base.Init ();

		LoadThumb ();
	}
	public override void Format()
	{
		base.Format ();

		// KoshienThumbPageContent.isLoaded is true only once a texture has arrived; otherwise
		// clearing the flag lets the next Init request it again.
		if (!_pageContent.isLoaded) {
			isLoaded = false;
		}
	}
	public void OnClickPaper()
	{
		// Opens the full-size newspaper image named by whichever record the row holds, the same
		// scene the thumbnail's click callback opens.
		Param param = (Param)listItemParam;
		if (param != null) {
			if (_param.koshienData != null) {
				SceneManager.Instance.ChangeScene<KoshienResultPaperScene>(param.koshienData.newspaperImageName, true);
			} else if (_param.interleagueData != null) {
				SceneManager.Instance.ChangeScene<KoshienResultPaperScene>(param.interleagueData.newspaperImageName, true);
			}
		}
	}
	public void OnClickTeam()
	{
		if (teamId > 0) {
			ProfileServiceGenerated.New ().GetState ().ChangeSceneToTeamTop (teamId);
		}
	}
    #endregion
}
