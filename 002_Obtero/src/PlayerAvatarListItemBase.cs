/*
 * List row that shows a pooled player avatar only while the row is visible. The container's bounds
 * check calls OnCheckWithInBounds, which takes an avatar from PoolingManager, parents it under
 * _avatarContainer and plays a stand pose. When the row leaves view or is about to be destroyed,
 * the avatar is returned to the pool. Subclasses supply _avatarAnimationData and may change the
 * direction.
 */
using Obtero.Models.Data;
using UnityEngine;

/// プレイヤーのアバターを生成する ListItemBase<br />
/// inheriting struct: ListItemBase -> PlayerInfo -> ( ListItemTabBase, PlayerInfo1, PlayerInfo2 )<br />
/// use in prefab: Masterdata\UI\[multi -GameMenu_MissionAward*], [TandaBatting -GameMenu_Reject* ], [league - GameMenu_Trush*]<br />
/// 他の ListItemBase との違いは下記です。<br />
/// * OnCheckWithInBounds で、画面内に入ったら表示、出たら消す処理が組み込まれている。
public class PlayerAvatarListItemBase : ListItemBase
{
    [SerializeField] protected UIWidget _avatarContainer;

    /// ListContainer内に作るキャラのアバター
    protected PlayerAvatarAnimation _playerAvatarInstance;

    /// <summary>
    /// Nothing in this class assigns it; ShowAvatar does nothing while it is null.
    /// </summary>
    protected PlayerAvatarAnimationData _avatarAnimationData;

    /// 子で設定を上書きする場合はアニメーション方向を変える可能性大なので
    /// 左を向いてるアニメーションをそのまま流して、左を向いているように重ねる方針で指定
    /// FrontRightにてSetUpした場合の箇所で方向指定し直している
    protected virtual BaseAvatarAnimation.Direction _avatarDirection { get { return BaseAvatarAnimation.Direction.FrontRight; } }

    [SerializeField] protected Vector3 _avatarScale = new Vector3(0.65f, 0.65f, 1f);

    /// <summary>
    /// ListContainerの画面内にできるだけに入っているか
    /// OnCheckWithInBounds内でアバターを表示・非表示する
    /// </summary>
    /// <param name="withinBounds"></param>
    public override void OnCheckWithInBounds(bool withinBounds)
    {
        if (withinBounds) {
            ShowAvatar();
        } else {
            HideAvatar();
        }
    }

    /// <summary>
    /// アバター表示
    /// </summary>
    protected virtual void ShowAvatar()
    {
        if (_avatarAnimationData == null) {
            return;
        }

        //二回同じデータで処理しない
        if (_playerAvatarInstance != null && _playerAvatarInstance.data != null && _playerAvatarInstance.data.Equals(_avatarAnimationData)) {
            return;
        }

        //アバター生成
        if (_playerAvatarInstance == null) {
            // An existing instance is reused and only set up again with the new data.
            _playerAvatarInstance = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }

        _playerAvatarInstance.gameObject.SetActive(true);
        _playerAvatarInstance.transform.parent = _avatarContainer.transform;
        _playerAvatarInstance.transform.localScale = _avatarScale;
        _playerAvatarInstance.transform.localPosition = new Vector3(0, 0, -10);
        _playerAvatarInstance.renderQueueAdjuster.targetWidget = _avatarContainer;
        _playerAvatarInstance.renderQueueAdjuster.ignoreFormat = true;
        _playerAvatarInstance.direction = _avatarDirection;

        //バトルアニメーションSetUp
        //バトルポーズで表示
        _playerAvatarInstance.SetUp(_avatarAnimationData, () => {
            // The load may finish after HideAvatar has cleared the field, so the null check keeps
            // the callback from touching a released instance.
            if (_playerAvatarInstance != null) {
                _playerAvatarInstance.StandThenPause();
            }
        });
    }

    /// <summary>
    /// アバター非表示
    /// </summary>
    protected void HideAvatar()
    {
        if (_playerAvatarInstance == null) {
            return;
        }

        //見えないときはメッシュ切る
        if (_playerAvatarInstance.transform.parent == _avatarContainer.transform) {
            _playerAvatarInstance.Release();
            Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject(_playerAvatarInstance);
        }
        _playerAvatarInstance = null;
    }

    /// <summary>
    /// 破棄時アバター削除
    /// </summary>
    public override void OnPreDestroyListItem()
    {
        base.OnPreDestroyListItem();
        HideAvatar();
    }
}
