using UnityEngine;
using System.Collections.Generic;
using Beltelio;

/// <summary>
/// 所属チーム（所属クラス名のボーダー表示）
/// </summary>
[RequireComponent (typeof(UIDragScrollView), typeof(BoxCollider))]
public class TeamRankingListBorderItem : FilterableListItem {

	/// <summary>
	/// 表示ラベル
	/// </summary>
	[SerializeField]
	UILabel _label = null;


	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="listItemParam">List item parameter.</param>
	public override void SetUp(ListItemParam listItemParam) {

		base.SetUp (listItemParam);

		var param = (Param)listItemParam;
		// The cast yields null for a different parameter type or a null argument, leaving the
		// label unchanged.
		if (param == null) {
			return;
		}
		_label.text = param.text;
	}

	public int sortOrder{
		get{
			// Returns -1 when no parameter has been set, otherwise the sort order passed to the
			// Param constructor.
			return this.listItemParam != null ? (int)this.listItemParam.val : -1; 
		}
	}
	/// <summary>
	/// パラメータ
	/// </summary>
	public new class Param : FilterableListItemParam {

		public string text = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="Param"/> class.
		/// </summary>
		/// <param name="sortOrder">Sort order.</param>
		/// <param name="text">Text.</param>
		public Param(int sortOrder, string text) : base (null, sortOrder) {
			this.text = text;
		}
	}
}
