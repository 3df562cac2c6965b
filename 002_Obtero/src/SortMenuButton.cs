/*
 * Displays a sort choice as a sprite and reports it on tap. SetSprite stores a copy of the
 * SortInfo and builds the sprite name from the sort type, the order and the color suffix. OnTap
 * hands that stored copy to the callback set by Setup. The background keeps its prefab sprite name
 * as a base, so each call only swaps the color suffix.
 */
using UnityEngine;

using static Obtero.Const;
using Obtero.Common;

// ソートボタン.
public class SortMenuButton : MonoBehaviour
{
	[SerializeField] private UISprite _background;
	[SerializeField] private UISprite _sortSprite;
	/// <summary>
	/// Null until Setup runs; taps before then do nothing.
	/// </summary>
	SortMenuButtonDelegate _onSelectSort;
	public SpriteNameUtil.ColorType colorType;
	
    // 背景画像の初期設定.
	private string _defaultBackgroundName;
	/// <summary>
	/// Used only until SetSprite replaces it.
	/// </summary>
	private SortUtil.SortInfo _sortInfo = new SortUtil.SortInfo(SortType.Name, SortOrder.Descending);

	void Awake()
	{
		// The prefab wired its tap to OnTap.
		UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTap";
	}

	public void Setup(Param param)
	{
		Setup(param.sortInfo, param.onSelect);
	}

    // ソートボタンを初期化する.
	public void Setup(SortUtil.SortInfo sortInfo, SortMenuButtonDelegate onSelectSort)
	{
		SetSprite(sortInfo);
        _onSelectSort = onSelectSort;
	}

    public void Setup(SortType sortType, SortOrder order, SortMenuButtonDelegate onSelectSort)
    {
		var sortInfo = new SortUtil.SortInfo(sortType, order);
		SetSprite(sortInfo);
        _onSelectSort = onSelectSort;
    }

	public void SetSprite(SortUtil.SortInfo sortInfo, bool useGameItemSortTypeSpriteName = false)
	{
		// Copied so that later changes to the caller's SortInfo do not alter what this button
		// shows or reports.
		_sortInfo = sortInfo.Clone();
		
        // 背景画像の復帰用に保存しておく.
        if (_defaultBackgroundName == null && _background != null)
        {
            _defaultBackgroundName = _background.spriteName;
        }

        // スプライト名の生成.
		var suffix = SpriteNameUtil.GetColorSuffix(colorType);
		var spriteName = SpriteNameUtil.GetSortTypeSpriteName(_sortInfo.type);
		// Game item naming uses a different sprite name and drops the order suffix.
		if (useGameItemSortTypeSpriteName)
		{
			spriteName = SpriteNameUtil.GetGameItemSortTypeSpriteName(_sortInfo.type);
		}
		var orderText = string.Empty;
		if (!useGameItemSortTypeSpriteName)
		{
			orderText = SpriteNameUtil.GetSortOrderSuffix(_sortInfo.order);
		}
		spriteName += orderText;
		
        // スプライトのサイズを画像本来のサイズに合せる.
        _sortSprite.spriteName = spriteName + suffix;
        _sortSprite.MakePixelPerfect();
		
        // 背景の画像を設定する.
        if (_background != null)
        {
            _background.spriteName = _defaultBackgroundName + suffix;
        }
	}

	// 押した時の処理.
	private void OnTap()
	{
		if (_onSelectSort != null)
		{
            _onSelectSort(_sortInfo);
		}
	}
	
	public class Param
	{
		public SortUtil.SortInfo sortInfo;
        public SortMenuButtonDelegate onSelect;
		
		public Param(SortUtil.SortInfo sortInfo, SortMenuButtonDelegate onSelect)
		{
			this.sortInfo = sortInfo;
			this.onSelect = onSelect;
		}
	}
	
	public delegate void SortMenuButtonDelegate(SortUtil.SortInfo sortInfo);
}
