/*
 * Draws one row of the season player ranking: the player column, rank, score and background.
 * Places up to _topRankerBorder show the rank as a sprite, and places beyond it show a number
 * image sized by digit count. The signed-in user's row gets its own background color. rankingData
 * reads the row's data back from the stored param.
 */
using System;
using UnityEngine;
using Obtero;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using Beltelio;
using Beltelio.Util;

[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView), typeof(TapEffect))]
public class PlayerRankingListItem : ListItemBase {

	public class PlayerRankingParam : ListItemParam {
		/// <summary>
		/// The ranking entry is kept as the param's value and read back by rankingData.
		/// </summary>
		public PlayerRankingParam(Action<object> onSelect, SeasonPlayerRankingDetailData rank) : base(rank, onSelect, null) {}
		public SeasonPlayerRankingDetailData rankingData {
			get { return (SeasonPlayerRankingDetailData)this.val; }
		}
	}
	
	[SerializeField]
	ListPlayerColumn _playerDetail;
	[SerializeField]
	UISprite         _rankNoImage;
	[SerializeField]
	NumberImage      _rankNoNumber;
	[SerializeField]
	UILabel          _score;
	[SerializeField]
	UISprite         _background;

	[SerializeField]
	[Range(1, 10)]
	int    _topRankerBorder   = 3;
	[SerializeField]
	string _topRankImageNameFormat = string.Empty;
	
	[SerializeField]
	string _colorWhenOthers = "ffffff";
	[SerializeField]
	string _colorWhenOwn    = "ffffcc";

	public SeasonPlayerRankingDetailData rankingData {
		// Returns null when no param is set or the param is of another type;
		// GetSortOrderByListItem in the list relies on this.
		get { return (null != this.listItemParam && this.listItemParam is PlayerRankingParam) ?
			   (this.listItemParam as PlayerRankingParam).rankingData : null; }
	}

	// ---

	public void SetUp (PlayerRankingParam param) {
		base.SetUp(param);
	
		SeasonPlayerRankingDetailData data = param.rankingData;
		
		_playerDetail.Setup (data.player.avatarId, data.player.stamina, data.player.maxStamina, data.player.fieldingPositionType, data.player.name);
		
		// 上位指定ランカー以内なら順位画像を表示する
		if (data.seasonPlayerRanking.rank <= this._topRankerBorder) {
			// A rank of 0 or below also passes the border test and is shown with the first-place
			// image.
			var topRank = data.seasonPlayerRanking.rank <= 0 ? 1 : (int) data.seasonPlayerRanking.rank;
			_rankNoImage.enabled = true;
			_rankNoNumber.gameObject.SetActive(false);
			_rankNoImage.spriteName = string.Format(this._topRankImageNameFormat, topRank);
			_rankNoImage.MakePixelPerfect();
		}
		else {
			_rankNoImage.enabled = false;
			_rankNoNumber.gameObject.SetActive(true);
			long rank = data.seasonPlayerRanking.rank;
			// Longer numbers get smaller digits: rank 57 uses 50pt, 250 uses 36pt and 1200 uses
			// 28pt.
			if (rank  < 100) {
				_rankNoNumber.numberPrefixName = "num_50pt_";
			} else if (rank < 1000) {
				_rankNoNumber.numberPrefixName = "num_36pt_";
			} else {
				_rankNoNumber.numberPrefixName = "num_28pt_";
			}
			_rankNoNumber.SetNumber(rank);
		}
		
		_score.text = data.seasonPlayerRanking.scoreText;
		
		// 自分のスコアは色を変える
		if (data.player.userId == MyUserData.Instance.id){
			_background.color = ColorUtil.HexToColor(_colorWhenOwn);
		} else {
			_background.color = ColorUtil.HexToColor(_colorWhenOthers);
		}
	}

}
