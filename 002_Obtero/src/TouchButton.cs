using UnityEngine;

/// <summary>
/// 画面タッチのボタン
/// </summary>
public class TouchButton : MonoBehaviour {

    /// <summary>
    /// 画面タッチボタンのタイプ
    /// </summary>
    public enum ButtonType
    {
        TouchEnd = 0,
        TouchNext = 1,
        TouchStart = 2,
        TouchReopen = 3,    // 後攻に出来事を引き継いで再開
        TouchBattingOrder = 4,  // バッティングオーダーへ戻る
    }

    [SerializeField]
    private UISprite _sprite;

    [SerializeField]
    private UIButtonMessage _message;

    /// <summary>
    /// ボタンのタイプによって、UIの内容を変更
    /// </summary>
    /// <param name='type'>
    /// Type.
    /// </param>
    public void Setup(ButtonType type)
    {
        // Sprite and handler names are built from the enum name, so renaming a member requires a
        // matching "img_" sprite and "OnClick" method on the message target.
        _sprite.spriteName = "img_" + type.ToString();
        _message.functionName = "OnClick" + type.ToString();
        // as the scene file wired: the taps go to the summary root above, where the OnClick handlers are
        _message.target = GetComponentInParent<GameSummaryRoot>().gameObject;
    }

}
