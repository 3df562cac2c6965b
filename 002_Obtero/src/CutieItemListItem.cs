/*
 * Renders one entry of a cutie item list, either a growth item or a cure item, from the
 * CutieItemEntity held in its CutieItemListItemParam. SetUp and UpdateData both end in UpdateItem.
 * UpdateItem clears the selection frame, sets long-tap support from the param, then fills the
 * icon, the held count, and either the wait-time display for growth items or the cure grade and
 * effects for cure items. Cure items are also compared with the player's current growth-progress
 * condition to pick their tint, grade sprite and effect. ShowLockedFrame and HideLockedFrame
 * toggle the selection effect.
 */
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// アイテムリストの各アイテム 
/// </summary>
public class CutieItemListItem : ListItemBase
{
    //アイテム情報
    [SerializeField]
    private ItemIcon _itemIcon;

    [SerializeField]
    private SelectEffect _selectEffect;

    [SerializeField]
    private NumberImage _amountNumberImage;

    /***** キューティー成長促進アイテム用 *****/
    [SerializeField]
    private UISprite _growthTypeSprite;

    [SerializeField]
    private NumberImage _timeNumber;

    [SerializeField]
    private NumberImage _timeNumberBorder;

    [SerializeField]
    private UISprite _timeNumberUnit;

    [SerializeField]
    private GameObject _timeRoot;

	/***** キューティー治療アイテム用 *****/
	[SerializeField]
    private UISprite _curePercentSprite;

	[SerializeField]
	private GameObject _curePercentRoot;

	[SerializeField]
	private GameObject _goodEffect;

	[SerializeField]
	private GameObject _badEffect;

	[SerializeField]
	private GameObject _usuallyEffect;
	[SerializeField]
	private GameObject _effectRoot;

    public ItemIcon itemIcon
    {
        get
        {
            return _itemIcon;
        }
    }

    /// <summary>
    /// Returns null when there is no param or the param is another ListItemParam type, whereas the
    /// direct casts in UpdateData and UpdateItem throw on a different type.
    /// </summary>
    public CutieItemEntity cutieItemEntity
    {
        get
        {
            if (listItemParam == null)
            {
                return null;
            }

            var param = listItemParam as CutieItemListItemParam;
            if (param == null)
            {
                return null;
            }

            return param.cutieItemEntity;
        }
    }

