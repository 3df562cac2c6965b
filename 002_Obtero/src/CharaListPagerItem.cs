/*
 * A grid cell showing one character from a Param: Setup picks the created or to-create view, fills
 * the personality icons and sets up a pooled animated figure, which it reuses across calls until
 * Release. Param works out rank, total ability and position once, when it is built.
 * PlayCreatedAnimation turns a greyed cell into a created one. It waits for the cell tween, the
 * figure's setup and the figure's current animation, then plays Joy together with the cell's own
 * Animation, and finally marks the Param as Player. Format releases the figure before the base
 * formats the cell.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;
using Const = Obtero.Const;

/// <summary>
/// List cell for a created character (Player), a greyed one (AddPlayer) or an uncreated slot
/// (Slot), holding a pooled animated figure that Format or Release returns.
/// </summary>
// The prefab carried the created cell's Animation.
[RequireComponent(typeof(Animation))]
public class CharaListPagerItem : DTFGridItemBase
{
    /// <summary>
    /// Called at the end of PlayCreatedAnimation, after the Param has been switched to Player.
    /// </summary>
    public delegate void OnAnimationComplete();

    /// <summary>
    /// None has no case in Param or Setup, so such a cell keeps zero rank, ability and position,
    /// gets no new figure data and has every personality icon hidden.
    /// </summary>
    public enum ItemType
    {
        Player = 0x1,
        AddPlayer = 0x2,
        Slot = 0x3,
        None = 0x4,
    }

    public class Param : GridItemParam
    {
        public int index;
        public ItemType itemType;
        public bool isMain;
        public bool isPractice;
        public object param;
        public int rank;
        public int totalAbility;
        public int positionType;

        /// <summary>
        /// For Player and AddPlayer, param must be a PlayerLargeData or null; a null leaves rank,
        /// totalAbility and positionType at zero.
        /// </summary>
        public Param(GridItemClickCallback callback, ItemType itemType, Const.FieldingPositionType positionType, object param, bool isMain = false, bool isPractice = false)
            : base(callback)
        {
            this.itemType = itemType;
            this.param = param;
            this.isMain = isMain;
            this.isPractice = isPractice;

            switch (this.itemType)
            {
                case ItemType.Player:
                case ItemType.AddPlayer:
                    // The cast throws InvalidCastException for any other non-null type.
                    PlayerLargeData data = (PlayerLargeData)this.param;
                    if (data != null)
                    {
                        rank = data.rank;
                        totalAbility = data.GetTotalAbility();
                        this.positionType = (int)data.fieldingPositionType;
                    }
                    break;

                case ItemType.Slot:
                    rank = 0;
                    totalAbility = 0;
                    this.positionType = 0;
                    break;
            }
        }
    }

    /// <summary>
    /// Kept from the last Setup; PlayCreatedAnimation later changes its itemType in place, which
    /// GetParam callers then see.
    /// </summary>
    protected Param param;

    [SerializeField]
    private UISprite _labelSprite;
    [SerializeField]
    private UIWidget _avatarRenderWidget;
    [SerializeField]
    private NumberImage _rankNumber;
    [SerializeField]
    private UISprite _rankMax;
    [SerializeField]
    private NumberImage _abilityNumber;
    [SerializeField]
    private UISprite _positionIconNotSet;
    [SerializeField]
    private UISprite _positionIcon;
    [SerializeField]
    private UILabel _playerName;
    [SerializeField]
    private UITable _personalityTable;
    [SerializeField]
    private UISprite[] _personalityIcons;
    [SerializeField]
    private GameObject _infoView;
    [SerializeField]
    private GameObject _createView;

    [SerializeField]
    private UISprite _background;
    [SerializeField]
    private UISprite _grayscale;
    [SerializeField]
    private UISprite _leftSeam;
    [SerializeField]
    private UISprite _rightSeam;

    [SerializeField]
    private ColorObject _lightRadiation;
    
    private PlayerAvatarAnimation _avatar;
    /// <summary>
    /// The data the figure was last set up with; Setup compares against it to skip redoing an
    /// unchanged figure, and Release clears it.
    /// </summary>
    private PlayerAvatarAnimationData _currentAnimationData;
    /// <summary>
    /// True from the figure's SetUp call until its completion callback runs; PlayCreatedAnimation
    /// waits on it.
    /// </summary>
    private bool isAvatarSetup;

    public Param GetParam()
    {
        return param;
    }

    public override void Setup(GridItemParam param)
    {
        base.Setup(param);

        this.param = param as Param;

        // Only when no figure is held is one taken from the pool and placed under the render
        // widget's parent at three-quarter size in x and y, facing front-left, with its render
        // queue adjuster aimed at that widget.
        if (_avatar == null)
        {
            _avatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
            _avatar.transform.parent = _avatarRenderWidget.transform.parent;
            _avatar.transform.localPosition = Vector3.zero;
            _avatar.transform.localScale = new Vector3(.75f, .75f, 1f);
            _avatar.renderQueueAdjuster.targetWidget = _avatarRenderWidget;
            _avatar.direction = PlayerAvatarAnimation.Direction.FrontLeft;
        }

        PlayerAvatarAnimationData animationData = null;
        AvatarData avatarData = null;
        switch (this.param.itemType)
        {
            case ItemType.Player:
            case ItemType.AddPlayer:
                PlayerLargeData playerData = (PlayerLargeData)this.param.param;
                if (playerData != null)
                {
                    ShowPlayerInfo(playerData, this.param.isMain, this.param.isPractice);
                    // The main character's figure is built from the full player data; any other is
                    // built from the master avatar for its avatarId, both in the Normal costume.
                    animationData = this.param.isMain
                        ? PlayerAvatarAnimationData.Create(playerData, PlayerAvatarAnimationData.CostumeType.Normal)
                        : PlayerAvatarAnimationData.CreateFromAvatar(
                            MasterDataManager.GetAvatar(playerData.avatarId),
                            PlayerAvatarAnimationData.CostumeType.Normal);
                    avatarData = playerData.avatar;
                }

                // Runs after ShowPlayerInfo, which turns the grayscale overlay off, so AddPlayer
                // cells end up greyed.
                if (this.param.itemType == ItemType.AddPlayer)
                {
                    _grayscale.gameObject.SetActive(true);
                }
                break;

            case ItemType.Slot:
                // A Slot's param must be a UserUnlockedAvatarLargeData.
                var data = (UserUnlockedAvatarLargeData)this.param.param;
                animationData = PlayerAvatarAnimationData.CreateFromAvatar(MasterDataManager.GetAvatar(data.avatarId),
                    PlayerAvatarAnimationData.CostumeType.Normal);
                avatarData = data.avatar;
                ShowCreateAvatar();
                break;
        }

        if (_personalityIcons != null)
        {
            // Icons are filled from index 0 in id order; ids 5 and 2 make icons 0 and 1 show
            // personality_5 and personality_2, and the rest are hidden. The table is then flagged
            // to lay them out again.
            for (int i = 0; i < _personalityIcons.Length; i++)
            {
                if (avatarData != null && avatarData.personalityIds != null && i < avatarData.personalityIds.Count)
                {
                    _personalityIcons[i].gameObject.SetActive(true);
                    _personalityIcons[i].spriteName = "personality_" + avatarData.personalityIds[i];
                    _personalityIcons[i].MakePixelPerfect();
                }
                else
                {
                    _personalityIcons[i].gameObject.SetActive(false);
                }
            }
            if (_personalityTable != null)
            {
                _personalityTable.repositionNow = true;
            }
        }
        else if (_personalityTable != null)
        {
            _personalityTable.gameObject.SetActive(false);
        }

        // Skips the figure when there is no data or Equals reports a match with the current data.
        // The flag is set before SetUp so that a callback running during SetUp still leaves it
        // false.
        if (animationData != null && !animationData.Equals(_currentAnimationData))
        {
            _currentAnimationData = animationData;

            isAvatarSetup = true;
            _avatar.SetUp(animationData, delegate
            {
                isAvatarSetup = false;
            });
            _avatar.StandThenPause();
        }
    }

    /// <summary>
    /// Releasing first returns the figure, so the next Setup takes a fresh one from the pool and
    /// sets it up again.
    /// </summary>
    public override void Format()
    {
        Release();
        base.Format();
    }

    private void ShowPlayerInfo(PlayerLargeData player, bool isMain, bool isPractice)
    {
        _infoView.SetActive(true);
        _createView.SetActive(false);

        // Max rank switches the number's colour and shows the max mark.
        _rankNumber.color = player.isMaxRank
            ? ColorSelector.GetColorByName("bg_chara_list_item_rank_max")
            : ColorSelector.GetColorByName("bg_chara_list_item_rank_normal");
        _rankNumber.SetNumber(player.rank);
        _rankMax.gameObject.SetActive(player.isMaxRank);

        _abilityNumber.color = ColorSelector.GetColorByName("bg_chara_list_item_rank_normal");
        _abilityNumber.SetNumber(player.GetTotalAbility());

        _positionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(25, player.fieldingPositionType);
        _positionIcon.gameObject.SetActive(true);
        _positionIconNotSet.gameObject.SetActive(false);

        _playerName.text = player.name;
        // A name wider than 120 units squeezes its parent to 0.9 in x; a width of 130 gives 0.9,
        // and a width of 120 keeps full scale.
        if (_playerName.width > 120)
        {
            _playerName.transform.parent.localScale = new Vector3(.9f, 1f, 1f);
        }
        else
        {
            _playerName.transform.parent.localScale = Vector3.one;
        }

        bool isShowLabelSprite = true;
        // isMain takes precedence over isPractice; with neither, the label sprite is hidden.
        if (isMain)
        {
            _labelSprite.spriteName = "list_img_playing";
            _labelSprite.MakePixelPerfect();
        }
        else if (isPractice)
        {
            _labelSprite.spriteName = "icn_practice_thumb";
            _labelSprite.MakePixelPerfect();
        }
        else
        {
            isShowLabelSprite = false;
        }
        _labelSprite.gameObject.SetActive(isShowLabelSprite);

        _background.color = ColorSelector.GetColorByName("bg_chara_list_item_created");
        _leftSeam.color = ColorSelector.GetColorByName("bg_chara_list_item_seam_created");
        _rightSeam.color = ColorSelector.GetColorByName("bg_chara_list_item_seam_created");

        _grayscale.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slot cells show the create view with the localized unknown-name text, no position icon and
    /// the grayscale overlay on.
    /// </summary>
    private void ShowCreateAvatar()
    {
        _infoView.SetActive(false);
        _createView.SetActive(true);

        _positionIcon.gameObject.SetActive(false);
        _positionIconNotSet.gameObject.SetActive(true);
        _playerName.text = Localization.instance.Get("player_name_unknown");

        _labelSprite.gameObject.SetActive(false);

        _background.color = ColorSelector.GetColorByName("bg_chara_list_item_create");
        _leftSeam.color = ColorSelector.GetColorByName("bg_chara_list_item_seam_create");
        _rightSeam.color = ColorSelector.GetColorByName("bg_chara_list_item_seam_create");

        _grayscale.gameObject.SetActive(true);
    }

    public void PlayCreatedAnimation(OnAnimationComplete onComplete)
    {
        StartCoroutine(CoPlayCreatedAnimation(onComplete));
    }

    private IEnumerator CoPlayCreatedAnimation(OnAnimationComplete onComplete)
    {
        // Waits for the cell's tween to finish, if there is one, then for the figure's setup
        // callback, then for whatever it is playing, so Joy starts only after all three; each
        // yield of 0 waits one frame.
        while(_tweener != null && !_tweener.isComplete){
            yield return 0;
        }
        yield return new WaitForEndOfFrame();

        while (isAvatarSetup)
        {
            yield return 0;
        }
        yield return new WaitForEndOfFrame();
        while (_avatar.isPlaying)
        {
            yield return 0;
        }
        _avatar.Play(PlayerAvatarAnimation.AnimationName.Joy);
        // A 0.05 s pause between starting Joy and starting the cell's animation.
        yield return new WaitForSeconds(.05f);

        GetComponent<Animation>().Play("CharaListPagerItemAnimation");
        _grayscale.gameObject.SetActive(false);
        _lightRadiation.gameObject.SetActive(true);
        _lightRadiation.alpha = 1f;

        // Waits out Joy, then fades the light to zero alpha over 0.3 s and deactivates it when the
        // fade ends.
        while (_avatar.isPlaying)
        {
            yield return 0;
        }

        _lightRadiation.ChangeAlpha(0f, .3f, () => _lightRadiation.gameObject.SetActive(false));

        _avatar.StandThenPause();

        // The cell now counts as a created character; onComplete may be null.
        param.itemType = ItemType.Player;
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// The figure goes back to the pool only if it has data, a GameObject and a PoolingObject
    /// component. In every case it is released and both fields are cleared, so the next Setup
    /// fetches and sets up a new figure.
    /// </summary>
    public void Release()
    {
        if (_avatar != null)
        {
            if (_avatar.data != null && _avatar.gameObject != null && _avatar.GetComponent<PoolingObject>() != null)
            {
                PoolingManager.Instance.ReleasePoolingObject(_avatar);
            }
            _avatar.Release();
            _avatar = null;
            _currentAnimationData = null;
        }
    }
}
