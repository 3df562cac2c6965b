/*
 * Shows one entry of the timeline list. The entry's data is a ListItemParam subclass that records
 * who spoke (avatar, NPC, cutie or nobody), what happened (message, stamp, real condition or wave
 * execute), which side the entry sits on and which team it belongs to. SetUp picks a container
 * prefab by the action's type from the left or right set and clones it under _containerRoot. It
 * then clones any requested option effects under that container and hands everything to the
 * container's SetParam. UpdateParam, CoPlayAddAnimation, SetAlpha and collider all work through
 * the container SetUp built, so SetUp must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Service;

public class TimelineListItem : ListItemBase {
    /// <summary>
    /// Values are used directly as indexes into _optionEffects, and SetUp skips any value at or
    /// past that array's length.
    /// </summary>
    public enum OptionEffectIndex {
        MyTeamSkill = 0,
        EnemySkill = 1
    }

    /// <summary>
    /// Values index _containersLeft and _containersRight, so both arrays must hold the containers
    /// in this order, which is the order the Awake fallback loads them in.
    /// </summary>
    public enum ContainerIndex {
        Comment = 0,
        Stamp = 1,
        RealCondition = 2,
        WaveExecute = 3
    }

    public enum Team {
        Player = 0,
        Enemy = 1
    }

    public enum Speaker {
        None = 0,
        Avatar = 1,
        Npc = 2,
        Cutie = 3,
    }

    public delegate void OnListItemEventDelegate(TimelineListItemParam param);
    public delegate void TimelineCallback();

    /// <summary>
    /// -1 marks that no container has been built yet; SetUp returns early when the incoming param
    /// has the same seqNumber, so setting up the same entry again keeps the existing visuals even
    /// if its other fields changed.
    /// </summary>
    private long seqNumber = -1;

    /// <summary>
    /// Subclasses set sender id, order and position only through this constructor, and the
    /// protected setters keep them fixed for outside callers.
    /// </summary>
    public abstract class CharacterParamBase {
        public CharacterParamBase(long senderId, int order = 0, DefencePosition position = DefencePosition.None) {
            this.senderId = senderId;
            this.order = order;
            this.position = position;
        }

        /// <summary>
        /// セリフの発信者がImageTextに出す名前
        /// </summary>
        /// <returns>The sender name.</returns>
        public abstract string GetSenderName();

        public long senderId { get; protected set; }
        public int order { get; protected set; }
        public DefencePosition position { get; protected set; }
    }

    public class AvatarParam : CharacterParamBase {
        public string senderName = string.Empty;
        public bool isFarm = false;
        public UIAtlas faceAtlas = null;
        public BaseAvatarAnimation.Face animationFace { get; protected set; }
        public PlayerAvatarAnimationData animationData = null;
        public OnListItemEventDelegate onClickFaceIcon = null;//表情アイコンが押された時に実行されるデリゲート

        public AvatarParam(long senderId, string senderName, BaseAvatarAnimation.Face animationFace, int order = 0, DefencePosition position = DefencePosition.None, bool isFarm = false) : base(senderId, order, position) {
            this.senderName = senderName;
            this.animationFace = animationFace;
            this.isFarm = isFarm;
        }

        public override string GetSenderName() {
            return senderName;
        }
    }

    public class CutieParam : CharacterParamBase {
        public CutieParam(long senderId) : base(senderId) { }

        /// <summary>
        /// Looks the cutie up in master data on each call, and falls back to a localized
        /// placeholder name when no record exists for senderId.
        /// </summary>
        public override string GetSenderName() {
            CutieData cutieData = MasterDataManager.GetCutie(senderId);
            return cutieData != null ? cutieData.name : Localization.instance.Get("timeline_empty_cutie_name");
        }
    }

    public class NpcParam : CharacterParamBase {
        public NpcParam(long senderId) : base(senderId) { }

        public override string GetSenderName() {
            // The long sender id is narrowed to int for the NPC lookup, and a missing record
            // yields a localized placeholder.
            NpcData npcData = MasterDataManager.GetNpc((int)senderId);
            return npcData != null ? npcData.name : Localization.instance.Get("timeline_empty_npc_name");
        }
    }

    /// <summary>
    /// Used for entries with no speaker: sender id 0 and an empty display name.
    /// </summary>
    public class NoneCharacterParam : CharacterParamBase {
        public NoneCharacterParam() : base(0) { }
        public override string GetSenderName() {
            return string.Empty;
        }
    }

    public class ActionParamBase {
        public ActionParamBase() { }
    }

    public class MessageActionParam : ActionParamBase {
        public string message = string.Empty;
        public string spriteAnimNamePrefix = null;
        /// <summary>
        /// The constructor always assigns backgroundNumber, so this initializer is replaced (its
        /// default argument is 0); buttonNumber is never set by the constructor and stays 1.
        /// </summary>
        public int backgroundNumber = 1;
        public int buttonNumber = 1;
        public OnListItemEventDelegate onClickButton = null;//ボタンが押された時に実行されるデリゲート

        private WeatherAttribute _weatherAttribute = WeatherAttribute.None;//戦略ゲーム用の天気パラメータ
        public SkillData skillData = null;
        public int phase = 0;
        public int actionType = 0;
        public MessageActionParam(string message, string spriteAnimNamePrefix = null, int backgroundNumber = 0,
                                  WeatherAttribute weatherAttribute = WeatherAttribute.None,
                                  SkillData skillData = null, int phase = 0, int actionType = 0) {
            this.message = message;
            this.spriteAnimNamePrefix = spriteAnimNamePrefix;
            this.backgroundNumber = backgroundNumber;
            this.weatherAttribute = weatherAttribute;
            this.skillData = skillData;
            this.phase = phase;
            this.actionType = actionType;
        }

        /// <summary>
        /// Both reading and writing pass through Weather.GetFeatureSwitchAppliedValue, and the
        /// constructor assigns through this setter, so the stored value is already filtered and is
        /// filtered again on read.
        /// </summary>
        public WeatherAttribute weatherAttribute {
            get {
                return Weather.GetFeatureSwitchAppliedValue(_weatherAttribute);
            }

            set {
                _weatherAttribute = Weather.GetFeatureSwitchAppliedValue(value);
            }
        }

        /// <summary>
        /// Returns true only for a UseSkill action with a weather attribute, and then only during
        /// the in-game tutorial or when the attribute equals the current session's weather;
        /// TimelineListItemPartsFace uses it to switch the brave effect.
        /// </summary>
        public bool UsedSkillMatchedToGameWehather() {
            //天気属性なしはfalse
            if (GameActionType.UseSkill != (GameActionType)this.actionType || WeatherAttribute.None == weatherAttribute) {
                return false;
            }

            //チュートリアル
            if (MyUserData.Instance.IsInGameTutorial()) {
                return true;
            }
            else {
                //天気差分比較
                GameData gameData = GameServiceGenerated.New().GetState().GetInSessionGameCheckTime();
                if (weatherAttribute != gameData.weatherAttribute) {
                    return false;
                }
            }

            return true;
        }
    }

    public class StampActionParam : ActionParamBase {
        public int stampId = 0;
        public StampActionParam(int stampId) {
            this.stampId = stampId;
        }
    }

    public class RealConditionActionParam : ActionParamBase {
        public string message = string.Empty;
        public RealConditionActionParam(string message) {
            this.message = message;
        }
    }

    public class WaveExecuteActionParam : ActionParamBase {
        public string message = string.Empty;
        public WaveExecuteActionParam(string message) {
            this.message = message;
        }
    }

    /// <summary>
    /// Each public constructor takes a different character type, chains to the private one, then
    /// sets speaker to match, so speaker always agrees with the runtime type of characterParam;
    /// TimelineListItemPartsFace relies on this when it casts to AvatarParam. No constructor sets
    /// effects, so it stays null unless assigned.
    /// </summary>
    public class TimelineListItemParam : ListItemParam {
        public TimelineListItemParam(long seqNumber, AvatarParam avatarParam, ActionParamBase actionParam,
                                     DateTime dateTime, bool isLeft, Team team, object valReturnWhenClick)
                : this(seqNumber, actionParam, dateTime, isLeft, team, valReturnWhenClick) {
            this.characterParam = avatarParam;
            this.speaker = Speaker.Avatar;
        }

        public TimelineListItemParam(long seqNumber, NpcParam npcParam, ActionParamBase actionParam,
                                     DateTime dateTime, bool isLeft, Team team, object valReturnWhenClick)
                : this(seqNumber, actionParam, dateTime, isLeft, team, valReturnWhenClick) {
            this.characterParam = npcParam;
            this.speaker = Speaker.Npc;
        }

        public TimelineListItemParam(long seqNumber, CutieParam cutieParam, ActionParamBase actionParam,
                                     DateTime dateTime, bool isLeft, Team team, object valReturnWhenClick)
                : this(seqNumber, actionParam, dateTime, isLeft, team, valReturnWhenClick) {
            this.characterParam = cutieParam;
            this.speaker = Speaker.Cutie;
        }

        public TimelineListItemParam(long seqNumber, NoneCharacterParam characterParam, ActionParamBase actionParam,
                                    DateTime dateTime, bool isLeft, Team team, object valReturnWhenClick)
                : this(seqNumber, actionParam, dateTime, isLeft, team, valReturnWhenClick) {
            this.characterParam = characterParam;
            this.speaker = Speaker.None;
        }


        TimelineListItemParam(long seqNumber, ActionParamBase actionParam,
                              DateTime dateTime, bool isLeft, Team team, object valReturnWhenClick) :
                              base(valReturnWhenClick, null) {
            this.seqNumber = seqNumber;
            this.dateTime = dateTime;
            this.isLeft = isLeft;
            this.team = team;
            this.actionParam = actionParam;
        }

        public CharacterParamBase characterParam { get; set; }
        public ActionParamBase actionParam { get; set; }
        public long seqNumber { get; set; }
        public DateTime dateTime { get; set; }
        public bool isLeft { get; set; }
        public Team team { get; set; }
        public Speaker speaker { get; set; }
        public List<OptionEffectIndex> effects { get; set; }
    }

    [UnityEngine.SerializeField]
    UnityEngine.Transform _containerRoot = null;
    [UnityEngine.SerializeField]
    TimelineListItemPartsContainer[] _containersLeft = new TimelineListItemPartsContainer[0];
    [UnityEngine.SerializeField]
    TimelineListItemPartsContainer[] _containersRight = new TimelineListItemPartsContainer[0];
    [UnityEngine.SerializeField]
    TimelineListItemPartsBase[] _optionEffects = new TimelineListItemPartsBase[0];
    TimelineListItemParam _param;
    TimelineListItemPartsContainer _current = null;

    public override void Awake() {
        // The scene file's item held, on both sides, a container prefab a kind (comment, stamp, real condition, wave execute) with its parts.
        if (_containersLeft.Length == 0) _containersLeft = _containersRight = Array.ConvertAll(new[] { "Message", "Stamp", "RealCondition", "WaveExecute" }, kind => {
            UnityEngine.GameObject parts = UnityEngine.Resources.Load<UnityEngine.GameObject>("TimelineListItemParts" + kind);
            return parts.GetComponent<TimelineListItemPartsContainer>() != null ? parts.GetComponent<TimelineListItemPartsContainer>() : parts.AddComponent<TimelineListItemPartsContainer>(); });
        base.Awake();
    }

    public TimelineListItemParam param {
        get { return this._param; }
    }

    public TimelineListItemPartsContainer current {
        get { return this._current; }
    }

    /// <summary>
    /// Reads from the current container, so it throws NullReferenceException until SetUp has built
    /// one.
    /// </summary>
    public override UnityEngine.Collider collider {
        get { return _current.collider; }
    }

    public override void SetUp(ListItemParam listItemParam) {
        SetUp(listItemParam, 1f);
    }

    /// <summary>
    /// A param that is not a TimelineListItemParam fails the cast with InvalidCastException, while
    /// a null param passes the cast and returns without building anything.
    /// </summary>
    public void SetUp(ListItemParam listItemParam, float startupAlpha) {
        base.SetUp(listItemParam);
        _param = (TimelineListItemParam)listItemParam;

        if (_param == null || seqNumber == _param.seqNumber) {
            return;
        }

        seqNumber = _param.seqNumber;

        // Only one container exists at a time; Unity destroys the old object at the end of the
        // frame, and its cloned option effects go with it as children.
        if (_current != null) {
            UnityEngine.GameObject.Destroy(_current.gameObject);
            _current = null;
        }

        List<TimelineListItemPartsBase> effects = new List<TimelineListItemPartsBase>();
        // isLeft selects which prefab set is used; with the Awake fallback both sets are the same
        // array.
        TimelineListItemPartsContainer[] containers = _param.isLeft ? _containersLeft : _containersRight;

        ContainerIndex index = ContainerIndex.Comment;
        if (_param.actionParam is MessageActionParam) {
            index = ContainerIndex.Comment;
        } else if (_param.actionParam is StampActionParam) {
            index = ContainerIndex.Stamp;
        } else if (_param.actionParam is RealConditionActionParam) {
            index = ContainerIndex.RealCondition;
        } else if (_param.actionParam is WaveExecuteActionParam) {
            index = ContainerIndex.WaveExecute;
        } else {
            // Reached for an unknown action type after the old container is gone and seqNumber is
            // updated, so the item stays empty and a later SetUp with the same seqNumber does not
            // retry.
            return; // ありえない
        }

        // Assumes the chosen array holds at least four containers, one per ContainerIndex.
        TimelineListItemPartsContainer container = containers[(int)index];
        _current = container.CloneGameObject<TimelineListItemPartsContainer>(_containerRoot);
        if (param.effects != null) {
            foreach (OptionEffectIndex i in param.effects) {
                // Unknown effect values are skipped, and duplicate values each get their own
                // clone, parented to the container so they move and die with it.
                if ((int)i < _optionEffects.Length) {
                    TimelineListItemPartsBase effect = _optionEffects[(int)i].CloneGameObject<TimelineListItemPartsBase>(_current.transform);
                    effects.Add(effect);
                }
            }
        }

        // The container passes the param to its parts and options, then resizes its widget and
        // collider to the tallest of them.
        _current.SetParam(this, _param, effects.ToArray());
        // The plain SetUp overload passes 1, making the new container fully visible.
        SetAlpha(startupAlpha);
    }

    /// <summary>
    /// Forwards to the container's parts and options; it throws if no container exists, for example
    /// after an unknown action type.
    /// </summary>
    public void UpdateParam() {
        _current.UpdateParam(_param);
    }

    /// <summary>
    /// Plays the sound, then seeks the container with the elapsed time once per frame while any
    /// part reports it is still animating; time starts at 0 and grows by deltaTime, e.g. about
    /// 0.0167 after one frame at 60 fps.
    /// </summary>
    public IEnumerator CoPlayAddAnimation(TimelineCallback callBack) {
        float time = 0.0f;

        SoundManager.Instance.PlaySE(SeId.TimelineComment, 0);

        if (_current != null && _current.PlayAddAnimation(time)) {
            do {
                yield return null;
                time += UnityEngine.Time.deltaTime;
            } while (_current.PlayAddAnimation(time));
        }

        // The extra frame means the callback always runs at least one frame later, even when
        // nothing animates. TimelineListController waits for this callback before it starts its
        // next queued task.
        yield return null;

        if (callBack != null) {
            callBack();
        }
    }

    /// <summary>
    /// Does nothing while no container exists, so an alpha set before a successful SetUp is lost.
    /// </summary>
    public void SetAlpha(float alpha) {
        if (_current != null) {
            _current.widget.alpha = alpha;
        }
    }
}
