/*
 * Lets the user build custom players by choosing an avatar and equipment IDs, and previews each
 * change on a pooled avatar. Once enough players are added, it turns them into the scene's capture
 * entries. BeforeChangeView asks for an avatar and only allows the view switch once one is picked,
 * creating _currentPlayerData. SetUp then builds the preview from that data, so it depends on that
 * order. The tap handlers edit _currentPlayerData and rebuild the preview. OnTapAddPlayer stores a
 * named copy in _playerDataList, and OnTapDecide converts that list into capture entries with the
 * default stand pose.
 */
using System.Collections.Generic;
using System.IO;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// CaptureAvatarExporterCreateCustomPlayerView
/// </summary>
public class CaptureAvatarExporterCreateCustomPlayerView : CaptureAvatarExporterViewBase
{
    /// <summary>
    /// Parent for the preview avatar; the avatar also takes this object's layer.
    /// </summary>
    [SerializeField]
    private GameObject _avatarRoot;

    /// <summary>
    /// Set as the target widget of the avatar's render queue adjuster.
    /// </summary>
    [SerializeField]
    private UIWidget _avatarDepth;
    private PlayerAvatarAnimation _playerAvatarInstance;

    /// <summary>
    /// The player being edited. It stays null until an avatar is chosen in BeforeChangeView, which
    /// is why the equip and add handlers return early on null.
    /// </summary>
    private PlayerLargeData _currentPlayerData;
    /// <summary>
    /// Named snapshots of _currentPlayerData. SetUp replaces the list, so each SetUp discards
    /// players added earlier.
    /// </summary>
    private List<PlayerLargeData> _playerDataList;

    public override bool CanShowMenu()
    {
        return true;
    }

    public override string GetMenuName()
    {
        return "準備玩家\n（自行製作）";
    }

    public override void BeforeChangeView(CallbackBeforeChangeView callBack)
    {
        // Cancelling the picker yields null, so the view does not switch and no player data is
        // created.
        SelectAvatar((avatar) =>
        {
            if (avatar == null)
            {
                callBack.Invoke(false);
            }
            else
            {
                // A new player starts with an empty equipment set and only the chosen avatar ID.
                _currentPlayerData = new PlayerLargeData();
                _currentPlayerData.equippedItem = new EquippedItemData();
                _currentPlayerData.avatarId = avatar.id;

                callBack.Invoke(true);
            }
        });
    }

    public override void SetUp()
    {
        // Release runs first so that a repeated SetUp returns the previous avatar to the pool
        // instead of leaving it behind.
        Release();

        // プレイヤーアバターを生成
        _playerAvatarInstance = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        _playerAvatarInstance.gameObject.SetActive(true);
        _playerAvatarInstance.transform.parent = _avatarRoot.transform;
        _playerAvatarInstance.transform.localScale = Vector3.one;
        _playerAvatarInstance.transform.localPosition = Vector3.zero;
        _playerAvatarInstance.gameObject.layer = _avatarRoot.layer; // アバターのキャプチャ用レイヤー
        _playerAvatarInstance.renderQueueAdjuster.targetWidget = _avatarDepth;

        _playerAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontLeft;
        _playerAvatarInstance.StopAutoWink();
        _playerAvatarInstance.StandThenPause();

        // Uses _currentPlayerData, so BeforeChangeView must already have created it.
        AvatarSetUp();

        _playerDataList = new List<PlayerLargeData>();
    }

    private void AvatarSetUp()
    {
        // Each rebuild shows the loading display; it is hidden when the avatar reports its atlas
        // updated.
        Singleton<LoadingManager>.Instance.DisplayLoading();

        _playerAvatarInstance.SetUp(PlayerAvatarAnimationData.Create(_currentPlayerData), new BaseAvatarAnimation.OnUpdateAtlasDelegate(() =>
        {
            Singleton<LoadingManager>.Instance.HideLoading();
        }));
    }

    public override void Release()
    {
        if (_playerAvatarInstance != null)
        {
            _playerAvatarInstance.Release();
            Singleton<PoolingManager>.Instance.ReleasePoolingObject(_playerAvatarInstance);
            // Set to null so that a second Release does nothing.
            _playerAvatarInstance = null;
        }
    }

    #region クリックハンドラ

