using UnityEngine;

/// <summary> ダンジョン挑戦画面のフッターの表示位置 </summary>
public enum TeamTimelineFooterPosition {
	/// <summary> 表示状態（フル表示）</summary>
	Full,
	/// <summary> 表示状態（フル表示以外）</summary>
	Show,
	/// <summary> 非表示状態</summary>
	Hide,
}
