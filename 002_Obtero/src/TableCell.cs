using UnityEngine;

using Beltelio;

/// <summary>
/// リストのセルにアタッチしておくと、横幅を画面サイズに追従できるクラス
/// </summary>
public class TableCell : MonoBehaviour
{
	[SerializeField]
	private RelativeScaleToTable relativeScaleObj;

	public virtual void Set(object obj)
	{
		/* 中身は実装クラスで変更してね */
	}

	/// <summary>
	/// コンストラクト時にUITableを設定してもらうメソッド
	/// NcxReuseDataSourceのCreateCellメソッドで参照する
	/// </summary>
	/// <param name="table">設定する対象</param>
	public void SetTable(UITable table)
	{
		// relativeScaleObj must be assigned in the inspector before this is called.
		this.relativeScaleObj.targetTable = table;
	}
}
