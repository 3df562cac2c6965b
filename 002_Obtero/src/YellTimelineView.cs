using UnityEngine;

/// <summary>
/// エールタイムラインビューステート
/// </summary>
public enum YellTimelineView{
	
	/// <summary>
	/// 全画面
	/// 特に表示属性を変更しない
	/// </summary>
	Full,
	
	/// <summary>
	/// 引き画面
	/// ヘッダーを引く
	/// フッターを表示
	/// </summary>
	Show,
	
	/// <summary>
	/// 引き戻し画面
	/// ヘッダー、フッターを表示しない
	/// </summary>
	Hide
}
