/*
 * Renders one row of a filterable subject list from a SubjectItemDataBase: the receive date, the
 * sender name, the subject, the sender face, and a letter icon and name color picked by view type
 * and read state. SubjectListItemParam carries the data and the select callback into SetUp.
 * ReloadParam later refreshes only the letter icon from the same param, for example after the
 * item's read state changes.
 */
using Beltelio;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using UnityEngine;

public class SubjectListItem : FilterableListItem {
    [SerializeField]
    private NumberImage _year;

    [SerializeField]
    private NumberImage _month;

    [SerializeField]
    private NumberImage _day;

    [SerializeField]
    protected UILabel _name;

    [SerializeField]
    private UILabel _text;

    [SerializeField]
    private GameObject _arrowMark;

    [SerializeField]
    protected UISprite _nameBackground;

    [SerializeField]
    private UISprite _senderFace;

    [SerializeField]
    private UISprite _letterIcon;

    /// <summary>
    /// 初期化の元になるデータ
    /// </summary>
    public class SubjectListItemParam : FilterableListItemParam {
        /// <summary>
        /// Forwards the item's seqId.
        /// </summary>
        public int seqId { get { return listItemData.seqId; } }

        public SubjectListItemParam(SubjectItemDataBase listItemData, Action<object> onSelect) : base(onSelect, null) {
            this.listItemData = listItemData;
            // Sets the base val to this param itself, so code reading val gets the param with its
            // data.
            val = this;
        }
        public SubjectItemDataBase listItemData { get; private set; }

        /// <summary>
        /// Set to false to hide the arrow and disable the row's collider.
        /// </summary>
        public bool isShowArrow = true;
    }

    public override void SetUp (ListItemParam listItemParam) {
        base.SetUp(listItemParam);

        SubjectListItemParam param = (SubjectListItemParam)listItemParam;
        SubjectItemDataBase data = param.listItemData;

        _year.SetNumber(data.receiveTime.Year);
        _month.SetNumber(data.receiveTime.Month);
        _day.SetNumber(data.receiveTime.Day);

        _name.text = data.senderName;

        // 件名を本文欄に表示
        _text.text = data.subject;
        if (_text.GetComponent<LabelFontResizer>() == null) _text.gameObject.AddComponent<LabelFontResizer>(); // the text label's prefab carries one
        _text.GetComponent<LabelFontResizer>().SetSize();

        // The arrow and the collider share one flag: with no arrow mark, or with isShowArrow
        // false, the row's collider is off.
        bool isShowArrow = (_arrowMark != null) && param.isShowArrow;

        if (_arrowMark != null)
        {
            _arrowMark.SetActive(isShowArrow);
        }

        if (collider != null)
        {
            collider.enabled = isShowArrow;
        }

        // 送信者の顔を表示
        SetSenderFaceSpriteNmae(data.characterId);

        // キャラクター・背景色切り替え
        SetSenderCharacterTypeSpriteName(data.viewType, data.IsUnread());

        // A UIDragScrollView without a target is linked to the nearest parent UIScrollView, so
        // dragging the row scrolls the list.
        var scrollView = this.gameObject.GetComponent<UIDragScrollView>();
        if (scrollView != null && scrollView.scrollView == null)
        {
            scrollView.scrollView = NGUITools.FindInParents<UIScrollView>(this.transform);
        }

    }

    /// <summary>
    /// キャラクターのスプライトを更新する
    /// </summary>
    /// <param name="characterId"></param>
    void SetSenderFaceSpriteNmae(int characterId)
    {
        if (_senderFace != null)
        {
            // キャラクター切り替え
            var assetInfo = Obtero.Assets.AssetInfo.GetActivityListIconAssetInfo();
            _senderFace.Show(assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.GetActivityCharacterIconSpriteName(characterId)).OnCompleted(
                (operation) =>
                {
                    _senderFace.MakePixelPerfect();
                });
        }
    }

    /// <summary>
    /// Sent items use the plain icon_N. Other items add _new when unread or _opened when read, so
    /// value 1 unread gives icon_1_new. The name background uses bg_subject_item_name_bg_N.
    /// </summary>
    void SetSenderCharacterTypeSpriteName(SubjectItemDataBase.ViewType type, bool isUnread)
    {
        var iconName = string.Format("icon_{0}", (int)type);
        var colorName = string.Format("bg_subject_item_name_bg_{0}", (int)type);
        if (_letterIcon != null)
        {
            if (type == SubjectItemDataBase.ViewType.Sent)
            {
                _letterIcon.spriteName = iconName;
            }
            else
            {
                _letterIcon.spriteName = isUnread ? iconName + "_new" : iconName + "_opened";
            }
        }

        if (_nameBackground != null)
        {
            _nameBackground.color = ColorSelector.GetColorByName(colorName);
        }
    }

    /// <summary>
    /// Refreshes only the letter icon. The local flag holds the negated IsUnread, so a read item
    /// gets _opened and an unread one gets _new, as in SetUp.
    /// </summary>
    public void ReloadParam()
    {
        SubjectListItemParam param = (SubjectListItemParam)listItemParam;
        SubjectItemDataBase data = param.listItemData;
        var type = data.viewType;
        var isUnread = !data.IsUnread();

        var iconName = string.Format("icon_{0}", (int)type);

        // 手紙のアイコン切り替え
        if (type == SubjectItemDataBase.ViewType.Sent)
        {
            _letterIcon.spriteName = iconName;
        }
        else
        {
            _letterIcon.spriteName = isUnread ? iconName + "_opened" : iconName + "_new";
        }
    }

}
