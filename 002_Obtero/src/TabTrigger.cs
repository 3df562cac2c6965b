using UnityEngine;

/// <summary>
/// タブ等で操作する際のトリガータイプ
/// </summary>
public enum TabTrigger
{
    /// <summary>
    /// OnClick is 0, so an unset TabTrigger field is OnClick.
    /// </summary>
    OnClick,
    OnPress,
}
