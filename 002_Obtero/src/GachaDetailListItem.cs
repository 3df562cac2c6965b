/*
 * Shows one gacha item as a recyclable scroll-list row: featured marker, name, item icon, ability
 * table and one icon per skill slot. The list container hands rows out and takes them back through
 * the IScrollViewListContainerItem members. SetUp refills a row on every reuse, and
 * OnPreDestroyListItem tears down what SetUp built. Skill icons are cloned fresh on each SetUp and
 * tracked in _createItems so both paths can destroy them. The item icon is kept across reuse. Taps
 * open the skill or equip-item dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Beltelio;
using Beltelio.Scene;
using Obtero;

// Skillが未割当の場合はスキルは入っていない
public class GachaDetailListItem : BaseScript, IScrollViewListContainerItem
{
    [SerializeField]
    private Transform _itemIconRoot = null;

    [SerializeField]
    private GameObject _eyeballIcon = null;

    [SerializeField]
    private UILabel _nameLabel = null;

    [SerializeField]
    private OtherItemAbilityTable _abilityTable = null;

    [SerializeField]
    private SkillIcon _skillIconPrefab = null;

    [SerializeField]
    private SkillEmpty _skillEmptyPrefab = null;

    [SerializeField]
    private Transform _activeSkillIconRoot = null;

    [SerializeField]
    private Transform _normalSkillIconRoot = null;

    private ItemIcon _itemIcon = null;

    private GachaGameItemData _gachaGameItemData = null;

    private FieldingPositionType _fieldingPositionType;

    private GameObject _go;

    /// <summary>
    /// Holds every skill or empty-slot clone made by SetUpSkillIcon, so the next SetUp or
    /// OnPreDestroyListItem can destroy it.
    /// </summary>
    private List<GameObject> _createItems = new List<GameObject>();

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the item icon
        WireTaps(new GameObject[] { _itemIconRoot.gameObject }, new string[] { "OnTapItemIcon" });
    }

    public void SetUp(GachaGameItemData gachaGameItemData, FieldingPositionType fieldingPositionType)
    {
        // A reused row still holds the previous item's skill icons; without this the new clones
        // would be added beside them.
        DestroyCreateItems();

        _gachaGameItemData = gachaGameItemData;

        _fieldingPositionType = fieldingPositionType;

        // Show eyeball icon
        _eyeballIcon.SetActive(gachaGameItemData.isFeatured);

        GameItemData gameItemData = gachaGameItemData.GetGameItemData();

        // Set Name
        _nameLabel.text = gameItemData.name;

        // Create and Set ItemIcon
        if (_itemIcon == null)
        {
            _itemIcon = ItemIcon.CreateItemIcon();
            Beltelio.Util.ObjectUtil.Initialize(_itemIcon.transform, _itemIconRoot);
            _itemIconRoot.gameObject.AddComponent<TapEffect>();
        }
        _itemIcon.SetGameItemData(gameItemData, gachaGameItemData.typeImageNumber);

        // Set SkillIcon
        SetUpSkillIcon(_activeSkillIconRoot, gachaGameItemData.activeSkillId);
        SetUpSkillIcon(_normalSkillIconRoot, gachaGameItemData.normalSkillId);

        // Show Ability Table
        _abilityTable.Setup(gameItemData, fieldingPositionType);
    }

    private void DestroyCreateItems()
    {
        foreach(GameObject item in _createItems)
        {
            Destroy(item);
        }
        _createItems.Clear();
    }

    private void SetUpSkillIcon(Transform iconRoot, int? skillId)
    {
        // A null skill id is looked up as 0. When no skill data comes back for the id, the slot
        // gets the empty placeholder instead of a skill icon.
        int setSkillId = (skillId != null) ? skillId.Value : 0;
        SkillData skillData = MasterDataManager.GetSkillData(setSkillId);

        // No skill or Set Skill id is Incorrect.
        if (skillData == null)
        {
            SkillEmpty clone = Beltelio.Util.ObjectUtil.CloneGameObject<SkillEmpty>(_skillEmptyPrefab, iconRoot);
            _createItems.Add(clone.gameObject);
        }
        // Skill
        else
        {
            SkillIcon clone = Beltelio.Util.ObjectUtil.CloneGameObject<SkillIcon>(_skillIconPrefab, iconRoot);
            // UIDragScrollView lets a drag that starts on the skill icon still scroll the list.
            clone.gameObject.AddComponent<UIDragScrollView>();
            clone.SetData(setSkillId, true, false);
            clone.OnClickIcon = OnTapSkillIcon;
            _createItems.Add(clone.gameObject);
        }
    }

    private void OnTapSkillIcon(int skillId)
    {
        // Opens the skill detail dialog for the tapped skill, using this row's fielding position
        // and the main player's stamina.
        Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(
            null,
            new SkillDetailDialogWindow.Param(
                _fieldingPositionType,
                null,
                skillId,
                false,
                MyUserData.Instance.mainPlayer.stamina,
                null,
                false,
                null,
                0,
                null,
                null,
                WeatherAttribute.None,
                true),
            false);
    }

    private void OnTapItemIcon()
    {
        if (_gachaGameItemData == null)
        {
            return;
        }

        // The equip dialog gets the item id, both skill ids as stored on the row (nulls included)
        // and the type image number.
        var pram = new EquipItemDialogWindow.WindowParams (
            _fieldingPositionType,
            null,
            _gachaGameItemData.gameItemId,
            _gachaGameItemData.normalSkillId,
            _gachaGameItemData.activeSkillId,
            _gachaGameItemData.typeImageNumber);
        Beltelio.Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, pram, false);
    }


    private int _instantiatePrefabId;

    public int instantiatePrefabId
    {
        get { return _instantiatePrefabId; }
        set { _instantiatePrefabId = value; }
    }

    /// <summary>
    /// Looks up gameObject once and caches it; OnPreDestroyListItem clears the cache.
    /// </summary>
    public GameObject cachedGameObject
    {
        get
        {
            if (_go == null)
            {
                _go = gameObject;
            }
            return _go;
        }
    }

    private Bounds _cacheBounds;

    public Bounds cacheBounds
    {
        get { return _cacheBounds; }
        set { _cacheBounds = value; }
    }

    public bool canRecycle
    {
        get { return true; }
    }

    public void OnCheckWithinRange(bool withinRange)
    {
    }

    /// <summary>
    /// When toCache is true, the item icon stays attached for the next SetUp. Otherwise it is
    /// destroyed and nulled, so a later SetUp creates a new one.
    /// </summary>
    public void OnPreDestroyListItem(bool toCache)
    {
        _go = null;

        DestroyCreateItems();

        if (!toCache)
        {
            Destroy(_itemIcon.gameObject);
            _itemIcon = null;
        }
    }
}
