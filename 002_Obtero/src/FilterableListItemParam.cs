using System;

/// <summary>
/// Note the argument order: onSelect comes first here, but the base takes the value first.
/// </summary>
public class FilterableListItemParam : ListItemParam
{
	/// <summary>
	/// 非表示のフラグ
	/// </summary>
	public bool hideFlag;

	/// <summary>
	/// 親クラスのコンストラクタに委譲
	/// </summary>
	/// <param name="onSelect"></param>
	/// <param name="valReturnWhenClick"></param>
	public FilterableListItemParam(Action<object> onSelect,
		object valReturnWhenClick) : base(valReturnWhenClick, onSelect)
	{
	}
}
