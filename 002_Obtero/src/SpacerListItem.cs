using UnityEngine;

/// <summary>
/// パディングオブジェクトを生成
/// debug_ret_PostListBox.prefab で使用してます
/// </summary>
public class SpacerListItem : ListItemBase
{
}
