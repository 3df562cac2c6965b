/*
 * List row that can be moved away and brought back. MoveTo records the world position before the
 * first move and tweens to a new one; RestorePosition tweens back to the recorded position and
 * clears it on arrival. A click goes to the parameter's select callback.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 拡大縮小できるリストのアイテムのクラス
/// </summary>
public class ToggleListItem : ListItemBase
{
    private Transform _cacheTransform;
    public Transform cacheTransform
    {
        get
        {
            if (_cacheTransform == null)
            {
                _cacheTransform = transform;
            }
            return _cacheTransform;
        }
    }

    /// <summary>
    /// Null while the row is at rest. The first MoveTo sets it, and later moves keep it until a
    /// restore completes, so a second MoveTo does not overwrite the row's home.
    /// </summary>
    public Vector3? originPosition; // 元の位置情報

    public class ToggleItemParam : ListItemParam
    {
        public int index; // インデックス

        public ToggleItemParam() {}

        public ToggleItemParam(int index, System.Object val, System.Action<System.Object> onSelect)
            : base(val, onSelect)
        {
            this.index = index;
        }
    }

    /// <summary>
    /// 指定の位置に移動させる
    /// </summary>
    public void MoveTo(Vector3 position, float time, EaseType easeType = EaseType.Linear)
    {
        if (originPosition == null)
        {
            originPosition = cacheTransform.position;
        }

        // Any running tween on this transform is killed first, so a move and a restore never run
        // at once.
        HOTween.Kill(cacheTransform);
        HOTween.To(cacheTransform,
                   time, new TweenParms().
                   Prop("position", position).
                   Ease(easeType));
    }

    /// <summary>
    /// 元の位置に戻す
    /// </summary>
    public void RestorePosition(float time, EaseType easeType = EaseType.Linear)
    {
        // With no recorded position there is nothing to return to and no tween starts.
        if (originPosition != null)
        {
            HOTween.Kill(cacheTransform);
            HOTween.To(cacheTransform,
                       time, new TweenParms().
                       Prop("position", originPosition.Value).
                       Ease(easeType).
                       OnComplete(OnRestorePositionComplete));
        }
    }

    private void OnRestorePositionComplete()
    {
        originPosition = null;
    }

    /// <summary>
    /// アイテムをクリックした時の処理をオーバーライド
    /// アイテムのクリックはリスナーでフックせずInspectorの設定に任せる
    /// </summary>
    public override void OnClick()
    {
        if (_pressStartedWhileMoving)
        {
            return;
        }
        ListItemParam param = listItemParam;
        if (param.onSelect != null)
        {
            param.onSelect(param);
            return;
        }
    }
}
