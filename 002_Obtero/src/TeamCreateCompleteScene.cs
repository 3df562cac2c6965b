/*
 * Runs the last step of team creation. Init reads the select scene's afterCreate choice (normal or
 * viral) and sets both the completion text and the scene the next button opens. When the select
 * scene is not loaded, it falls back to the normal path. On start, the shared parent scene plays
 * the completion line with a joyful expression. Both next and back drop one history entry first,
 * but only when the normal path was chosen.
 */
using Beltelio;
using System;
using UnityEngine;

/// <summary>
/// チーム作成完了シーン
/// </summary>
public class TeamCreateCompleteScene : TeamCreateSceneBase
{
    [SerializeField]
    private UILabel _completeLabel;

    private Type _nextSceneType;

    public override void Awake()
    {
        base.Awake();
        // The scene file wired the next button's tap.
        WireTaps("OnTapNext");
    }

    public override void Init()
    {
        base.Init();
        var scene = SceneManager.Instance.GetScene<TeamCreateSelectScene>();

        if (scene != null)
        {
            // An afterCreate value with no case here leaves the label and _nextSceneType
            // untouched, so on a first Init _nextSceneType stays null.
            switch (scene.afterCreate)
            {
                case TeamCreateSelectScene.AfterCreate.Normal:
                    _completeLabel.text = Localization.instance.Get("team_create_after_normal");
                    _nextSceneType = typeof(LeaderTopScene);
                    break;
                case TeamCreateSelectScene.AfterCreate.Viral:
                    _completeLabel.text = Localization.instance.Get("team_create_after_viral");
                    _nextSceneType = typeof(ViralScene);
                    break;
            }
        }
        else
        {
            _completeLabel.text = Localization.instance.Get("team_create_after_normal");
            _nextSceneType = typeof(LeaderTopScene);
        }
    }

    public override void StartScene()
    {
        base.StartScene();
        TeamCreateScene.instance.PlayCharacterMessage(Localization.instance.Get("team_create_complete_message"), Obtero.Const.CharacterExpression.Joy);
    }

    public void OnTapNext()
    {
        if (_nextSceneType == typeof(LeaderTopScene))
        {
            SceneManager.Instance.RemoveLastHistory();
        }
        SceneManager.Instance.ChangeScene(_nextSceneType, isAddHistory: false);
    }

    protected override void OnTapBackButton()
    {
        if (_nextSceneType == typeof(LeaderTopScene))
        {
            SceneManager.Instance.RemoveLastHistory();
        }
        SceneManager.Instance.ChangeScene<SchoolGuideScene>(isAddHistory: true);
    }

}
