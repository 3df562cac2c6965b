/*
 * Plays the effect of a game item turning into an extension, then returns to the previous scene
 * when the effect completes. InitWithParam takes the extension from the scene parameter, and Init
 * reads the selected item from the extension service state. InitAsync sets up the animation only
 * when both are present. StartScene hides the shield, then either shows a one-time skip
 * explanation before playing or plays directly.
 */
using UnityEngine;
using System;
using Beltelio;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;

/// <summary>
/// アイテムからExtenshonに変化した時の演出シーン
/// </summary>
public class ChangeExtensionAnimationScene : SceneRoot
{
    /// <summary>
    /// 演出
    /// </summary>
    [SerializeField]
    private ExtensionAnimation _changeExtensionAnimation;

    ///<summary>
    /// ExtensionState
    /// </summary>
    private ExtensionState _state;

    /// <summary>
    /// 選ばれたGameItem
    /// </summary>
    private UserGameItemLargeData _selectedUserGameItem;

    /// <summary>
    /// エクステンション
    /// </summary>
    private UserExtensionLargeData _userExtension;

    /// <summary>
    /// GameItem取得
    /// </summary>
    public override void InitWithParam(System.Object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // The parameter must be a UserExtensionLargeData; any other type leaves this null, and
        // StartScene then reads isInTutorial from it.
        this._userExtension = sceneParam as UserExtensionLargeData;
    }

    public override void InitAsync(Action onComplete)
    {
        // 初期化完了時にアニメーション開始
        if (this._selectedUserGameItem != null
            && this._userExtension != null)
        {
            this._changeExtensionAnimation.Setup(this._selectedUserGameItem, this._userExtension,
                delegate ()
                {
                    // 制作完了
                    this._state.selectedGameItem = null;
                    // The consumed item is cleared from the shared state before leaving the scene.
                    Singleton<SceneManager>.Instance.BackScene();
                },
                null
            );
        }

        base.InitAsync(onComplete);
    }

    /// <summary>
    /// 遷移時に使用するデータを取得
    /// </summary>
    public override void Init()
    {
        base.Init();
        this._state = ExtensionServiceGenerated.New().GetState();
        this._selectedUserGameItem = this._state.selectedGameItem;
    }

    /// <summary>
    /// 開始
    /// </summary>
    public override void StartScene()
    {
        base.StartScene();

        Singleton<ShieldManager>.Instance.HideAlphaShield(0, () =>
        {
            var explanation = TutorialManager.Explanation.AnimationSkip;
            var existKey = Singleton<TutorialManager>.Instance.HasReadExplanation(explanation);

            // The explanation appears only if it hasn't been read and this is not a tutorial run;
            // in that case playback starts after the board closes.
            if (!existKey && !this._userExtension.isInTutorial)
            {
                var param = new ExplanationBoardScene.SceneParam(explanation, () =>
                {
                    this.Play(false);
                }, 0.1f);
                ExplanationBoardScene.Open(param);
            }
            else
            {
                this.Play(this._userExtension.isInTutorial);
            }
        });
    }


    /// <summary>
    /// エクステンションチェンジ演出再生
    /// </summary>
    private void Play(bool unableSkip = false)
    {
        // Extension変化の演出音（大）
        Singleton<SoundManager>.Instance.PlaySE(SeId.ChangeExtenion);
        // The skip flag comes from isInTutorial, not from unableSkip, so both StartScene branches
        // end with the same setting.
        this._changeExtensionAnimation.Play(this._userExtension.isInTutorial);
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public override void Format()
    {
        base.Format();
    }
}
