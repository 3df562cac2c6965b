/*
 * Shows a sender's name, with an order icon and a position icon before it. The order icon shows
 * only for an order from 1 to 9, and the position icon only for a position other than None.
 * Reposition then packs the visible parts into the first slots recorded from the prefab, so hidden
 * icons leave no gap.
 */
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// 名前のListItem
/// </summary>
public class TimelineListItemPartsName : TimelineListItemPartsBase
{
    private const int ICON_SIZE_ORDER = 25;
    private const int ICON_SIZE_POSITION = 25;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private UISprite _order;

    [SerializeField]
    private UISprite _position;

    private bool _init = false;
    /// <summary>
    /// Prefab positions of the order icon, position icon and name, in that order; they are captured
    /// once and used as slots.
    /// </summary>
    private Vector3[] _positions = new Vector3[3];

    /// <summary>
    /// MonoBehaviourのコールバックでの初期化
    /// </summary>
    public override void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (!_init)
        {
            _positions[0] = _order.transform.localPosition;
            _positions[1] = _position.transform.localPosition;
            _positions[2] = _name.transform.localPosition;
            _init = true;
        }
    }

    /// <summary>
    /// マージンも含めたItem自体の高さを返します
    /// </summary>
    /// <returns></returns>
    public override int GetHeight()
    {
        // The height counts only half the name label, measured from the item's y offset.
        return (int)transform.localPosition.y + _name.height / 2;
    }

    public override void SetParam(TimelineListItem listItem, TimelineListItem.TimelineListItemParam param)
    {
        base.SetParam(listItem, param);
        _name.text = param.characterParam.GetSenderName();
        _order.spriteName = SpriteNameUtil.GetOrderIconSpriteName(ICON_SIZE_ORDER, param.characterParam.order);
        _order.gameObject.SetActive(IsStartingMember(param.characterParam.order));
        _position.spriteName = SpriteNameUtil.GetPositionIconSpriteName(ICON_SIZE_POSITION, param.characterParam.position);
        _position.gameObject.SetActive(param.characterParam.position != DefencePosition.None);
        Reposition();
    }

    private bool IsStartingMember(int order)
    {
        return order > 0 && order <= 9;
    }

    private void Reposition()
    {
        int index = 0;
        // Called again in case SetParam runs before Awake; _init makes repeat calls do nothing.
        Initialize();

        // Example: with the order icon hidden, the position icon takes slot 0 (the order icon's
        // prefab spot) and the name takes slot 1.
        if (_order.gameObject.activeSelf)
        {
            _order.transform.localPosition = _positions[index++];
        }
        if (_position.gameObject.activeSelf)
        {
            _position.transform.localPosition = _positions[index++];
        }
        if (_name.gameObject.activeSelf)
        {
            _name.transform.localPosition = _positions[index++];
        }
    }

}
