/*
 * Turns a duel game into comic pages and plays them one after another, while deciding which player
 * or NPC data stands behind each avatar a panel asks for. SetUp must come before Play: it sorts
 * the rosters into a pitcher and batting-ordered fielders per side, resets the usage counters, and
 * builds pages from the panel list. Play resets the counters again and runs each page through load
 * or setup, playback, an optional tap wait, a slide out and release. The usage counters and their
 * ratios are shared state: ratio-based and side-based picks advance them, and the ratio is
 * recomputed after every page.
 */
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Obtero.Const;

public class ComaController : BaseScript
{
    public enum TeamSide
    {
        WinTeam,
        LoseTeam,
    }

    public enum TeamType
    {
        Player,
        Npc,
    }

    /// <summary>
    /// Links a panel id from the game data to the page layout used for it.
    /// </summary>
    [System.Serializable]
    class PanelDefinition
    {
        public int id;
        public ComaPageDefinition definition;
    }

    [SerializeField]
    private List<PanelDefinition> _definitions;
    [SerializeField]
    private UIPanel _comaPlayPanel;
    [SerializeField]
    private ComaPage _comaPagePrefab;
    [SerializeField]
    private MobAvatarAnimation _mobPrefab;
    [SerializeField]
    private MotionObject _captionRoot;
    [SerializeField]
    private UILabel _captionLabel;

    [SerializeField]
    private Button _tapButton;

    private List<ComaPage> _comaPages = new List<ComaPage>();

    private List<DuelGamePlayerData> _playersFielders;
    private List<DuelGamePlayerNpcData> _npcsFielders;

    private DuelGamePlayerData _playersPitcher;
    private DuelGamePlayerNpcData _npcsPitcher;

    public DuelGameLargeData game { get; set; }

    /// <summary>
    /// Counts how many avatars one side has supplied and holds that side's share of the pick cycle.
    /// </summary>
    class DuelGamePlayerCounter
    {
        public int useCount { get; set; }
        public int ratio { get; set; }

        /// <summary>
        /// Reset leaves a 1:1 share, which UpdateAvatarRatio then adjusts.
        /// </summary>
        public void Reset()
        {
            useCount = 0;
            ratio = 1;
        }
    }

    private DuelGamePlayerCounter _playerCounter = new DuelGamePlayerCounter();
    private DuelGamePlayerCounter _npcCounter = new DuelGamePlayerCounter();

    /// <summary>
    /// Avatars built here, remembered so Release can move them back to layer 0.
    /// </summary>
    protected List<BaseAvatarAnimation> _avatars = new List<BaseAvatarAnimation>();