    void OnTapChangeAvatar()
    {
        SelectAvatar((avatar) =>
        {
            if (avatar != null)
            {
                _currentPlayerData.avatarId = avatar.id;
                AvatarSetUp();
            }
        });
    }

    public delegate void SelectedAvatar(AvatarData avatar);

    void SelectAvatar(SelectedAvatar onSelected)
    {
        // Both lists are filled in the same order, so the index chosen in the pull-down maps
        // straight back to its avatar.
        List<AvatarData> avatarList = new List<AvatarData>();
        List<string> avatarNameList = new List<string>();

        foreach (var avatar in MasterDataManager.avatars)
        {
            avatarList.Add(avatar);
            avatarNameList.Add(string.Format("{0} id:{1}", avatar.name, avatar.id));
        }

        OpenPullDownListWindow(avatarNameList, (index) =>
        {
            onSelected.Invoke(avatarList[index]);
        }, () => {
            // Closing the pull-down without choosing reports null to the caller.
            onSelected.Invoke(null);
        });
    }

    void OnTapEquip()
    {
        if (_currentPlayerData == null)
        {
            return;
        }

        SelectEquipItemType((itemType) =>
        {
            // The dialog is prefilled with the current ID, and a result of null clears that slot.
            InputEquipItemId(itemType, GetPlayerEquipItemId(_currentPlayerData, itemType), (itemId) => {

                UpdatePlayerEquipItemId(_currentPlayerData, itemType, itemId);

                AvatarSetUp();
            });
        });
    }

    void OnTapAddPlayer()
    {
        if (_currentPlayerData == null)
        {
            return;
        }

        OpenUserInputWindow("請輸入玩家名稱。", string.Empty, string.Empty, string.Empty, (playerName) =>
        {
            AddPlayer(playerName);
        });
    }

    void AddPlayer(string playerName)
    {
        PlayerLargeData playerData = new PlayerLargeData();

        // After Merge, the copy gets its own equipment object with the values copied in. Later
        // edits to _currentPlayerData therefore do not change players already stored.
        playerData.Merge(_currentPlayerData);

        playerData.equippedItem = new EquippedItemData();
        playerData.equippedItem.glove = _currentPlayerData.equippedItem.glove;
        playerData.equippedItem.spike = _currentPlayerData.equippedItem.spike;
        playerData.equippedItem.bat = _currentPlayerData.equippedItem.bat;
        playerData.equippedItem.cap = _currentPlayerData.equippedItem.cap;
        playerData.equippedItem.face = _currentPlayerData.equippedItem.face;
        playerData.equippedItem.belt = _currentPlayerData.equippedItem.belt;
        playerData.equippedItem.uniform = _currentPlayerData.equippedItem.uniform;
        playerData.equippedItem.emblem = _currentPlayerData.equippedItem.emblem;

        // The name becomes the image file name in OnTapDecide. Two players with the same name map
        // to the same path, and the later capture overwrites the earlier one.
        playerData.name = playerName;

        _playerDataList.Add(playerData);
    }

    void OnTapDecide()
    {
        // Null only before SetUp has run. An empty list still replaces the scene's entries with an
        // empty list.
        if (_playerDataList != null)
        {
            var list = new List<CapturePlayerData>();

            string pauseName = DEFAULT_PAUSE_NAME_STAND;

            // Uses the stand pose name, so this is never null: a missing or unreadable pose file
            // is recreated by ImportCapturePauseData.
            CapturePauseData pauseData = ImportCapturePauseData(pauseName);

            // For example, a player named "A" gives the path "客製化玩家/A.png", which the capture view
            // places under the Exports folder.
            string formatImageName = "客製化玩家/{0}.png";

            for (int i = 0; i < _playerDataList.Count; ++i)
            {
                PlayerLargeData playerData = _playerDataList[i];
                string imageName = string.Format(formatImageName, playerData.name);
                var cpd = CapturePlayerData.Create(playerData, imageName, pauseName, pauseData);
                list.Add(cpd);
            }

            // This replaces the whole shared list that the capture view later exports.
            SetCurrentCapturePlayerDataList(list);

            Singleton<SystemMessageManager>.Instance.OpenDialog("資訊的確認", "請至「姿勢確認、分配」中確認。", SystemMessageManager.DialogButtonType.Ok,
                null, SeId.Button);
        }
    }

    #endregion
}