    /// <summary>
    /// 初期表示設定
    /// </summary>
    /// <param name="param">アイテム情報</param>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        UpdateItem();
    }

    /// <summary>
    /// データの更新.決定したら同じItemを使いまわす
    /// </summary>
    public void UpdateData(CutieItemEntity entity)
    {
        // Only a null param returns early here.
        var param = (CutieItemListItemParam)listItemParam;
        if (param == null)
        {
            return;
        }
        // Swapping the entity on the existing param lets the same row object show new data without
        // a fresh SetUp.
        param.cutieItemEntity = entity;
        UpdateItem();
    }

    /// <summary>
    /// アイテムごとに表示内容変更
    /// </summary>
    private void UpdateItem()
	{
        var param = (CutieItemListItemParam)listItemParam;
        if (param == null)
        {
            return;
        }

		// 長押し選択モーダル表示
		this.isLongTapEnable = (param.onLongSelect != null);
		
        // Every refresh starts unselected, so a reused row never keeps the frame from its previous
        // data.
        HideLockedFrame();

        // An entity of neither type only gets the frame and long-tap setting updated; the other
        // widgets keep their previous state.
        if (param.cutieItemEntity is UserCutieGrowthItemData)
        {
            // 成長アイテム

            UserCutieGrowthItemData data = (UserCutieGrowthItemData)param.cutieItemEntity;
			_itemIcon.SetCutieGrowthItemData(data.cutieGrowthItemId);
			_itemIcon.iconColor = Color.white;
			// Growth items show a count only above one, so a single held item shows no number.
			if (1 < data.havingAmount)
			{
				_amountNumberImage.gameObject.SetActive(true);
				_amountNumberImage.SetNumber(data.havingAmount);
			}
			else
			{
				_amountNumberImage.gameObject.SetActive(false);
			}

			CutieGrowthItemData itemData = data.master;

			_timeRoot.SetActive(true);
			_curePercentRoot.SetActive(false);

			this._growthTypeSprite.gameObject.SetActive(true);
			this._growthTypeSprite.spriteName = itemData.GetAbilityType().GetIconSpriteName();
			this._growthTypeSprite.MakePixelPerfect();

			//--- キューティー成長促進アイテムの場合、時間か秒で単位を分ける
			// 時間
            int waitTime = itemData.GetWaitMinute();
			// Minutes are used when positive; otherwise the seconds field is shown. Example: 0
			// minutes and 45 waitSeconds show 45 with the seconds unit.
			if (0 < waitTime)
			{
				this._timeNumberUnit.spriteName = "cutie_list_item_txt_minutes";
			}
			else
			{
                // 秒
                waitTime = itemData.waitSeconds;
				this._timeNumberUnit.spriteName = "cutie_list_item_txt_seconds";
			}

			this._timeNumberUnit.MakePixelPerfect();

			// The number and its border copy always show the same value.
			this._timeNumber.number = this._timeNumberBorder.number = waitTime;
			_itemIcon.iconColor = Color.white;
			_itemIcon.backgroundColor = Color.white;
			// Items that lower a parameter show the bad effect; all other growth items hide every
			// effect.
			if(itemData.isDownParamItem)
			{
				this._effectRoot.gameObject.SetActive(true);
				this._goodEffect.SetActive(false);
				this._badEffect.gameObject.SetActive(true);
				this._usuallyEffect.SetActive(false);
			}
			else
			{
				this._effectRoot.SetActive(false);
				this._goodEffect.SetActive(false);
				this._badEffect.gameObject.SetActive(false);
				this._usuallyEffect.SetActive(false);
			}
        }
        else if (param.cutieItemEntity is UserCutieCureItemData)
        {
            // 治療アイテム

            UserCutieCureItemData data = (UserCutieCureItemData)param.cutieItemEntity;
            _itemIcon.SetCutieCureItemData(data.cutieCureItemId);

            // Unlike growth items, cure items show the count from one upward and are grayed out
            // when none are held.
            if (0 < data.havingAmount)
            {
                _itemIcon.iconColor = Color.white;
                _itemIcon.backgroundColor = Color.white;
                _amountNumberImage.gameObject.SetActive(true);
                _amountNumberImage.SetNumber(data.havingAmount);
            }
            else
            {
                _itemIcon.iconColor = Color.gray;
                _itemIcon.backgroundColor = Color.gray;
                _amountNumberImage.gameObject.SetActive(false);
            }

            CutieCureItemData itemData = MasterDataManager.GetCutieCureItemData(data.cutieCureItemId);

            this._timeRoot.SetActive(false);
            this._curePercentRoot.SetActive(true);
            this._growthTypeSprite.gameObject.SetActive(false);

            // 治療アイテム：治療種別により 背景装飾・成功率を変える
            string spriteName = "cutie_list_item_cure_grade_";
            // The player's current condition decides both the tint and the grade below.
            var _userCutieGrowthItemProgress = MyUserData.Instance.userCutieGrowthItemProgress;
			if(0 < data.havingAmount)
			{
				// Held items are white when their target condition matches the current one and
				// take the disable color otherwise; unheld items keep the gray set above.
				var _iconColor = (_userCutieGrowthItemProgress.cutieConditionType == itemData.targetConditionType) ? Color.white : ColorSelector.GetColorByName("icon_disable_collection");
				_itemIcon.iconColor = _iconColor;
				_itemIcon.backgroundColor = _iconColor;
			}

			// Grade 3 needs a matching condition and odds of at least 100; its good effect shows
			// only when the item is held.
			if (_userCutieGrowthItemProgress.cutieConditionType == itemData.targetConditionType &&	itemData.successOdds >= 100)
			{
				this._goodEffect.SetActive((0 < data.havingAmount));
				this._badEffect.SetActive(false);
				this._usuallyEffect.SetActive(false);
				this._effectRoot.SetActive(true);
				spriteName += "3";
			}
            else if (_userCutieGrowthItemProgress.cutieConditionType == itemData.targetConditionType && itemData.successOdds <= 30)
            {
                // Grade 1 is a matching condition with odds of 30 or less, and it shows no effect.
                this._goodEffect.SetActive(false);
                this._badEffect.SetActive(false);
                this._usuallyEffect.SetActive(false);
                this._effectRoot.SetActive(true);
                spriteName += "1";
            }
            else
            {
				// Everything else is grade 2, including any item whose condition doesn't match,
				// whatever its odds. Example: a non-matching item with odds of 100 still gets
				// grade 2 and, if held, the usual effect.
				this._goodEffect.SetActive(false);
                this._badEffect.SetActive(false);
                this._usuallyEffect.SetActive((0 < data.havingAmount));
				this._effectRoot.SetActive(true);
                spriteName += "2";
            }

            // The final name is the base name plus the grade digit 1, 2 or 3.
            this._curePercentSprite.spriteName = spriteName;
            this._curePercentSprite.MakePixelPerfect();
        }
    }

	/// <summary>
	/// 選択状態に設定
	/// </summary>
    public void ShowLockedFrame()
    {
        _selectEffect.Select(true);
    }

	/// <summary>
	/// 選択状態を解除
	/// </summary>
    public void HideLockedFrame()
    {
        _selectEffect.Select(false);
    }
}
