/*
 * Holds the lifecycle shared by the talk scenes. InitWithParam stores the parameter. StartScene
 * runs onStartScene, shows the shield if requested and starts the talk. When the talk ends,
 * OnTalkComplete fires onTalkComplete and removes the scene if closeType is Auto. onComplete fires
 * later, from Format, just before the parameter is cleared.
 */
using UnityEngine;

public class TalkSceneBase : SceneRoot
{
    public class TalkSceneParam
    {
        public Obtero.Models.Data.StoryData story;
        public TalkBase.TalkCompleteDelegate onComplete;
        public TalkBase.CompleteType talkCompleteType;
        public TalkBase.TalkCompleteDelegate onTalkComplete;
        public CloseType closeType;
        public Obtero.Models.Data.PlayerMinimumData companionPlayer;
        public bool shield;
        public Background background;
        public TalkBase.TalkStartDelegate onStartScene;
    }

    /// <summary>
    /// TalkScene uses each value's integer as an index into its background sprite names.
    /// </summary>
    public enum Background
    {
        Default,
        Carpenter,
        SnowBallFight,
        Sunset,
        Dungeon
    }

    public enum CloseType
    {
        Auto,
        Manual
    }

    [SerializeField]
    protected TalkBase _talk;

    /// <summary>
    /// Null until InitWithParam; each method below checks it before use.
    /// </summary>
    protected TalkSceneParam _sceneParam;

    public override void InitWithParam(object sceneParam)
    {
        _sceneParam = (TalkSceneParam) sceneParam;
    }

    public override void StartScene()
    {
        base.StartScene();

        if (_sceneParam != null && _sceneParam.onStartScene != null)
        {
            _sceneParam.onStartScene();
        }

        if (_sceneParam != null && _sceneParam.shield)
        {
            DisplayShield();
        }

        TalkPlay();
    }

    protected virtual void DisplayShield()
    {
        ShieldManager.Instance.DisplayWindowShield();
    }

    protected virtual void HideShield()
    {
        ShieldManager.Instance.HideWindowShield();
    }

    public override void Remove(bool isChangeScene = false)
    {
        if (_sceneParam != null && _sceneParam.shield)
        {
            HideShield();
        }

        base.Remove(isChangeScene);
    }

    protected virtual void TalkPlay()
    {
        if (_sceneParam == null || _sceneParam.story == null)
        {
            // A missing story goes straight to completion, so an Auto scene still closes instead
            // of staying open.
            Debug.LogError("no story");
            OnTalkComplete();
            return;
        }

        if (Obtero.Models.Data.MyUserData.Instance.mainPlayer != null)
        {
            _talk.SetUp(Obtero.Models.Data.MyUserData.Instance.mainPlayer.name);
        }

        // OnTalkComplete is passed as the callback, so a subclass override runs when the story
        // ends.
        _talk.TalkPlay(_sceneParam.story, OnTalkComplete, _sceneParam.talkCompleteType,
                       _sceneParam.companionPlayer);
    }

    protected virtual void OnTalkComplete()
    {
        if (_sceneParam == null)
        {
            return;
        }

        if (_sceneParam.onTalkComplete != null)
        {
            _sceneParam.onTalkComplete();
        }

        if (_sceneParam.closeType == CloseType.Auto)
        {
            Remove();
        }
    }

    public override void Format()
    {
        // onComplete fires before _sceneParam is cleared, and base.Format runs last.
        if (_sceneParam != null && _sceneParam.onComplete != null)
        {
            _sceneParam.onComplete();
        }

        _sceneParam = null;
        base.Format();
    }
}