    public override void Init()
    {
        base.Init();
        _captionRoot.gameObject.SetActive(false);

        _tapButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the picking shares from the result: Win gives 3:0 for the player, Lose 0:3 for the NPC,
    /// and a close result 2:1 one way or the other by the parity of game.id, so an even id in a
    /// close game favours the player. With no game the shares are 1:1; a status not listed keeps
    /// the previous shares.
    /// </summary>
    private void UpdateAvatarRatio()
    {
        if(game != null)
        {
            switch(game.runDifferenceStatus)
            {
                case DuelGameNormalData.RunDifferenceStatus.Win:
                    _playerCounter.ratio = 3;
                    _npcCounter.ratio = 0;
                    break;
                
                case DuelGameNormalData.RunDifferenceStatus.CloseWin:
                case DuelGameNormalData.RunDifferenceStatus.CloseLose:
                    if (game.id % 2 == 0)
                    {
                        _playerCounter.ratio = 2;
                        _npcCounter.ratio = 1;
                    } else
                    {
                        _playerCounter.ratio = 1;
                        _npcCounter.ratio = 2;
                    }
                    break;
                
                case DuelGameNormalData.RunDifferenceStatus.Lose:
                    _playerCounter.ratio = 0;
                    _npcCounter.ratio = 3;
                    break;
            }
        }else
        {
            _playerCounter.ratio = 1;
            _npcCounter.ratio = 1;
        }
    }

    /// <summary>
    /// Stores the game first, because avatar lookups during page setup read it.
    /// </summary>
    public void SetUp(DuelGameLargeData game)
    {
        this.game = game;

        SetUpAvatars(game.teamPlayers, game.npcPlayers);
        SetUpPanels(game.panels);
    }

    public void SetUpPanels(List<DuelGamePanelData> panelDatas)
    {
        // Sets the shared slide direction and starts with one empty page; index is 1-based, so the
        // first page gets 1.
        SlideObject.slideDirection = SlideObject.SlideDirection.Right;
        _comaPages.Clear();

        var page = ObjectUtil.CloneGameObject<ComaPage>(_comaPagePrefab, _comaPlayPanel.transform);
        _comaPages.Add(page);
        page.index = _comaPages.Count;

        foreach (var panel in panelDatas)
        {
            ComaPageDefinition definition = null;

            // No break, so if several definitions share an id the last one wins; panels without
            // any match are skipped.
            foreach (var df in _definitions)
            {
                if (panel.id == df.id)
                {
                    definition = df.definition;
                }
            }

            if (definition != null)
            {
                // CreatePage returns the page it ended on, so the next panel keeps filling that
                // page.
                page = CreatePage(page, definition, panel.caption);
            }
        }
    }
    public void SetUpAvatars(List<DuelGamePlayerData> players, List<DuelGamePlayerNpcData> npcs)
    {
        // Both rosters must hold at least one entry; otherwise only an error is logged and the
        // pitcher and fielder fields stay as they were.
        if (players.Count > 0 && npcs.Count > 0)
        {
            // Sorting is done in place on the caller's lists; after the pitching sort index 0
            // holds the highest pitchingPoint.
            SortList(players, npcs, FieldingPositionType.Pitcher);
            _playersPitcher = players[0];
            _npcsPitcher = npcs[0];

            // Fielders are copies in descending battingPoint order with the chosen pitcher
            // removed, so a roster of one leaves an empty fielder list.
            SortList(players, npcs, FieldingPositionType.Fielder);
            _playersFielders = new List<DuelGamePlayerData>(players);
            _npcsFielders = new List<DuelGamePlayerNpcData>(npcs);
            _playersFielders.Remove(_playersPitcher);
            _npcsFielders.Remove(_npcsPitcher);

        }
        else
        {
            Debug.LogError("投手不在");
        }

        _playerCounter.Reset();
        _npcCounter.Reset();
        UpdateAvatarRatio();
        
        // The mob pool is registered only once, however often avatars are set up.
        if (!Singleton<PoolingManager>.Instance.IsPooling<MobAvatarAnimation>())
        {
            Singleton<PoolingManager>.Instance.AddPoolingObject<MobAvatarAnimation>(_mobPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
        }
    }

    private bool _isWaitTap;

    /// <summary>
    /// Lays out one definition's comas across as many pages as needed. headIndex counts comas
    /// already placed: with three comas where the second reports that a new page is needed, that
    /// coma stays on the current page and the new page starts with head index 2 and page count 2.
    /// </summary>
    private ComaPage CreatePage(ComaPage page, ComaPageDefinition definition, string caption)
    {
        var pageCount = 1;
        var headIndex = 0;

        SetUpComaPage(page, definition, caption, pageCount, headIndex);

        foreach (var coma in definition.comas)
        {
            var needNewPage = page.SetUpComa(this, coma);
            ++headIndex;

            if (needNewPage)
            {
                pageCount++;

                page = ObjectUtil.CloneGameObject<ComaPage>(_comaPagePrefab, _comaPlayPanel.transform);
                _comaPages.Add(page);
                page.index = _comaPages.Count;

                SetUpComaPage(page, definition, caption, pageCount, headIndex);
            }
        }

        return page;
    }

    /// <summary>
    /// Copies the definition's caption and paging settings onto a page. The button name comes from
    /// nextPageButtonNames at pageCount - 1, so with a one-name array the second page falls back to
    /// Next.
    /// </summary>
    private void SetUpComaPage(ComaPage page, ComaPageDefinition definition, string caption, int pageCount, int comaHeadIndex)
    {
        page.caption = caption;
        page.captionDisplayComaIndex = definition.displayCaptionComaIndex;
        page.captionDisplayTime = definition.displayCaptionTime;

        page.comaHeadIndex = comaHeadIndex;
        page.showNextPage = definition.showNextPage;

        var index = pageCount - 1;
        if (definition.nextPageButtonNames != null && index < definition.nextPageButtonNames.Length)
        {
            page.nextButtonName = definition.nextPageButtonNames[index];
        }
        else
        {
            page.nextButtonName = ComaPageDefinition.NextPageButtonName.Next;
        }
    }

    public Coroutine Play()
    {
        HideCaption();

        _playerCounter.Reset();
        _npcCounter.Reset();
        UpdateAvatarRatio();

        return StartCoroutine(CoPlay());
    }
    /// <summary>
    /// Pages run strictly one after another; pages with no comas are hidden and skipped.
    /// </summary>
    public IEnumerator CoPlay()
    {
        foreach (var page in _comaPages)
        {
            if (page.comas.Count <= 0)
            {
                page.gameObject.SetActive(false);
                continue;
            }

            bool isPreLoadAsset = page.isPreLoadAsset;
            bool isPlay = true;

            if (isPreLoadAsset)
            {
                // Waits for any loading display already up to go away, plus one more frame, before
                // showing its own and starting the page's asset load.
                if (Singleton<LoadingManager>.Instance.IsDisplayingLoadings())
                {
                    while (Singleton<LoadingManager>.Instance.IsDisplayingLoadings())
                    {
                        yield return 0;
                    }

                    yield return 0;
                }

                Singleton<LoadingManager>.Instance.DisplayLoading();
                // Each wait here polls a local flag that the callback clears, yielding one frame
                // per check.
                page.LoadAsset(() => { isPlay = false; });

                while (isPlay)
                {
                    yield return 0;
                }

                Singleton<LoadingManager>.Instance.HideLoading();
            }
            else
            {
                // Without preloading, the page only needs Setup before it plays.
                page.Setup();
            }

            isPlay = true;
            page.Play(this, () => { isPlay = false; });

            while (isPlay)
            {
                yield return 0;
            }

            // Tap pages stay up until OnTapScreen ends the wait.
            if (page.showNextPage == ComaPageDefinition.ShowNextPageType.Tap)
            {
                yield return WaitForTap(page.nextButtonName);
            }

            isPlay = true;
            // SlideObject.Ready is called before each slide out.
            SlideObject.Ready();
            page.slide.SlideOut(() => { isPlay = false; }, 0.0f);

            while (isPlay)
            {
                yield return 0;
            }

            // Counters are not reset between pages; only the shares are recomputed, so the pick
            // cycle continues where the last page stopped.
            page.Release();
            page.gameObject.SetActive(false);
            UpdateAvatarRatio();
            yield return 0;

        }
    }

    public Coroutine WaitForTap(ComaPageDefinition.NextPageButtonName buttonName)
    {
        return StartCoroutine(CoWaitForTap(buttonName));
    }
    /// <summary>
    /// The button sprite name is built from the lowercased enum name, so Next gives tap_to_next.
    /// </summary>
    public IEnumerator CoWaitForTap(ComaPageDefinition.NextPageButtonName buttonName)
    {
        _isWaitTap = true;
        _tapButton.UpdateLabelSprite("tap_to_" + buttonName.ToString().ToLower());
        _tapButton.gameObject.SetActive(true);

        while (_isWaitTap)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Hides the button and clears the flag, which ends the CoWaitForTap loop at its next frame
    /// check.
    /// </summary>
    void OnTapScreen()
    {
        _tapButton.gameObject.SetActive(false);
        _isWaitTap = false;
    }

    public void ShowCaption(string caption)
    {
        _captionRoot.gameObject.SetActive(true);
        _captionRoot.Shake(20f, null, 0.1f);
        _captionLabel.text = caption;
    }

    public void HideCaption()
    {
        _captionRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Subtracting a from b sorts in descending order: points 50 and 70 put the 70 first. Positions
    /// other than fielder and pitcher compare equal.
    /// </summary>
    private void SortList(List<DuelGamePlayerData> players, List<DuelGamePlayerNpcData> npcs, FieldingPositionType positionType)
    {
        players.Sort((DuelGamePlayerData a, DuelGamePlayerData b) =>
        {
            if (positionType == FieldingPositionType.Fielder)
            {
                return b.battingPoint - a.battingPoint;
            }
            else if (positionType == FieldingPositionType.Pitcher)
            {
                return b.pitchingPoint - a.pitchingPoint;
            }

            return 0;
        });

        npcs.Sort((DuelGamePlayerNpcData a, DuelGamePlayerNpcData b) => {
            if (positionType == FieldingPositionType.Fielder)
            {
                return b.battingPoint - a.battingPoint;
            }
            else if (positionType == FieldingPositionType.Pitcher)
            {
                return b.pitchingPoint - a.pitchingPoint;
            }

            return 0;
        });
    }

    /// <summary>
    /// Picks a side by cycling through the shares: pickNumber is the combined count modulo the sum
    /// of ratios, and values below the player ratio choose the player. With 2:1, totals 0 and 1
    /// pick the player, 2 the NPC, then 3 the player again; with 3:0 the NPC is never picked.
    /// </summary>
    public DuelGamePlayerMinimumDataEntity GetOrderDuelPlayerEntity(FieldingPositionType positionType)
    {
        var totalUseCount = _playerCounter.useCount + _npcCounter.useCount;
        var pickNumber = totalUseCount % (_playerCounter.ratio + _npcCounter.ratio);

        var isNpc = false;

        if (pickNumber < _playerCounter.ratio)
        {
            isNpc = false;
        }
        else
        {
            isNpc = true;
        }

        return GetOrderDuelPlayerEntity(isNpc, positionType);
    }

    /// <summary>
    /// Advances that side's counter for either position. Fielders cycle through the sorted list, so
    /// with three fielders a use count of 4 picks index 1; the fielder list must not be empty, as
    /// the index is taken modulo its count. Any non-fielder position returns that side's pitcher.
    /// </summary>
    public DuelGamePlayerMinimumDataEntity GetOrderDuelPlayerEntity(bool isNpc, FieldingPositionType positionType)
    {
        var counter = isNpc ? _npcCounter : _playerCounter;

        var useCount = counter.useCount;
        counter.useCount++;

        if (positionType == FieldingPositionType.Fielder)
        {
            if (isNpc) return _npcsFielders[useCount % _npcsFielders.Count];
            else return _playersFielders[useCount % _playersFielders.Count];
        }
        else
        {
            if (isNpc) return _npcsPitcher;
            else return _playersPitcher;
        }
    }

    public BaseAvatarAnimation GetAvatar(TeamType teamType, FieldingPositionType positionType)
    {
        var entity = GetOrderDuelPlayerEntity(teamType == TeamType.Npc, positionType);
        return GetAvatarInternal(entity);
    }

    /// <summary>
    /// Picks by 1-based ranking without touching the counters: ranking 3 takes fielder index 2, an
    /// out-of-range ranking takes the first fielder, and an empty list leaves the entity null, so
    /// no avatar is built.
    /// </summary>
    public BaseAvatarAnimation GetAvatar(TeamType teamType, FieldingPositionType positionType, int ranking)
    {
        DuelGamePlayerMinimumDataEntity entity = null;
        var index = ranking - 1;

        if(positionType == FieldingPositionType.Pitcher && teamType == TeamType.Npc)
        {
            entity = _npcsPitcher;
        }else if (positionType == FieldingPositionType.Pitcher && teamType == TeamType.Player)
        {
            entity = _playersPitcher;
        }else
        {
            if (teamType == TeamType.Npc)
            {
                if(index >= 0 && index < _npcsFielders.Count)
                {
                    entity = _npcsFielders[index];
                }else if(_npcsFielders.Count > 0)
                {
                    entity = _npcsFielders[0];
                }
            }else
            {
                if(index >= 0 && index < _playersFielders.Count)
                {
                    entity = _playersFielders[index];
                }else if (_playersFielders.Count > 0)
                {
                    entity = _playersFielders[0];
                }
            }
        }

        return GetAvatarInternal(entity);
    }

    /// <summary>
    /// Translates winner or loser into player or NPC: after a win or close win the losing side is
    /// the NPC, after a loss or close loss the winning side is; any other status treats both sides
    /// as the player.
    /// </summary>
    public BaseAvatarAnimation GetAvatar(TeamSide teamSide, FieldingPositionType positionType, int ranking)
    {
        var isNpc = false;

        switch (game.runDifferenceStatus)
        {
            case DuelGameNormalData.RunDifferenceStatus.Win:
            case DuelGameNormalData.RunDifferenceStatus.CloseWin:
                if (teamSide != TeamSide.WinTeam) isNpc = true;
                break;
            case DuelGameNormalData.RunDifferenceStatus.Lose:
            case DuelGameNormalData.RunDifferenceStatus.CloseLose:
                if (teamSide == TeamSide.WinTeam) isNpc = true;
                break;
        }

        return GetAvatar(isNpc ? TeamType.Npc : TeamType.Player, positionType, ranking);
    }

    public BaseAvatarAnimation GetAvatar(TeamSide teamSide, FieldingPositionType positionType)
    {
        var isNpc = false;

        switch (game.runDifferenceStatus)
        {
            case DuelGameNormalData.RunDifferenceStatus.Win:
            case DuelGameNormalData.RunDifferenceStatus.CloseWin:
                if (teamSide != TeamSide.WinTeam) isNpc = true;
                break;
            case DuelGameNormalData.RunDifferenceStatus.Lose:
            case DuelGameNormalData.RunDifferenceStatus.CloseLose:
                if (teamSide == TeamSide.WinTeam) isNpc = true;
                break;
        }

        return GetAvatar(isNpc ? TeamType.Npc : TeamType.Player, positionType);
    }

    /// <summary>
    /// Lets the usage ratio decide the side.
    /// </summary>
    public BaseAvatarAnimation GetAvatar(FieldingPositionType positionType)
    {
        var entity = GetOrderDuelPlayerEntity(positionType);
        return GetAvatarInternal(entity);
    }
    
    /// <summary>
    /// Builds the pooled animation matching the entity's type; a null or unrecognised entity yields
    /// null and nothing is tracked. Built avatars take the controller's layer.
    /// </summary>
    public BaseAvatarAnimation GetAvatarInternal(DuelGamePlayerMinimumDataEntity entity)
    {
        BaseAvatarAnimation avatar = null;

        if (entity is DuelGamePlayerNpcData)
        {
            var npc = entity as DuelGamePlayerNpcData;

            if (npc != null)
            {
                avatar = GetNpcAvatarAnimation(npc);
            }
        }
        else if (entity is DuelGamePlayerData)
        {
            var player = entity as DuelGamePlayerData;
            avatar = GetPlayerAvatarAnimation(player);
        }

        if(avatar != null)
        {
            NGUITools.SetLayer(avatar.gameObject, gameObject.layer);
            _avatars.Add(avatar);
        }

        return avatar;
    }

    /// <summary>
    /// Takes a pooled animation, loads the player's animation data and starts it standing.
    /// </summary>
    private PlayerAvatarAnimation GetPlayerAvatarAnimation(DuelGamePlayerData playerData)
    {
        var animation = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        animation.SetUp(playerData.GetAnimation(), null);
        animation.Play(PlayerAvatarAnimation.AnimationName.Stand);

        return animation;
    }

    private NpcAvatarAnimation GetNpcAvatarAnimation(DuelGamePlayerNpcData npcData)
    {
        var animation = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
        animation.SetUp(npcData.GetAnimation(), null);
        animation.Play(NpcAvatarAnimation.AnimationName.Stand);

        return animation;
    }

    /// <summary>
    /// Format runs Release before the base Format.
    /// </summary>
    public override void Format()
    {
        Release();
        base.Format();
    }

    /// <summary>
    /// Only resets layers and releases pages; returning avatars to the pool is left to
    /// ComaAnimeBase.Format, and the page list itself is kept.
    /// </summary>
    public void Release()
    {
        foreach(var avatar in _avatars)
        {
            NGUITools.SetLayer(avatar.gameObject, 0);
        }

        _avatars.Clear();

        foreach (var coma in _comaPages)
        {
            coma.Release();
        }
    }
}
