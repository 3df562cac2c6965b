/*
 * Tip pager that, at Init, shows or hides each tip object from master data. It keeps both arrows
 * active whenever page buttons are used. Navigation wraps, so going before the first page shows
 * the last, and going past the last shows the first.
 */
using UnityEngine;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Common;
using Beltelio.Scene;

public class TipPageManager : AssetBundlePageWithTabManager {

	[SerializeField]
	GameObject[] tips;
	
	public override void Init ()
	{
		UpdatePage();
		base.Init();
	}

	/**
	 * チュートリアル用ページを表示中に、チュートリアルから外された場合に備えてソフト再起動時に表示を更新する
	*/
	private void UpdatePage()
	{
		var datas = MasterDataManager.GetTipDatas();

		if (datas != null) {
			foreach(var data in datas) {
				// imageNumber is 1-based, so image 1 maps to tips[0]; numbers beyond the array are
				// skipped.
				if (data.imageNumber - 1 < this.tips.Length) {
					this.tips[data.imageNumber - 1].SetActive(data.showAtFirstDownload);
				}
			}
		}
	}

	protected override void UpdatePageButton() {
		if(this.usePageButton) {
			this.arrowButtonPrev.SetActive(true);
			this.arrowButtonNext.SetActive(true);
		}
	}

	protected override void GoToPage (int page, bool isInstantly = false)
	{
		// For example, with 4 pages, page -1 becomes 3 and page 4 becomes 0.
		if (page < 0) {
			page = this.TotalPage - 1;
		}
		else if (page >= this.TotalPage) {
			page = 0;
		}
		base.GoToPage (page, isInstantly);
	}



}
