/*
 * Draws one square thumbnail for a game reward or inventory entry (an item, game item, extension,
 * skill book, currency, avatar or cutie) from NGUI sprites built from a prefab. Public Set methods
 * turn ids, master data or user data into a small private IconDataBase record. SetIconData stores
 * that record and marks the icon dirty, and LateUpdate rebuilds the sprites at most once per frame
 * through UpdateIconImage. UpdateIconImage hands out ascending depths, hides every optional part,
 * then turns parts on by record type, often loading the sprite asynchronously and finishing in
 * OnShowCompleted. Init registers a scene-change callback, and Format or a scene change releases
 * it.
 */
using UnityEngine;
using System;
using Beltelio;
using Beltelio.Util;
using System.Collections.Generic;
using Obtero;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Models.Data;

public class ItemIcon : Beltelio.Scene.BaseScript
{

    /// <summary>
    /// Resources path of the icon prefab that both CreateItemIcon overloads clone.
    /// </summary>
    private const string PATH_RESOURCES         = "Prefabs/ItemIcon/ItemIcon";
    /// <summary>
    /// Resources path of the amount-number prefab that CreateItemIconWithAmount attaches as a
    /// child.
    /// </summary>
    private const string PATH_AMOUNT_NUMBER     = "Prefabs/ItemIcon/AmountNumber";

    /// <summary>
    /// Local position of the extension slots' parent when no game-item type badge is shown.
    /// </summary>
    private static readonly Vector3 _extensionsDefaultPos = new Vector3(-66f, 66f, 0f);
    /// <summary>
    /// Extension slot position used when the type badge is visible: 22 units to the right of the
    /// default, with the same height.
    /// </summary>
    private static readonly Vector3 _extensionsOffsetPos  = new Vector3(-44f, 66f, 0f);

    /// <summary>
    /// Grade-star grid position for game items and extensions, paired with a normal scale of one.
    /// </summary>
    private static readonly Vector3 _gradeDefaultPos    = new Vector3(-11f, -71f, 0f);

    /// <summary>
    /// Grade-star grid position for skill books, paired with an x scale of -1 that mirrors the
    /// grid.
    /// </summary>
    private static readonly Vector3 _gradeSkillNotePos  = new Vector3(11f, 71f, 0f);

    /// <summary>
    /// Local position given to the amount number that CreateItemIconWithAmount adds.
    /// </summary>
    private static readonly Vector3 _amountNumberPos   = new Vector3(99f, -75f, 0f);

    /// <summary>
    /// Selects which branch of UpdateIconImage draws the icon, and takes part in Equals, so two
    /// records of different kinds never count as equal.
    /// </summary>
    private enum IconType
    {
        Error,  //アイテムのエラーアイコン、などに指定。
        Item,   //管理用のMasterDataアイテムを指定。
        GameItem,
        Coin,
        Gold,
        GachaPoint,
        Extension,
        Medal,
        MultiItem,
        Avatar,
        SkillBook,
        CutieGrowthItem,
        CutieCureItem,
        Cutie,
        CutieUtilityItem,
        GachaVoucher,
    }

    /// <summary>
    /// Public so that other code can use the same error sprite name. ShowError writes it into the
    /// background for every kind except collection items.
    /// </summary>
    public const string errorSpriteNameCommon = "thumb_item_error";
    /// <summary>
    /// Error sprite drawn on the icon itself when a collection item fails, taken from the common
    /// atlas.
    /// </summary>
    public const string errorSpriteNameCollection = "good_img_error";
    /// <summary>
    /// Background that UpdateIconImage restores on every rebuild unless forceModifyBackground is
    /// set.
    /// </summary>
    private const string _defaultBackgroundSpriteName = "thumb_item_back_1";
    private const string _eventItemBackgroundSpriteName = "thumb_item_back_2";
    private const string _cutieItemBackgroundSpriteName = "thumb_item_back_pink";
    private const string _skillnoteItemBackgroundSpriteName = "thumb_item_back_skill_note";

    [SerializeField] private bool _isDisplayLockIcon    = false;       /// <summary>ロックのアイコンを表示するのかどうか</summary>
    [SerializeField] private bool _isDisplayOffLockIcon = false;    /// <summary>ロックOFFアイコンを表示するのか。</summary>
    [SerializeField] private UISprite _iconSprite       = null;     /// <summary>データが正しければここにアイコンが表示される</summary>
    /// <summary>
    /// Square behind the icon. It is recoloured per elemental attribute or event, turned off for
    /// collection items, and used as the error sprite.
    /// </summary>
    [SerializeField] private UISprite _background       = null;

    /// <summary>アイテムデフォルトとは異なる背景を指定する場合trueを指定する。</summary>
    public bool forceModifyBackground   = false;
    /// <summary>trueの場合デフォルト背景が変更されない</summary>
    public bool forceKeepBackground     = false;

    /// <summary>
    /// Silhouette layer that AvatarItemIconSet fills for cap, face, belt and emblem items, so that
    /// an empty equipment slot still shows its shape.
    /// </summary>
    [SerializeField] private UISprite _avatarBackground         = null;

    /// <summary>
    /// Optional in the prefab. On the first rebuild that has grade stars, it is filled from the
    /// first star's parent.
    /// </summary>
    [SerializeField] private UIGrid _gradeGrid                  = null;

    /// <summary>
    /// Grade stars in display order. The first N are activated for grade N, and any grade above the
    /// array length is cut off.
    /// </summary>
    [SerializeField] private UISprite[] _gradeStar              = null;
    /// <summary>
    /// Cache for the extensionsRoot property. It stays null until the first read that finds at
    /// least one extension.
    /// </summary>
    private Transform _extensionsRoot;

    /// <summary>
    /// Elemental extension slot icons. They all share one depth, and game items activate the first
    /// maxExtensionSlot of them.
    /// </summary>
    [SerializeField] private ThumbExtensionIcon[] _extensions   = null;

    [SerializeField] private UISprite _gameItemTypeSprite       = null;
    /// <summary>
    /// Atlas used for sprites that are set directly rather than loaded. When it is null,
    /// commonAtlas falls back to the background's atlas.
    /// </summary>
    [SerializeField] private UIAtlas _commonAtlas               = null;
    /// <summary>
    /// Lock badge for every kind except GameItem. GetActiveLockSprite chooses between this one and
    /// the right-top one.
    /// </summary>
    [SerializeField] private UISprite _lockSpriteLeftBotton     = null;
    [SerializeField] private UISprite _lockSpriteRightTop       = null;
    /// <summary>
    /// Stack count label. It is shown only for amounts of 2 or more and may be attached after
    /// creation through the amountNumber setter.
    /// </summary>
    [SerializeField] private NumberImage _amountNumber          = null;
    [SerializeField] private UISprite _skillBookLeagueIcon      = null;
    [SerializeField] private GameItemFrame _gameItemFrame       = null;

    /// <summary>
    /// Dirty flag checked in LateUpdate. Setters and SetIconData raise it, so several changes
    /// within one frame cause a single rebuild.
    /// </summary>
    private bool _updateIconImage = false;

    [SerializeField] private int _depth                         = 40;  //bgから布団ごとにindex持ちして調整する。gameの場合iconが0なので。と追加

    /// <summary>
    /// True while OnStartChangeScene is registered with SceneManager. It keeps Init from
    /// registering twice and tells Format whether Release is needed.
    /// </summary>
    private bool _needRelease           = false;

    /// <summary>
    /// Last value given to the alpha setter. Only the getter reads it back; rebuilds do not
    /// re-apply it.
    /// </summary>
    private float _alpha                = 1.0f;
    /// <summary>
    /// Scale applied to the icon sprite after it is sized. It is reset to one on each rebuild and
    /// set to 0.8 for most belts and 1.6 for collection items.
    /// </summary>
    private Vector3 _iconScaling        = Vector3.one;

    /// <summary>
    /// Current icon record. Null means no data, and UpdateIconImage then shows the error state.
    /// </summary>
    private IconDataBase                    _iconData;

    /// <summary>
    /// Three-state lock shape with no use in the shown code; lock display goes through plain
    /// booleans in SwitchLockSprite.
    /// </summary>
    private enum LockIconStatus
    {
        Empty,
        Locked,
        Unlocked
    }



