/*
 * One player slot on a practice player page. Setup either fills the slot with a player, enabling
 * its collider, showing the info and taking a pooled avatar on first use, or empties it. Taps
 * report the slot's index through onSelect, while presses and drags are passed to the owning
 * PageContent. The avatar is borrowed from PoolingManager and handed back by ReleaseAvatar, which
 * Release also calls. ShowAvatar hides the avatar by moving it down and restores its recorded
 * position.
 */
using System;
using Obtero.Models.Data;
using Beltelio;
using Obtero.Models.State;
using UnityEngine;

public class PracticePlayerItemPlayer : MonoBehaviour
{
    public int playerIndex { get; private set; }
    public PlayerLargeData player { get; private set; }

    [SerializeField]
    UnityEngine.GameObject _playerInfos;

    [SerializeField]
    UnityEngine.GameObject _playingObj;

    [SerializeField]
    SelectEffect _selectEffect;

    [SerializeField]
    UIWidget _avatarRenderWidget;

    [SerializeField]
    private NumberImage _rankNumber;

    Nullable<Vector3> _originPosition;
    PracticePlayerPageManager.OnSelect _onSelect;
    PlayerAvatarAnimation _avatar;

    PageContent _pageContent;

    /// <summary>
    /// player and onSelect default to null, which gives an empty slot that cannot be tapped. An
    /// empty slot keeps any avatar it already holds; only ReleaseAvatar returns it to the pool.
    /// </summary>
    public void Setup(PageContent pageContent, int index, PlayerLargeData player = null, PracticePlayerPageManager.OnSelect onSelect = null)
    {
        _pageContent = pageContent;
        playerIndex = index;
        this.player = player;
        _onSelect = onSelect;
        if (player != null)
        {
            GetComponent<Collider>().enabled = true;
            _playerInfos.SetActive(true);
            _rankNumber.number = player.rank;
            // The avatar is taken from the pool only once and is set up again when Setup runs with
            // another player.
            if (_avatar == null)
            {
                _avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
                _avatar.transform.parent = _avatarRenderWidget.transform.parent;
                _avatar.transform.localPosition = Vector3.zero;
                _avatar.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                _avatar.renderQueueAdjuster.targetWidget = _avatarRenderWidget;
                _avatar.direction = BaseAvatarAnimation.Direction.FrontRight;
            }
            PlayerAvatarAnimationData animationParam = PlayerAvatarAnimationData.CreateFromAvatar(player.avatar, PlayerAvatarAnimationData.CostumeType.Normal);
            // The callback checks _avatar because ReleaseAvatar sets it to null and may run before
            // setup completes.
            _avatar.SetUp(animationParam, delegate()
            {
                if (_avatar != null)
                {
                    _avatar.StandThenPause();
                }
            });
        }
        else
        {
            GetComponent<Collider>().enabled = false;
            _playerInfos.SetActive(false);
        }
    }

    public void SetPlaying(long playerId)
    {
        // Matches by id, so a slot without a player is never marked as playing. For example,
        // playerId 7 lights only the slot whose player.id is 7.
        bool isPlaying = player != null && player.id == playerId;
        SetPlaying(isPlaying);
    }

    public void SetPlaying(bool isPlaying)
    {
        _playingObj.SetActive(isPlaying);
    }

    public void Select(long playerId)
    {
        bool isSelect = player != null && player.id == playerId;
        Select(isSelect);
    }

    public void Select(bool isSelect)
    {
        _selectEffect.Select(isSelect);
    }

    public void StopAvatarAnimation()
    {
        if (_avatar != null)
        {
            _avatar.Stop();
            _avatar.StopAutoWink();
        }
    }

    public void ShowAvatar(bool isShow)
    {
        if (_avatar == null)
        {
            return;
        }

        // 画面外へセットしてあるのを戻すときも利用されるので、画面外チェックは行わず、
        // いつもの座標を保存しておいて、スタート位置だけ戻すようにしておく
        if (_originPosition == null)
        {
            // The first call records the home position. Later calls move the avatar between that
            // position and a point 2000 units down.
            _originPosition = _avatar.transform.localPosition;
        }

        //選手を画面外へ動かす
        Vector3 shiftedPos = isShow ? _originPosition.Value : new Vector3(0, -2000, 0);
        _avatar.transform.localPosition = shiftedPos;
    }

    public void ReleaseAvatar()
    {
        // Nothing is returned while SceneManager is changing scenes, and _avatar then stays set.
        if (_avatar == null || Singleton<SceneManager>.Instance.isChanging)
        {
            return;
        }

        _avatar.Release();
        //アバターを返却
        Singleton<PoolingManager>.Instance.ReleasePoolingObject(_avatar);
        _avatar = null;
    }

    public void Release()
    {
        _pageContent = null;
        player = null;
        _onSelect = null;
        ReleaseAvatar();
    }

    private void OnClick()
    {
        if (_onSelect != null)
        {
            // Reports the index the page content passed to Setup, not the slot number on the page.
            _onSelect(this.playerIndex);
        }
    }

    void OnPress(bool pressed)
    {
        if (_pageContent != null)
        {
            _pageContent.OnPress(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (_pageContent != null)
        {
            _pageContent.OnDrag(delta);
        }
    }
}
