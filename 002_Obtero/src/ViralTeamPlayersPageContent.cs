/*
 * Page that fills a table with team player icons. CoSet destroys the icons from any earlier call,
 * then creates one ViralTeamPlayerIcon per entry in the page parameter's userCampaigns and places
 * it under the table. It sets each icon up with the shared atlas and repositions the table one
 * frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Common;
using Beltelio;

/// <summary>
/// チームプレイヤー表示用PageContent
/// </summary>
public class ViralTeamPlayersPageContent : PageContent {

	//	配下に表示するアイコンの数
	public const int ICON_PER_PAGE = 5;

	public class Param
	{
		public UIAtlas atlas;
		public List<UserViralCampaignDetailData> userCampaigns;
	}

    [SerializeField]
    private ViralTeamPlayerIcon _iconPrefab;
	[SerializeField]
	private UITable _table;

	private List<ViralTeamPlayerIcon> _icons;

	protected override IEnumerator CoSet(){
	
		if (this._icons != null) {
			foreach (var icon in this._icons) {
				Object.Destroy (icon.gameObject);
			}
		}
		this._icons = new List<ViralTeamPlayerIcon> ();
		// pageParam must be a Param with a non-null userCampaigns; otherwise the loop below
		// throws.
		var param = this.pageParam as Param;
		var i = 0;
		foreach (var userCampaign in param.userCampaigns) {
			var iconObj = Instantiate(this._iconPrefab.gameObject);
			var icon = iconObj.GetComponent<ViralTeamPlayerIcon>();
			icon.transform.parent = this._table.transform;
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = Vector3.one;
			// Names are the prefab name plus a four-digit index, so the eighth icon (i = 7) is
			// named "<prefab>_0007".
			icon.name = string.Format("{0}_{1:0000}", this._iconPrefab.name, i);
			icon.Setup(param.atlas, userCampaign);
			this._icons.Add(icon);
			i++;
		}
		StartCoroutine(this.CoReposition());
        return base.CoSet();
    }

	private IEnumerator CoReposition(){
		// Repositioning waits one frame after the icons are created.
		yield return null;
		this._table.Reposition();
	}
}