    /// <summary>ロック管理</summary>
    public bool isLocked
    {
        // Only records that implement IUseLockIcon (game item, extension, skill book) carry a lock
        // flag; every other kind reads as unlocked.
        get 
        {
            if (_iconData != null && _iconData is IUseLockIcon)
            {
                return ((IUseLockIcon)_iconData).isLocked;
            }
            return false;
        }
        // Writes the flag straight into the current record and redraws the badge at once, without
        // a full rebuild. Setting the same value, or setting it on a kind without a lock, does
        // nothing.
        set 
        {
            if (_iconData != null && _iconData is IUseLockIcon)
            {
                var data = (IUseLockIcon)_iconData;
                if (data.isLocked != value)
                {
                    data.isLocked = value;
                    SwitchLockSprite(data.isLocked);
                }
            }
        }
    }

    /// <summary>ロックのアイコンを表示するのか。</summary>
    public bool isDisplayLockIcon
    {
        get { return _isDisplayLockIcon; }
        // A change re-evaluates the badge right away from the record's own lock state, so the
        // caller does not have to call isLocked again.
        set
        {
            if (_isDisplayLockIcon != value)
            {
                _isDisplayLockIcon = value;

                if (_iconData != null && _iconData is IUseLockIcon)
                {
                    SwitchLockSprite(((IUseLockIcon)_iconData).isLocked);
                }
            }
        }
    }

    /// <summary>ロックOFFアイコンを表示するのか。</summary>
    public bool isDisplayOffLockIcon
    {
        get { return _isDisplayOffLockIcon; }
        // Decides whether an unlocked entry shows the "off" badge. It has an effect only while
        // isDisplayLockIcon is also true, as the test in SwitchLockSprite shows.
        set
        {
            if (_isDisplayOffLockIcon != value)
            {
                _isDisplayOffLockIcon = value;

                if (_iconData != null && _iconData is IUseLockIcon)
                {
                    SwitchLockSprite(((IUseLockIcon)_iconData).isLocked);
                }
            }
        }
    }

    /// <summary>アイコンスプライトに直接アクセスしたい場合に使用する。その他クラスはできるだけ使わない。</summary>
    public UISprite iconSprite { get { return _iconSprite; } }
    /// <summary>アイコンスプライトに直接アクセスしたい場合に使用する。その他クラスはできるだけ使わない。</summary>
    public UISprite background { get { forceModifyBackground = true; return _background; } }

    /// <summary>
    /// Lazily resolves the shared parent of the extension slots, so that one position change moves
    /// all slots together.
    /// </summary>
    private Transform extensionsRoot
    {
        get
        {
            if (_extensionsRoot == null && 0 < _extensions.Length)
            {
                _extensionsRoot = _extensions[0].transform.parent;
            }
            return _extensionsRoot;
        }
    }

    /// <summary>
    /// Atlas for directly named sprites: the serialized atlas first, then the background's atlas,
    /// then null.
    /// </summary>
    private UIAtlas commonAtlas
    {
        get
        {
            if (_commonAtlas != null)
            {
                return _commonAtlas;
            }
            else if (_background != null)
            {
                return _background.atlas;
            }
            return null;
        }
    }

    /// <summary>
    /// Base depth for the whole icon. UpdateIconImage counts upward from here, so changing it
    /// schedules a rebuild that renumbers every part.
    /// </summary>
    public int depth
    {
        get { return _depth; }
        set
        {
            _depth = value;
            _updateIconImage = true;
        }
    }

    /// <summary>
    /// Resolved again on each read from the current record's type, so it can switch between the two
    /// badges after SetIconData.
    /// </summary>
    public UISprite lockSprite
    {
        get { return GetActiveLockSprite(); }
    }

    /// <summary>
    /// Set-only, so that a number created after the icon can be wired in. The rebuild it triggers
    /// gives the number a depth above the other parts.
    /// </summary>
    public NumberImage amountNumber
    {
        set
        {
            _amountNumber = value;
            if (_amountNumber != null)
            {
                _updateIconImage = true;
            }
        }
    }

    /// <summary>アイコンスプライトに直接アクセスしたい場合に使用する。その他クラスはできるだけ使わない。</summary>
    public Color iconColor
    {
        get { return _iconSprite != null ? _iconSprite.color : Color.white; }
        // The lock badge is tinted along with the icon, so a dimmed icon also dims its lock.
        set
        {
            if (_iconSprite != null)
            {
                _iconSprite.color = value;
            }
            if (lockSprite != null)
            {
                lockSprite.color = value;
            }
        }
    }

    public Color backgroundColor
    {
        get { return _background != null ? _background.color : Color.white; }
        set
        {
            if (_background != null)
            {
                _background.color = value;
            }
        }
    }

    public Color extensionsColor
    {
        // Reports the first slot's colour as the colour of all slots. With no slots it reports
        // white.
        get { return _extensions != null && 0 < _extensions.Length ? _extensions[0].color : Color.white; }
        set
        {
            if (_extensions != null)
            {
                for (int i = 0, l = _extensions.Length; i < l; i++)
                {
                    _extensions[i].color = value;
                }
            }
        }
    }

    public Color gradeStarsColor
    {
        get { return _gradeStar != null && 0 < _gradeStar.Length ? _gradeStar[0].color : Color.white; }
        set
        {
            if (_gradeStar != null)
            {
                for (int i = 0, l = _gradeStar.Length; i < l; i++)
                {
                    _gradeStar[i].color = value;
                }
            }
        }
    }

    /// <summary>
    /// Tints every visual part the same colour, including its alpha. Use the alpha setter instead
    /// to keep each part's own RGB.
    /// </summary>
    public Color color
    {
        set
        {
            iconColor = value;
            backgroundColor = value;
            extensionsColor = value;
            gradeStarsColor = value;
            if (_gameItemTypeSprite != null)
            {
                _gameItemTypeSprite.color = value;
            }
            if (_avatarBackground != null)
            {
                _avatarBackground.color = value;
            }
            if (_amountNumber != null)
            {
                _amountNumber.color = value;
            }
        }
    }

    public float alpha
    {
        get { return _alpha; }
        // Replaces only the alpha channel of each part and keeps its current RGB. For example, a
        // red background with alpha 1 becomes red with alpha 0.5 when the setter is given 0.5.
        set
        {
            _alpha = value;

            Color col = Color.white;

            col = backgroundColor;
            col.a = value;
            backgroundColor = col;

            col = iconColor;
            col.a = value;
            iconColor = col;

            col = extensionsColor;
            col.a = value;
            extensionsColor = col;

            col = gradeStarsColor;
            col.a = value;
            gradeStarsColor = col;

            if (_gameItemTypeSprite != null)
            {
                col = _gameItemTypeSprite.color;
                col.a = value;
                _gameItemTypeSprite.color = col;
            }

            if (_avatarBackground != null)
            {
                col = _avatarBackground.color;
                col.a = value;
                _avatarBackground.color = col;
            }

            // The number widget has its own alpha property, so it is set directly rather than
            // through a colour.
            if (_amountNumber != null)
            {
                _amountNumber.alpha = value;
            }
        }
    }

    #region private

    /// <summary>
    /// Single entry point for all Set methods. The amount is applied even when the data has not
    /// changed, so a new count on the same item updates without a rebuild.
    /// </summary>
    private void SetIconData<T>(T data, int amount = 1) where T : IconDataBase
    {
        SetAmount(amount);

        // The iconType check runs before Equals, so each subclass's Equals can cast its target to
        // its own type without failing. Equal data keeps the current sprites and skips the
        // rebuild.
        if (_iconData != null && _iconData.iconType == data.iconType && _iconData.Equals(data))
        {
            return;
        }

        // Hides the old record's lock badge and clears the record before the new one is stored.
        // The next LateUpdate then draws the new record from a clean state.
        FormatData();

        _iconData = data;
        _updateIconImage = true;
    } // SetData

    #endregion

    // --------------------------------

    #region public

    public void SetAmount(int amount)
    {
        // Icons built without an amount label, such as those from plain CreateItemIcon, ignore
        // counts.
        if (_amountNumber == null)
        {
            return;
        }

        // A single item shows no number. For example, amount 1, 0 or any negative value hides the
        // label, while 2 shows "2".
        if (2 <= amount)
        {
            _amountNumber.gameObject.SetActive(true);
            _amountNumber.SetNumber(amount);
        }
        else
        {
            _amountNumber.gameObject.SetActive(false);
        }
    } // SetAmount

