using UnityEngine;

/// <summary>
/// Itemの基本的な機能を実装しておく
/// 
/// 基本的に押される　とか　動きに変化をつける　程度の予定
/// 
/// 画像変換なら任せる　ラベルならTextを取れとか
/// 
/// //親 (TabController)はController
/// </summary>
public abstract class TabItemBase : MonoBehaviour
{
	protected int _tabIndex;
	protected TabController _tabController;
	protected bool _isSelected;
	protected TabTrigger _trigger;

	// Use this for initialization
	public void Init(TabController tabController, int tabIndex, TabTrigger trigger)
	{
		_tabIndex = tabIndex;
		_tabController = tabController;
		_trigger = trigger;
	}


	/// <summary>
	/// 選択状態を変更する　_tabを通じて　動いてちょ
	/// </summary>
	/// <param name="isSelect"></param>
	public virtual void Select(bool isSelect)
	{
		_isSelected = isSelect;
	}

	/// <summary>
	/// Which handler reaches the controller depends on the trigger: OnClick for OnClick, OnPress for
	/// OnPress. A tab with no controller ignores both.
	/// </summary>
	protected virtual void OnClick()
	{
		if (_trigger == TabTrigger.OnClick && _tabController != null)
		{
			_tabController.OnClickTab(_tabIndex);
		}
	}

	protected virtual void OnPress()
	{
		if (_trigger == TabTrigger.OnPress && _tabController != null)
		{
			_tabController.OnClickTab(_tabIndex);
		}
	}
}
