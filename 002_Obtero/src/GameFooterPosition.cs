using UnityEngine;

/// <summary> ダンジョン挑戦画面のフッターの表示位置 </summary>
public enum GameFooterPosition {
	/// <summary> 表示状態（フル表示）</summary>
	Show,
	/// <summary> 非表示状態</summary>
	Hide,
}
