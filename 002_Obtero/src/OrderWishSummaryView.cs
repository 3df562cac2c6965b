/*
 * Holds the two summary cells, one for the batting number wish and one for the position wish.
 * SetWish shows the values at once, while UpdateWish stages the same data and starts both cell
 * flips, the position cell 0.1 s after the batting number cell.
 */
using Beltelio.Scene;
using UnityEngine;

public class OrderWishSummaryView : BaseScript {

	[SerializeField]
	private OrderWishSummaryCell _battingNumberWishCell = null;
	[SerializeField]
	private OrderWishSummaryCell _positionWishCell      = null;

	// ---------------------------------------

	private const float ANIMATION_DELAY        = 0.3f;
	private const float ANIMATION_DELAY_OFFSET = 0.1f;

	// ---------------------------------------

	public void SetWish(Obtero.Models.Data.BattingNumberConditionData battingNumberConditionData, Obtero.Const.WishPosition position)
	{
		this.SetWishBattingNumber(battingNumberConditionData);
		_battingNumberWishCell.UpdateCellView();

		this.SetWishPosition(position);
		_positionWishCell.UpdateCellView();
	}

	// ---------------------------------------

	public void UpdateWish(Obtero.Models.Data.BattingNumberConditionData battingNumberConditionData, Obtero.Const.WishPosition position)
	{
		this.SetWishBattingNumber(battingNumberConditionData);
		_battingNumberWishCell.StartUpdateCellViewAnimation(ANIMATION_DELAY);
		
		this.SetWishPosition(position);
		_positionWishCell.StartUpdateCellViewAnimation(ANIMATION_DELAY + ANIMATION_DELAY_OFFSET);
	}

	// ---------------------------------------

	private void SetWishBattingNumber(Obtero.Models.Data.BattingNumberConditionData battingNumberConditionData)
	{
		// A null condition means no batting number wish, and the cell then shows the unselected
		// sprite and text.
		if (battingNumberConditionData != null)
		{
			string number = string.Format(Localization.instance.Get("order_wish_batting_number_name_format"), battingNumberConditionData.battingNumber);
			_battingNumberWishCell.SetData(SpriteNameUtil.GetWishBattingNumberIconSpriteName(battingNumberConditionData.imageNumber), number);
		}
		else
		{
			_battingNumberWishCell.SetData("img_unselected", Localization.instance.Get("order_wish_unselected_name"));
		}
	}

	// ---------------------------------------

	private void SetWishPosition(Obtero.Const.WishPosition position)
	{
		// The label key is built from the enum name converted by CamelToSnake, so each
		// WishPosition member needs a matching localization entry.
		string positionKey = string.Format("position_name_jpn_{0}", Beltelio.Util.StringUtil.CamelToSnake(position.ToString()));
		_positionWishCell.SetData(SpriteNameUtil.GetWishPositionIconSpriteName(position), Localization.instance.Get(positionKey));
	}
}
