/*
 * Shows which bench players' skills fired for one team side. A panel slides in, the bench avatars
 * cheer, and each skill name plays in turn with its avatar name, ending with a count of further
 * players. Callers run Setup and SetupPlayerAvatars, Show to slide in, and Play to step through
 * the skills. Hide or SlideOut then puts the avatars back and slides the panel away. isPlaying is
 * true while Play, Hide or SlideOut runs, and isPlayedOneItem is a handshake that pauses between
 * skills in one-by-one mode.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BenchWipeAnimation : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// Selects whether the bench backgrounds are mirrored and which way avatars face: FrontRight
    /// for MyTeam, FrontLeft for EnemyTeam.
    /// </summary>
    public enum Side
    {
        MyTeam,
        EnemyTeam
    }

    public delegate void OnCompleteDelegate();

    /// <summary>
    /// One skill shown in the wipe; userId is matched against player.user.id when Sort ranks the
    /// players.
    /// </summary>
    public class BenchSkillParam
    {
        public string avatarMame;

        public int skillLevel;

        public string skillName;

        public bool weatherBoosted;

        public SkillDirectType directType;

        public long userId;

        public long playerId;

        public BenchSkillParam(string avatarName, int skillLevel, string skillName, bool weatherBoosted, SkillDirectType directType, long userId, long playerId)
        {
            avatarMame = avatarName;
            this.skillLevel = skillLevel;
            this.skillName = skillName;
            this.weatherBoosted = weatherBoosted;
            this.directType = directType;
            this.userId = userId;
            this.playerId = playerId;
        }
    }

    [SerializeField]
    private Side   _side;

    [SerializeField]
    private UseSkillName _useSkillName;

    [SerializeField]
    private SlideInOutObject _slideInOut;

    [SerializeField]
    private UILabel _avatarNameLabel;

    [SerializeField]
    private UILabel _remainCountLabel;

    [SerializeField]
    private UILabel _remainPeopleLabel;

    [SerializeField]
    private UILabel _remainDescription;

    [SerializeField]
    private UISprite _benchBgBack;

    [SerializeField]
    private UISprite _benchBgFront;

    [SerializeField]
    private UISprite _balloonSprite;

    [SerializeField]
    private UILabel _balloonLabel;

    [SerializeField]
    private GameObject _dataContainer;

    [SerializeField]
    private List<RestoreableAvatarContainer> _avatarsRoots;

    /// <summary>
    /// Set by Setup and read by CoPlayAnimation, so Setup must run before Play.
    /// </summary>
    private List<BenchSkillParam>            _paramList;
    /// <summary>
    /// Number of further players; when above zero it is shown together with the last skill.
    /// </summary>
    private int                              _remainCount;

    /// <summary>
    /// True from a call to Play, Hide or SlideOut until that animation finishes, so callers can
    /// poll it to wait.
    /// </summary>
    public bool isPlaying { get; set; }

    /// <summary>
    /// Set true by CoPlayAnimation before each skill after the first in one-by-one mode; the
    /// coroutine then waits until something clears it.
    /// </summary>
    public bool isPlayedOneItem { get; set; }

    public override void Awake()
    {
        base.Awake();

        isPlaying = false;
        isPlayedOneItem = false;
        // as the prefab file filled: the slide and the bench's two backgrounds
        if (_slideInOut == null) { _slideInOut = NGUITools.AddChild<SlideInOutObject>(gameObject); _benchBgBack = NGUITools.AddChild<UISprite>(gameObject); _benchBgFront = NGUITools.AddChild<UISprite>(gameObject); }
        // Leaves the panel slid out until Show is called.
        _slideInOut.SlideOut(true);

        ResetObject();
    }

    /// <summary>
    /// The enemy side mirrors both bench backgrounds horizontally with an x scale of -1; my side
    /// uses unit scale.
    /// </summary>
    private void ResetObject() {
        if (_side == Side.EnemyTeam) {
            _benchBgBack.transform.localScale = new Vector3(-1f, 1f, 1f);
            _benchBgFront.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            _benchBgBack.transform.localScale = Vector3.one;
            _benchBgFront.transform.localScale = Vector3.one;
        }

    }

    /// <summary>
    /// Places the ranked players' avatars into the _avatarsRoots slots in order and makes each one
    /// cheer in the team's facing direction. A player whose avatar is null takes no slot, and
    /// players beyond the slot count are skipped; for example, 5 players and 3 slots fill the slots
    /// with the first three in Sort order. Every player needs an entry under playerId in
    /// avatarDictinary, or the indexer throws.
    /// </summary>
    public void SetupPlayerAvatars(List<GamePlayerData> players, List<BenchSkillParam> benchSkillList, Dictionary<long, PlayerAvatarAnimation> avatarDictinary)
    {
        var direction = BaseAvatarAnimation.Direction.FrontRight;

        if (_side == Side.EnemyTeam){
            direction = BaseAvatarAnimation.Direction.FrontLeft;
        }

        var avatarIndex = 0;

        // Sort reorders the players list in place, so the caller's list changes too.
        var sortedPlayers = Sort(players, benchSkillList);

        foreach(var player in sortedPlayers) {

            var avatar = avatarDictinary[player.playerId];

            if(avatar != null && avatarIndex < _avatarsRoots.Count)
            {
                var avatarsRoot = _avatarsRoots[avatarIndex];

                if (avatarsRoot.playerAvatar != null)
                {
                    // A slot that holds a different avatar restores that avatar first, so it is
                    // not left attached to the slot.
                    if (!avatarsRoot.playerAvatar.Equals(avatar))
                    {
                        avatarsRoot.PlayerAvatarRestore();
                        avatarsRoot.playerAvatar = avatar;
                    }
                }
                else
                {
                    avatarsRoot.playerAvatar = avatar;
                }

                avatar.Play(PlayerAvatarAnimation.AnimationName.Yell, direction);
                avatarIndex++;
            }
        }
    }

    /// <summary>
    /// Stores the skills and remaining count, and hides the count labels and the data until Play
    /// shows them.
    /// </summary>
    public void Setup(List<BenchSkillParam> paramList, int remainCount)
    {
        _paramList = paramList;
        _remainCount = remainCount;

        _remainCountLabel.gameObject.SetActive(false);
        _remainPeopleLabel.gameObject.SetActive(false);
        _remainDescription.gameObject.SetActive(false);

        _dataContainer.SetActive(false);
    }

    /// <summary>
    /// The optional callback runs once the slide-in has finished.
    /// </summary>
    public void Show(OnCompleteDelegate onCompleteDelegate = null)
    {
        _slideInOut.SlideIn(false, () =>
        {
            if (onCompleteDelegate != null)
            {
                onCompleteDelegate();
            }
        });
    }

    public void Play(bool isPlayOneByOne = false)
    {
        isPlaying = true;
        StartCoroutine(CoPlayAnimation(isPlayOneByOne));
    }

    private IEnumerator CoPlayAnimation(bool isPlayOneByOne)
    {
        _dataContainer.SetActive(true);

        for (var i = 0; i < _paramList.Count; i++)
        {
            // In one-by-one mode, each skill after the first waits here until isPlayedOneItem is
            // cleared from outside, so the caller decides when the next one plays.
            if (i > 0 && isPlayOneByOne)
            {
                isPlayedOneItem = true;

                while (isPlayedOneItem) { 
                    yield return 0;
                }
            }

            var playNames = true;

            // マイナスは空振りスキルなので時間がかかるので表示しない
            if (_paramList[i].directType != SkillDirectType.MultiMinus)
            {
                _useSkillName.side = _side;
                _useSkillName.directType = _paramList[i].directType;
                _useSkillName.Play(_paramList[i].skillName, _paramList[i].weatherBoosted, () => { playNames = false; }, 0.4f);
            }
            else
            {
                playNames = false;
            }


            _avatarNameLabel.text     = _paramList[i].avatarMame;

            // Only the last skill shows the remaining-player labels, with _remainCount inserted
            // into the localized text.
            if (i == _paramList.Count - 1)
            {
                if (_remainCount > 0)
                {
                    _remainCountLabel.text = string.Format(Localization.instance.Get("game_bench_wipe_animation_other_player"), _remainCount.ToString());
                    _remainCountLabel.gameObject.SetActive(true);
                    _remainPeopleLabel.gameObject.SetActive(true);
                    _remainDescription.gameObject.SetActive(true);
                }
                else
                {
                    _remainCountLabel.gameObject.SetActive(false);
                    _remainPeopleLabel.gameObject.SetActive(false);
                    _remainDescription.gameObject.SetActive(false);
                }
            }

            // Waits until the skill name's completion callback fires; for MultiMinus, playNames is
            // already false, so no wait happens.
            while (playNames)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // With an empty list the loop is skipped, and only this pause runs before isPlaying
        // clears.
        yield return new WaitForSeconds(0.2f);

        isPlaying = false;
    }

    public void SkillNameHide(System.Action callback = null, float duration = 0.3f)
    {
        _useSkillName.Hide(callback, duration);
    }

    /// <summary>
    /// Slides the panel out. Once it is out, every occupied slot's avatar is returned to standing,
    /// stopped, has its bone animation released and is restored to its container, and then
    /// isPlaying clears.
    /// </summary>
    public void SlideOut()
    {
        var avatarDirection = BaseAvatarAnimation.Direction.FrontRight;

        if (_side == Side.EnemyTeam)
        {
            avatarDirection = BaseAvatarAnimation.Direction.FrontLeft;
        }

        isPlaying = true;
        _slideInOut.SlideOut(false, () =>
        {
            foreach (var avatarContainer in _avatarsRoots)
            {
                if (avatarContainer != null && avatarContainer.playerAvatar != null)
                {
                    avatarContainer.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand, avatarDirection);
                    avatarContainer.playerAvatar.Stop();
                    avatarContainer.playerAvatar.ReleaseBoneAnimation();
                    avatarContainer.PlayerAvatarRestore();
                }
            }

            isPlaying = false;
        });
    }

    public void Hide()
    {
        isPlaying = true;
        StartCoroutine(CoHideAnimation());
    }

    /// <summary>
    /// Hides the skill name over 0.3 seconds, waits the same time, then slides out. isPlaying stays
    /// true through the whole sequence because SlideOut sets it again.
    /// </summary>
    private IEnumerator CoHideAnimation()
    {
        _useSkillName.Hide(null, 0.3f);

        yield return new WaitForSeconds(0.3f);

        SlideOut();
    }

    /// <summary>
    /// Ranks players in place and returns the same list. Players without a participatedOrderNumber
    /// come first, because false sorts before true. Ties are broken by more skills, then by higher
    /// total skillLevel, then by the most recent lastAccessedAt. For example, two players with two
    /// skills each at levels 3+4 and 5+1 order as the total of 7 before 6.
    /// </summary>
    private static List<GamePlayerData> Sort(List<GamePlayerData> players, List<BenchSkillParam> benchSkillList)
    {
        var skillList = new Dictionary<long, List<BenchSkillParam>>();

        foreach (var player in players)
        {
            // Dictionary.Add throws if two players share a user id.
            skillList.Add(player.user.id, benchSkillList.FindAll(m => m.userId == player.user.id));
        }

        players.Sort((a, b) =>
        {
            int result = a.participatedOrderNumber.HasValue.CompareTo(b.participatedOrderNumber.HasValue);
            if (result != 0)
            {
                return result;
            }

            // スキル数の降順
            var skillCountB = skillList[a.user.id].Count;
            result = skillList[b.user.id].Count.CompareTo(skillCountB);
            if (result != 0)
            {
                return result;
            }

            // スキルレベル（スキル数が同じだった場合に参照）
            var skillsA = skillList[a.user.id];
            var skillsB = skillList[b.user.id];

            int totalLevelA = 0;
            int totalLevelB = 0;

            for (int i = 0; i < skillsA.Count; i++)
            {
                var skill = skillsA[i];
                totalLevelA += skill.skillLevel;
            }

            for (int i = 0; i < skillsB.Count; i++)
            {
                var skill = skillsB[i];
                totalLevelB += skill.skillLevel;
            }

            result = totalLevelB.CompareTo(totalLevelA);
            if (result != 0)
            {
                return result;
            }

            // 最近ログインした順
            result = b.user.lastAccessedAt.CompareTo(a.user.lastAccessedAt);
            return result;
        });

        return players;
    }
}