    /// <summary>
    /// Shows or hides only the icon's GameObject. The background, stars and badges are left alone.
    /// </summary>
    public void SetActiveIcon(bool b)
    {
        if (_iconSprite != null)
        {
            _iconSprite.gameObject.SetActive(b);
        }


    } // SetActiveIcon

    /// <summary>
    /// Deferring the rebuild to LateUpdate lets a caller set data, depth and amount in the same
    /// frame and pay for one rebuild.
    /// </summary>
    private void LateUpdate()
    {
        if (_updateIconImage)
        {
            UpdateIconImage();
        }
    } // LateUpdate

    /// <summary>
    /// Clearing the flag first means a Set call made during a rebuild or its load callback
    /// schedules another pass rather than being lost.
    /// </summary>
    public void UpdateIconImage()
    {
        _updateIconImage = false;

        // With no icon sprite nothing can be drawn, so the flag stays cleared and nothing else
        // changes.
        if (_iconSprite == null) { return; }

        _iconScaling = Vector3.one;

        // Each visible layer takes the next depth, so later parts draw over earlier ones. For
        // example, with depth 40 and every part present, the background gets 40, the avatar
        // silhouette 41, the icon 42, the frame 43, the league badge 44, three stars 45–47, all
        // extensions 48, the type badge 49, the lock 50 and the number 51.
        int firstDepth = depth;

        if (_background != null)
        {
            _background.depth = firstDepth++;
            // A caller that took the background through the background property keeps its sprite
            // name; otherwise the default background returns on every rebuild.
            if (!forceModifyBackground)
            {
                _background.spriteName = _defaultBackgroundSpriteName;
            }
            _background.gameObject.SetActive(true);
        }

        if (_avatarBackground != null)
        {
            // The silhouette sits under the icon in depth and starts hidden. Only
            // AvatarItemIconSet turns it back on.
            _avatarBackground.depth = firstDepth++;
            _avatarBackground.gameObject.SetActive(false);
        }

        _iconSprite.enabled = true;
        _iconSprite.depth = firstDepth++;
        // Resets any offset a previous record may have left, before the type-specific layout runs.
        _iconSprite.transform.localPosition = Vector3.zero;

        if (_gameItemFrame != null)
        {
            _gameItemFrame.Init();
            _gameItemFrame.UpdateDepth(firstDepth++);
        }
        if (_skillBookLeagueIcon != null)
        {
            _skillBookLeagueIcon.gameObject.SetActive(false);
            _skillBookLeagueIcon.depth = firstDepth++;
        }

        // Every star is hidden and renumbered. The type branches below then turn on only as many
        // stars as the grade needs.
        if (_gradeStar != null)
        {
            foreach (var star in _gradeStar)
            {
                star.gameObject.SetActive(false);
                star.depth = firstDepth++;
            }

            if (_gradeGrid == null && 0 < _gradeStar.Length)
            {
                _gradeGrid = _gradeStar[0].transform.parent.GetComponent<UIGrid>();
            }
        }

        // All extension slots share one depth because they never overlap. The counter therefore
        // advances once after the loop, not once per slot.
        if (_extensions != null)
        {
            foreach (var ex in _extensions)
            {
                ex.gameObject.SetActive(false);
                ex.depth = firstDepth;
            }
            firstDepth++;
        }

        if (_gameItemTypeSprite != null)
        {
            _gameItemTypeSprite.gameObject.SetActive(false);
            _gameItemTypeSprite.depth = firstDepth++;
        }

        // The badge is picked from the record that is about to be drawn, so a GameItem renumbers
        // the right-top badge and every other kind the left-bottom one.
        if (lockSprite != null && lockSprite.gameObject != null)
        {
            lockSprite.gameObject.SetActive(false);
            lockSprite.depth = firstDepth++;
        }

        if (_amountNumber != null)
        {
            _amountNumber.depth = firstDepth++;
        }


        // A missing record and an explicit error record both skip the type branches and go
        // straight to the error sprites.
        if (_iconData == null || _iconData.iconType == IconType.Error)
        {
            ShowError();
            return;
        }
        else
        {
            switch (_iconData.iconType)
            {
                // Item
                case IconType.Item:
                    {
                        ItemIconData concreteData = (ItemIconData)_iconData;
                        // The event background is applied before the item checks, so a collection
                        // item can still hide the background afterwards.
                        if (concreteData.isEvent)
                        {
                            UpdateBackgroundSpriteName(_eventItemBackgroundSpriteName);
                        }
                            
                        if (concreteData.itemData != null)
                        {
                            ItemData itemData = concreteData.itemData;

                            if (_background != null)
                            {
                                // Collection items are drawn without the square background unless
                                // the caller set forceKeepBackground.
                                if (itemData.type == Obtero.Models.Data.ItemBase.ItemType.CollectionItem && !forceKeepBackground)
                                {
                                    _background.gameObject.SetActive(false);
                                }
                            }

                            // The silhouette is chosen by item type even when a real icon follows.
                            // The loaded icon draws above it because of its higher depth.
                            AvatarItemIconSet(itemData.type);

                            switch (itemData.type)
                            {
                                case Obtero.Models.Data.ItemBase.ItemType.Belt:
                                    // Every belt except id 90000 is drawn at 80% scale. This scale
                                    // is applied after the async load in OnShowCompleted and also
                                    // at the end of this method.
                                    if (itemData.id != 90000)
                                    {                                           
                                        _iconScaling = new Vector3(0.8f, 0.8f, 1f);
                                    }
                                    break;

                                case Obtero.Models.Data.ItemBase.ItemType.CollectionItem:
                                    _iconScaling = new Vector3(1.6f, 1.6f, 1f);
                                    break;
                            }

                            // Loads the item's thumbnail asynchronously. OnShowCompleted finishes
                            // the sizing, or falls back to the error sprites if the load fails.
                            _iconSprite.Show(itemData).OnCompleted(OnShowCompleted);
                        }
                        else
                        {
                            // An empty equipment slot has no item to draw, so only the silhouette
                            // of emptyItemType is shown. A type outside cap, face, belt and emblem
                            // leaves the slot blank.
                            _iconSprite.enabled = false;

                            AvatarItemIconSet(concreteData.emptyItemType);
                        }
                        break;
                    }

                // GameItem
                case IconType.GameItem:
                    {
                        GameItemIconData concreteData = (GameItemIconData)_iconData;

                        GameItemData itemData = concreteData.gameItemData;

                        if (_gameItemFrame != null)
                        {
                            _gameItemFrame.Setup(itemData.itemWeatherAttribute);
                        }                       

                        // A positive type image number picks the badge sprite; for example, 3
                        // gives "thumb_icon_skill_3". Zero, the value stored when the caller
                        // passed null, shows no badge.
                        if (_gameItemTypeSprite != null && 0 < concreteData.gameItemTypeImageNumber)
                        {
                            _gameItemTypeSprite.spriteName = string.Format("thumb_icon_skill_{0}", concreteData.gameItemTypeImageNumber);
                            _gameItemTypeSprite.MakePixelPerfect();
                            _gameItemTypeSprite.gameObject.SetActive(true);

                            // With the type badge present the extension row moves right; without
                            // it, the row returns to its default spot.
                            var er = extensionsRoot;
                            if (er != null)
                            {
                                er.localPosition = _extensionsOffsetPos;
                            }
                        }
                        else
                        {
                            var er = extensionsRoot;
                            if (er != null)
                            {
                                er.localPosition = _extensionsDefaultPos;
                            }
                        }

                        int grade = itemData.grade;

                        // Turns on the first grade stars in order. For example, grade 4 with 5
                        // stars activates stars 0 to 3, and grade 7 with 5 stars activates all 5.
                        for (int i = 0; i < grade; i++)
                        {
                            if (i < _gradeStar.Length)
                            {
                                _gradeStar[i].gameObject.SetActive(true);
                            }
                        }

                        if (_gradeGrid != null)
                        {
                            _gradeGrid.transform.localPosition = _gradeDefaultPos;
                            _gradeGrid.transform.localScale = Vector3.one;
                        }

                        ElementalAttribute[] extensions = concreteData.extensionElementalAttributes;

                        // The number of slots shown comes from the item's maxExtensionSlot, and
                        // their colours from the record. For example, 3 slots with 2 attributes
                        // gives slots 0 and 1 their attributes and slot 2 ElementalAttribute.None.
                        for (int i = 0, l = itemData.maxExtensionSlot; i < l; i++)
                        {
                            if (i < _extensions.Length)
                            {
                                _extensions[i].gameObject.SetActive(true);

                                if (extensions != null && i < extensions.Length)
                                {
                                    _extensions[i].Setup(extensions[i]);
                                }
                                else
                                {
                                    _extensions[i].Setup(ElementalAttribute.None);
                                }
                            }
                        }

                        // The background colour follows the item's own elemental attribute,
                        // through the name that ItemBackgroundSpriteName returns.
                        UpdateBackgroundSpriteName(itemData.elementalAttribute.ItemBackgroundSpriteName());

                        _iconSprite.Show(ItemData.Category.GameItem, itemData.type, itemData.imageNumber).OnCompleted(OnShowCompleted);

                        // The lock badge is redrawn after the type setup, because the hiding pass
                        // above turned it off.
                        SwitchLockSprite(concreteData.isLocked);
                        break;
                    }

                // Coin
                case IconType.Coin:
                    {
                        // Currency icons are fixed sprites from a shared thumbnail asset, so their
                        // records carry no data beyond the type.
                        _iconSprite.Show("item_other_thumbs_0", "item_other_thumbs_0", "thumb_item_coin").OnCompleted(OnShowCompleted);
                        break;
                    }

                // Gold
                case IconType.Gold:
                    {
                        _iconSprite.Show("item_other_thumbs_0", "item_other_thumbs_0", "thumb_item_gold_1").OnCompleted(OnShowCompleted);
                        break;
                    }

                // GachaPoint
                case IconType.GachaPoint:
                    {
                        _iconSprite.Show("item_other_thumbs_0", "item_other_thumbs_0", "thumb_item_gacha").OnCompleted(OnShowCompleted);
                        break;
                    }

                // GachaVoucher
                case IconType.GachaVoucher:
                    {
                        _iconSprite.Show("item_other_thumbs_0", "item_other_thumbs_0", "thumb_item_gacha_voucher").OnCompleted(OnShowCompleted);
                        break;
                    }

                // Medal
                case IconType.Medal:
                    {
                        _iconSprite.Show("item_other_thumbs_0", "item_other_thumbs_0", "thumb_item_medal_3").OnCompleted(OnShowCompleted);
                        break;
                    }

                // Extension
                case IconType.Extension:
                    {
                        ExtensionIconData concreteData = (ExtensionIconData)_iconData;

                        _gameItemFrame.Setup(0);


                        // Extensions are drawn from the common atlas with no async load, so the
                        // sizing and scaling at the end of this method are the only ones applied.
                        _iconSprite.atlas = this.commonAtlas;
                        _iconSprite.spriteName = concreteData.elementalAttribute.ExtensionIconSpriteName();

                        for (int i = 0; i < concreteData.grade; i++)
                        {
                            if (i < _gradeStar.Length)
                            {
                                _gradeStar[i].gameObject.SetActive(true);
                            }
                        }

                        if (_gradeGrid != null)
                        {
                            _gradeGrid.transform.localPosition = _gradeDefaultPos;
                            _gradeGrid.transform.localScale = Vector3.one;
                        }

                        // The background follows the extension's attribute, the same way as for
                        // game items.
                        UpdateBackgroundSpriteName(concreteData.elementalAttribute.ItemBackgroundSpriteName());

                        SwitchLockSprite(concreteData.isLocked);
                        break;
                    }
                case IconType.MultiItem:
                    {
                        MultiItemIconData concreteData = (MultiItemIconData)_iconData;

                        // The multi-item shop record is passed whole to Show, which chooses the
                        // sprite. The event background applies only when the shop entry reports
                        // IsEvent.
                        _iconSprite.Show(concreteData.shopMultiItemData).OnCompleted(OnShowCompleted);

                        if (concreteData.shopMultiItemData.IsEvent())
                        {
                            UpdateBackgroundSpriteName(_eventItemBackgroundSpriteName);
                        }

                        break;
                    }

                case IconType.Avatar:
                    {
                        AvatarIconData concreteData = (AvatarIconData)_iconData;

                        // The bundle and asset names come from AssetInfo, and the sprite name
                        // within them is built from the avatar id.
                        var assetInfo = Obtero.Assets.AssetInfo.GetAvatarIconAssetInfo();
                        _iconSprite.Show(
                            assetInfo.AssetBundleName, assetInfo.AssetName,
                            SpriteNameUtil.GetAvatarIconSpriteName(concreteData.avatarId)
                        ).OnCompleted(OnShowCompleted);
                        break;
                    }

                case IconType.SkillBook:
                    {
                        // The skill-note background is applied first; UpdateBackgroundSpriteName
                        // still leaves it alone if the caller took the background.
                        UpdateBackgroundSpriteName(_skillnoteItemBackgroundSpriteName);

                        SkillBookIconData concreteData = (SkillBookIconData)_iconData;

                        SkillBookData skillBookData = concreteData.skillBookData;

                        _iconSprite.atlas = this.commonAtlas;
                        // The sprite name pads the personality id to three digits. For example,
                        // personality 7 gives "thumb_skillbook_007" and 123 gives
                        // "thumb_skillbook_123".
                        _iconSprite.spriteName = string.Format("thumb_skillbook_{0:000}", skillBookData.personalityId);

                        for (int i = 0; i < skillBookData.grade; i++)
                        {
                            if (i < _gradeStar.Length)
                            {
                                _gradeStar[i].gameObject.SetActive(true);
                            }
                        }

                        if (_gradeGrid != null)
                        {
                            // Skill books place their stars at their own spot and mirror the grid
                            // horizontally, unlike game items and extensions.
                            _gradeGrid.transform.localPosition = _gradeSkillNotePos;
                            _gradeGrid.transform.localScale = new Vector3(-1, 1, 1);
                        }

                        // Zero means no removed league, so the league badge stays hidden. A
                        // positive id selects its badge; for example, 2 gives
                        // "ico_skillbook_league_2".
                        if (_skillBookLeagueIcon != null
                            && concreteData.removedLeagueID > 0)
                        {
                            _skillBookLeagueIcon.spriteName = string.Format("ico_skillbook_league_{0}", concreteData.removedLeagueID);
                            _skillBookLeagueIcon.gameObject.SetActive(true);
                        }

                        SwitchLockSprite(concreteData.isLocked);
                        break;
                    }

                case IconType.CutieGrowthItem:
                    {
                        // The three cutie item kinds share the pink background and load through
                        // the CutieItem category, using each item's type and image number.
                        UpdateBackgroundSpriteName(_cutieItemBackgroundSpriteName);

                        CutieGrowthItemIconData concreteData = (CutieGrowthItemIconData)_iconData;

                        CutieGrowthItemData itemData = concreteData.cutieGrowthItemData;

                        _iconSprite.Show(ItemData.Category.CutieItem, itemData.type, itemData.imageNumber).OnCompleted(OnShowCompleted);
                        break;
                    }

                case IconType.CutieCureItem:
                    {
                        UpdateBackgroundSpriteName(_cutieItemBackgroundSpriteName);

                        CutieCureItemIconData concreteData = (CutieCureItemIconData)_iconData;

                        CutieCureItemData itemData = concreteData.cutieCureItemData;

                        _iconSprite.Show(ItemData.Category.CutieItem, itemData.type, itemData.imageNumber).OnCompleted(OnShowCompleted);
                        break;
                    }

                case IconType.Cutie:
                    {
                        CutieIconData concreteData = (CutieIconData)_iconData;

                        // Built the same way as the avatar case, but with the cutie asset info and
                        // the cutie id.
                        var assetInfo = Obtero.Assets.AssetInfo.GetCutieIconAssetInfo();
                        _iconSprite.Show(
                            assetInfo.AssetBundleName, assetInfo.AssetName,
                            SpriteNameUtil.GetCutieIconSpriteName(concreteData.cutieId)
                        ).OnCompleted(OnShowCompleted);
                        break;
                    }
                case IconType.CutieUtilityItem:
                    {
                        UpdateBackgroundSpriteName(_cutieItemBackgroundSpriteName);

                        CutieUtilityItemIconData concreteData = (CutieUtilityItemIconData)_iconData;

                        CutieUtilityItemData itemData = concreteData.cutieUtilityItemData;

                        _iconSprite.Show(ItemData.Category.CutieItem, itemData.type, itemData.imageNumber).OnCompleted(OnShowCompleted);
                        break;
                    }


            }
        }


        // Sizes and scales the sprite immediately. This covers the branches that set sprites
        // directly, and gives loaded sprites a first layout before OnShowCompleted repeats it.
        _iconSprite.MakePixelPerfect();
        _iconSprite.transform.localScale = _iconScaling;
    }

