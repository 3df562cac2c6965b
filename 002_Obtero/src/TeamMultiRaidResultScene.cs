/*
 * Result screen for a team multi raid. Init reads the raid team service state, sets up pooled
 * player and cutie avatars, and fills in the header, kill count, current incentive, attacked
 * players and next incentive from that state. StartScene puts every animated element in its hidden
 * starting pose. Once the pop-up opens, the CoPlay coroutine reveals the elements in sequence,
 * with the next button last. The _hasIncentive and _hasNextIncentive flags set during Init decide
 * which steps run. Tapping next clears the raid minigame logic and transitions to the practice
 * select scene, at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Obtero;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Assets;

public class TeamMultiRaidResultScene : SceneRoot
{
    /// <summary>
    /// Upper limit on the avatars listed for attacked players; the counter label still shows the
    /// full count.
    /// </summary>
    private const int NUM_ATTACKED_PLAYER = 4;

    [SerializeField]
    PopObject _pop = null;

    [SerializeField]
    UISprite _headerSprite = null;

    [SerializeField]
    UISprite _headerLeftSprite = null;

    [SerializeField]
    UISprite _headerRightSprite = null;

    [SerializeField]
    UISprite _headerCenterSprite = null;

    [SerializeField]
    UILabel _countLabel = null;

    [SerializeField]
    UISprite _countLine = null;

    // インセンティブ.

    [SerializeField]
    GameObject _incentiveRoot = null;

    [SerializeField]
    GameObject _itemGetAnimationRoot = null;

    [SerializeField]
    UISprite _itemGetSprite = null;

    [SerializeField]
    Transform _incentiveIconRoot = null;

    [SerializeField]
    ItemIcon _incentiveIcon = null;

    [SerializeField]
    AirBurstEffect _incentiveIconAirBurst = null;

    [SerializeField]
    GameObject _incentiveParticleRoot = null;

    [SerializeField]
    GameObject _noIncentiveRoot = null;

    // 被撃破プレイヤー.

    [SerializeField]
    GameObject _attackedPlayerRoot = null;

    [SerializeField]
    UILabel _attackedPlayerCounterLabel = null;

    [SerializeField]
    ListContainer _attackedPlayerListContainer = null;

    [SerializeField]
    GameObject _noAttackedPlayerRoot = null;

    // 次のインセンティブ.

    [SerializeField]
    UIPanel _nextIncentivePanel = null;

    [SerializeField]
    GameObject _nextIncentiveRoot = null;

    [SerializeField]
    ItemIcon _nextIncentiveIcon = null;

    [SerializeField]
    UILabel _nextIncentiveLabel = null;

    [SerializeField]
    GameObject _noNextIncentiveRoot = null;

    [SerializeField]
    GameObject _fukidashiRoot = null;

    [SerializeField]
    UILabel _fukidashiLabel = null;

    [SerializeField]
    GameObject _nextButtonRoot = null;

    [SerializeField]
    UIWidget _playerRenderQueue = null;

    [SerializeField]
    UIWidget _cutieRenderQueue = null;

    [SerializeField]
    PlayerAvatarAnimation _playerAvatarPrefab;

    [SerializeField]
    CutieAvatarAnimation _cutieAvatarPrefab;

    private PlayerLargeData _playerData;
    private PlayerAvatarAnimation _playerAvatar;
    private CutieAvatarAnimation _cutieAvatar;

    /// <summary>
    /// Assigned in Init before SetData runs. SetData and the incentive and attacked-player methods
    /// all read from it.
    /// </summary>
    RaidTeamState state;

    bool _hasIncentive = false;
    bool _hasNextIncentive = false;

    /// <summary>
    /// Set to true in StartScene; OnTapNext clears it so the transition starts only once.
    /// </summary>
    bool _canTapNext;

    int _countLineDefaultWidth = 0;

    // - - -

    public override void Awake()
    {
        base.Awake();

        // Must run before Play zeroes the width in StartScene. Otherwise the saved width would be
        // 0 and the tween in CoPlay would never grow the line.
        _countLineDefaultWidth = _countLine.width;
        // as the prefab filled it: the item banner's legacy Animation
        _itemGetAnimationRoot.AddComponent<Animation>();
        // as the scene file wired: the next button
        WireTaps(new[] { _nextButtonRoot }, new[] { "OnTapNext" });
    }

    public override void Init()
    {
        base.Init();

        state = RaidTeamServiceGenerated.New().GetState();
        // InitResultAnimation fetches its own state from a new service instance to read the
        // player, while SetData uses the state assigned just above.
        InitResultAnimation();
        SetData();

        // The pop-up stays hidden until Play calls PopUp on it.
        _pop.gameObject.SetActive(false);
    }

    private void InitResultAnimation()
    {
        var raidTeamState = RaidTeamServiceGenerated.New().GetState();
        _playerData = raidTeamState.player;
        SetupAvatar();
    }

    /// <summary>
    /// Registers a one-object pool for each avatar type if none exists yet. It then takes one
    /// instance of each type unless one is already held, so repeated calls reuse the same avatars.
    /// </summary>
    private void SetupAvatar()
    {
        if (!Singleton<PoolingManager>.Instance.IsPooling<CutieAvatarAnimation>())
        {
            Singleton<PoolingManager>.Instance.AddPoolingObject<CutieAvatarAnimation>(_cutieAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
        }
        if (!Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>())
        {
            Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(_playerAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
        }

        if (_playerAvatar == null)
        {
            _playerAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }
        if (_playerData != null)
        {
            _playerAvatar.SetUp(PlayerAvatarAnimationData.Create(_playerData, PlayerAvatarAnimationData.CostumeType.Normal));
        }

        if (_cutieAvatar == null)
        {
            _cutieAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<CutieAvatarAnimation>();
        }
        // The cutie is set up from the current user's cutie data, but only when player data is
        // present.
        if (_playerData != null && _cutieAvatar != null)
        {
            var userData = MyUserData.Instance;
            var cutieAnimationData = userData.GetCurrentCutieData().avatarAnimationData;
            _cutieAvatar.SetUp(cutieAnimationData);
        }

        _playerAvatar.gameObject.SetActive(true);
        // Each avatar is parented beside its render queue widget, scaled by 1.13 on x and y,
        // centered, and given that widget as its render queue adjuster target.
        _playerAvatar.transform.parent = _playerRenderQueue.transform.parent;
        _playerAvatar.transform.localScale = new Vector3(1.13f, 1.13f, 1);
        _playerAvatar.transform.localPosition = Vector3.zero;
        _playerAvatar.renderQueueAdjuster.targetWidget = _playerRenderQueue;

        _cutieAvatar.gameObject.SetActive(true);
        _cutieAvatar.transform.parent = _cutieRenderQueue.transform.parent;
        _cutieAvatar.transform.localScale = new Vector3(1.13f, 1.13f, 1);
        _cutieAvatar.transform.localPosition = Vector3.zero;
        _cutieAvatar.renderQueueAdjuster.targetWidget = _cutieRenderQueue;
        _cutieAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;

        _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
        _cutieAvatar.Play(CutieAvatarAnimation.AnimationName.Score);
    }

    /// <summary>
    /// setup.
    /// </summary>
    private void SetData()
    {
        // The header sprites are taken from the asset bundle for the event id in the after-raid
        // data, and each is made pixel perfect after Show.
        var multiRaidAfter = state.teamMultiRaidAfter;

        // ヘッダー.
        var assetInfo = AssetInfo.FromEventTeamMultiRaid(multiRaidAfter.eventId);
        _headerLeftSprite.Show(assetInfo.AssetBundleName, assetInfo.AssetName, "result_header_left");
        _headerLeftSprite.MakePixelPerfect();
        _headerRightSprite.Show(assetInfo.AssetBundleName, assetInfo.AssetName, "result_header_right");
        _headerRightSprite.MakePixelPerfect();
        _headerCenterSprite.Show(assetInfo.AssetBundleName, assetInfo.AssetName, "result_header_center");
        _headerCenterSprite.MakePixelPerfect();

        // 撃破数.
        var totalKillCount = state.teamMultiRaidInfo.totalKillCount;
        // The localized format receives the total kill count as its only argument.
        _countLabel.text = string.Format(Localization.instance.Get("team_multi_raid_result_kill_count"), totalKillCount);

        // インセンティブ.
        SetIncentive();

        // 被撃破プレイヤー.
        SetAttackedPlayers();

        // 次回獲得撃破数インセンティブ.
        SetNextIncentive();
    }

    /// <summary>
    /// インセンティブ.
    /// </summary>
    private void SetIncentive()
    {
        var eventId = state.eventId;
        var totalKillCount = state.teamMultiRaidInfo.totalKillCount;
        // Looks up the kill-count incentive section for the current total. With no section, or an
        // empty product list, _hasIncentive becomes false and the no-incentive view is shown
        // instead. Only the first product is used.
        var section = MasterDataManager.GetEventPointIncentiveSection((int)eventId, EventPointType.KillCount, totalKillCount);

        EventPointIncentiveSectionProductLargeData product = null;
        if (section != null)
        {
            if (section.GetProducts() != null && 0 < section.GetProducts().Count)
            {
                // 報酬は一つだけ.
                product = section.GetProducts()[0];
            }
        }

        _hasIncentive = (product != null);
        _incentiveRoot.SetActive(_hasIncentive);
        _noIncentiveRoot.SetActive(!_hasIncentive);

        if (product != null)
        {
            _incentiveIcon.SetData(product);
        }
    }

    /// <summary>
    /// 次回獲得撃破数インセンティブ.
    /// </summary>
    private void SetNextIncentive()
    {
        var eventId = state.eventId;
        var totalKillCount = state.teamMultiRaidInfo.totalKillCount;

        // 次回分取得.
        var nextSection = MasterDataManager.GetEventPointIncentiveSection(eventId.Value, EventPointType.KillCount, totalKillCount + 1);

        EventPointIncentiveSectionProductLargeData product = null;
        if (nextSection != null)
        {
            if (nextSection.GetProducts() != null && 0 < nextSection.GetProducts().Count)
            {
                // 報酬は一つだけ.
                product = nextSection.GetProducts()[0];
            }
        }

        _hasNextIncentive = (product != null);

        if (product != null)
        {
            _nextIncentiveIcon.SetData(product);
            // The localized format receives the raid name from the after-raid data first, then the
            // product name.
            _nextIncentiveLabel.text = string.Format(Localization.instance.Get("team_multi_raid_result_next_incentive"), state.teamMultiRaidAfter.multiRaid.name, product.GetProductName());
        }

        // Play hides _nextIncentiveRoot again later; CoPlay shows it again only when
        // _hasNextIncentive is true.
        _nextIncentiveRoot.SetActive(_hasNextIncentive);
        _noNextIncentiveRoot.SetActive(!_hasNextIncentive);
    }

    /// <summary>
    /// 被撃破プレイヤー.
    /// レスポンスの値に不備がある可能性があるので、少ない値に合わせている.
    /// </summary>
    private void SetAttackedPlayers()
    {
        var attackedPlayers = state.attackedPlayers;

        var hasAttackedPlayers = (attackedPlayers != null && 0 < attackedPlayers.Count);

        _attackedPlayerRoot.SetActive(hasAttackedPlayers);
        _attackedPlayerListContainer.gameObject.SetActive(hasAttackedPlayers);
        _noAttackedPlayerRoot.SetActive(!hasAttackedPlayers);

        if (hasAttackedPlayers)
        {
            _attackedPlayerCounterLabel.text = attackedPlayers.Count.ToString();
        }

        var items = new List<ListItemParam>();
        if (attackedPlayers != null)
        {
            // Sorts the list held by the state in place, newest lastAttackedAt first. Six players,
            // for example, give the counter "6" and avatars for the four most recently attacked.
            attackedPlayers.Sort((TeamMultiRaidAttackedPlayerData a, TeamMultiRaidAttackedPlayerData b) => { return (DateTime.Compare(b.lastAttackedAt, a.lastAttackedAt)); });
            for (int i = 0; i < attackedPlayers.Count && i < NUM_ATTACKED_PLAYER; i++)
            {
                var player = attackedPlayers[i];
                var param = new PracticeTeamMultiRaidAttackedPlayerAvatarListItem.Param(player, null);
                items.Add(param);
            }
        }

        // Set is called even when the list of items is empty.
        _attackedPlayerListContainer.Set<PracticeTeamMultiRaidAttackedPlayerAvatarListItem>(items);
    }

    public override void StartScene()
    {
        base.StartScene();

        Play();
        // Tapping is allowed right away, but the next button stays hidden until CoPlay finishes.
        _canTapNext = true;
    }

    private void Play()
    {
        // Puts every animated element in its starting pose. The count line gets zero width, the
        // incentive icon is hidden at double scale, and the banner is hidden and reset with its
        // Animation stopped. The next incentive, the next button and the speech bubble are hidden
        // too. PopUp is then given a callback that starts CoPlay.
        _countLine.width = 0;
        _incentiveIconRoot.gameObject.SetActive(false);
        _incentiveIconRoot.localScale = Vector3.one * 2;
        _incentiveIconAirBurst.gameObject.SetActive(false);
        _incentiveParticleRoot.gameObject.SetActive(false);
        _itemGetAnimationRoot.gameObject.SetActive(false);
        _itemGetAnimationRoot.GetComponent<Animation>().Stop();
        _itemGetAnimationRoot.transform.localPosition = Vector3.zero;
        _itemGetAnimationRoot.transform.localScale = Vector3.one;
        _nextIncentiveRoot.SetActive(false);
        _nextButtonRoot.SetActive(false);
        _fukidashiRoot.SetActive(false);

        _pop.PopUp(() =>
            {
                StartCoroutine(CoPlay());
            }
        );
    }

    /// <summary>
    /// Runs the reveal steps in order, waiting on each awaited tween by polling at the end of every
    /// frame. Fixed waits add up to about 1.1 s with neither incentive, and about 2.4 s with both.
    /// </summary>
    private IEnumerator CoPlay()
    {
        Tweener tweener = null;

        yield return new WaitForSeconds(0.2f);

        Singleton<SoundManager>.Instance.PlaySE(SeId.OK);
        tweener = HOTween.To(_countLine, 0.1f, new TweenParms().Prop("width", _countLineDefaultWidth).Ease(EaseType.EaseOutSine));

        while (!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.2f);

        if (_hasIncentive)
        {
            _itemGetAnimationRoot.gameObject.SetActive(true);
            _itemGetAnimationRoot.transform.localPosition = Vector3.left * 25;
            // Only the slide-in is awaited; the alpha fade below runs alongside it over the same
            // 0.2 s.
            tweener = HOTween.To(_itemGetAnimationRoot.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));

            _itemGetSprite.alpha = 0;
            HOTween.To(_itemGetSprite, 0.2f, new TweenParms().Prop("alpha", 1.0f));

            while (!tweener.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.2f);

            _incentiveIconRoot.gameObject.SetActive(true);
            // Shrinks the icon from the double scale set in Play down to normal size.
            tweener = HOTween.To(_incentiveIconRoot, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));

            while (!tweener.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }

            Singleton<SoundManager>.Instance.PlaySE(SeId.PracticeGetCollection);
            _incentiveIconAirBurst.gameObject.SetActive(true);
            _incentiveIconAirBurst.Play();
            _incentiveParticleRoot.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);
        }

        if (_hasNextIncentive)
        {
            _nextIncentivePanel.alpha = 0.0f;
            _nextIncentiveRoot.gameObject.SetActive(true);
            // The panel fade is awaited; the slide up from 25 units below runs alongside it for
            // the same 0.2 s.
            tweener = HOTween.To(_nextIncentivePanel, 0.2f, new TweenParms().Prop("alpha", 1.0f));

            _nextIncentiveRoot.transform.localPosition = Vector3.down * 25;
            HOTween.To(_nextIncentiveRoot.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero));

            while (!tweener.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }

            Singleton<SoundManager>.Instance.PlaySE(SeId.MiniGameShowRank);
        }

        if (_hasIncentive)
        {
            // Plays the default clip of the Animation added in Awake, after the next incentive
            // step has finished.
            _itemGetAnimationRoot.GetComponent<Animation>().Play();
        }

        yield return new WaitForSeconds(0.3f);

        _fukidashiRoot.SetActive(true);
        _fukidashiLabel.gameObject.SetActive(true);
        _fukidashiRoot.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
        _fukidashiLabel.text = string.Format(Localization.instance.Get("team_multi_raid_result_akane_message"), state.teamMultiRaid.multiRaid.name);
        // The bubble grows from 0.01 scale to full size with an EaseOutBack overshoot. Its message
        // uses the raid name from teamMultiRaid, not from teamMultiRaidAfter.
        tweener = HOTween.To(_fukidashiRoot.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));

        while (!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        // The next button appears only after the whole sequence has finished.
        _nextButtonRoot.SetActive(true);
    }

    /// <summary>
    /// ボタン押下時.
    /// </summary>
    private void OnTapNext()
    {
        if (_canTapNext)
        {
            _canTapNext = false;
            StartTransitionToPracticeList();
        }
    }

    /// <summary>
    /// Clears the raid minigame logic before leaving. It then transitions to PracticeSelectScene
    /// with a PracticeListScene param that has isResetList set and the special area type.
    /// </summary>
    private void StartTransitionToPracticeList()
    {
        RaidTeamMinigameLogic.Clear();

        var param = new PracticeListScene.SceneParam();
        param.isResetList = true;
        param.areaType = AreaLargeData.AreaType.Special;
        StartTransition(typeof(PracticeSelectScene), true, param);
    }
}
