/*
 * Sets the GET note's localized labels once in Awake, after the base caches the icon scale; all
 * other behaviour comes from the base note.
 */
using UnityEngine;

/// <summary>
/// 獲得アイテム表示用マス目
/// </summary>
public class MiniGameResultItemPostitGet : MiniGameResultItemPostit
{
	/// <summary>
	/// アイテム名のSuffix
	/// </summary>
	[SerializeField]
	private UILabel _itemNameSuffix;


	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		this._pointPrefixLabel.text = Localization.instance.Get("minigame_result_item_total_point_prefix");
		this._pointSuffixLabel.text = Localization.instance.Get("minigame_result_item_total_point_suffix");
		this._itemNameSuffix.text = Localization.instance.Get("minigame_result_item_get_name_suffix");
	}
}