    /// <summary>
    /// Helper for type branches that want a special background. It respects a caller override once,
    /// then clears forceModifyBackground so the next record gets the normal behaviour again.
    /// </summary>
    private void UpdateBackgroundSpriteName(string spriteName)
    {
        if (_background != null && !forceModifyBackground)
        {
            _background.spriteName = spriteName;
            _background.MakePixelPerfect();
        }
        forceModifyBackground = false;
    }


    /// <summary>
    /// The silhouette is switched on before the atlas check, so if no common atlas can be found, it
    /// stays active with whatever sprite it already had.
    /// </summary>
    private void AvatarItemIconSet(ItemBase.ItemType itemType)
    {
        if (_avatarBackground == null)
        {
            return;
        }

        _avatarBackground.enabled = true;
        _avatarBackground.gameObject.SetActive(true);
        //--------共通アトラス---------------

        _avatarBackground.atlas = commonAtlas;
        if (_avatarBackground.atlas == null)
        {
            return;
        }

        switch (itemType)
        {
            case Obtero.Models.Data.ItemBase.ItemType.Cap:
                _avatarBackground.spriteName = "thumb_item_silhouette_cap";
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Face:
                _avatarBackground.spriteName = "thumb_item_silhouette_face";
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Belt:
                _avatarBackground.spriteName = "thumb_item_silhouette_belt";
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Emblem:
                _avatarBackground.spriteName = "thumb_item_silhouette_emblem";
                break;
            // Item types without a silhouette shape hide the layer altogether.
            default:
                _avatarBackground.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// The badge is shown only when lock display is on, and then either when the entry is locked or
    /// when the "off" badge is also wanted. For example, display on, unlocked and off-badge off
    /// gives a hidden badge, while its sprite name is still set to "lock_icon_off".
    /// </summary>
    private void SwitchLockSprite(bool isLocked)
    {
        if (lockSprite != null && lockSprite.gameObject != null)
        {
            var isActive = isDisplayLockIcon && (isLocked || isDisplayOffLockIcon);
            lockSprite.gameObject.SetActive(isActive);

            lockSprite.spriteName = isLocked ? "lock_icon_on" : "lock_icon_off";
            lockSprite.MakePixelPerfect();
        }
    }

    #region public CreateData

    /// <summary>
    /// Stores an error record. A default error record always equals another error record, so
    /// repeated calls rebuild nothing.
    /// </summary>
    public void SetErrorData(int amount = 1)
    {
        SetIconData(IconDataBase.CreateErrorIconData(), amount);
    } // SetErrorData
    /// <summary>
    /// Routes a product by its type to the matching Set method. A null product shows the error, and
    /// a product type not listed here leaves the icon unchanged.
    /// </summary>
    public void SetData(ProductEntity product)
    {
        if (product == null) {
            SetErrorData();
            return;
        }

        switch (product.productType) {
            case Obtero.Const.ProductType.Item:
                SetItemData(product.productNumber, product.amount);
                break;
            case Obtero.Const.ProductType.GameItem:
                // The type image number is read from the product's parameters, so the game-item
                // type badge appears for products that carry one.
                SetGameItemData(product.productNumber, product.productParameters.GetTypeImageNumber(), product.amount);
                break;
            case Obtero.Const.ProductType.Gold:
                SetGoldData(product.amount);
                break;
            case Obtero.Const.ProductType.Coin:
                SetCoinData(product.amount);
                break;
            case Obtero.Const.ProductType.GachaPoint:
                SetGachaPointData(product.amount);
                break;
            case Obtero.Const.ProductType.GachaVoucher:
                SetGachaVoucherData(product.amount);
                break;
            case Obtero.Const.ProductType.Medal:
                SetMedalData(product.amount);
                break;
            // Avatars and cuties take no amount. SetIconData then uses its default of 1, which
            // hides any count label.
            case Obtero.Const.ProductType.Avatar:
                SetAvatarData(product.productNumber);
                break;
            case Obtero.Const.ProductType.CutieGrowth:
                SetCutieGrowthItemData(product.productNumber, product.amount);
                break;
            case Obtero.Const.ProductType.CutieCure:
                SetCutieCureItemData(product.productNumber, product.amount);
                break;
            // Skill books from products are always drawn unlocked, with no removed league.
            case Obtero.Const.ProductType.Skillbook: {
                    int id = product.productNumber;
                    int amount = product.amount;

                    SetSkillBookData(id, false, amount);
                    break;
                }
            case Obtero.Const.ProductType.Cutie:
                SetCutieData (product.productNumber);
                break;
            case Obtero.Const.ProductType.CutieUtility:
                SetCutieUtilityItemData(product.productNumber, product.amount);
                break;
        }
    }

    /// <summary>
    /// Dispatches on the shop entry's concrete type. Null, or a single-item entry whose item is
    /// missing from master data, shows the error; an unlisted subclass leaves the icon unchanged.
    /// </summary>
    public void SetShopItemData(ShopItemDataEntity shopItemData)
    {
        if (shopItemData == null) {
            SetErrorData();
        }
        else if (shopItemData is ShopItemLargeData) {
            ShopItemLargeData concreteData = (ShopItemLargeData)shopItemData;

            var itemData = Obtero.Common.MasterDataManager.GetItem(concreteData.itemId);
            if (itemData != null)
            {
                var iconType = itemData;
                var isEvent = concreteData.IsEvent();
                // Only this path can set isEvent on an item record, which selects the event
                // background during the rebuild.
                SetIconData(new ItemIconData(iconType, emptyItemType: Obtero.Models.Data.ItemBase.ItemType.Null, isEvent:isEvent));
            }
            else
            {
                SetErrorData();
            }
        }
        else if (shopItemData is ShopMultiItemLargeData)
        {
            ShopMultiItemLargeData concreteData = (ShopMultiItemLargeData)shopItemData;

            SetIconData(new MultiItemIconData(concreteData));
        }
        else if (shopItemData is ShopCutieGrowthItemLargeData)
        {
            ShopCutieGrowthItemLargeData concreteData = (ShopCutieGrowthItemLargeData)shopItemData;

            // The cutie shop entries pass no amount, so any count label is hidden.
            SetCutieGrowthItemData(concreteData.cutieGrowthItemId);
        }
        else if (shopItemData is ShopCutieCureItemLargeData)
        {
            ShopCutieCureItemLargeData concreteData = (ShopCutieCureItemLargeData)shopItemData;

            SetCutieCureItemData(concreteData.cutieCureItemId);
        }
        else if (shopItemData is ShopCutieUtilityItemLargeData)
        {
            ShopCutieUtilityItemLargeData concreteData = (ShopCutieUtilityItemLargeData)shopItemData;

            SetCutieUtilityItemData(concreteData.cutieUtilityItemId);
        }
    } // SetShopItemData

    public void SetItemData(ItemData itemData, int amount = 1)
    {
        if (itemData == null) {
            SetErrorData(amount);
            return;
        }

        SetIconData(new ItemIconData(itemData), amount);
    } // SetItemData

    /// <summary>
    /// A real master-data item wins first. After that, the ITEM_ID_*_EMPTY constants from Const
    /// draw an empty slot silhouette, and any other id shows the error with the given amount.
    /// </summary>
    public void SetItemData(int itemId, int amount = 1)
    {
        // Item IDからデータを取得
        var item = Obtero.Common.MasterDataManager.GetItem(itemId);
        if (item != null)
        {
            SetIconData(new ItemIconData(item), amount);
            return;
        }

        // 帽子
        if (itemId == ITEM_ID_CAP_EMPTY)
        {
            SetIconData(new ItemIconData(emptyItemType: ItemData.ItemType.Cap), amount);
            return;
        }

        // 顔アクセサリー
        if (itemId == ITEM_ID_FACE_EMPTY)
        {
            SetIconData(new ItemIconData(emptyItemType: ItemData.ItemType.Face), amount);
            return;
        }

        // エンブレム
        if (itemId == ITEM_ID_EMBLEM_EMPTY)
        {
            SetIconData(new ItemIconData(emptyItemType: ItemData.ItemType.Emblem), amount);
            return;
        }

        // アミュレット
        if (itemId == ITEM_ID_BELT_EMPTY)
        {
            SetIconData(new ItemIconData(emptyItemType: ItemData.ItemType.Belt), amount);
            return;
        }

        SetErrorData(amount);
    } // SetItemData

    public void SetGameItemData(int gameItemId, int? gameItemTypeImageNumber = null, int amount = 1)
    {
        // A null master-data lookup flows into the overload below and ends in the error state. No
        // extensions and no lock are passed.
        SetGameItemData(Obtero.Common.MasterDataManager.GetGameItem(gameItemId), gameItemTypeImageNumber, null, false, amount);
    }

    /// <summary>
    /// Converts a user's game item into a record. The item's own elemental attribute is repeated
    /// once per unlocked extension slot; for example, a fire item with extensionSlot 2 gives two
    /// fire entries.
    /// </summary>
    public void SetGameItemData(UserGameItemLargeData userGameItemData, int amount = 1)
    {
        if (userGameItemData == null || userGameItemData.gameItem == null)
        {
            SetErrorData(amount);
            return;
        }

        var gameItemData = userGameItemData.gameItem;

        var extension = new ElementalAttribute[userGameItemData.extensionSlot];
        for (int i = 0; i < extension.Length; i++)
        {
            extension[i] = gameItemData.elementalAttribute;
        }

        SetGameItemData(gameItemData, userGameItemData.GetTypeImageNumber(), extension, userGameItemData.isLocked, amount);
    } // SetGameItemData

    public void SetGameItemData(GameItemData gameItemData, int? gameItemTypeImageNumber = null, ElementalAttribute[] extensionElementalAttributes = null, bool isLocked = false, int amount = 1)
    {
        if (gameItemData == null)
        {
            SetErrorData(amount);
            return;
        }

        // A null type image number becomes 0, which the rebuild treats as "no type badge".
        SetIconData(new GameItemIconData(gameItemData, gameItemTypeImageNumber.HasValue ? gameItemTypeImageNumber.Value : 0, extensionElementalAttributes, isLocked), amount);
    }

    public void SetCoinData(int amount = 1)
    {
        SetIconData(IconDataBase.CreateCoinIconData(), amount);
    } // SetCoinData

    public void SetGoldData(int amount = 1)
    {
        SetIconData(IconDataBase.CreateGoldIconData(), amount);
    } // SetGoldData

    public void SetGachaPointData(int amount = 1)
    {
        SetIconData(IconDataBase.CreateGachaPointIconData(), amount);
    } // SetGachaPointData

    public void SetGachaVoucherData(int amount = 1)
    {
        SetIconData(IconDataBase.CreateGachaVoucherIconData(), amount);
    } // SetGachaVoucherData

    /// <summary>
    /// Extensions carry no amount, so the count label is hidden for them.
    /// </summary>
    public void SetExtensionData(UserExtensionLargeData userExtensionData)
    {
        if (userExtensionData == null)
        {
            SetErrorData();
            return;
        }

        SetIconData(new ExtensionIconData(userExtensionData.elementalAttribute, userExtensionData.grade, userExtensionData.isLocked));
    } // SetExtensionData
    public void SetMedalData(int amount = 1)
    {
        SetIconData(IconDataBase.CreateMedalIconData(), amount);
    } // SetMedalData

    public void SetAvatarData(int avatarId)
    {
        SetIconData(new AvatarIconData(avatarId));
    } // SetAvatarData

    /// <summary>
    /// Takes the id, lock flag and removed league from the user's copy, then resolves the master
    /// data through the id overload.
    /// </summary>
    public void SetSkillBookData(UserSkillBookData userSkillBookData, int amount = 1)
    {
        if (userSkillBookData == null)
        {
            SetErrorData(amount);
            return;
        }

        SetSkillBookData(userSkillBookData.skillBookId, userSkillBookData.isLocked, amount, userSkillBookData.removedLeagueId);
    } // SetSkillBookData

    /// <summary>
    /// A missing master record arrives as null in the next overload, which then shows the error.
    /// </summary>
    public void SetSkillBookData(int skillBookId, bool isLocked = false, int amount = 1, int removedLeagueID = 0)
    {
        SetSkillBookData(Obtero.Common.MasterDataManager.GetSkillBookData(skillBookId), isLocked, amount, removedLeagueID);
    }

    public void SetSkillBookData(SkillBookData skillBookData, bool isLocked = false, int amount = 1, int removedLeagueID = 0)
    {
        if (skillBookData == null)
        {
            SetErrorData(amount);
            return;
        }

        SetIconData(new SkillBookIconData(skillBookData, isLocked, removedLeagueID), amount);
    }

    /// <summary>
    /// Looks up the growth item by id. A failed lookup ends in the error state through the overload
    /// below.
    /// </summary>
    public void SetCutieGrowthItemData(int cutieGrowthItemId, int amount = 1)
    {
        SetCutieGrowthItemData(Obtero.Common.MasterDataManager.GetCutieGrowthItemData(cutieGrowthItemId), amount);
    }

    public void SetCutieGrowthItemData(CutieGrowthItemData cutieGrowthItemData, int amount = 1)
    {
        if (cutieGrowthItemData == null)
        {
            SetErrorData(amount);
            return;
        }

        SetIconData(new CutieGrowthItemIconData(cutieGrowthItemData), amount);
    }

    /// <summary>
    /// Follows the same id-then-record pattern as the growth items, for cure items.
    /// </summary>
    public void SetCutieCureItemData(int cutieCureItemId, int amount = 1)
    {
        SetCutieCureItemData(Obtero.Common.MasterDataManager.GetCutieCureItemData(cutieCureItemId), amount);
    }

    public void SetCutieCureItemData(CutieCureItemData cutieCureItemData, int amount = 1)
    {
        if (cutieCureItemData == null)
        {
            SetErrorData(amount);
            return;
        }

        SetIconData(new CutieCureItemIconData(cutieCureItemData), amount);
    }

    /// <summary>
    /// Like SetAvatarData, this takes only an id and hides the count label.
    /// </summary>
    public void SetCutieData(int cutieId)
    {
        SetIconData(new CutieIconData(cutieId));
    }

    /// <summary>
    /// Follows the same id-then-record pattern as the other cutie items, for utility items.
    /// </summary>
    public void SetCutieUtilityItemData(int cutieUtilityItemId, int amount = 1)
    {
        SetCutieUtilityItemData(Obtero.Common.MasterDataManager.GetCutieUtilityItemData(cutieUtilityItemId), amount);
    }

    public void SetCutieUtilityItemData(CutieUtilityItemData cutieUtilityItemData, int amount = 1)
    {
        if (cutieUtilityItemData == null)
        {
            SetErrorData(amount);
            return;
        }

        SetIconData(new CutieUtilityItemIconData(cutieUtilityItemData), amount);
    }

    #endregion

    #endregion

    // --------------------------------

    #region Override

    private void OnShowCompleted(Beltelio.Operation op)
    {
        // A sprite disabled between the load request and its completion is treated as a failure as
        // well, so the icon falls back to the error sprites instead of staying blank.
        if (op.Success && _iconSprite.enabled)
        {
            _iconSprite.MakePixelPerfect();
            _iconSprite.transform.localScale = _iconScaling;
        }
        else
        {
            ShowError();
        }
    } // OnShowCompleted

    /// <summary>
    /// The silhouette is hidden first, so an empty-slot shape never shows behind an error sprite.
    /// </summary>
    private void ShowError()
    {
        if (_avatarBackground != null)
        {
            _avatarBackground.gameObject.SetActive(false);
        }

        ItemData concreteItemData = null;

        if (_iconData != null && _iconData.iconType == IconType.Item)
        {
            concreteItemData = ((ItemIconData)_iconData).itemData;
        }

        // Collection items normally hide their background, so their error is drawn on the icon
        // itself. Every other kind hides the icon and turns the background into the common error
        // sprite.
        if (concreteItemData != null && concreteItemData.type == ItemBase.ItemType.CollectionItem)
        {
            _iconSprite.enabled = true;
            _iconSprite.atlas = commonAtlas;
            _iconSprite.spriteName = errorSpriteNameCollection;
            _iconSprite.MakePixelPerfect();
        }
        else
        {
            _iconSprite.enabled = false;

            if (_background != null)
            {
                _background.gameObject.SetActive(true);
                _background.spriteName = errorSpriteNameCommon;
            }
        }
    } // ShowError

    #endregion

    public override void Awake()
    {
        // An icon nested deep in a scene held its sprite as a child, as the scene file built it.
        if (_iconSprite == null) _iconSprite = NGUITools.AddChild<UISprite>(gameObject);
        base.Awake();
    }

    /// <summary>
    /// Raises the dirty flag so that a reused icon redraws its current record on the next
    /// LateUpdate. Both lock badges start hidden until a record turns one on.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _updateIconImage = true;
        // The _needRelease guard keeps repeated Init calls from registering the scene-change
        // callback more than once.
        if (!_needRelease)
        {
            Singleton<SceneManager>.Instance.AddOnStartChangeScene(OnStartChangeScene);
            _needRelease = true;
        }

        if (_lockSpriteLeftBotton != null)
        {
            _lockSpriteLeftBotton.gameObject.SetActive(false);
        }

        if (_lockSpriteRightTop != null)
        {
            _lockSpriteRightTop.gameObject.SetActive(false);
        }

        if (_gameItemFrame != null)
        {
            _gameItemFrame.Init();
        }
    } // Init

    /// <summary>
    /// Unregisters the callback only if it is still registered, because a scene change may already
    /// have released it. It then blanks the icon sprite before the base class formats the object.
    /// </summary>
    public override void Format()
    {
        if (_needRelease)
        {
            Release();
        }

        _iconSprite.atlas = null;
        _iconSprite.spriteName = null;

        base.Format();
    } // Format

    /// <summary>
    /// Clears the flag first, so that a later Format does not release a second time. It then stops
    /// listening for scene changes and has ThumbnailAtlasManager remove this icon sprite.
    /// </summary>
    private void Release()
    {
        _needRelease = false;
        Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(OnStartChangeScene);

        Singleton<ThumbnailAtlasManager>.Instance.Remove(_iconSprite);
    } // Release

    /// <summary>
    /// On a scene change the icon gives up its callback and its thumbnail sprite, even if the
    /// object itself is not formatted.
    /// </summary>
    private void OnStartChangeScene()
    {
        Release();
    }

    /// <summary>
    /// The lock badge must be hidden before the record is cleared. With no record,
    /// GetActiveLockSprite returns the left-bottom badge, so a game item's right-top badge would
    /// stay visible.
    /// </summary>
    public void FormatData()
    {
        if (lockSprite != null && lockSprite.gameObject != null)
        {
            lockSprite.gameObject.SetActive(false);
        }

        _iconData = null;
    }

    /// <summary>
    /// Game items show their lock in the top-right corner; every other kind, and the no-record
    /// state, uses the bottom-left badge.
    /// </summary>
    public UISprite GetActiveLockSprite()
    {
        if (_iconData != null && _iconData.iconType == IconType.GameItem)
        {
            return _lockSpriteRightTop;
        }
        return _lockSpriteLeftBotton;
    }

    #region CreateItemIcon

    /// <summary>
    /// Clones the icon prefab with no parent. GetComponent on the clone returns its ItemIcon
    /// component.
    /// </summary>
    public static ItemIcon CreateItemIcon()
    {
        ItemIcon baseObject = Resources.Load<ItemIcon>(PATH_RESOURCES);

        ItemIcon script = ObjectUtil.CloneGameObject(baseObject, null);

        return script.GetComponent<ItemIcon>();
    } // CreateItemIcon

    public static ItemIcon CreateItemIcon(Transform parent)
    {
        ItemIcon baseObject = Resources.Load<ItemIcon>(PATH_RESOURCES);

        ItemIcon script = ObjectUtil.CloneGameObject(baseObject, parent);

        return script.GetComponent<ItemIcon>();
    } // CreateItemIcon

    /// <summary>
    /// Builds a plain icon, then adds the number prefab as its child at the bottom-right position.
    /// Assigning through the amountNumber setter schedules a rebuild, which gives the number its
    /// depth.
    /// </summary>
    public static ItemIcon CreateItemIconWithAmount()
    {
        ItemIcon script = CreateItemIcon();

        NumberImage baseNumber = Resources.Load<NumberImage>(PATH_AMOUNT_NUMBER);
        NumberImage number = ObjectUtil.CloneGameObject(baseNumber, script.transform);
        number.transform.localPosition = _amountNumberPos;
        script.amountNumber = number;

        return script;
    } // CreateItemIconWithAmount

    #endregion

    #region IconDataBase

    /// <summary>
    /// Base record. It is used as-is for the kinds with no payload (error, coin, gold, gacha point,
    /// gacha voucher, medal), which the static factories build.
    /// </summary>
    private class IconDataBase
    {
        private IconType _iconType;

        protected IconDataBase(IconType iconType)
        {
            _iconType = iconType;
        }

        public IconType iconType { get { return _iconType; } }

        /// <summary>
        /// Base equality compares only the icon type, so any two coin records, for example, count
        /// as equal.
        /// </summary>
        public virtual bool Equals(IconDataBase target)
        {
            return (_iconType == target._iconType);
        }

        public static IconDataBase CreateErrorIconData()
        {
            return new IconDataBase(IconType.Error);
        }

        public static IconDataBase CreateCoinIconData()
        {
            return new IconDataBase(IconType.Coin);
        }

        public static IconDataBase CreateGoldIconData()
        {
            return new IconDataBase(IconType.Gold);
        }

        public static IconDataBase CreateGachaPointIconData()
        {
            return new IconDataBase(IconType.GachaPoint);
        }
        public static IconDataBase CreateGachaVoucherIconData()
        {
            return new IconDataBase(IconType.GachaVoucher);
        }

        public static IconDataBase CreateMedalIconData()
        {
            return new IconDataBase(IconType.Medal);
        }
    } // IconDataBase

    /// <summary>
    /// Record for equipment items. A null itemData together with a non-Null emptyItemType means an
    /// empty slot that should show its silhouette.
    /// </summary>
    private class ItemIconData : IconDataBase
    {
        public Obtero.Models.Data.ItemData itemData;
        public Obtero.Models.Data.ItemBase.ItemType emptyItemType;

        public bool isEvent;

        public ItemIconData(Obtero.Models.Data.ItemData itemData = null, ItemBase.ItemType emptyItemType = ItemBase.ItemType.Null, bool isEvent = false)
            : base(IconType.Item)
        {
            this.itemData = itemData;
            this.emptyItemType = emptyItemType;
            this.isEvent = isEvent;
        }

        /// <summary>
        /// Checks the type first, so the cast below cannot fail. It then compares the item with ==,
        /// plus the empty type and the event flag.
        /// </summary>
        public override bool Equals(IconDataBase target)
        {
            if (!base.Equals(target))
            {
                return false;
            }

            ItemIconData concreteTarget = (ItemIconData)target;

            return (itemData == concreteTarget.itemData && emptyItemType == concreteTarget.emptyItemType && isEvent == concreteTarget.isEvent);
        }
    } // ItemIconData

    /// <summary>
    /// Shared lock flag for the kinds that can show a lock badge. The isLocked property and the
    /// display setters use it to redraw without knowing the concrete type.
    /// </summary>
    private interface IUseLockIcon
    {
        bool isLocked { get; set; }
    } // IUseLockIcon

    /// <summary>
    /// Record for a game item: master data, type badge number, per-slot extension attributes and
    /// lock state.
    /// </summary>
    private class GameItemIconData : IconDataBase, IUseLockIcon
    {
        public GameItemIconData(GameItemData gameItemData, int gameItemTypeImageNumber, ElementalAttribute[] extensionElementalAttributes, bool isLocked)
            : base(IconType.GameItem)
        {
            this.gameItemData = gameItemData;
            this.gameItemTypeImageNumber = gameItemTypeImageNumber;
            this.extensionElementalAttributes = extensionElementalAttributes;
            this.isLocked = isLocked;
        }

        public GameItemData gameItemData { get; private set; }
        public int gameItemTypeImageNumber { get; private set; }
        public ElementalAttribute[] extensionElementalAttributes { get; private set; }

        public bool isLocked { get; set; }

        public override bool Equals(IconDataBase target)
        {
            if (!base.Equals(target))
            {
                return false;
            }

            GameItemIconData concreteTarget = (GameItemIconData)target;

            // Changing only the lock state therefore counts as new data in SetIconData and leads
            // to a full rebuild.
            bool equalityResult = (gameItemData == concreteTarget.gameItemData && gameItemTypeImageNumber == concreteTarget.gameItemTypeImageNumber && isLocked == concreteTarget.isLocked);
            if (equalityResult)
            {
                // A null array and an empty array both count as zero attributes and compare equal.
                // Arrays of equal length are then compared slot by slot.
                int attributeCount = (extensionElementalAttributes != null ? extensionElementalAttributes.Length : 0);
                int targetAttributeCount = (concreteTarget.extensionElementalAttributes != null ? concreteTarget.extensionElementalAttributes.Length : 0);
                if (attributeCount != targetAttributeCount) return false;

                for (int i = 0; i < attributeCount; ++i)
                {
                    if (extensionElementalAttributes[i] != concreteTarget.extensionElementalAttributes[i])
                    {
                        return false;
                    }
                }
            }

            return equalityResult;
        }
    } // GameItemIconData

    /// <summary>
    /// Record for a standalone extension. It needs only an attribute, a grade and a lock state,
    /// because its sprite comes straight from the common atlas.
    /// </summary>
    private class ExtensionIconData : IconDataBase, IUseLockIcon
    {
        public ExtensionIconData(ElementalAttribute elementalAttribute, int grade, bool isLocked)
            : base(IconType.Extension)
        {
            this.elementalAttribute = elementalAttribute;
            this.grade = grade;
            this.isLocked = isLocked;
        }

        public ElementalAttribute elementalAttribute { get; private set; }
        public int grade { get; private set; }

        public bool isLocked { get; set; }

        public override bool Equals(IconDataBase target)
        {
            if (!base.Equals(target))
            {
                return false;
            }

            ExtensionIconData concreteTarget = (ExtensionIconData)target;

            return (elementalAttribute == concreteTarget.elementalAttribute && grade == concreteTarget.grade && isLocked == concreteTarget.isLocked);
        }
    } // ExtensionIconData

    /// <summary>
    /// Record for a multi-item shop entry. It keeps the whole shop record, because the rebuild
    /// passes it to Show and asks it whether the entry is an event.
    /// </summary>
    private class MultiItemIconData : IconDataBase
    {
        public MultiItemIconData(ShopMultiItemLargeData shopMultiItemData)
            : base(IconType.MultiItem)
        {
            this.shopMultiItemData = shopMultiItemData;
        }

        public ShopMultiItemLargeData shopMultiItemData { get; private set; }

        public override bool Equals(IconDataBase target)
        {
            if (!base.Equals(target))
            {
                return false;
            }

            MultiItemIconData concreteTarget = (MultiItemIconData)target;

            return (shopMultiItemData == concreteTarget.shopMultiItemData);
        }
    } // MultiItemIconData

    /// <summary>
    /// Record for an avatar, identified only by its id. The sprite name is derived from the id
    /// during the rebuild.
    /// </summary>
    private class AvatarIconData : IconDataBase
    {
        public AvatarIconData(int avatarId) : base(IconType.Avatar)
        {
            this.avatarId = avatarId;
        }

        public int avatarId { get; private set; }

        public override bool Equals(IconDataBase target)
        {
            if (!base.Equals(target))
            {
                return false;
            }

            AvatarIconData concreteTarget = (AvatarIconData)target;

            return (avatarId == concreteTarget.avatarId);
        }
    } // AvatarIconData

    /// <summary>
    /// Record for a skill book. removedLeagueID defaults to 0, which the rebuild treats as "no
    /// league badge".
    /// </summary>
    private class SkillBookIconData : IconDataBase, IUseLockIcon
    {
        public SkillBookIconData(SkillBookData skillBookData, bool isLocked, int removedLeagueID = 0)
            : base(IconType.SkillBook)
        {
            this.skillBookData = skillBookData;
            this.isLocked = isLocked;
            this.removedLeagueID = removedLeagueID;
        }

        public SkillBookData skillBookData { get; private set; }
        public bool isLocked { get; set; }
        public int removedLeagueID { get; set; }

        public override bool Equals(IconDataBase target)
        {
            if (!base.Equals(target))
            {
                return false;
            }

            SkillBookIconData concreteTarget = (SkillBookIconData)target;

            // The master data, lock state and league id must all match. A changed league id alone
            // therefore causes a rebuild.
            return (skillBookData == concreteTarget.skillBookData && isLocked == concreteTarget.isLocked && removedLeagueID == concreteTarget.removedLeagueID);
        }
    } // SkillBookIconData

    /// <summary>
    /// Record for a cutie growth item. Equality compares the master record with ==.
    /// </summary>
    private class CutieGrowthItemIconData : IconDataBase
    {
        public CutieGrowthItemIconData(CutieGrowthItemData cutieGrowthItemData)
            : base(IconType.CutieGrowthItem)
        {
            this.cutieGrowthItemData = cutieGrowthItemData;
        }

        public CutieGrowthItemData cutieGrowthItemData { get; private set; }

        public override bool Equals(IconDataBase target)
        {
            if (!base.Equals(target))
            {
                return false;
            }

            CutieGrowthItemIconData concreteTarget = (CutieGrowthItemIconData)target;

            return (cutieGrowthItemData == concreteTarget.cutieGrowthItemData);
        }
    } // CutieGrowthItemIconData

    /// <summary>
    /// Record for a cutie cure item. Equality compares the master record with ==.
    /// </summary>
    private class CutieCureItemIconData : IconDataBase
    {
        public CutieCureItemIconData(CutieCureItemData cutieCureItemData)
            : base(IconType.CutieCureItem)
        {
            this.cutieCureItemData = cutieCureItemData;
        }

        public CutieCureItemData cutieCureItemData { get; private set; }

        public override bool Equals(IconDataBase target)
        {
            if (!base.Equals(target))
            {
                return false;
            }

            CutieCureItemIconData concreteTarget = (CutieCureItemIconData)target;

            return (cutieCureItemData == concreteTarget.cutieCureItemData);
        }
    } // CutieCureItemIconData

    /// <summary>
    /// Record for a cutie, identified only by its id, like the avatar record.
    /// </summary>
    private class CutieIconData : IconDataBase
    {
        public CutieIconData(int cutieId)
            : base(IconType.Cutie)
        {
            this.cutieId = cutieId;
        }

        public int cutieId { get; private set; }

        public override bool Equals(IconDataBase target)
        {
            if (!base.Equals(target))
            {
                return false;
            }

            CutieIconData concreteTarget = (CutieIconData)target;

            return (cutieId == concreteTarget.cutieId);
        }
    } // CutieIconData

    /// <summary>
    /// Record for a cutie utility item, wrapping its master data for the rebuild.
    /// </summary>
    private class CutieUtilityItemIconData : IconDataBase
    {
        public CutieUtilityItemIconData(CutieUtilityItemData cutieUtilityItemData)
            : base(IconType.CutieUtilityItem)
        {
            this.cutieUtilityItemData = cutieUtilityItemData;
        }

        public CutieUtilityItemData cutieUtilityItemData { get; private set; }

        public override bool Equals(IconDataBase target)
        {
            CutieUtilityItemIconData concreteTarget = (CutieUtilityItemIconData)target;

            return (cutieUtilityItemData == concreteTarget.cutieUtilityItemData);
        }
    } // CutieUtilityItemIconData

    #endregion
}
